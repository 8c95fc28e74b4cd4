/*
 * Browser tests that load PageServer pages into the shared main window. Some run actions through
 * ActionExecutor, and others drive Tab and the DOM directly. Each test gets a new server with the
 * same start page of two forms, two links and two images, and Dispose trims the window back to one
 * tab and stops the server. Results are read from several places: page titles the server builds
 * from submitted values, the server's request log, the console text, the tab count, and files in
 * the download folder.
 */
using System;
using System.IO;
using System.Web;
using System.Windows.Forms;
using EldeTor.Browser.Forms;
using Xunit;

namespace EldeTor.Tests
{
    [Collection("App")]
    public class PageTests : IDisposable
    {
        private readonly AppFixture _app;
        private readonly PageServer _server = new PageServer();

        public PageTests(AppFixture app)
        {
            _app = app;
            // First form: GET to /result with inputs a (id "first"), b = "x" and a submit button
            // named go. Second form: POST of c = "d e" to /posted. The second link opens in a new
            // window, and only the second image has data-n.
            _server.Html("/", q => "<html><head><title>Start</title></head><body><p>Hello</p>"
                + "<form action=\"/result\"><input id=\"first\" name=\"a\"><input name=\"b\" value=\"x\"><input type=\"submit\" name=\"go\" value=\"Go\"></form>"
                + "<form action=\"/posted\" method=\"post\"><input name=\"c\" value=\"d e\"></form>"
                + "<a href=\"/second\">second</a><a href=\"/second\" target=\"_blank\">new</a>"
                + "<img src=\"/one.png\" class=\"pic\"><img src=\"/two.png\" class=\"pic\" data-n=\"1\"></body></html>");
            // The title echoes the decoded a and b, so a submission can be checked through the
            // title alone.
            _server.Html("/result", q => "<html><head><title>Result " + HttpUtility.ParseQueryString(q)["a"] + "+" + HttpUtility.ParseQueryString(q)["b"] + "</title></head></html>");
            // The posted body "c=d+e" is decoded by ParseQueryString, so the title reads "Posted d
            // e".
            _server.Html("/posted", q => "<html><head><title>Posted " + HttpUtility.ParseQueryString(q)["c"] + "</title></head></html>");
            _server.Html("/second", q => "<html><head><title>Second</title></head></html>");
            // 3000 zero bytes, used by the size checks in the download test.
            _server.Bytes("/file.bin", new byte[3000]);
        }

        public void Dispose()
        {
            _app.ResetTabs();
            _server.Dispose();
        }

        [Fact]
        public void ActionFillsAndSubmitsAFormAndWalksTheTabs()
        {
            // Dispose leaves one tab, so NavigateNewTab makes two, with the new one last and to
            // the right of the first. Closing it and sleeping 300 ms brings the count back to 1.
            // GoBack and GoForward move between the start page and the result page of the first
            // tab.
            _app.WriteAction("Visit", "[ActionStart]\npublic void Start()\n{\n"
                + "\tNavigate(\"" + _server.Root + "\");\n"
                + "\tWriteLine(CurrentTab.Document.title);\n"
                + "\tCurrentTab.Document.getElementById(\"first\").value = \"one\";\n"
                + "\tCurrentTab.Document.getElementsByName(\"b\")[0].value = \"two\";\n"
                + "\tCurrentTab.Document.getElementsByTagName(\"FORM\")[0].submit();\n"
                + "\tWaitComplated();\n"
                + "\tWriteLine(CurrentTab.Document.title);\n"
                + "\tvar second = NavigateNewTab(\"" + _server.Root + "second\");\n"
                + "\tWriteLine(Tabs.Count + \" \" + (LastTab == second) + \" \" + (second.LeftTab == FirstTab) + \" \" + (second.RightTab == null));\n"
                + "\tWriteLine(Tabs.FindFromUrl(\"" + _server.Root + "second\").Document.title + \" \" + (Tabs.FindFromTitle(\"Nothing\") == null));\n"
                + "\tFirstTab.Select();\n"
                + "\tCurrentTab.GoBack();\n"
                + "\tWriteLine(CurrentTab.Document.title);\n"
                + "\tCurrentTab.GoForward();\n"
                + "\tWriteLine(CurrentTab.Document.title);\n"
                + "\tsecond.Close();\n"
                + "\tSleep(300);\n"
                + "\tWriteLine(Tabs.Count.ToString());\n"
                + "}");
            new ActionExecutor().Execute("Visit");
            // The lines match, in order, the seven WriteLine calls in the script.
            Assert.Contains(string.Join(Environment.NewLine, "Start", "Result one+two", "2 True True True", "Second True", "Start", "Result one+two", "1") + Environment.NewLine, _app.ConsoleText());
            // The submit of the first form sent a GET with the two typed values.
            Assert.Contains("GET /result a=one&b=two", _server.Requests);
        }

        [Fact]
        public void VisualBasicActionReachesThePageThroughLateBinding()
        {
            // VB indexes the collection with parentheses, and the DOM calls are bound late.
            _app.WriteAction("VisitVb", "<ActionStart()> _\nPublic Sub Start()\n"
                + "\tNavigate(\"" + _server.Root + "\")\n"
                + "\tCurrentTab.Document.getElementsByName(\"b\")(0).value = \"vb\"\n"
                + "\tWriteLine(\"VB \" & CurrentTab.Document.getElementsByName(\"b\")(0).value & \" \" & Tabs.Count)\n"
                + "End Sub", ActionLanguageType.VisualBasic);
            new ActionExecutor().Execute("VisitVb");
            // The action navigates the current tab, so the tab count stays at 1.
            Assert.Contains("VB vb 1" + Environment.NewLine, _app.ConsoleText());
        }

