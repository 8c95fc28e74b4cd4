/*
 * Builds the main window: a toolbar and an address and search bar sit above a split of tabbed
 * browsers and an automation panel, with a read-only console below. Bar actions report a command
 * to Global.CommandRecorder and then act on the selected tab's TabBrowser. Each completed page
 * gets mshtml handlers that record clicks, typed values and form submits, and that run the
 * configured middle-click action. ConfigurationForm calls ApplyConfiguration after saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EldeTor.Commons;
using mshtml;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// メインウィンドウです。タブのブラウザ、オートメーションパネル、コンソールを持ちます。
    /// </summary>
    public class MainForm : Form
    {
        private ToolStrip _toolStrip;
        private ToolStripButton _backButton;
        private ToolStripButton _forwardButton;
        private Panel _addressPanel;
        private TextBox _addressTextBox;
        private Button _goButton;
        private ToolStripButton _newTabButton;
        private ToolStripButton _captureButton;
        private ToolStripButton _settingsButton;
        private TextBox _searchTextBox;
        private ComboBox _searchComboBox;
        private Button _searchButton;
        private SplitContainer _consoleSplit;
        private SplitContainer _panelSplit;
        private AdvancedTabControl _tabControl;
        private AutomationPanel _automationPanel;
        private TextBox _consoleTextBox;
        /// <summary>
        /// True only while AppendNewTab adds and selects a page, so tabControl_Selected does not
        /// record that selection.
        /// </summary>
        private bool _isSelectingTab;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls are added with the fill split first and the toolbar last. This way the toolbar
        /// and the address panel take the top edge, and the split fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            _toolStrip = new ToolStrip();
            _backButton = new ToolStripButton("戻る");
            _forwardButton = new ToolStripButton("進む");
            _addressPanel = new Panel();
            _addressTextBox = new TextBox();
            _goButton = new Button() { Text = "移動", Dock = DockStyle.Right, Width = 60 };
            _newTabButton = new ToolStripButton("新しいタブ");
            _captureButton = new ToolStripButton("キャプチャ");
            _settingsButton = new ToolStripButton("設定");
            _searchTextBox = new TextBox() { Dock = DockStyle.Right, Width = 160 };
            _searchComboBox = new ComboBox() { Dock = DockStyle.Right, Width = 120 };
            _searchButton = new Button() { Text = "検索", Dock = DockStyle.Right, Width = 60 };
            _consoleSplit = new SplitContainer();
            _panelSplit = new SplitContainer();
            _tabControl = new AdvancedTabControl();
            _automationPanel = new AutomationPanel();
            _consoleTextBox = new TextBox();
            this.SuspendLayout();

            _backButton.Click += (s, e) => GoBack();
            _forwardButton.Click += (s, e) => GoForward();
            _addressTextBox.Dock = DockStyle.Fill;
            _addressTextBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.SuppressKeyPress = true;
                NavigateCurrentTab(_addressTextBox.Text);
            };
            _goButton.Click += (s, e) => NavigateCurrentTab(_addressTextBox.Text);
            _newTabButton.Click += (s, e) => NewTab();
            _captureButton.Click += (s, e) => CaptureCurrentTab();
            _settingsButton.Click += (s, e) =>
            {
                using (var form = new ConfigurationForm())
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog(this);
                }
            };
            _searchTextBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.SuppressKeyPress = true;
                Search();
            };
            _searchComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _searchButton.Click += (s, e) => Search();
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Items.AddRange(new ToolStripItem[] { _backButton, _forwardButton, _newTabButton, _captureButton, _settingsButton });
            _addressPanel.Dock = DockStyle.Top;
            _addressPanel.Height = 24;
            _addressPanel.Controls.AddRange(new Control[] { _addressTextBox, _goButton, _searchTextBox, _searchComboBox, _searchButton });

            _tabControl.Dock = DockStyle.Fill;
            _tabControl.AllowDrop = true;
            _tabControl.Selected += tabControl_Selected;
            _tabControl.TabPageDeleted += (s, e) => Global.CommandRecorder.AppendCloseTabFromUrl(((TabBrowser)e.TabPage.Controls[0]).Url.AbsoluteUri);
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
            this.Controls.Add(_addressPanel);
            this.Controls.Add(_toolStrip);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Leaves the automation panel about 300 pixels on the right and the console about 150
            // at the bottom. Math.Max keeps the distance at zero or more in a small window.
            _panelSplit.SplitterDistance = Math.Max(0, _panelSplit.Width - 300);
            _consoleSplit.SplitterDistance = Math.Max(0, _consoleSplit.Height - 150);
            // Configuration is applied before the first tab so the title length and search list
            // are ready. This home page tab is not recorded, unlike one opened by NewTab.
            ApplyConfiguration();
            AppendNewTab(GetHomePage());
        }

        /// <summary>
        /// 構成情報をタブ、検索の一覧とオートメーションパネルに反映します。
        /// </summary>
        public void ApplyConfiguration()
        {
            _tabControl.Multiline = Global.Configuration.TabMultipleLine;
            foreach (TabPage page in _tabControl.TabPages)
            {
                page.Text = GetTabTitle((TabBrowser)page.Controls[0]);
            }
            _searchComboBox.Items.Clear();
            // Combo items are added in SearchItems order, and Search relies on the selected index
            // matching that list.
            foreach (SearchItem item in Global.Configuration.SearchItems)
            {
                _searchComboBox.Items.Add(item.Text);
            }
            if (_searchComboBox.Items.Count > 0)
            {
                _searchComboBox.SelectedIndex = 0;
            }
            _automationPanel.Reload();
        }

        /// <summary>
        /// 選択されているタブを url に移動します。タブがない場合は新しいタブで開きます。
        /// </summary>
        private void NavigateCurrentTab(string url)
        {
            TabBrowser browser = GetCurrentTabBrowser();
            // The navigation is recorded before the tab check, so it is recorded even when a new
            // tab has to be opened.
            Global.CommandRecorder.AppendNavigate(url);
            if (browser == null)
            {
                AppendNewTab(url);
            }
            else
            {
                browser.Navigate(url);
            }
        }

        private void GoBack()
        {
            TabBrowser browser = GetCurrentTabBrowser();
            // With no tab, nothing is recorded or done; GoForward and CaptureCurrentTab follow the
            // same rule.
            if (browser == null) return;
            Global.CommandRecorder.AppendGoBack();
            browser.GoBack();
        }

        private void GoForward()
        {
            TabBrowser browser = GetCurrentTabBrowser();
            if (browser == null) return;
            Global.CommandRecorder.AppendGoForward();
            browser.GoForward();
        }

        private void NewTab()
        {
            string url = GetHomePage();
            Global.CommandRecorder.AppendNavigateNew(url);
            AppendNewTab(url);
        }

        private void CaptureCurrentTab()
        {
            TabBrowser browser = GetCurrentTabBrowser();
            if (browser == null) return;
            Global.CommandRecorder.AppendCapture();
            ActionCapture(browser, null);
        }

        /// <summary>
        /// 選択されている検索アイテムの URL の {Keywords} を検索語に置き換えて移動します。
        /// </summary>
        private void Search()
        {
            if (_searchComboBox.SelectedIndex < 0) return;
            SearchItem item = Global.Configuration.SearchItems[_searchComboBox.SelectedIndex];
            // EscapeDataString encodes the text before it replaces {Keywords}, so the keywords a b
            // go in as a%20b.
            NavigateCurrentTab(item.Url.Replace("{Keywords}", Uri.EscapeDataString(_searchTextBox.Text)));
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            TabBrowser browser = GetCurrentTabBrowser();
            _addressTextBox.Text = browser == null || browser.Url == null ? string.Empty : browser.Url.AbsoluteUri;
            if (!_isSelectingTab && e.TabPageIndex >= 0)
            {
                Global.CommandRecorder.AppendSelectTabFromIndex(e.TabPageIndex);
            }
        }

        /// <summary>
        /// Runs for every completed document of a tab and hooks recording handlers onto it.
        /// typedValues is created anew for each document, so remembered input values start empty on
        /// every page.
        /// </summary>
        private void browser_DocumentCompleted(TabBrowser browser)
        {
            ((TabPage)browser.Parent).Text = GetTabTitle(browser);
            if (browser == GetCurrentTabBrowser())
            {
                _addressTextBox.Text = browser.Url.AbsoluteUri;
            }
            // The same DOM object serves as the typed event source and, through dynamic, for the
            // getElementsByName and getElementsByTagName lookups.
            var events = (HTMLDocumentEvents2_Event)browser.Document.DomDocument;
            browser.HTMLDocumentEvent = events;
            dynamic document = events;
            var typedValues = new Dictionary<IHTMLElement, string>();
            events.onclick += e =>
            {
                RecordClick(document, e.srcElement);
                // Returning true lets the click carry on to the page as usual.
                return true;
            };
            events.onfocusout += e => RecordType(document, e.srcElement, typedValues);
            events.onkeypress += e =>
            {
                dynamic form = ((dynamic)e.srcElement).form;
                // The typed value is recorded before the submit, so the field is filled first. The
                // later focusout then finds the value already recorded and adds nothing.
                if (e.keyCode == (int)Keys.Enter && form != null)
                {
                    RecordType(document, e.srcElement, typedValues);
                    Global.CommandRecorder.AppendSubmitFromIndex(IndexOf(document.getElementsByTagName("FORM"), form));
                }
                return true;
            };
            events.onmousedown += e =>
            {
                // Button value 4 is the middle button in the IE event model.
                if (e.button == 4)
                {
                    DoMiddleClickAction(GetMiddleClickAction(e.shiftKey, e.ctrlKey, e.altKey), browser.Url.AbsoluteUri, e.srcElement);
                }
            };
        }

        /// <summary>
        /// 入力欄の値が前回の記録から変わっていれば Type コマンドを記録します。
        /// </summary>
        private static void RecordType(dynamic document, IHTMLElement element, Dictionary<IHTMLElement, string> typedValues)
        {
            // An input without a type attribute counts as text, and lowering the type makes the
            // checks case-insensitive.
            string type = ((element.getAttribute("type") as string) ?? "text").ToLowerInvariant();
            // Accepts TEXTAREA and every INPUT except the submit, button, image and reset types,
            // so password and checkbox inputs, for example, pass.
            if (!(element.tagName == "TEXTAREA" || (element.tagName == "INPUT" && type != "submit" && type != "button" && type != "image" && type != "reset")))
            {
                return;
            }
            string value = ((dynamic)element).value;
            string recorded;
            // The first time an element is seen, it is recorded only if its value is non-empty.
            // After that it is recorded only if the value differs from the last recorded one, so
            // leaving an unchanged field twice records it once.
            if (typedValues.TryGetValue(element, out recorded) ? recorded == value : string.IsNullOrEmpty(value))
            {
                return;
            }
            // The value is remembered before the locator check, so an element with neither id nor
            // name is tracked but never recorded.
            typedValues[element] = value;
            string name = element.getAttribute("name") as string;
            // An id is preferred; otherwise the name is recorded together with the element's
            // position among elements of that name.
            if (!string.IsNullOrEmpty(element.id))
            {
                Global.CommandRecorder.AppendTypeFromID(element.id, value);
            }
            else if (!string.IsNullOrEmpty(name))
            {
                Global.CommandRecorder.AppendTypeFromName(name, IndexOf(document.getElementsByName(name), element), value);
            }
        }

        /// <summary>
        /// クリックされた要素を ID、名前とその中の順番、タグ名とその中の順番の順に探せる形で記録します。
        /// </summary>
        internal static void RecordClick(dynamic document, IHTMLElement element)
        {
            string name = element.getAttribute("name") as string;
            // Unlike RecordType, an element with neither id nor name is still recorded, by its tag
            // name and its position among elements with that tag.
            if (!string.IsNullOrEmpty(element.id))
            {
                Global.CommandRecorder.AppendClickFromID(element.id);
            }
            else if (!string.IsNullOrEmpty(name))
            {
                Global.CommandRecorder.AppendClickFromName(name, IndexOf(document.getElementsByName(name), element));
            }
            else
            {
                Global.CommandRecorder.AppendClickFromTagName(element.tagName, IndexOf(document.getElementsByTagName(element.tagName), element));
            }
        }

        /// <summary>
        /// Linear scan of an HTML element collection; returns -1 when the element is not in it.
        /// </summary>
        private static int IndexOf(dynamic elements, object element)
        {
            for (int i = 0; i < elements.length; i++)
            {
                if (elements[i] == element) return i;
            }
            return -1;
        }

        /// <summary>
        /// 修飾キーに応じた中クリックの動作を取得します。
        /// </summary>
        internal static MouseClickActionType GetMiddleClickAction(bool shiftKey, bool controlKey, bool altKey)
        {
            // Shift wins over Ctrl and Ctrl over Alt, so Shift+Ctrl+middle-click uses the Shift
            // action.
            if (shiftKey) return Global.Configuration.MouseMiddleClickShiftKeyAction;
            if (controlKey) return Global.Configuration.MouseMiddleClickControlKeyAction;
            if (altKey) return Global.Configuration.MouseMiddleClickAltKeyAction;
            return Global.Configuration.MouseMiddleClickAction;
        }

        private void DoMiddleClickAction(MouseClickActionType action, string pageUrl, IHTMLElement element)
        {
            // href is read only from A elements and src only from IMG elements. A middle click on
            // an image inside a link therefore sees the IMG and has no href.
            string href = element.tagName == "A" ? element.getAttribute("href") as string : null;
            string src = element.tagName == "IMG" ? element.getAttribute("src") as string : null;
            try
            {
                // An action whose attribute is missing does nothing; the href or src goes with the
                // page URL to GetNavigateUrl.
                if (action == MouseClickActionType.OpenLinkUrlInNewTab && href != null)
                {
                    AppendNewTab(UrlUtility.GetNavigateUrl(pageUrl, href));
                }
                else if (action == MouseClickActionType.DownloadImage && src != null)
                {
                    Downloader.Download(UrlUtility.GetNavigateUrl(pageUrl, src));
                }
                else if (action == MouseClickActionType.DownloadLinkFile && href != null)
                {
                    Downloader.Download(UrlUtility.GetNavigateUrl(pageUrl, href));
                }
            }
            catch (Exception ex)
            {
                // Failures from opening or downloading are written to the console instead of
                // escaping into the page event.
                WriteLine(ex.Message);
            }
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
                // Falls back to about:blank both when no home page is found and when reading it
                // throws.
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
            // Titles longer than the configured maximum are cut, so with a maximum of 10 a
            // 25-character title keeps its first 10 characters.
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
            // The browser is wired before it navigates, so its first completed document is already
            // hooked.
            browser.DocumentCompleted += (s, e) => browser_DocumentCompleted(browser);
            browser.StartNewWindow += (s, e) =>
            {
                // New-window requests are cancelled and opened as a tab instead, using the URL
                // that ExtendedWebBrowser takes from StatusText.
                e.Cancel = true;
                AppendNewTab(e.Url);
            };
            page.Controls.Add(browser);
            // AppendNewTab records no command of its own; callers such as NewTab record one before
            // calling it.
            _isSelectingTab = true;
            _tabControl.TabPages.Add(page);
            _tabControl.SelectedTab = page;
            _isSelectingTab = false;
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
                // Tabs keep the order of TabPages, and each page's first control must be a
                // TabBrowser.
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
            // The neighbour index is the page index plus the offset. The first tab has no left
            // neighbour, because 0 - 1 = -1 yields null.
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
                // Without a path, the image goes to the downloads folder under a name that
                // GetUniqueFileName derives from Capture.png for that folder.
                path = Path.Combine(directory, "Capture.png".GetUniqueFileName(directory));
            }
            using (var bitmap = new Bitmap(browser.Width, browser.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Copies the screen pixels at the browser's on-screen position, so the image
                    // shows whatever is visible over that area.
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
