/*
 * Tests that run actions end to end through ActionExecutor against the shared AppFixture window,
 * check the C# and Visual Basic source that ActionCommand and CommandRecorder build, and
 * round-trip the settings files. Each action test first writes an action file with
 * AppFixture.WriteAction and then runs it by name. It then reads either the main window's console
 * text box or the thrown exception's message. SettingsFileTests needs no window, and each of its
 * tests works in a fresh temporary folder that Dispose deletes.
 */
using System;
using System.IO;
using EldeTor.Browser.Forms;
using Xunit;

namespace EldeTor.Tests
{
    /// <summary>
    /// The "App" collection shares one AppFixture, and so one main window, with the other classes
    /// tagged "App", and xUnit runs their tests one after another rather than in parallel.
    /// </summary>
    [Collection("App")]
    public class ActionTests
    {
        private readonly AppFixture _app;

        public ActionTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void CSharpActionWritesToTheConsoleAndReachesAnotherAction()
        {
            // Helper needs its own [ActionStart] method so that it compiles as an action; Hello
            // reaches its Name method through a dynamic cast, so that call is bound at run time.
            _app.WriteAction("Helper", "[ActionStart]\npublic void Start()\n{\n}\npublic string Name() { return \"helper\"; }");
            // Expected output: WriteLine prints "first {line}" with the braces kept literally,
            // Write adds "helper" with no line break, and GetAction of an unknown name yields
            // null, which appends "!" and then a line break.
            _app.WriteAction("Hello", "[ActionStart]\npublic void Start()\n{\n\tWriteLine(\"first {line}\");\n\tWrite(((dynamic)GetAction(\"Helper\")).Name());\n\tWriteLine(GetAction(\"Nobody\") == null ? \"!\" : \"?\");\n}");
            new ActionExecutor().Execute("Hello");
            // Contains rather than Equal, because the console text box belongs to the shared
            // window and still holds output from earlier tests.
            Assert.Contains("first {line}" + Environment.NewLine + "helper!" + Environment.NewLine, _app.ConsoleText());
        }

        [Fact]
        public void CompileErrorsAreListedInTheMessage()
        {
            _app.WriteAction("Broken", "[ActionStart]\npublic void Start()\n{\n\tundefinedOne();\n\tundefinedTwo();\n}");
            var ex = Assert.Throws<ActionCompileErrorException>(() => new ActionExecutor().Execute("Broken"));
            // The message is a header line, a count line and then one line per error with no
            // trailing break, so two undefined calls give exactly four lines.
            string[] lines = ex.Message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal(new[] { "コンパイルに失敗しました。", "2 Errors:" }, new[] { lines[0], lines[1] });
            Assert.Equal(4, lines.Length);
        }

        [Fact]
        public void VisualBasicCompileErrorsAreListed()
        {
            // The unclosed WriteLine call yields two errors in the Visual Basic compiler, and the
            // first one listed is "Expression expected.".
            _app.WriteAction("BrokenVb", "<ActionStart()> _\nPublic Sub Start()\n\tWriteLine(\nEnd Sub", ActionLanguageType.VisualBasic);
            var ex = Assert.Throws<ActionCompileErrorException>(() => new ActionExecutor().Execute("BrokenVb"));
            Assert.StartsWith("コンパイルに失敗しました。" + Environment.NewLine + "2 Errors:" + Environment.NewLine + "Expression expected.", ex.Message);
        }

