/*
 * Lists action XML files from the system and user action directories under two root folders in a
 * tree, and lets the user run, stop, record, create, rename, delete and edit those actions from a
 * toolbar, a context menu, keys and double clicks. Most commands go to a set of Action methods,
 * which check the worker thread field and the recording flag before acting. RefreshEnabled works
 * out which commands are available from the selected node and those two flags, and it runs after
 * each change of selection or state. A run executes on a background thread that writes its
 * progress to the main form through Invoke. A recording turns the command recorder's output into a
 * new user action file built from a language template. Reload, called on Load, has to run first
 * because it creates the root nodes that the other methods compare against.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace EldeTor.Browser.Forms
{
    public partial class AutomationPanel : UserControl
    {
        #region "Variables"

        /// <summary>
        /// Root folder node for system actions, created by Reload. Other methods compare nodes to
        /// these roots by reference to tell root folders from action nodes and to find which folder
        /// an action belongs to.
        /// </summary>
        private TreeNode _systemActionsNode;
        /// <summary>
        /// Root folder node for user actions; recorded actions are always appended under it.
        /// </summary>
        private TreeNode _userActionsNode;
        /// <summary>
        /// Worker thread of the action now running, or null when idle. ActionRun assigns it, and
        /// the worker's finally block or ActionStop clears it.
        /// </summary>
        private Thread _runningThread;
        /// <summary>
        /// True from ActionRecord until the Stop that saves the recording. While it is set,
        /// RefreshEnabled disables Run, Property, Rename, Remove, New and Record.
        /// </summary>
        private bool _isRecording;
        /// <summary>
        /// Language picked when recording started. ActionStop uses it both to generate source from
        /// the recorder and to choose the template.
        /// </summary>
        private ActionLanguageType _actionLanguageType;

        #endregion

        #region "Constructors"

        public AutomationPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region "Event Listeners"

        private void AutomationPanel_Load(object sender, EventArgs e)
        {
            // In the designer the method returns here, so opening the control there neither reads
            // the action directories nor touches Global state.
            if (this.DesignMode)
            {
                return;
            }
            // Return key presses are marked handled, so the tree does not process the character
            // further. The Return key itself still reaches treeView_KeyDown, which runs the
            // action.
            this.treeView.KeyPress += (s, e2)
            =>
            {
                e2.Handled = e2.KeyChar == (char)Keys.Return;
            };
            this.Reload();
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Rebuilds the whole tree from disk: both roots are recreated, so node references held
        /// from before become stale, and each *.xml file in a directory becomes one action node
        /// through AppendAction. An exception from reading a directory or parsing a file is not
        /// caught here.
        /// </summary>
        public void Reload()
        {
            this.treeView.Nodes.Clear();

            // The arguments are Nodes.Add(key, text, imageKey, selectedImageKey): a fixed key, the
            // visible label, and the folder icon for both image states.
            _systemActionsNode = this.treeView.Nodes.Add("SystemActions", "システムアクション", "folder", "folder");
            string systemActionsDirectoryPath = ProjectUtility.GetSystemActionsDirectory();
            foreach (string filePath in Directory.GetFiles(systemActionsDirectoryPath, "*.xml"))
            {
                AppendAction(filePath, _systemActionsNode);
            }

            _userActionsNode = this.treeView.Nodes.Add("UserActions", "ユーザーアクション", "folder", "folder");
            string userActionsDirectoryPath = ProjectUtility.GetUserActionsDirectory();
            foreach (string filePath in Directory.GetFiles(userActionsDirectoryPath, "*.xml"))
            {
                AppendAction(filePath, _userActionsNode);
            }

            // Nodes are added in file system order. RefreshEnabled runs last because Clear emptied
            // the selection.
            this.treeView.ExpandAll();
            this.RefreshEnabled();
        }

        /// <summary>
        /// Returns Custom when the selected node is the user root or an action under it, and System
        /// otherwise. An action node is first replaced by its parent, so selecting user action A
        /// leads to the user root and then to Custom. It reads SelectedNode directly and needs a
        /// selection; RefreshEnabled calls it only when one exists.
        /// </summary>
        private ActionType GetActionType()
        {
            TreeNode rootNode = this.treeView.SelectedNode;
            if (rootNode.Parent == _systemActionsNode || rootNode.Parent == _userActionsNode)
            {
                rootNode = rootNode.Parent;
            }

            // System is also the result for any node that is neither a root nor a child of one.
            ActionType actionType = ActionType.System;
            if (rootNode == _systemActionsNode)
            {
                actionType = ActionType.System;
            }
            else if (rootNode == _userActionsNode)
            {
                actionType = ActionType.Custom;
            }
            return actionType;
        }

        /// <summary>
        /// Sets the Enabled state of each toolbar button and its context menu twin from the
        /// selection and the two state flags. Action nodes are recognised by an ActionSettings Tag;
        /// the root folders carry none.
        /// </summary>
        private void RefreshEnabled()
        {
            TreeNode node = this.treeView.SelectedNode;

            // Run needs an idle panel and a selected action whose settings allow running.
            if (node != null && node.Tag is ActionSettings
                && _runningThread == null && ((ActionSettings)node.Tag).AllowRun && !_isRecording)
            {
                this.runToolStripButton.Enabled = true;
                this.runToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.runToolStripButton.Enabled = false;
                this.runToolStripMenuItem.Enabled = false;
            }

            // Stop is available whenever a run or a recording is active, whatever is selected.
            if (_runningThread != null || _isRecording)
            {
                this.stopToolStripButton.Enabled = true;
                this.stopToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.stopToolStripButton.Enabled = false;
                this.stopToolStripMenuItem.Enabled = false;
            }

            if (node != null && node.Tag is ActionSettings
                && _runningThread == null && !_isRecording)
            {
                this.propertyToolStripButton.Enabled = true;
                this.propertyToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.propertyToolStripButton.Enabled = false;
                this.propertyToolStripMenuItem.Enabled = false;
            }

            // Rename and Remove also need write permission: either system actions may be edited,
            // or the action sits under the user root. Example: with a system action selected and
            // CanEditSystemActions false, Run and Property stay enabled while these are disabled.
            if (node != null && node.Tag is ActionSettings
                && _runningThread == null && !_isRecording)
            {
                if (Global.Configuration.CanEditSystemActions ||
                    this.GetActionType() == ActionType.Custom)
                {
                    this.renameToolStripButton.Enabled = true;
                    this.removeToolStripButton.Enabled = true;
                    this.renameToolStripMenuItem.Enabled = true;
                    this.removeToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.renameToolStripButton.Enabled = false;
                    this.removeToolStripButton.Enabled = false;
                    this.renameToolStripMenuItem.Enabled = false;
                    this.removeToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                this.renameToolStripButton.Enabled = false;
                this.removeToolStripButton.Enabled = false;
                this.renameToolStripMenuItem.Enabled = false;
                this.removeToolStripMenuItem.Enabled = false;
            }

            // Unlike the other commands, New accepts a root folder as the selection, because the
            // new file goes into the folder of the chosen root.
            if (node != null && _runningThread == null && !_isRecording)
            {
                if (Global.Configuration.CanEditSystemActions ||
                    this.GetActionType() == ActionType.Custom)
                {
                    this.newToolStripDropDownButton.Enabled = true;
                }
                else
                {
                    this.newToolStripDropDownButton.Enabled = false;
                }
            }
            else
            {
                this.newToolStripDropDownButton.Enabled = false;
            }

            // Recording can start with nothing selected; it needs only that no run or recording is
            // in progress.
            if (_runningThread == null && !_isRecording)
            {
                this.recordToolStripDropDownButton.Enabled = true;
            }
            else
            {
                this.recordToolStripDropDownButton.Enabled = false;
            }
        }

        /// <summary>
        /// The toolbar handlers only forward to the Action methods, which hold all the guards, so
        /// toolbar, context menu and keyboard act alike.
        /// </summary>
        private void runToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionRun();
        }

        private void stopToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionStop();
        }

        private void recordVbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionRecord(ActionLanguageType.VisualBasic);
        }

        private void recordCsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionRecord(ActionLanguageType.CSharp);
        }

        private void propertyToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionProperty();
        }
        private void renameToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionRename();
        }
        private void newVbToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.VisualBasic);
        }

        private void newCsToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.CSharp);
        }

        private void newVbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.VisualBasic);
        }

        private void newCsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.CSharp);
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            this.ActionRemove();
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            this.Reload();
        }

        /// <summary>
        /// Starts the selected action on a new background thread. Guards reject a second run, a run
        /// during recording, no selection, a root folder, and an action whose AllowRun is false.
        /// Root nodes are filtered out before the cast, so only action nodes reach it.
        /// </summary>
        private void ActionRun()
        {
            if (_runningThread != null || _isRecording)
            {
                return;
            }
            TreeNode node = this.treeView.SelectedNode;
            if (node == null)
            {
                return;
            }
            if (node == _userActionsNode || node == _systemActionsNode)
            {
                return;
            }
            if (!((ActionSettings)node.Tag).AllowRun)
            {
                return;
            }

            // The name is read from the node on the UI thread and captured as a plain string. The
            // executor receives that name, not the file path.
            string actionName = node.Text;
            ActionExecutor executor = new ActionExecutor();

            Global.MainForm.WriteLine("アクション '" + actionName + "' を実行します。");
            Thread thread = new Thread(() =>
                {
                    try
                    {
                        // The inner try reports the action's own outcome. An ActionException also
                        // prints its message; any other failure prints only the generic error
                        // line.
                        try
                        {
                            executor.Execute(actionName);
                            // Output goes through Invoke because the main form's controls belong
                            // to the UI thread. The worker waits until each message has been
                            // written.
                            Global.MainForm.Invoke(new Action(() =>
                            {
                                Global.MainForm.WriteLine("アクション '" + actionName + "' の実行が完了しました。");
                            }));
                        }
                        catch (ThreadAbortException)
                        {
                            // Rethrown so that an abort skips the generic Exception handler below
                            // and reaches the outer handler, which reports a stop instead of an
                            // error.
                            throw;
                        }
                        catch (ActionException ex)
                        {
                            Global.MainForm.Invoke(new Action(() =>
                            {
                                Global.MainForm.WriteLine("実行中にエラーが発生しました。");
                                Global.MainForm.WriteLine(ex.Message);
                            }));
                        }
                        catch (Exception)
                        {
                            Global.MainForm.Invoke(new Action(() =>
                            {
                                Global.MainForm.WriteLine("実行中にエラーが発生しました。");
                            }));
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Reached when ActionStop aborts the thread during execution.
                        Global.MainForm.Invoke(new Action(() =>
                        {
                            Global.MainForm.WriteLine("実行を停止しました。");
                        }));
                    }
                    catch (Exception)
                    {
                        // Catches failures raised while reporting, such as an exception thrown by
                        // an Invoke call inside the inner handlers.
                        Global.MainForm.Invoke(new Action(() =>
                        {
                            Global.MainForm.WriteLine("実行中にエラーが発生しました。");
                        }));
                    }
                    finally
                    {
                        // This runs on every exit path, including abort, so the Run button becomes
                        // enabled again; the RefreshEnabled call is marshalled to the UI thread. The
                        // field is cleared only while it still holds this thread, not a newer run.
                        Interlocked.CompareExchange(ref _runningThread, null, Thread.CurrentThread);
                        Global.MainForm.Invoke(new Action(() =>
                        {
                            this.RefreshEnabled();
                        }));
                    }

                });
            // _runningThread is assigned before the thread starts, so even a very short action
            // clears it in its finally block.
            _runningThread = thread;
            thread.Start();
            // Run is now disabled and Stop enabled, because _runningThread is set.
            this.RefreshEnabled();
        }

        /// <summary>
        /// Stop covers two cases: it aborts a running action, or it ends a recording and saves it
        /// as a new user action.
        /// </summary>
        private void ActionStop()
        {
            if (_runningThread != null)
            {
                // Abort raises ThreadAbortException inside the worker. The field is cleared here
                // at once, so the panel treats the run as stopped before the worker's finally
                // block has run; that block leaves a newer run's thread in place.
                _runningThread.Abort();
                _runningThread = null;
                // ActionStop does not refresh the buttons itself on this path; they update when
                // the aborted worker reaches its finally block.
                return;
            }
            // Running and recording exclude each other through RefreshEnabled and the guards, so
            // Stop ends whichever of the two is active.
            if (_isRecording)
            {
                // Focus returns to the tree before the recorded node is added and selected.
                this.treeView.Focus();

                // The flag and the recorder are switched off before the source is read, so nothing
                // more is captured into it.
                _isRecording = false;
                Global.CommandRecorder.IsEnabled = false;
                string source = Global.CommandRecorder.GetSourceCode(_actionLanguageType);
                // Recordings always go to the user actions directory and under the user root node,
                // whatever is selected.
                string saveFolder = ProjectUtility.GetUserActionsDirectory();
                string recordedActionPath = this.CreateRecordedAction(saveFolder,
                                                source, _actionLanguageType);
                // Null means CreateRecordedAction has already shown an error. In that case the
                // tree stays unchanged and no file is written for the recording.
                if (recordedActionPath != null)
                {
                    TreeNode node = this.AppendAction(recordedActionPath, _userActionsNode);
                    // Selecting the new node raises AfterSelect, which also refreshes the button
                    // states.
                    this.treeView.SelectedNode = node;
                }

                this.RefreshEnabled();
            }
        }

        /// <summary>
        /// Begins recording. The recorder is cleared and enabled, the language is kept for
        /// ActionStop, and the sleep option is taken from configuration. Nothing is written to disk
        /// until Stop.
        /// </summary>
        private void ActionRecord(ActionLanguageType languageType = ActionLanguageType.CSharp)
        {
            _isRecording = true;
            Global.CommandRecorder.Clear();
            _actionLanguageType = languageType;
            Global.CommandRecorder.IsEnabled = true;
            Global.CommandRecorder.IsEnabledSleep = Global.Configuration.IsEnabledRecordSleep;
            Global.CommandRecorder.Start();


            // The current tab's address is recorded first, so the recording starts from that page.
            // Any failure here, such as no tab or no URL, is ignored and recording continues
            // without it.
            try
            {
                Global.CommandRecorder.AppendNavigate(Global.MainForm.GetCurrentTabBrowser().Url.AbsoluteUri);
            }
            catch { }

            // Disables Run, Record and the editing commands, and enables Stop.
            this.RefreshEnabled();
        }

        /// <summary>
        /// Opens the property dialog for the selected action. The dialog is read-only for a system
        /// action when system actions may not be edited.
        /// </summary>
        private void ActionProperty()
        {
            if (_runningThread != null)
            {
                return;
            }
            TreeNode node = this.treeView.SelectedNode;
            if (node == null)
            {
                return;
            }
            if (node == _userActionsNode || node == _systemActionsNode)
            {
                return;
            }
            string actionFilePath = ((ActionSettings)node.Tag).FilePath;

            ActionPropertyForm form = new ActionPropertyForm();
            form.ActionFilePath = actionFilePath;
            form.IsReadOnly = !Global.Configuration.CanEditSystemActions &&
                this.GetActionType() == ActionType.System;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog();
            // After an editable dialog closes, however it was closed, the settings are reloaded
            // from the file. The node's Tag and icon then follow the new AllowRun value: runnable
            // actions show execCode, the others code.
            if (!form.IsReadOnly)
            {
                ActionSettings settings = ActionSettings.FromFile(actionFilePath);
                node.Tag = settings;
                if (settings.AllowRun)
                {
                    node.ImageKey = "execCode";
                    node.SelectedImageKey = "execCode";
                }
                else
                {
                    node.ImageKey = "code";
                    node.SelectedImageKey = "code";
                }
            }
            form.Dispose();
        }

        /// <summary>
        /// Only opens label editing. The checks in treeView_BeforeLabelEdit and the file move in
        /// treeView_AfterLabelEdit do the rest.
        /// </summary>
        private void ActionRename()
        {
            if (_runningThread != null)
            {
                return;
            }
            if (!Global.Configuration.CanEditSystemActions &&
                (this.GetActionType() == ActionType.System))
            {
                return;
            }
            TreeNode node = this.treeView.SelectedNode;
            if (node == null)
            {
                return;
            }
            node.BeginEdit();
        }

        /// <summary>
        /// Creates a template-based action file in the folder of the selected root, or of the
        /// selected action's root, and adds its node to the tree, selected and focused.
        /// </summary>
        private void ActionNew(ActionLanguageType languageType = ActionLanguageType.CSharp)
        {
            if (_runningThread != null)
            {
                return;
            }
            if (!Global.Configuration.CanEditSystemActions &&
                (this.GetActionType() == ActionType.System))
            {
                return;
            }
            string path = null;
            string saveFolder = null;
            TreeNode rootNode = this.treeView.SelectedNode;
            // system / user actions フォルダ内に今つくろうとしていた場合
            // system / user actions をルートにして作る。
            if (rootNode.Parent == _systemActionsNode || rootNode.Parent == _userActionsNode)
            {
                rootNode = rootNode.Parent;
            }
            // Any other node has no matching folder, so nothing is created.
            if (rootNode == _systemActionsNode)
            {
                saveFolder = ProjectUtility.GetSystemActionsDirectory();
            }
            else if (rootNode == _userActionsNode)
            {
                saveFolder = ProjectUtility.GetUserActionsDirectory();
            }
            else
            {
                return;
            }
            // CreateNewAction returns null after showing its own error dialog, and the tree is
            // then left alone.
            path = this.CreateNewAction(saveFolder, languageType);
            if (path != null)
            {
                // The node is appended at the end of the root's children; a later Reload places it
                // in file system order.
                TreeNode node = this.AppendAction(path, rootNode);
                this.treeView.SelectedNode = node;

                this.treeView.Focus();
            }
        }

        /// <summary>
        /// Deletes the selected action's file after an OK/Cancel confirmation and removes its node.
        /// Root folders are refused, so node.Parent is one of the two roots.
        /// </summary>
        private void ActionRemove()
        {
            if (_runningThread != null)
            {
                return;
            }
            if (!Global.Configuration.CanEditSystemActions &&
                (this.GetActionType() == ActionType.System))
            {
                return;
            }
            TreeNode node = this.treeView.SelectedNode;
            if (node == _userActionsNode || node == _systemActionsNode)
            {
                return;
            }

            DialogResult result = MessageBox.Show(string.Format(
                "アクション '{0}' を削除してもよろしいですか?", node.Text), "削除の確認", MessageBoxButtons.OKCancel);
            if (result != DialogResult.OK)
            {
                return;
            }
            string actionFilePath = ((ActionSettings)node.Tag).FilePath;
            // The file is deleted before the node is removed, so if File.Delete throws, the node
            // remains.
            File.Delete(actionFilePath);
            node.Parent.Nodes.Remove(node);
        }

        /// <summary>
        /// Adds one action node under parentNode from an action XML file and returns it. The file
        /// name without extension serves as both the node key and its text, so Login.xml becomes
        /// Login. The settings object stored in Tag is what marks the node as an action for the
        /// other methods.
        /// </summary>
        private TreeNode AppendAction(string actionPath, TreeNode parentNode)
        {
            ActionSettings settings = ActionSettings.FromFile(actionPath);
            string actionName = Path.GetFileNameWithoutExtension(actionPath);
            TreeNode node;
            // The image keys match the names given to the image list entries and are chosen by
            // AllowRun.
            if (settings.AllowRun)
            {
                node = parentNode.Nodes.Add(actionName, actionName, "execCode", "execCode");
            }
            else
            {
                node = parentNode.Nodes.Add(actionName, actionName, "code", "code");
            }
            node.Tag = settings;
            return node;
        }

        /// <summary>
        /// Writes a new action file from the language template and returns its full path, or null
        /// after showing an error dialog. Reading the template and saving the file fail separately,
        /// each with its own message.
        /// </summary>
        private string CreateNewAction(string directoryPath, ActionLanguageType languageType = ActionLanguageType.CSharp)
        {
            ActionSettings settings = new ActionSettings();
            settings.LanguageType = languageType;

            // アクションのテンプレートを取得
            string template;
            try
            {
                string templatePath = null;
                // A language other than CSharp or VisualBasic leaves templatePath null, so
                // ReadAllText throws and the template-missing dialog is shown.
                if (languageType == ActionLanguageType.CSharp)
                {
                    templatePath = ProjectUtility.GetActionTemplateDirectory() + "\\CSharp.cs";
                }
                else if (languageType == ActionLanguageType.VisualBasic)
                {
                    templatePath = ProjectUtility.GetActionTemplateDirectory() + "\\VisualBasic.vb";
                }
                template = File.ReadAllText(templatePath, EldeTor.Commons.FileUtility.GetEncoding(templatePath));
                // The {Contents} placeholder becomes a single tab, which leaves an empty indented
                // body for the user to fill in.
                template = template.Replace(@"{Contents}", "\t");
                settings.SourceCode = template;
            }
            catch
            {
                MessageBox.Show("テンプレートファイルが見つかりませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            string filePath = null;
            try
            {
                // GetUniqueFileName supplies a file name based on New Action.xml for this
                // directory; the new node's name is that file name without its extension.
                string name = EldeTor.Commons.FileUtility.GetUniqueFileName(@"New Action.xml", directoryPath);
                filePath = directoryPath + "\\" + name;
                settings.Save(filePath);
            }
            catch
            {
                MessageBox.Show("アクションファイルの書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return filePath;
        }

        /// <summary>
        /// Follows the same steps as CreateNewAction, but the placeholder receives the recorded
        /// source and the base name is Record Action.xml.
        /// </summary>
        private string CreateRecordedAction(string directoryPath, string recordedSource, ActionLanguageType languageType = ActionLanguageType.CSharp)
        {
            ActionSettings settings = new ActionSettings();
            settings.LanguageType = languageType;

            // アクションのテンプレートを取得
            string template;
            try
            {
                string templatePath = null;
                if (languageType == ActionLanguageType.CSharp)
                {
                    templatePath = ProjectUtility.GetActionTemplateDirectory() + "\\CSharp.cs";
                }
                else if (languageType == ActionLanguageType.VisualBasic)
                {
                    templatePath = ProjectUtility.GetActionTemplateDirectory() + "\\VisualBasic.vb";
                }
                template = File.ReadAllText(templatePath, EldeTor.Commons.FileUtility.GetEncoding(templatePath));
                // Trailing line endings are removed before insertion. Example: a\r\nb\r\n becomes
                // a\r\nb\r after TrimEnd('\n'), then a\r\nb after TrimEnd('\r'); with two trailing
                // CRLFs, one line break remains.
                template = template.Replace(@"{Contents}", recordedSource.TrimEnd('\n').TrimEnd('\r'));
                settings.SourceCode = template;
            }
            catch
            {
                MessageBox.Show("テンプレートファイルが見つかりませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            string filePath = null;
            try
            {
                string name = EldeTor.Commons.FileUtility.GetUniqueFileName(@"Record Action.xml", directoryPath);
                filePath = directoryPath + "\\" + name;
                settings.Save(filePath);
            }
            catch
            {
                MessageBox.Show("アクションファイルの書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return filePath;
        }

        #endregion

        #region "treeview Event Listeners"

        /// <summary>
        /// Cancels label editing while an action runs, for either root folder, and for system
        /// actions when they may not be edited. The checks are independent, and any one of them
        /// cancels. The permission check reads the selected node, which is the node being edited
        /// when editing starts from F2 or Rename.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (_runningThread != null)
            {
                e.CancelEdit = true;
            }
            if (e.Node == _userActionsNode || e.Node == _systemActionsNode)
            {
                e.CancelEdit = true;
            }
            if (!Global.Configuration.CanEditSystemActions &&
                (this.GetActionType() == ActionType.System))
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Applies a finished label edit by renaming the action file. Label is null when the edit
        /// ends without a change, and an empty label is refused as well; CancelEdit keeps the old
        /// text.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            try
            {
                string sourcePath = ((ActionSettings)e.Node.Tag).FilePath;
                // The new file stays in the same directory as the old one, with .xml appended to
                // the label.
                string destPath = Path.GetDirectoryName(sourcePath) + "\\" + e.Label + ".xml";
                if (sourcePath == destPath)
                {
                    return;
                }
                // A name already used in either directory is refused. Example: renaming user
                // action A to B fails while B.xml exists among the system actions.
                if (File.Exists(ProjectUtility.GetSystemActionsDirectory() + "\\" + e.Label + ".xml")
                    || File.Exists(ProjectUtility.GetUserActionsDirectory() + "\\" + e.Label + ".xml"))
                {
                    e.CancelEdit = true;
                    MessageBox.Show("指定された名前は既に存在します。別の名前を指定してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After the error, the edit reopens so the user can type another name.
                    this.ActionRename();
                    return;
                }
                // The file is moved before FilePath is updated, so a failed move leaves the Tag
                // pointing at the old file and the catch cancels the edit.
                File.Move(sourcePath, destPath);
                ((ActionSettings)e.Node.Tag).FilePath = destPath;
            }
            catch
            {
                // Any failure, for example a label that is not a valid file name, cancels the edit
                // and keeps the old text.
                e.CancelEdit = true;
                MessageBox.Show("名前の変更に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keyboard map: Shift+Enter and Ctrl+Enter open properties, F2 starts renaming, Enter runs
        /// and Delete removes. With Shift or Control held, only Enter does anything, so
        /// Shift+Delete removes nothing.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift)
            {
                if (e.KeyCode == Keys.Return)
                {
                    this.ActionProperty();
                }
            }
            else if (e.Control)
            {
                if (e.KeyCode == Keys.Return)
                {
                    this.ActionProperty();
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                TreeNode node = this.treeView.SelectedNode;
                if (node != null)
                {
                    // BeginEdit is called directly, so only the checks in treeView_BeforeLabelEdit
                    // apply here, not those in ActionRename.
                    node.BeginEdit();
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ActionRun();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                this.ActionRemove();
            }

        }

        /// <summary>
        /// Double clicks use the same mapping: with Shift or Control held they open properties, and
        /// a plain double click runs the selected action. Control.ModifierKeys reads the keys held
        /// while the event is handled.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                this.ActionProperty();
            }
            else if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                this.ActionProperty();
            }
            else
            {
                this.ActionRun();
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.RefreshEnabled();
        }

        /// <summary>
        /// A right click does not select a node on its own, so the clicked node is selected here
        /// and the context menu commands act on it.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.treeView.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Shows the context menu at the pointer, in tree coordinates, on every release of the
        /// right button. Over empty space its commands act on the current selection.
        /// </summary>
        private void treeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            Point mousePosition = new Point(e.X, e.Y);
            contextMenuStrip.Show(treeView, mousePosition);
        }

        #endregion

        /// <summary>
        /// The context menu handlers forward to the same Action methods as the toolbar.
        /// </summary>
        private void newCsToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.CSharp);
        }

        private void newVbtoolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.ActionNew(ActionLanguageType.VisualBasic);
        }

        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionRun();
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionStop();
        }

        private void recordVbToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.ActionRecord(ActionLanguageType.VisualBasic);
        }

        private void recordCsToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.ActionRecord(ActionLanguageType.CSharp);
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionRemove();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionRename();
        }

        private void propertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActionProperty();
        }
    }
}
