/*
 * Buffered file logger that runs on its own dispatcher thread. Write queues text onto that thread.
 * A one-second DispatcherTimer, started in PushFrameStarted, appends the buffer to a dated file.
 * Dispose flushes on the logger thread and then calls Shutdown, which stops the timer and flushes
 * once more. The buffer, timer and retry counter are used only on that thread.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Threading;

namespace EldeTor.Commons
{
    /// <summary>
    /// ディスク上のファイルの指定のパスに、プログラム用ログ情報を出力する機能を持つオブジェクトです。
    /// </summary>
    public class ProgramLogOutFile : DispatcherControl, IProgramLogOut, IDisposable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ProgramLogOutFile()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// {Date} is replaced by an eight-digit yyyyMMdd date, so each day's entries go to their
        /// own file.
        /// </summary>
        private string _fileName = @"ProgramLog_{Date}.log";
        /// <summary>
        /// プログラム用ログファイルが出力されるファイルのパスを取得します。
        /// </summary>
        public string Path
        {
            // Reading Path creates the log folder if it is missing, and every flush reads it.
            get
            {
                // フォルダがない場合は作成
                if (!Directory.Exists(_directoryPath))
                    Directory.CreateDirectory(_directoryPath);

                // フルパスを作成する。
                string date = DateTime.Now.ToString("yyyyMMdd");
                string file = StringUtility.Replace(_fileName, "{Date}", date, true);
                return FileUtility.AddDirectoryBackslashEnd(_directoryPath) + file;
            }
        }

        private string _directoryPath;
        /// <summary>
        /// プログラム用 ログファイルの出力先のフォルダパスを取得・設定します。
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                return _directoryPath;
            }
            set
            {
                _directoryPath = value;
            }
        }

        /// <summary>
        /// プログラム用ログファイルの出力先のファイル名を取得・設定します。
        /// {Date}は、日付文字列に置き換えられます。
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// The default encoding is Shift-JIS; setting Encoding changes it for later flushes.
        /// </summary>
        private Encoding _encoding = Encoding.GetEncoding("Shift-JIS");
        public Encoding Encoding
        {
            get
            {
                return _encoding;
            }
            set
            {
                _encoding = value;
            }
        }

        StringBuilder _buffer = new StringBuilder();

        private void InitializeComponent()
        {
            PushFrameStarted += new EventHandler(PushFrameStartedInternal);
            ShutdownStarted += new EventHandler(ShutdownStartedInternal);
            try
            {
                _directoryPath = FileUtility.AddDirectoryBackslashEnd(ApplicationUtility.GetStartupPath()) + "Log";
            }
            catch { }
        }

        DispatcherTimer _timer;
        void PushFrameStartedInternal(object sender, EventArgs e)
        {
            _timer = new DispatcherTimer();
            // 1000 ms, so buffered text reaches the file about once a second.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1000); // 1秒ごとにフラッシュ
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Start();

        }

        void ShutdownStartedInternal(object sender, EventArgs e)
        {
            // The timer is stopped first so no tick runs after the final flush.
            _timer.Stop();
            Flush();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            Flush();
        }

        /// <summary>
        /// A failed flush keeps the buffer for the next tick. For example, if the file is locked
        /// for five ticks in a row, the fifth failure discards all buffered text and resets the
        /// count.
        /// </summary>
        int retryCount = 0;
        int retryMax = 5;
        private void Flush()
        {
            try
            {
                if (_buffer.Length > 0)
                {
                    File.AppendAllText(this.Path, _buffer.ToString(), _encoding);
                    _buffer.Clear();
                    retryCount = 0;
                }
            }
            catch
            {
                retryCount++;
                if (retryCount >= retryMax)
                {
                    _buffer.Clear();
                    retryCount = 0;
                }
            }
        }

        /// <summary>
        /// プログラム用ログファイルにログ情報を書き込みます。
        /// </summary>
        public void Write(ProgramLogType logType, string text)
        {
            // BeginInvoke returns without waiting. logType is not used, and the text is appended
            // as given, with no line break or timestamp added.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _buffer.Append(text);
            }));
        }

        /// <summary>
        /// インスタンスが消去される直前にリソースの解放が行われます。
        /// </summary>
        public void Dispose()
        {
            // The buffer belongs to the logger thread, so this flush runs there too.
            Dispatcher.Invoke(new Action(Flush));
            Shutdown();         // スレッドを停止させます。
        }
    }
}