        [Fact]
        public void ActionWithoutStartOrThatThrowsIsReported()
        {
            // Without the [ActionStart] attribute no entry point is found, so Execute throws a
            // plain ActionException rather than a compile error.
            _app.WriteAction("NoStart", "public void Start()\n{\n}");
            var ex = Assert.Throws<ActionException>(() => new ActionExecutor().Execute("NoStart"));
            Assert.Equal("アクションのエントリポイントが見つかりません。", ex.Message);
            _app.WriteAction("Throws", "[ActionStart]\npublic void Start()\n{\n\tthrow new InvalidOperationException(\"boom\");\n}");
            // An exception thrown inside Start is wrapped in ActionExecuteException, whose message
            // is a header line followed by the inner exception's type and message.
            var ex2 = Assert.Throws<ActionExecuteException>(() => new ActionExecutor().Execute("Throws"));
            Assert.StartsWith("内部エラーが発生しました。" + Environment.NewLine + "System.InvalidOperationException: boom", ex2.Message);
            // A name with no action file is not wrapped, and the FileNotFoundException reaches the
            // caller as is.
            Assert.Throws<FileNotFoundException>(() => new ActionExecutor().Execute("Missing"));
        }

        /// <summary>
        /// Rows are command name, target ID, target name, tag, index and value, followed by the
        /// expected C# and VB text. The target comes from the ID, else the name with the index,
        /// else the tag with the index. Type with no target gives ";" and "", the same as an
        /// unknown command. Submit always uses the FORM tag. In the Type row, C# escapes the quote,
        /// backslash, CR and LF, while VB only doubles the quotes and keeps the line break raw.
        /// </summary>
        [Theory]
        [InlineData("Click", "id1", null, null, 0, null, "CurrentTab.Document.getElementById(\"id1\").click();", "CurrentTab.Document.getElementById(\"id1\").click()")]
        [InlineData("Click", null, "q", null, 2, null, "CurrentTab.Document.getElementsByName(\"q\")[2].click();", "CurrentTab.Document.getElementsByName(\"q\")(2).click()")]
        [InlineData("Click", null, null, "A", 1, null, "CurrentTab.Document.getElementsByTagName(\"A\")[1].click();", "CurrentTab.Document.getElementsByTagName(\"A\")(1).click()")]
        [InlineData("Type", "id1", null, null, 0, "say \"hi\" C:\\x\r\nnext", "CurrentTab.Document.getElementById(\"id1\").value = \"say \\\"hi\\\" C:\\\\x\\r\\nnext\";", "CurrentTab.Document.getElementById(\"id1\").value = \"say \"\"hi\"\" C:\\x\r\nnext\"")]
        [InlineData("Type", null, "q", null, 1, "v", "CurrentTab.Document.getElementsByName(\"q\")[1].value = \"v\";", "CurrentTab.Document.getElementsByName(\"q\")(1).value = \"v\"")]
        [InlineData("Type", null, null, null, 0, "v", ";", "")]
        [InlineData("Submit", null, null, null, 1, null, "CurrentTab.Document.getElementsByTagName(\"FORM\")[1].submit();", "CurrentTab.Document.getElementsByTagName(\"FORM\")(1).submit()")]
        [InlineData("Navigate", null, null, null, 0, "http://h/", "Navigate(\"http://h/\");", "Navigate(\"http://h/\")")]
        [InlineData("NavigateNew", null, null, null, 0, "http://h/", "NavigateNewTab(\"http://h/\");", "NavigateNewTab(\"http://h/\")")]
        [InlineData("SelectTabFromUrl", null, null, null, 0, "http://h/", "Tabs.FindFromUrl(\"http://h/\").Select();", "Tabs.FindFromUrl(\"http://h/\").Select()")]
        [InlineData("CloseTabFromUrl", null, null, null, 0, "http://h/", "Tabs.FindFromUrl(\"http://h/\").Close();", "Tabs.FindFromUrl(\"http://h/\").Close()")]
        [InlineData("WaitComplated", null, null, null, 0, null, "WaitComplated();", "WaitComplated()")]
        [InlineData("Capture", null, null, null, 0, null, "CurrentTab.Capture();", "CurrentTab.Capture()")]
        [InlineData("GoBack", null, null, null, 0, null, "CurrentTab.GoBack();", "CurrentTab.GoBack()")]
        [InlineData("GoForward", null, null, null, 0, null, "CurrentTab.GoForward();", "CurrentTab.GoForward()")]
        [InlineData("Unknown", null, null, null, 0, null, ";", "")]
        public void CommandSourceInBothLanguages(string name, string id, string targetName, string tag, int index, string value, string csharp, string visualBasic)
        {
            // Every row sets all six properties, so unused ones are null or 0 and must not change
            // the output.
            var command = new ActionCommand() { CommandName = name, TargetID = id, TargetName = targetName, TargetTagName = tag, TargetIndex = index, Value = value };
            Assert.Equal(csharp, command.GetSourceCode(ActionLanguageType.CSharp));
            Assert.Equal(visualBasic, command.GetSourceCode(ActionLanguageType.VisualBasic));
        }

