/*
 * Holds the startup settings: configuration path, logging switch and log folder. They are
 * persisted as XML through the SerializableObject base. The constructor sets FilePath to
 * ApplicationInitialize.xml in the entry assembly's folder. FromFile replaces that path before
 * calling Initialize. Clone and CopyToThis both go through CopyData, so any new setting must be
 * added there to be loaded and cloned.
 */
namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アプリケーション起動時に初期化に使用する構成情報を定義します。
    /// </summary>
    public class ApplicationInitialize : Commons.SerializableObject
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ApplicationInitialize()
        {
            // If the startup folder cannot be resolved, construction still succeeds and FilePath
            // keeps its default.
            try
            {
                this.FilePath = Commons.ApplicationUtility.GetStartupPath() + @"\ApplicationInitialize.xml";
            }
            catch { }
        }

        /// <summary>
        /// The braced token is stored literally, not expanded here.
        /// </summary>
        private string _configurationPath = @"{ApplicationData}\EldeTor\Arkblue\1.0\Configuration.xml";
        /// <summary>
        /// 構成情報ファイルのパスを取得・設定します。
        /// </summary>
        public string ConfigurationPath
        {
            get
            {
                return _configurationPath;
            }
            set
            {
                _configurationPath = value;
            }
        }

        bool _enabledLogging = false;
        /// <summary>
        /// ログ機能を有効にするかを示す値を取得・設定します。
        /// </summary>
        public bool EnabledLogging
        {
            get
            {
                return _enabledLogging;
            }
            set
            {
                _enabledLogging = value;
            }
        }

        /// <summary>
        /// Program expands this placeholder text with ProjectUtility.ConvertFromSpecialText before
        /// handing it to the file logger.
        /// </summary>
        string _loggingPath = @"{StartupPath}\Log";
        /// <summary>
        /// ログファイルのパスを取得・設定します。
        /// </summary>
        public string LoggingPath
        {
            get
            {
                return _loggingPath;
            }
            set
            {
                _loggingPath = value;
            }
        }

        /// <summary>
        /// プロパティの値を検査して、矛盾が被る場合は値を補正します。
        /// </summary>
        protected override void Revise()
        {
        }

        /// <summary>
        /// FilePath is not copied, so a clone keeps the path its constructor set.
        /// </summary>
        private static void CopyData(ApplicationInitialize src, ApplicationInitialize dest)
        {
            dest.ConfigurationPath = src.ConfigurationPath;
            dest.EnabledLogging = src.EnabledLogging;
            dest.LoggingPath = src.LoggingPath;
        }

        /// <summary>
        /// このインスタンスと同じ内容を持つ新しいインスタンスを作成します。
        /// </summary>
        public ApplicationInitialize Clone()
        {
            ApplicationInitialize newObject = new ApplicationInitialize();
            CopyData(this, newObject);
            return newObject;
        }

        /// <summary>
        /// ディスクから読み込んだ情報を元に現在のインスタンスにコンテンツを初期化します。
        /// </summary>
        public override void CopyToThis(Commons.SerializableObject src)
        {
            // The cast throws InvalidCastException when src is another SerializableObject type.
            CopyData((ApplicationInitialize)src, this);
        }

        public static ApplicationInitialize FromFile(string filePath, bool isCreateNewFile)
        {
            ApplicationInitialize result = new ApplicationInitialize();
            // FilePath is set before Initialize so that the given file is read instead of the
            // constructor default.
            result.FilePath = filePath;
            result.Initialize(isCreateNewFile);
            return result;
        }
    }
}
