/*
 * Records what is done in the browser as C# action source, checks the recorded text, then replays
 * it against a local PageServer. Each test gets its own server, with a form page at the root and a
 * result page that the form submits to. Dispose turns the shared recorder off, clears it and
 * resets the tabs, so later tests start unrecorded. A third test checks which middle-click action
 * the configuration yields for each key state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EldeTor.Browser.Forms;
using Xunit;

namespace EldeTor.Tests
{
    [Collection("App")]
    public class RecordingTests : IDisposable
    {
        private readonly AppFixture _app;
        /// <summary>
        /// A new server is made per test instance; the constructor adds its two pages and Dispose
        /// stops it.
        /// </summary>
        private readonly PageServer _server = new PageServer();

        public RecordingTests(AppFixture app)
        {
            _app = app;
            // The root page has an input with id "first" and name "a", two inputs named "b", a
            // submit with neither id nor name, one anchor with no name and two anchors named "n",
            // giving each locating rule a case.
            _server.Html("/", q => "<html><head><title>Form</title></head><body>"
                + "<form action=\"/result\"><input id=\"first\" name=\"a\"><input name=\"b\"><input name=\"b\"><input type=\"submit\" value=\"Go\"></form>"
                + "<a href=\"/x\">x</a><a name=\"n\" href=\"/y\">y</a><a name=\"n\" href=\"/z\">z</a></body></html>");
            _server.Html("/result", q => "<html><head><title>Result</title></head></html>");
        }

        public void Dispose()
        {
            Global.CommandRecorder.IsEnabled = false;
            Global.CommandRecorder.Clear();
            _app.ResetTabs();
            _server.Dispose();
        }

        private T Find<T>(Func<T, bool> match) where T : Control
        {
            // The whole form's control tree is searched for the first control of type T that
            // matches.
            return AppFixture.AllControls(_app.Form).OfType<T>().First(match);
        }

        [Fact]
        public void WhatAPersonDoesIsRecordedAndReplays()
        {
            string userActions = ProjectUtility.GetUserActionsDirectory();
            string source = _app.OnUi(() =>
            {
                ToolStrip panelStrip = Find<ToolStrip>(s => s.Parent is AutomationPanel);
                ((ToolStripDropDownButton)AppFixture.Item(panelStrip, "操作の記録")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "C#(&C)").PerformClick();
                // The address box is the fill-docked TextBox that shares its parent with the "移動"
                // button.
                Find<TextBox>(t => t.Parent.Controls.OfType<Button>().Any(b => b.Text == "移動") && t.Dock == DockStyle.Fill).Text = _server.Root;
                Find<Button>(b => b.Text == "移動").PerformClick();
                TextBox field = Find<TextBox>(t => t.Parent is FlowLayoutPanel);
                _app.Form.Activate();
                field.Focus();
                // The text holds quotes and a backslash, so the recorded literal must escape them,
                // as say \"hi\" C:\\x.
                field.Text = "say \"hi\" C:\\x";
                Button go = Find<Button>(b => b.Text == "Go");
                go.Focus();
                go.PerformClick();
                return null as string;
            });
            // Each DoEvents call runs on the UI thread between steps, so messages queued by the
            // navigation and the submit are processed before the next step.
            _app.OnUi(() => Application.DoEvents());
            _app.OnUi(() =>
            {
                ToolStrip mainStrip = Find<ToolStrip>(s => s.Parent == _app.Form);
                AppFixture.Item(mainStrip, "新しいタブ").PerformClick();
                _app.Form.TabControl.SelectedIndex = 0;
                // Opening a tab, going back to the first tab and removing the second tab produce
                // the tab steps at the end of the expected list.
                _app.Form.TabControl.RemoveTabPage(_app.Form.TabControl.TabPages[1]);
            });
            _app.OnUi(() => Application.DoEvents());
            source = _app.OnUi(() =>
            {
                ToolStrip panelStrip = Find<ToolStrip>(s => s.Parent is AutomationPanel);
                AppFixture.Item(panelStrip, "停止").PerformClick();
                // Stopping leaves the recording in "Record Action.xml" in the user actions folder,
                // and that file's source is read back.
                return ActionSettings.FromFile(System.IO.Path.Combine(userActions, "Record Action.xml")).SourceCode;
            });
            // Only lines starting with a tab are steps; the first step must be a Navigate call,
            // and the first two steps are skipped before the comparison.
            string[] steps = source.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => l.StartsWith("\t")).ToArray();
            Assert.StartsWith("\tNavigate(", steps[0]);
            // The submit is recorded as INPUT index 3 because it has neither id nor name and is
            // the page's fourth input.
            Assert.Equal(new[] {
                "\tNavigate(\"" + _server.Root + "\");", "\tWaitComplated();",
                "\tCurrentTab.Document.getElementById(\"first\").value = \"say \\\"hi\\\" C:\\\\x\";",
                "\tCurrentTab.Document.getElementsByTagName(\"INPUT\")[3].click();", "\tWaitComplated();",
                "\tNavigateNewTab(\"about:blank\");", "\tWaitComplated();",
                "\tTabs[0].Select();",
                "\tTabs.FindFromUrl(\"about:blank\").Close();" }, steps.Skip(2));

            _server.Requests.Clear();
            // Replaying by name must repeat both requests: the root page, then the result page
            // with the typed value form-encoded and both empty "b" fields.
            new ActionExecutor().Execute("Record Action");
            Assert.Equal(new[] { "GET / ", "GET /result a=say+%22hi%22+C%3a%5cx&b=&b=" }, _server.Requests);
        }

        [Fact]
        public void ClickIsRecordedByIdThenNameThenTagWithItsIndex()
        {
            string source = _app.OnUi(() =>
            {
                var browser = (TabBrowser)_app.Form.AppendNewTab(_server.Root).Controls[0];
                dynamic document = browser.Document.DomDocument;
                var recorder = Global.CommandRecorder;
                recorder.IsEnabled = true;
                // IsEnabledSleep is turned off before the clicks are recorded.
                recorder.IsEnabledSleep = false;
                // getElementsByName("a")[0] also has the id "first", so the id form is recorded.
                MainForm.RecordClick(document, document.getElementsByName("a")[0]);
                // This input has no id and is the second of the two named "b", so it is recorded
                // by name with index 1.
                MainForm.RecordClick(document, document.getElementsByName("b")[1]);
                // A[2] has no id but is the second anchor named "n", so it is recorded as
                // getElementsByName("n")[1].
                MainForm.RecordClick(document, document.getElementsByTagName("A")[2]);
                // A[0] has neither id nor name, so it falls back to its tag with index 0.
                MainForm.RecordClick(document, document.getElementsByTagName("A")[0]);
                MainForm.RecordClick(document, document.getElementsByTagName("INPUT")[3]);
                return recorder.GetSourceCode(ActionLanguageType.CSharp);
            });
            Assert.Equal(new[] {
                "\tCurrentTab.Document.getElementById(\"first\").click();",
                "\tCurrentTab.Document.getElementsByName(\"b\")[1].click();",
                "\tCurrentTab.Document.getElementsByName(\"n\")[1].click();",
                "\tCurrentTab.Document.getElementsByTagName(\"A\")[0].click();",
                "\tCurrentTab.Document.getElementsByTagName(\"INPUT\")[3].click();" },
                source.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.Contains("WaitComplated")));
        }

        [Fact]
        public void MiddleClickActionFollowsTheKey()
        {
            var configuration = Global.Configuration;
            configuration.MouseMiddleClickAltKeyAction = MouseClickActionType.DownloadLinkFile;
            configuration.MouseMiddleClickControlKeyAction = MouseClickActionType.Nothing;
            // With the values set above, no flag gives OpenLinkUrlInNewTab, only the third flag
            // gives DownloadLinkFile (the alt value), and the second and third flags together give
            // Nothing (the control value).
            Assert.Equal(MouseClickActionType.OpenLinkUrlInNewTab, MainForm.GetMiddleClickAction(false, false, false));
            Assert.Equal(MouseClickActionType.DownloadImage, MainForm.GetMiddleClickAction(true, true, false));
            Assert.Equal(MouseClickActionType.Nothing, MainForm.GetMiddleClickAction(false, true, true));
            Assert.Equal(MouseClickActionType.DownloadLinkFile, MainForm.GetMiddleClickAction(false, false, true));
            // After the checks, the two settings are set to fixed values.
            configuration.MouseMiddleClickAltKeyAction = MouseClickActionType.Nothing;
            configuration.MouseMiddleClickControlKeyAction = MouseClickActionType.DownloadLinkFile;
        }
    }
}
