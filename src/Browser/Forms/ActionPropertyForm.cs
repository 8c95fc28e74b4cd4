/*
 * Dialog that loads an action's settings from ActionFilePath when it is shown and fills the
 * editors from them. On OK it writes the edited values back into that same settings object and
 * saves it. The compile button runs a trial compile on a copy that carries the current edits, then
 * shows success or the exception message in the result box. IsReadOnly is read at load time: it
 * locks the editors and makes OK skip saving.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクションのプロパティを表示・編集するダイアログです。
    /// </summary>
    public class ActionPropertyForm : Form
    {
        /// <summary>
        /// Loaded in the Load handler, then written back and saved by OK; compiling works on a
        /// clone of it instead.
        /// </summary>
        private ActionSettings _settings;
        private Label _languageLabel;
        private TextBox _explanationTextBox;
        private CheckBox _allowRunCheckBox;
        private TextBox _sourceCodeTextBox;
        private TextBox _importsNamespacesTextBox;
        private TextBox _referencedAssembliesTextBox;
        private TextBox _compileResultTextBox;
        private Button _compileButton;
        private Button _okButton;
        private Button _cancelButton;

        /// <summary>
        /// 表示するアクションファイルのパスを取得・設定します。
        /// </summary>
        public string ActionFilePath { get; set; }

        /// <summary>
        /// 読み取り専用で表示するかを取得・設定します。
        /// </summary>
        public bool IsReadOnly { get; set; }

        public ActionPropertyForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _languageLabel = new Label() { Location = new Point(12, 4), AutoSize = true };
            _allowRunCheckBox = new CheckBox() { Text = "実行を許可する(&A)", Location = new Point(300, 8), AutoSize = true };
            _explanationTextBox = CreateTextBox(36, 40, false);
            _sourceCodeTextBox = CreateTextBox(100, 260, true);
            _sourceCodeTextBox.AcceptsTab = true;
            _sourceCodeTextBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            _importsNamespacesTextBox = CreateTextBox(384, 80, true);
            _importsNamespacesTextBox.Width = 282;
            _referencedAssembliesTextBox = CreateTextBox(384, 80, true);
            _referencedAssembliesTextBox.Left = 306;
            _referencedAssembliesTextBox.Width = 282;
            _compileResultTextBox = CreateTextBox(500, 60, true);
            _compileResultTextBox.ReadOnly = true;
            _compileButton = new Button() { Text = "コンパイル(&B)", Location = new Point(12, 570), Width = 100 };
            _compileButton.Click += compileButton_Click;
            _okButton = new Button() { Text = "OK", Location = new Point(432, 570), DialogResult = DialogResult.OK };
            _okButton.Click += okButton_Click;
            _cancelButton = new Button() { Text = "キャンセル", Location = new Point(513, 570), DialogResult = DialogResult.Cancel };

            this.Controls.AddRange(new Control[] {
                _languageLabel, _allowRunCheckBox,
                new Label() { Text = "説明", Location = new Point(12, 21), AutoSize = true }, _explanationTextBox,
                new Label() { Text = "ソースコード", Location = new Point(12, 84), AutoSize = true }, _sourceCodeTextBox,
                new Label() { Text = "インポートする名前空間", Location = new Point(12, 368), AutoSize = true }, _importsNamespacesTextBox,
                new Label() { Text = "参照アセンブリ", Location = new Point(306, 368), AutoSize = true }, _referencedAssembliesTextBox,
                new Label() { Text = "コンパイル結果", Location = new Point(12, 484), AutoSize = true }, _compileResultTextBox,
                _compileButton, _okButton, _cancelButton });
            this.AcceptButton = _okButton;
            this.CancelButton = _cancelButton;
            this.ClientSize = new Size(600, 605);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "アクションのプロパティ";
            this.Load += ActionPropertyForm_Load;
        }

        /// <summary>
        /// Every box sits at x 12 and is 576 wide. Multiline boxes accept Enter and get both scroll
        /// bars, and wrapping is off so long code lines scroll rather than break.
        /// </summary>
        private static TextBox CreateTextBox(int top, int height, bool multiline)
        {
            return new TextBox()
            {
                Location = new Point(12, top),
                Size = new Size(576, height),
                Multiline = multiline,
                AcceptsReturn = multiline,
                ScrollBars = multiline ? ScrollBars.Both : ScrollBars.None,
                WordWrap = false
            };
        }

        /// <summary>
        /// Reads the file at Load time, so ActionFilePath and IsReadOnly must be set before the
        /// dialog is shown.
        /// </summary>
        private void ActionPropertyForm_Load(object sender, EventArgs e)
        {
            _settings = ActionSettings.FromFile(ActionFilePath);
            // Any language value other than CSharp is shown as Visual Basic.
            _languageLabel.Text = "言語: " + (_settings.LanguageType == ActionLanguageType.CSharp ? "C#" : "Visual Basic");
            _explanationTextBox.Text = _settings.Explanation;
            _allowRunCheckBox.Checked = _settings.AllowRun;
            _sourceCodeTextBox.Text = _settings.SourceCode;
            _importsNamespacesTextBox.Lines = _settings.ImportsNamespaces.ToArray();
            _referencedAssembliesTextBox.Lines = _settings.ReferencedAssemblies.ToArray();

            _explanationTextBox.ReadOnly = IsReadOnly;
            // The check box is disabled instead, because it has no read-only mode.
            _allowRunCheckBox.Enabled = !IsReadOnly;
            _sourceCodeTextBox.ReadOnly = IsReadOnly;
            _importsNamespacesTextBox.ReadOnly = IsReadOnly;
            _referencedAssembliesTextBox.ReadOnly = IsReadOnly;
        }

        /// <summary>
        /// 画面の値を設定に反映します。
        /// </summary>
        private void StoreValues(ActionSettings settings)
        {
            settings.Explanation = _explanationTextBox.Text;
            settings.AllowRun = _allowRunCheckBox.Checked;
            settings.SourceCode = _sourceCodeTextBox.Text;
            // Blank and whitespace-only lines are dropped, so the lines "System", "" and "  " give
            // a one-item list.
            settings.ImportsNamespaces = _importsNamespacesTextBox.Lines.Where(l => l.Trim() != string.Empty).ToList();
            settings.ReferencedAssemblies = _referencedAssembliesTextBox.Lines.Where(l => l.Trim() != string.Empty).ToList();
        }

        private void compileButton_Click(object sender, EventArgs e)
        {
            // The executor adds its own namespace to the settings it compiles, so a copy is used.
            ActionSettings settings = _settings.Clone();
            StoreValues(settings);
            try
            {
                // Only ActionException is caught; its Message already holds any detail text after
                // a newline, and other exceptions leave this handler.
                new ActionExecutor().Compile(settings);
                _compileResultTextBox.Text = "コンパイルに成功しました。";
            }
            catch (ActionException ex)
            {
                _compileResultTextBox.Text = ex.Message;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // OK still closes the dialog through its DialogResult, but nothing is stored or saved.
            if (IsReadOnly)
            {
                return;
            }
            StoreValues(_settings);
            _settings.Save();
        }
    }
}