        [Fact]
        public void IndexedCommandsUseValueAsInteger()
        {
            // SelectTabFromIndex and Sleep read ValueAsInteger rather than Value; VB indexes a tab
            // with parentheses and drops the semicolon.
            var select = new ActionCommand() { CommandName = "SelectTabFromIndex", ValueAsInteger = 3 };
            Assert.Equal("Tabs[3].Select();", select.GetSourceCode(ActionLanguageType.CSharp));
            Assert.Equal("Tabs(3).Select()", select.GetSourceCode(ActionLanguageType.VisualBasic));
            var sleep = new ActionCommand() { CommandName = "Sleep", ValueAsInteger = 250 };
            Assert.Equal("Sleep(250);", sleep.GetSourceCode(ActionLanguageType.CSharp));
        }

        [Fact]
        public void RecorderOrdersSleepCommandAndWaitAndHonoursItsSwitches()
        {
            var recorder = new CommandRecorder();
            // The recorder runs on the window's thread through OnUi, and the source is returned
            // from that thread for checking.
            string source = _app.OnUi(() =>
            {
                // Appended before IsEnabled and Start, this navigate is dropped; the eight-line
                // count below proves it never appears.
                recorder.AppendNavigate("http://ignored/");
                recorder.IsEnabled = true;
                recorder.Start();
                // While sleep recording is on, each command is preceded by a Sleep of the measured
                // gap, and a click is followed by WaitComplated.
                recorder.AppendClickFromID("go");
                recorder.AppendTypeFromName("q", 0, "x");
                // From here on no Sleep lines are written: the tab select and GoBack come out
                // directly, and GoBack gets its own WaitComplated.
                recorder.IsEnabledSleep = false;
                recorder.AppendSelectTabFromIndex(1);
                recorder.AppendGoBack();
                return recorder.GetSourceCode(ActionLanguageType.CSharp);
            });
            // RemoveEmptyEntries drops blank lines and the trailing line break, so indexes count
            // commands only.
            string[] lines = source.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Any number of milliseconds is accepted here, because the gap depends on timing.
            Assert.Matches(@"^\tSleep\(\d+\);$", lines[0]);
            Assert.Equal("\tCurrentTab.Document.getElementById(\"go\").click();", lines[1]);
            Assert.Equal("\tWaitComplated();", lines[2]);
            Assert.Matches(@"^\tSleep\(\d+\);$", lines[3]);
            Assert.Equal("\tCurrentTab.Document.getElementsByName(\"q\")[0].value = \"x\";", lines[4]);
            Assert.Equal(new[] { "\tTabs[1].Select();", "\tCurrentTab.GoBack();", "\tWaitComplated();" }, new[] { lines[5], lines[6], lines[7] });
            Assert.Equal(8, lines.Length);
            // After Clear, the recorder produces an empty string rather than an empty method body.
            recorder.Clear();
            Assert.Equal(string.Empty, recorder.GetSourceCode(ActionLanguageType.CSharp));
        }
    }

    public class SettingsFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder under the
        /// temp path.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "eldetor-set-" + Guid.NewGuid().ToString("N"));

