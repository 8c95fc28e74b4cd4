/*
 * Converts between stored path strings that contain {StartupPath}, {ApplicationData} or
 * {MyDocuments} and real folder paths, and resolves the folders the application works in. Each Get
 * method reads a path from Global settings or from a fixed template, expands it with
 * ConvertFromSpecialText, and creates the folder if it is missing. GetUserActionsDirectory also
 * fills a newly created folder with the default XML actions found under the startup folder.
 */
using System;
using EldeTor.Commons;
using System.IO;

namespace EldeTor.Browser.Forms
{
    public static class ProjectUtility
    {
        /// <summary>
        /// 特殊テキストを変換します。
        /// </summary>
        /// <param name="text">変換するテキスト</param>
        /// <returns>変換後のテキスト</returns>
        public static string ConvertFromSpecialText(string text)
        {
            // Placeholders expand to folder paths without a trailing backslash. For example, with
            // a startup path of C:\App\, "{StartupPath}\Automation\Template" becomes
            // C:\App\Automation\Template rather than C:\App\\Automation\Template. Any exception,
            // such as one caused by a null text, returns the input unchanged.
            try
            {
                string s = text;
                s = s.Replace("{StartupPath}", FileUtility.CutDirectoryBackslashEnd(Global.StartupPath));
                s = s.Replace("{ApplicationData}", FileUtility.CutDirectoryBackslashEnd(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
                s = s.Replace("{MyDocuments}", FileUtility.CutDirectoryBackslashEnd(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                return s;
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// 特殊テキストを変換します。
        /// </summary>
        /// <param name="text">変換するテキスト</param>
        /// <returns>変換後のテキスト</returns>
        public static string ConvertToSpecialText(string text)
        {
            // The StartupPath replacement runs first, so when one folder lies inside another, the
            // earlier replacement wins. If any folder resolves to an empty string, string.Replace
            // throws on the empty search value, and the call returns the original text without the
            // replacements already made.
            try
            {
                string s = text;
                s = s.Replace(FileUtility.CutDirectoryBackslashEnd(Global.StartupPath), "{StartupPath}");
                s = s.Replace(FileUtility.CutDirectoryBackslashEnd(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "{ApplicationData}");
                s = s.Replace(FileUtility.CutDirectoryBackslashEnd(Environment.GetFolderPath(Environment.SpecialFolder.Personal)), "{MyDocuments}");
                return s;
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// 構成ファイルの保存先パスを取得します。
        /// 構成ファイルの保存先が見つからない場合は自動的に作成します。
        /// </summary>
        public static string GetConfigurationPath()
        {
            string path = Global.ApplicationInitialize.ConfigurationPath;
            path = ProjectUtility.ConvertFromSpecialText(path);

            // The setting names a file, so only its parent folder is created.
            string directory = System.IO.Path.GetDirectoryName(path);
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }

            return path;
        }

        /// <summary>
        /// ダウンロード保存先パスを取得します。
        /// ダウンロード保存先が見つからない場合は自動的に作成します。
        /// </summary>
        public static string GetDownloadsPath()
        {
            string path = Global.Configuration.DownloadsPath;
            path = ProjectUtility.ConvertFromSpecialText(path);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// システムアクションの保存先パスを取得します。
        /// システムアクションの保存先が見つからない場合は自動的に作成します。
        /// </summary>
        public static string GetSystemActionsDirectory()
        {
            string path = Global.Configuration.SystemActionsPath;
            path = ProjectUtility.ConvertFromSpecialText(path);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// ユーザーアクションの保存先パスを取得します。
        /// ユーザーアクションの保存先が見つからない場合は自動的に作成し、デフォルトのアクションも追加します。
        /// </summary>
        public static string GetUserActionsDirectory()
        {
            string path = Global.Configuration.UserActionsPath;
            path = ProjectUtility.ConvertFromSpecialText(path);
            // Defaults are copied only on the call that creates the folder. If copying fails
            // partway, the error is swallowed, and later calls find the folder already existing
            // and do not retry.
            if (!System.IO.Directory.Exists(path))
            {
                //何も無い場合はデフォルトアクションフォルダからコピーしておく。
                System.IO.Directory.CreateDirectory(path);
                try
                {
                    string defPath = "{StartupPath}\\Automation\\UserActions";
                    defPath = ProjectUtility.ConvertFromSpecialText(defPath);
                    var files = Directory.GetFiles(defPath, "*.xml");
                    foreach (var file in files)
                    {
                        // Copies do not overwrite existing files, and the first copy that throws
                        // ends the loop.
                        Commons.FileUtility.FileCopyToDirectory(file, path);
                    }
                }
                catch
                {
                }
            }
            return path;
        }

        public static string GetActionTemplateDirectory()
        {
            string path = "{StartupPath}\\Automation\\Template";
            path = ProjectUtility.ConvertFromSpecialText(path);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
