/*
 * Dialog with one row per configuration setting, filled from Global.Configuration when it loads.
 * Store runs for both OK and Apply. It copies every field into the shared configuration, saves it
 * and makes the main window apply it again. Apply starts disabled, is enabled by any data change
 * after loading, and is disabled again after each store.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EldeTor.Commons;
using EldeTor.Commons.Forms;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// 構成情報を編集するダイアログです。OK と適用で Global.Configuration に保存します。
    /// </summary>
    public class ConfigurationForm : Form
    {
        private FolderSelector _downloadsPathSelector;
        private FolderSelector _systemActionsPathSelector;
        private FolderSelector _userActionsPathSelector;
        private ComboBox _downloaderTypeComboBox;
        private ComboBox _middleClickComboBox;
        private ComboBox _middleClickShiftComboBox;
        private ComboBox _middleClickControlComboBox;
        private ComboBox _middleClickAltComboBox;
        private TextBox _tabTitleMaxNumberTextBox;
        private CheckBox _tabMultipleLineCheckBox;
        private CheckBox _canEditSystemActionsCheckBox;
        private CheckBox _isEnabledRecordSleepCheckBox;
        private EditGrid _searchItemsGrid;
        private Button _okButton;
        private Button _cancelButton;
        private Button _applyButton;
        /// <summary>
        /// Y position for the next row. AddRow advances it, and the buttons and the client height
        /// are placed from its final value.
        /// </summary>
        private int _top = 8;

        public ConfigurationForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _downloadsPathSelector = AddRow("ダウンロードフォルダ", new FolderSelector());
            _systemActionsPathSelector = AddRow("システムアクションのフォルダ", new FolderSelector());
            _userActionsPathSelector = AddRow("ユーザーアクションのフォルダ", new FolderSelector());
            _downloaderTypeComboBox = AddRow("ダウンロードの方法", CreateComboBox(typeof(DownloaderType)));
            _middleClickComboBox = AddRow("中クリック", CreateComboBox(typeof(MouseClickActionType)));
            _middleClickShiftComboBox = AddRow("Shift + 中クリック", CreateComboBox(typeof(MouseClickActionType)));
            _middleClickControlComboBox = AddRow("Ctrl + 中クリック", CreateComboBox(typeof(MouseClickActionType)));
            _middleClickAltComboBox = AddRow("Alt + 中クリック", CreateComboBox(typeof(MouseClickActionType)));
            _tabTitleMaxNumberTextBox = AddRow("タブのタイトルの最大文字数", new TextBox() { Width = 60 });
            _tabMultipleLineCheckBox = AddRow(null, new CheckBox() { Text = "タブを複数行で表示する", AutoSize = true });
            _canEditSystemActionsCheckBox = AddRow(null, new CheckBox() { Text = "システムアクションを編集できる", AutoSize = true });
            _isEnabledRecordSleepCheckBox = AddRow(null, new CheckBox() { Text = "操作の記録で待ち時間を記録する", AutoSize = true });
            _searchItemsGrid = AddRow("検索", new EditGrid() { Height = 160, Width = 376 });
            _searchItemsGrid.ItemType = typeof(SearchItem);
            _searchItemsGrid.ReadOnly = false;

            _okButton = new Button() { Text = "OK", Location = new Point(340, _top + 8) };
            _okButton.Click += (s, e) => { Store(); DialogResult = DialogResult.OK; };
            _cancelButton = new Button() { Text = "キャンセル", Location = new Point(421, _top + 8), DialogResult = DialogResult.Cancel };
            _applyButton = new Button() { Text = "適用(&A)", Location = new Point(502, _top + 8), Enabled = false };
            _applyButton.Click += (s, e) => Store();
            this.Controls.AddRange(new Control[] { _okButton, _cancelButton, _applyButton });
            this.CancelButton = _cancelButton;
            this.ClientSize = new Size(590, _top + 40);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "設定";
            this.Load += ConfigurationForm_Load;
        }

        /// <summary>
        /// Places a row at _top: an optional label at x 12, and the control at x 200 after a label
        /// or at x 12 without one. It then advances _top by the control's height plus 6, so a
        /// 20-high control at 8 moves the next row to 34.
        /// </summary>
        private T AddRow<T>(string label, T control) where T : Control
        {
            if (label != null)
            {
                this.Controls.Add(new Label() { Text = label, Location = new Point(12, _top + 4), AutoSize = true });
            }
            control.Location = new Point(label == null ? 12 : 200, _top);
            if (control is FolderSelector)
            {
                // Folder selectors are widened to 380, whatever their own width is.
                control.Width = 380;
            }
            this.Controls.Add(control);
            _top += control.Height + 6;
            return control;
        }

        /// <summary>
        /// Drop-down-only, so the user can pick only among the items CreateItems adds for the type;
        /// Store turns the chosen text back into a value with TextToEnum.
        /// </summary>
        private static ComboBox CreateComboBox(Type type)
        {
            var comboBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
            comboBox.CreateItems(type);
            return comboBox;
        }

        private void ConfigurationForm_Load(object sender, EventArgs e)
        {
            Configuration configuration = Global.Configuration;
            // Stored paths go through ConvertFromSpecialText for display and back through
            // ConvertToSpecialText in Store.
            _downloadsPathSelector.Path = ProjectUtility.ConvertFromSpecialText(configuration.DownloadsPath);
            _systemActionsPathSelector.Path = ProjectUtility.ConvertFromSpecialText(configuration.SystemActionsPath);
            _userActionsPathSelector.Path = ProjectUtility.ConvertFromSpecialText(configuration.UserActionsPath);
            _downloaderTypeComboBox.Text = configuration.DownloaderType.GetText();
            _middleClickComboBox.Text = configuration.MouseMiddleClickAction.GetText();
            _middleClickShiftComboBox.Text = configuration.MouseMiddleClickShiftKeyAction.GetText();
            _middleClickControlComboBox.Text = configuration.MouseMiddleClickControlKeyAction.GetText();
            _middleClickAltComboBox.Text = configuration.MouseMiddleClickAltKeyAction.GetText();
            _tabTitleMaxNumberTextBox.Text = configuration.TabTitleMaxNumber.ToString();
            _tabMultipleLineCheckBox.Checked = configuration.TabMultipleLine;
            _canEditSystemActionsCheckBox.Checked = configuration.CanEditSystemActions;
            _isEnabledRecordSleepCheckBox.Checked = configuration.IsEnabledRecordSleep;
            // Items are cloned, so grid edits reach the configuration only when Store replaces
            // SearchItems.
            _searchItemsGrid.Initialize();
            foreach (SearchItem item in configuration.SearchItems)
            {
                _searchItemsGrid.AddRow(item.Clone());
            }
            // Hooked up only after every field is filled, so loading the values does not itself
            // enable Apply.
            FormUtility.AddDataChangedEvent(this, () => _applyButton.Enabled = true);
        }

        /// <summary>
        /// 画面の値を構成情報に格納して保存し、メインウィンドウに反映します。
        /// </summary>
        private void Store()
        {
            Configuration configuration = Global.Configuration;
            configuration.DownloadsPath = ProjectUtility.ConvertToSpecialText(_downloadsPathSelector.Path);
            configuration.SystemActionsPath = ProjectUtility.ConvertToSpecialText(_systemActionsPathSelector.Path);
            configuration.UserActionsPath = ProjectUtility.ConvertToSpecialText(_userActionsPathSelector.Path);
            configuration.DownloaderType = EnumHelper.TextToEnum<DownloaderType>(_downloaderTypeComboBox.Text);
            configuration.MouseMiddleClickAction = EnumHelper.TextToEnum<MouseClickActionType>(_middleClickComboBox.Text);
            configuration.MouseMiddleClickShiftKeyAction = EnumHelper.TextToEnum<MouseClickActionType>(_middleClickShiftComboBox.Text);
            configuration.MouseMiddleClickControlKeyAction = EnumHelper.TextToEnum<MouseClickActionType>(_middleClickControlComboBox.Text);
            configuration.MouseMiddleClickAltKeyAction = EnumHelper.TextToEnum<MouseClickActionType>(_middleClickAltComboBox.Text);
            // A non-numeric entry keeps the previous maximum instead of failing.
            int number;
            if (int.TryParse(_tabTitleMaxNumberTextBox.Text, out number))
            {
                configuration.TabTitleMaxNumber = number;
            }
            configuration.TabMultipleLine = _tabMultipleLineCheckBox.Checked;
            configuration.CanEditSystemActions = _canEditSystemActionsCheckBox.Checked;
            configuration.IsEnabledRecordSleep = _isEnabledRecordSleepCheckBox.Checked;
            configuration.SearchItems = _searchItemsGrid.GetList<SearchItem>();
            configuration.Save();
            // The configuration is saved before the main window applies it, and Apply stays
            // disabled until the next change.
            Global.MainForm.ApplyConfiguration();
            _applyButton.Enabled = false;
        }
    }
}