        [Fact]
        public void ElementsClickAndSubmitAsAPageDoes()
        {
            // The tab wraps the browser control that sits on the new tab page, created on the
            // window's thread.
            var tab = _app.OnUi(() => new Tab((TabBrowser)_app.Form.AppendNewTab(_server.Root).Controls[0]));
            // The page has already finished loading when AppendNewTab returns, as this assertion
            // requires.
            Assert.True(tab.IsComplated);
            // Filtered by tag, attribute and value, position 1 is the second image with class
            // "pic".
            dynamic pictures = tab.GetElementByTagName("IMG", "class", "pic", 1);
            // src reads back as an absolute URL, resolved against the server root.
            Assert.Equal(_server.Root + "two.png", (string)pictures.getAttribute("src"));
            // No match at that position gives null rather than throwing.
            Assert.Null(tab.GetElementByTagName("IMG", "data-n", 2));
            Assert.Equal(_server.Root + "one.png", ((dynamic)tab.GetElementByTagName("img")).getAttribute("src"));
            // Clicking the submit button sends its own name and value, plus the empty a and the
            // default b.
            tab.Document.getElementsByName("go")[0].click();
            Assert.Equal("Result +x", tab.Document.title);
            Assert.Contains("GET /result a=&b=x&go=Go", _server.Requests);
            tab.GoBack();
            // The second form posts its body, which the server decodes into the title.
            tab.Document.getElementsByTagName("FORM")[1].submit();
            Assert.Equal("Posted d e", tab.Document.title);
            tab.GoBack();
            int pages = _app.OnUi(() => _app.Form.TabControl.TabPages.Count);
            // The second link targets _blank, so it adds a tab, and that tab is selected.
            tab.Document.getElementsByTagName("A")[1].click();
            Assert.Equal(pages + 1, _app.OnUi(() => _app.Form.TabControl.TabPages.Count));
            Assert.Equal("Second", _app.OnUi(() => _app.Form.TabControl.SelectedTab.Text));
            // The first link has no target and navigates the same tab.
            tab.Document.getElementsByTagName("A")[0].click();
            Assert.Equal(_server.Root + "second", tab.Document.url);
        }

        [Fact]
        public void MiddleClickOpensARelativeLinkAndShiftSavesARelativeImage()
        {
            // The relative href and src on page2 resolve against /dir/.
            _server.Html("/dir/page2", q => "<html><head><title>Two</title></head><body><a href=\"page3\">three</a><img src=\"pic.png\"></body></html>");
            _server.Html("/dir/page3", q => "<html><head><title>Three</title></head></html>");
            _server.Bytes("/dir/pic.png", new byte[10]);
            string saved = Path.Combine(ProjectUtility.GetDownloadsPath(), "pic.png");
            string title = _app.OnUi(() =>
            {
                var browser = (TabBrowser)_app.Form.AppendNewTab(_server.Root + "dir/page2").Controls[0];
                var document = (mshtml.DomDocument)browser.Document.DomDocument;
                // Without a modifier, this mouse-down on the link opens page3 in a selected tab;
                // with Shift, the one on the image saves it to the downloads folder.
                document.RaiseMouseDown(document.getElementsByTagName("A")[0], 4, Keys.None);
                document.RaiseMouseDown(document.getElementsByTagName("IMG")[0], 4, Keys.Shift);
                return _app.Form.TabControl.SelectedTab.Text;
            });
            Assert.Equal("Three", title);
            Assert.Equal(10, new FileInfo(saved).Length);
            // Removed so that later downloads of the same name are not renamed.
            File.Delete(saved);
        }

        [Fact]
        public void DownloadsAreNamedUniquelyAndCheckedForSize()
        {
            string downloads = ProjectUtility.GetDownloadsPath();
            // The query is cut from the name, and the second download of the same name becomes
            // "file(1).bin".
            foreach (DownloaderType type in new[] { DownloaderType.WebClient, DownloaderType.MSXML })
            {
                Global.Configuration.DownloaderType = type;
                Downloader.Download(_server.Root + "file.bin?v=1");
            }
            Assert.Equal(3000, new FileInfo(Path.Combine(downloads, "file.bin")).Length);
            Assert.True(File.Exists(Path.Combine(downloads, "file(1).bin")));
            string path = Path.Combine(_app.Folder, "given.bin");
            // The 3000-byte file passes a minimum of 2 but is cancelled at 3, so the limit is not
            // counted in bytes.
            Downloader.Download(_server.Root + "file.bin", path, 2);
            // An existing target path throws IOException instead of being overwritten.
            Assert.Throws<IOException>(() => Downloader.Download(_server.Root + "file.bin", path));
            var ex = Assert.Throws<Downloader.DownloadCancelException>(() => Downloader.Download(_server.Root + "file.bin", Path.Combine(_app.Folder, "small.bin"), 3));
            Assert.Equal("ファイルサイズを指定したサイズより小さいため保存を中止します。", ex.Message);
            // The cancelled download leaves no "small.bin" behind.
            Assert.Equal(new[] { "given.bin" }, Array.ConvertAll(Directory.GetFiles(_app.Folder, "*.bin"), Path.GetFileName));
            // The loop leaves the global downloader type set to MSXML for the tests that follow.
            Assert.Equal(DownloaderType.MSXML, Global.Configuration.DownloaderType);
            // ActionBase.Download wraps the failure in an ActionException, keeps the HTTP status
            // as the inner message and writes no file.
            var wrapped = Assert.Throws<ActionException>(() => new ActionBase().Download(_server.Root + "missing"));
            Assert.Equal("ダウンロードに失敗しました。", wrapped.Message);
            Assert.Equal("404 Not Found", wrapped.InnerException.Message);
            Assert.False(File.Exists(Path.Combine(downloads, "missing")));
        }
    }
}
