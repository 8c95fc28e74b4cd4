/*
 * Starts the application in a fixed order. It records the startup path, then loads
 * ApplicationInitialize, ignoring any errors. If enabled, it starts the file logger on its own
 * dispatcher thread. It then loads Configuration, and a failure there ends Main. Finally it runs
 * MainForm and, after the form closes, logs the exit and closes the log. Global.MainForm is set
 * before Run, because CommandRecorder writes its messages through it.
 */
using System;
using System.Windows.Forms;

namespace EldeTor.Browser.Forms
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // アプリケーションのフォルダパスを初期化。
            Global.StartupPath = Commons.ApplicationUtility.GetStartupPath();
            // アプリケーションの初期化。
            try
            {
                // Errors here are swallowed, so startup continues with whatever
                // Global.ApplicationInitialize holds.
                Global.ApplicationInitialize = new ApplicationInitialize();
                Global.ApplicationInitialize.Initialize(false);
            }
            catch { }

            // ログの初期化。
            if (Global.ApplicationInitialize.EnabledLogging)
            {
                try
                {
                    // The logger is constructed on a new thread that then runs its dispatcher
                    // loop; this call returns once construction is done.
                    var log = Commons.DispatcherControl.CreateNewThreadAndInstance<Commons.ProgramLogOutFile>();
                    log.DirectoryPath = ProjectUtility.ConvertFromSpecialText(Global.ApplicationInitialize.LoggingPath);
                    Commons.Logging.Log.OutCollection.Add(log);
                    Commons.Logging.Log.Write("アプリケーションを開始しました。");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("ログの出力機能の初期化に失敗しました。" + Environment.NewLine + Environment.NewLine + ex.ToString());
                }
            }

            // 構成ファイルの初期化
            try
            {
                Global.Configuration = new Configuration();
                Global.Configuration.Initialize();
            }
            catch (Exception ex)
            {
                MessageBox.Show("構成ファイルの初期化に失敗しました。" + Environment.NewLine + Environment.NewLine + ex.ToString());
                // Returning here ends the process before any form is created.
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainForm = new MainForm();
            Global.MainForm = mainForm;
            Application.Run(mainForm);
            // Run returns only after the main form closes, so these lines run at shutdown.
            Commons.Logging.Log.Write("アプリケーションを終了します。");
            Commons.Logging.Log.Close();
        }
    }
}
