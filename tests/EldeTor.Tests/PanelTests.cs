/*
 * Drives the automation panel, its action tree and the tab strip through their own controls on the
 * shared application form, and checks the files, console text and tabs that result. All UI steps
 * run inside _app.OnUi, while console polling and file checks run outside it. Modal dialogs are
 * handled by Answer, which must be registered before the click that opens the dialog, because that
 * click does not return until the dialog closes. Dispose resets the tabs after each test, so each
 * test begins from the fixture's tab state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EldeTor.Browser.Forms;
using Xunit;

namespace EldeTor.Tests
{
    /// <summary>
    /// Tests in the "App" collection share one AppFixture and do not run in parallel with each
    /// other, so they take turns with one form.
    /// </summary>
    [Collection("App")]
    public class PanelTests : IDisposable
    {
        private readonly AppFixture _app;

        public PanelTests(AppFixture app)
        {
            _app = app;
        }

        public void Dispose()
        {
            _app.ResetTabs();
        }

        private ToolStripItem Item(string text)
        {
            // The text is looked up only on the first ToolStrip whose parent is an
            // AutomationPanel, so items with the same text on other strips are never found.
            return AppFixture.Item(AppFixture.AllControls(_app.Form).OfType<ToolStrip>().First(s => s.Parent is AutomationPanel), text);
        }

        private TreeView Tree()
        {
            // The first TreeView on the form is taken as the action tree, whose root nodes are
            // keyed "UserActions" and "SystemActions".
            return AppFixture.AllControls(_app.Form).OfType<TreeView>().First();
        }

        /// <summary>
        /// Answers the next dialog that matches once its modal loop shows it.
        /// </summary>
        private static void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            EventHandler idle = null;
            // The handler is declared before it is assigned so that the lambda can refer to itself
            // and detach.
            idle = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // Until a visible matching form exists, the handler keeps checking on each idle;
                // once one is found, it detaches before answering, so it answers one dialog only.
                Application.Idle -= idle;
                answer(form);
            };
            // Application.Idle is still raised by the opened dialog's modal loop, so the answer
            // runs while the click that opened the dialog is still blocked.
            Application.Idle += idle;
        }

        private static Button Button(Form form, string text)
        {
            return AppFixture.AllControls(form).OfType<Button>().First(b => b.Text == text);
        }

        [Fact]
        public void UserActionIsMadeRenamedEditedRunAndRemoved()
        {
            // The file is expected under the new name "Panel Action" because the rename below
            // happens before any check of the path.
            string path = Path.Combine(ProjectUtility.GetUserActionsDirectory(), "Panel Action.xml");
            string compileResult = _app.OnUi(() =>
            {
                TreeView tree = Tree();
                tree.SelectedNode = tree.Nodes["UserActions"];
                ((ToolStripDropDownButton)Item("新規作成")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Visual C#(&C)").PerformClick();
                // After creation the new node is the selected one, and its default text is checked
                // next.
                TreeNode node = tree.SelectedNode;
                Assert.Equal("New Action", node.Text);
                Item("名前の変更").PerformClick();
                // The rename writes into the edit TextBox that the tree shows for the label, then
                // ends the edit without cancelling it.
                AppFixture.AllControls(tree).OfType<TextBox>().First().Text = "Panel Action";
                node.EndEdit(false);
                string result = null;
                bool enterPressedOk = true;
                Answer(f => f is ActionPropertyForm, form =>
                {
                    // The source box is the TextBox whose text holds the "[ActionStart]" marker.
                    TextBox source = AppFixture.AllControls(form).OfType<TextBox>().First(t => t.Text.Contains("[ActionStart]"));
                    source.Text = source.Text.Replace("\t", "\tWriteLine(\"from the panel\");");
                    source.Focus();
                    // Return is sent to the source box ahead of normal dispatch; PreProcessMessage
                    // returns true only if the control handles the key there, and the later
                    // assertion requires false, so Enter is left to the text box.
                    Message enter = Message.Create(source.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
                    enterPressedOk = source.PreProcessMessage(ref enter);
                    // A second line is added after each ");" so that the run prints two lines, in
                    // this order.
                    source.Text = source.Text.Replace(");", ");" + Environment.NewLine + "\tWriteLine(\"on a new line\");");
                    Button(form, "コンパイル(&B)").PerformClick();
                    // The last TextBox of the dialog holds the compile message, which is read
                    // after the build.
                    result = AppFixture.AllControls(form).OfType<TextBox>().Last().Text;
                    Button(form, "OK").PerformClick();
                });
                // The property click blocks until the answer above presses OK; only then is the
                // run started.
                Item("プロパティ").PerformClick();
                Item("開始").PerformClick();
                Assert.False(enterPressedOk);
                return result;
            });
            Assert.Equal("コンパイルに成功しました。", compileResult);
            Assert.True(File.Exists(path));
            string done = "アクション 'Panel Action' の実行が完了しました。";
            // The run writes to the console from a worker, so the text is polled for before the
            // exact sequence is checked.
            WaitForConsole(done);
            Assert.Contains("from the panel" + Environment.NewLine + "on a new line" + Environment.NewLine + done, _app.ConsoleText());
            bool listed = _app.OnUi(() =>
            {
                // The delete click opens a confirmation dialog, which must be answered before the
                // click returns.
                Answer(f => f.Text == "削除の確認", form => Button(form, "OK").PerformClick());
                Item("削除").PerformClick();
                return Tree().Nodes["UserActions"].Nodes.ContainsKey("Panel Action");
            });
            Assert.False(File.Exists(path));
            Assert.False(listed);
        }

        [Fact]
        public void EnterRunsAnActionButNotWhileRecording()
        {
            // WriteAction returns the action's file name without its extension, which is then
            // joined to ".xml".
            string path = Path.Combine(ProjectUtility.GetUserActionsDirectory(), _app.WriteAction("Quiet", "[ActionStart]\npublic void Start()\n{\n}") + ".xml");
            string started = "アクション 'Quiet' を実行します。";
            string[] recording = _app.OnUi(() =>
            {
                Item("更新").PerformClick();
                TreeView tree = Tree();
                ((ToolStripDropDownButton)Item("操作の記録")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "C#(&C)").PerformClick();
                // The action is selected while recording is on; Enter must not start it, which the
                // console snapshot taken next shows.
                tree.SelectedNode = tree.Nodes["UserActions"].Nodes["Quiet"];
                PressEnter(tree);
                string console = _app.ConsoleText();
                Item("停止").PerformClick();
                // After stopping, the selected node's ActionSettings give the recorded file's
                // path, which is kept so that the file can be deleted below.
                string recordedPath = ((ActionSettings)tree.SelectedNode.Tag).FilePath;
                // With recording off, reselecting Quiet and pressing Enter should start the run,
                // whose end is awaited below.
                tree.SelectedNode = tree.Nodes["UserActions"].Nodes["Quiet"];
                PressEnter(tree);
                return new[] { console, recordedPath };
            });
            string done = "アクション 'Quiet' の実行が完了しました。";
            WaitForConsole(done);
            // Both files are deleted and the tree is refreshed before the asserts, so no action is
            // left behind even when an assertion fails.
            File.Delete(recording[1]);
            File.Delete(path);
            _app.OnUi(() => Item("更新").PerformClick());
            Assert.DoesNotContain(started, recording[0]);
            Assert.Contains(started + Environment.NewLine + done, _app.ConsoleText());
        }

        /// <summary>
        /// Waits up to ten seconds for the text to reach the console, as a run's worker writes it.
        /// </summary>
        private void WaitForConsole(string text)
        {
            // At most 100 polls of 100 ms each are made; on timeout the method returns without
            // error and the caller's assertion fails.
            for (int wait = 0; wait < 100 && !_app.ConsoleText().Contains(text); wait++)
            {
                Thread.Sleep(100);
            }
        }

        private static void PressEnter(TreeView tree)
        {
            // The protected OnKeyDown is invoked by reflection, raising the tree's KeyDown
            // handlers as a Return press would, with no real keyboard input.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Return) });
        }

        [Fact]
        public void SystemActionIsReadOnlyUnlessSystemActionsMayBeEdited()
        {
            var settings = new ActionSettings() { SourceCode = "[ActionStart]\npublic void Start()\n{\n}" };
            settings.FilePath = Path.Combine(ProjectUtility.GetSystemActionsDirectory(), "Kept.xml");
            // The file at this path is listed under "SystemActions" after the refresh and is
            // deleted in finally.
            settings.Initialize(true);
            try
            {
                _app.OnUi(() =>
                {
                    Item("更新").PerformClick();
                    TreeNode node = Tree().Nodes["SystemActions"].Nodes["Kept"];
                    Tree().SelectedNode = node;
                    Assert.False(Item("名前の変更").Enabled);
                    // BeginEdit is tried directly as well, and the node must still not enter edit
                    // mode.
                    node.BeginEdit();
                    Assert.False(node.IsEditing);
                    bool readOnly = false;
                    // The property dialog still opens; its source box is read and the dialog is
                    // cancelled, so nothing is saved.
                    Answer(f => f is ActionPropertyForm, form =>
                    {
                        readOnly = AppFixture.AllControls(form).OfType<TextBox>().First(t => t.Text.Contains("[ActionStart]")).ReadOnly;
                        Button(form, "キャンセル").PerformClick();
                    });
                    Item("プロパティ").PerformClick();
                    Assert.True(readOnly);
                });
                // The file is checked after the UI steps to show that none of them removed it.
                Assert.True(File.Exists(settings.FilePath));
            }
            finally
            {
                File.Delete(settings.FilePath);
                _app.OnUi(() => Item("更新").PerformClick());
            }
        }

        [Fact]
        public void TabMenuClosesLeftRightAndAllButOne()
        {
            // With five tabs and a right-click on index 2, closing the left tabs keeps 2, 3 and 4
            // and closing the right tabs keeps 0, 1 and 2; closing all but the tab at index 1
            // keeps only 1.
            Assert.Equal(new[] { 2, 3, 4 }, CloseFromMenu(2, "DeleteLeftTab_Click"));
            Assert.Equal(new[] { 0, 1, 2 }, CloseFromMenu(2, "DeleteRightTab_Click"));
            Assert.Equal(new[] { 1 }, CloseFromMenu(1, "DeleteExceptTab_Click"));
        }

        /// <summary>
        /// Opens five tabs, right-clicks one, runs the menu entry's handler and returns the indexes of
        /// the tabs that stay.
        /// </summary>
        private int[] CloseFromMenu(int index, string handler)
        {
            // The reset comes before setup, so each of the three calls starts from the same tabs.
            _app.ResetTabs();
            TabPage[] pages = _app.OnUi(() =>
            {
                AdvancedTabControl tabs = _app.Form.TabControl;
                // Tabs are appended until there are five, whatever number the reset left.
                while (tabs.TabPages.Count < 5)
                {
                    _app.Form.AppendNewTab("about:blank");
                }
                System.Drawing.Rectangle tab = tabs.GetTabRect(index);
                // The click lands at the center of the tab's rectangle, so the control maps it to
                // that tab.
                var click = new MouseEventArgs(MouseButtons.Right, 1, tab.X + tab.Width / 2, tab.Y + tab.Height / 2, 0);
                // OnMouseDown is invoked by reflection, and the handler invoked next is expected
                // to act relative to the clicked tab.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { click });
                // The pages are copied before the handler runs, so that the remaining pages can
                // still be found by their old indexes.
                TabPage[] all = tabs.TabPages.Cast<TabPage>().ToArray();
                // The private handler is called by name with a null sender and empty event args.
                typeof(AdvancedTabControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { null, EventArgs.Empty });
                return all;
            });
            // Each remaining page maps to its index in the snapshot; for example, closing to the
            // left of index 2 returns {2, 3, 4}.
            return _app.OnUi(() => _app.Form.TabControl.TabPages.Cast<TabPage>().Select(p => Array.IndexOf(pages, p)).ToArray());
        }
    }
}
