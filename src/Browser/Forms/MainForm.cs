using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EldeTor.Commons;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// メインウィンドウです。タブのブラウザ、オートメーションパネル、コンソールを持ちます。
    /// </summary>
    public class MainForm : Form
    {
        private ToolStrip _toolStrip;
        private ToolStripButton _newTabButton;
        private SplitContainer _consoleSplit;
        private SplitContainer _panelSplit;
        private AdvancedTabControl _tabControl;
        private AutomationPanel _automationPanel;
        private TextBox _consoleTextBox;

        public MainForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _toolStrip = new ToolStrip();
            _newTabButton = new ToolStripButton();
            _consoleSplit = new SplitContainer();
            _panelSplit = new SplitContainer();
            _tabControl = new AdvancedTabControl();
            _automationPanel = new AutomationPanel();
            _consoleTextBox = new TextBox();
            this.SuspendLayout();

            _newTabButton.Text = "新しいタブ(&T)";
            _newTabButton.Click += (s, e) => AppendNewTab(GetHomePage());
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Items.Add(_newTabButton);

            _tabControl.Dock = DockStyle.Fill;
            _tabControl.AllowDrop = true;
            _automationPanel.Dock = DockStyle.Fill;
            _panelSplit.Dock = DockStyle.Fill;
            _panelSplit.Panel1.Controls.Add(_tabControl);
            _panelSplit.Panel2.Controls.Add(_automationPanel);

            _consoleTextBox.Dock = DockStyle.Fill;
            _consoleTextBox.Multiline = true;
            _consoleTextBox.ReadOnly = true;
            _consoleTextBox.ScrollBars = ScrollBars.Vertical;
            _consoleSplit.Dock = DockStyle.Fill;
            _consoleSplit.Orientation = Orientation.Horizontal;
            _consoleSplit.Panel1.Controls.Add(_panelSplit);
            _consoleSplit.Panel2.Controls.Add(_consoleTextBox);

            this.Text = "EldeTor Browser";
            this.ClientSize = new Size(1000, 700);
            this.Controls.Add(_consoleSplit);
            this.Controls.Add(_toolStrip);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _panelSplit.SplitterDistance = Math.Max(0, _panelSplit.Width - 300);
            _consoleSplit.SplitterDistance = Math.Max(0, _consoleSplit.Height - 150);
            _tabControl.Multiline = Global.Configuration.TabMultipleLine;
            AppendNewTab(GetHomePage());
        }

        /// <summary>
        /// タブを表示しているコントロールを取得します。
        /// </summary>
        public AdvancedTabControl TabControl
        {
            get { return _tabControl; }
        }

        /// <summary>
        /// 指定したテキストをコンソールに書き込みます。
        /// </summary>
        public void Write(string value)
        {
            _consoleTextBox.AppendText(value);
        }

        /// <summary>
        /// 指定したテキストをコンソールに書き込み、改行します。
        /// </summary>
        public void WriteLine(string value)
        {
            Write(value + Environment.NewLine);
        }

        /// <summary>
        /// ホームページの URL を取得します。取得できない場合は about:blank です。
        /// </summary>
        private static string GetHomePage()
        {
            try
            {
                return WindowsUtility.GetIEHomePage() ?? "about:blank";
            }
            catch
            {
                return "about:blank";
            }
        }

        private static string GetTabTitle(TabBrowser browser)
        {
            string title = browser.DocumentTitle ?? string.Empty;
            int max = Global.Configuration.TabTitleMaxNumber;
            return title.Length > max ? title.Substring(0, max) : title;
        }

        /// <summary>
        /// 新しいタブを追加して選択し、url に移動します。
        /// </summary>
        public TabPage AppendNewTab(string url)
        {
            var page = new TabPage();
            var browser = new TabBrowser();
            browser.Dock = DockStyle.Fill;
            browser.DocumentCompleted += (s, e) => page.Text = GetTabTitle(browser);
            browser.StartNewWindow += (s, e) =>
            {
                e.Cancel = true;
                AppendNewTab(e.Url);
            };
            page.Controls.Add(browser);
            _tabControl.TabPages.Add(page);
            _tabControl.SelectedTab = page;
            browser.Navigate(url);
            return page;
        }

        /// <summary>
        /// 選択されているタブのブラウザを取得します。タブがない場合は null です。
        /// </summary>
        public TabBrowser GetCurrentTabBrowser()
        {
            TabPage page = _tabControl.SelectedTab;
            return page == null ? null : page.Controls[0] as TabBrowser;
        }

        /// <summary>
        /// 表示されている順のタブのコレクションを取得します。
        /// </summary>
        public TabCollection GetTabCollection()
        {
            var tabs = new List<Tab>();
            foreach (TabPage page in _tabControl.TabPages)
            {
                tabs.Add(new Tab((TabBrowser)page.Controls[0]));
            }
            return new TabCollection(tabs);
        }

        public TabBrowser GetRightTabBrowser(TabBrowser browser)
        {
            return GetNeighbourTabBrowser(browser, 1);
        }

        public TabBrowser GetLeftTabBrowser(TabBrowser browser)
        {
            return GetNeighbourTabBrowser(browser, -1);
        }

        private TabBrowser GetNeighbourTabBrowser(TabBrowser browser, int offset)
        {
            int index = _tabControl.TabPages.IndexOf((TabPage)browser.Parent) + offset;
            if (index < 0 || index >= _tabControl.TabPages.Count)
            {
                return null;
            }
            return (TabBrowser)_tabControl.TabPages[index].Controls[0];
        }

        /// <summary>
        /// ブラウザに表示されている内容を PNG で保存します。path が null の場合はダウンロードフォルダに保存します。
        /// </summary>
        public void ActionCapture(TabBrowser browser, string path)
        {
            if (path == null)
            {
                string directory = ProjectUtility.GetDownloadsPath();
                path = Path.Combine(directory, "Capture.png".GetUniqueFileName(directory));
            }
            using (var bitmap = new Bitmap(browser.Width, browser.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(browser.PointToScreen(Point.Empty), Point.Empty, browser.Size);
                }
                using (Stream stream = File.Create(path))
                {
                    bitmap.Save(stream, ImageFormat.Png);
                }
            }
        }
    }
}