        public SettingsFileTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ActionSourceSurvivesASaveAndALoad()
        {
            string path = Path.Combine(_dir, "a.xml");
            // The source mixes CRLF and bare LF and contains a literal "{NewLine}", so the test
            // can check that line breaks are encoded differently from text that only looks like a
            // token.
            var settings = new ActionSettings() { SourceCode = "if (a) {\r\n\tb(\"{NewLine}\");\n}", ImportsNamespaces = new System.Collections.Generic.List<string>() };
            settings.Save(path);
            // In the saved file, each brace is doubled and both CRLF and LF become {NewLine}, with
            // tab as {Tab}. For example, "if (a) {" plus a break becomes "if (a) {{{NewLine}", and
            // the literal becomes "{{NewLine}}".
            Assert.Contains("if (a) {{{NewLine}{Tab}b(\"{{NewLine}}\");{NewLine}}}", File.ReadAllText(path));
            var loaded = ActionSettings.FromFile(path);
            // On load, {NewLine} becomes Environment.NewLine and the doubled braces become single,
            // so the literal token comes back unchanged.
            Assert.Equal("if (a) {" + Environment.NewLine + "\tb(\"{NewLine}\");" + Environment.NewLine + "}", loaded.SourceCode);
            // The empty import list comes back as these four default namespaces.
            Assert.Equal(new[] { "System", "System.Collections.Generic", "System.Linq", "System.Text" }, loaded.ImportsNamespaces);
        }

        [Fact]
        public void NewFilesGetDefaultsAndMissingFilesThrow()
        {
            string path = Path.Combine(_dir, "Configuration.xml");
            // With false, a missing file throws; with true, a file with default values is created,
            // and those defaults include three search items.
            Assert.Throws<FileNotFoundException>(() => Configuration.FromFile(path, false));
            var configuration = Configuration.FromFile(path, true);
            Assert.Equal(3, configuration.SearchItems.Count);
            configuration.TabTitleMaxNumber = 4;
            configuration.SearchItems.RemoveAt(0);
            configuration.Save();
            var loaded = Configuration.FromFile(path, false);
            Assert.Equal(4, loaded.TabTitleMaxNumber);
            // Once the first default is removed, "Yahoo!" moves to the front, so it was the second
            // default.
            Assert.Equal("Yahoo!", loaded.SearchItems[0].Text);
            // A property never touched keeps its default value through the save and the load.
            Assert.Equal(MouseClickActionType.DownloadLinkFile, loaded.MouseMiddleClickControlKeyAction);

            string initPath = Path.Combine(_dir, "ApplicationInitialize.xml");
            Assert.Throws<FileNotFoundException>(() => ApplicationInitialize.FromFile(initPath, false));
            ApplicationInitialize.FromFile(initPath, true);
            // The default configuration path is stored with its {ApplicationData} token
            // unexpanded.
            Assert.Equal(@"{ApplicationData}\EldeTor\Arkblue\1.0\Configuration.xml", ApplicationInitialize.FromFile(initPath, false).ConfigurationPath);

            string actionPath = Path.Combine(_dir, "New Action.xml");
            // A new action file has a null source both when it is created and when it is read
            // back.
            Assert.Null(ActionSettings.FromFile(actionPath, true).SourceCode);
            Assert.Null(ActionSettings.FromFile(actionPath).SourceCode);
        }

        [Fact]
        public void SpecialTextGoesBothWays()
        {
            string startup = Global.StartupPath;
            // The startup path is placed inside ApplicationData, so "{StartupPath}\x" below shows
            // that the more specific folder is chosen over the {ApplicationData} form.
            Global.StartupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "app");
            try
            {
                string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Assert.Equal(Global.StartupPath + @"\Automation", ProjectUtility.ConvertFromSpecialText(@"{StartupPath}\Automation"));
                Assert.Equal(@"{StartupPath}\x", ProjectUtility.ConvertToSpecialText(Global.StartupPath + @"\x"));
                Assert.Equal(@"{MyDocuments}\d", ProjectUtility.ConvertToSpecialText(documents + @"\d"));
                // Null passes through as null rather than throwing.
                Assert.Null(ProjectUtility.ConvertFromSpecialText(null));
            }
            finally
            {
                Global.StartupPath = startup;
            }
        }
    }
}
