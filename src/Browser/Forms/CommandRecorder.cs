/*
 * Records browser actions as a list of ActionCommand objects, but only while IsEnabled is true.
 * Most Append methods share one pattern. They first record a Sleep for the time since the previous
 * recorded action, then add the command. Click, Submit, Navigate, NavigateNew, GoBack and
 * GoForward also add a WaitComplated afterwards. Each Append method except AppendWaitComplated
 * then reports the recorded command name on Global.MainForm. GetSourceCode turns the list, in
 * recording order, into tab-indented script lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// 操作コマンドを記録する機能を提供するクラスです。
    /// </summary>
    public class CommandRecorder
    {
        /// <summary>
        /// List order is replay order. Clear empties the list but leaves the stopwatch running.
        /// </summary>
        private List<ActionCommand> _commands = new List<ActionCommand>();
        /// <summary>
        /// Defaults to false, so no Append call records anything until this is set.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// 操作コマンドの自動記録を有効にするかを示す値を取得・設定します。
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }

        /// <summary>
        /// Defaults to true. When it is false, Append methods add no Sleep and the stopwatch is not
        /// restarted.
        /// </summary>
        private bool _isEnabledSleep = true;
        /// <summary>
        /// Sleep コマンドを記録するかを示す値を取得・設定します。
        /// </summary>
        public bool IsEnabledSleep
        {
            get
            {
                return _isEnabledSleep;
            }
            set
            {
                _isEnabledSleep = value;
            }
        }

        /// <summary>
        /// 記録されているコマンドをクリアします。
        /// </summary>
        public void Clear()
        {
            _commands.Clear();
        }

        /// <summary>
        /// Measures the gap between consecutive recorded actions.
        /// </summary>
        Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// 時間計測を開始します。
        /// </summary>
        public void Start()
        {
            // If Start was never called, the first AppendSleep reads 0 ms and its Restart begins
            // the timing.
            _stopwatch.Restart();
        }

        /// <summary>
        /// Click コマンドを追加します。
        /// </summary>
        /// <param name="name">input 要素の name を指定します。</param>
        /// <param name="index">input 要素が配列の場合は配列の index を指定します。</param>
        public void AppendClickFromName(string name, int index)
        {
            if (!_isEnabled)
                return;
            // The Sleep is added before the command, so on replay the pause comes before the
            // action it preceded.
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Click", TargetIndex = index, TargetName = name };
            _commands.Add(command);
            // A WaitComplated follows a click. No WaitComplated follows Type, SelectTab, CloseTab
            // or Capture.
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Click コマンドを追加します。
        /// </summary>
        /// <param name="id">input 要素の id を指定します。</param>
        public void AppendClickFromID(string id)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Click", TargetID = id };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Click コマンドを追加します。
        /// </summary>
        /// <param name="tagName">要素のタグ名を指定します。</param>
        /// <param name="index">要素が配列の場合は配列の index を指定します。</param>
        public void AppendClickFromTagName(string tagName, int index)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Click", TargetTagName = tagName, TargetIndex = index };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Submit コマンドを追加します。
        /// </summary>
        /// <param name="index">form 要素が配列の場合は配列の index を指定します。</param>
        public void AppendSubmitFromIndex(int index)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Submit", TargetIndex = index };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Type コマンドを追加します。
        /// </summary>
        /// <param name="name">input 要素の name を指定します。</param>
        /// <param name="index">input 要素が配列の場合は配列の index を指定します。</param>
        /// <param name="value">値を指定します。</param>
        public void AppendTypeFromName(string name, int index, string value)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Type", TargetName = name, TargetIndex = index, Value =  value };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Type コマンドを追加します。
        /// </summary>
        /// <param name="id">input 要素の id を指定します。</param>
        /// <param name="value">値を指定します。</param>
        public void AppendTypeFromID(string id, string value)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Type", TargetID = id, Value = value };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Navigate コマンドを追加します。
        /// </summary>
        /// <param name="url">ブラウザのURLを指定します。</param>
        public void AppendNavigate(string url)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Navigate", Value = url };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// NavigateNew コマンドを追加します。
        /// </summary>
        /// <param name="url">ブラウザのURLを指定します。</param>
        public void AppendNavigateNew(string url)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "NavigateNew", Value = url };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// WaitComplated コマンドを記録します。
        /// </summary>
        public void AppendWaitComplated()
        {
            if (!_isEnabled)
                return;
            var command = new ActionCommand() { CommandName = "WaitComplated" };
            _commands.Add(command);
        }

        /// <summary>
        /// This overload records a Sleep even when IsEnabledSleep is false. Only the public
        /// AppendSleep checks that flag.
        /// </summary>
        private void AppendSleep(int milliseconds)
        {
            if (!_isEnabled)
                return;
            var command = new ActionCommand() { CommandName = "Sleep", ValueAsInteger = milliseconds };
            _commands.Add(command);
        }

        /// <summary>
        /// Sleep コマンドを記録します。
        /// </summary>
        public void AppendSleep()
        {
            if (!_isEnabled)
                return;
            if (!_isEnabledSleep)
                return;
            // For example, 1500 ms since the last restart records Sleep(1500). The long value is
            // cast to int without a check, so gaps over int.MaxValue ms (about 24.8 days) wrap
            // around.
            int wait = (int)_stopwatch.ElapsedMilliseconds;
            AppendSleep(wait);
            // Restarting after recording means the next gap is measured from this action. If
            // IsEnabledSleep is turned back on later, the first Sleep covers all the time since
            // the last restart.
            _stopwatch.Restart();
        }

        /// <summary>
        /// SelectTabFromIndex コマンドを記録します。
        /// </summary>
        public void AppendSelectTabFromIndex(int index)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            // ValueAsInteger carries the tab index, which ActionCommand writes as Tabs(i) or
            // Tabs[i].
            var command = new ActionCommand() { CommandName = "SelectTabFromIndex", ValueAsInteger = index };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// SelectTabFromUrl コマンドを記録します。
        /// </summary>
        public void AppendSelectTabFromUrl(string url)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "SelectTabFromUrl", Value = url };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// CloseTabFromUrl コマンドを記録します。
        /// </summary>
        public void AppendCloseTabFromUrl(string url)
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "CloseTabFromUrl", Value = url };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// Capture コマンドを記録します。
        /// </summary>
        public void AppendCapture()
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "Capture" };
            _commands.Add(command);
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// GoBack コマンドを記録します。
        /// </summary>
        public void AppendGoBack()
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "GoBack" };
            _commands.Add(command);
            // GoBack and GoForward are followed by a WaitComplated, as Navigate is.
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }

        /// <summary>
        /// GoForward コマンドを記録します。
        /// </summary>
        public void AppendGoForward()
        {
            if (!_isEnabled)
                return;
            this.AppendSleep();
            var command = new ActionCommand() { CommandName = "GoForward" };
            _commands.Add(command);
            this.AppendWaitComplated();
            Global.MainForm.WriteLine(command.CommandName + "コマンドを記録しました。");
        }


        /// <summary>
        /// 記録されているコマンドを指定した言語のソースコードにして返します。
        /// </summary>
        /// <param name="languageType">生成するソースコードの言語を指定します。</param>
        public string GetSourceCode(ActionLanguageType languageType)
        {
            // Each command becomes a tab, its generated text and Environment.NewLine. An empty
            // list returns an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (var line in _commands)
            {
                sb.Append("\t");
                sb.Append(line.GetSourceCode(languageType));
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
