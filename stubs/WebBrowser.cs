// Stand-in for Internet Explorer's browser control (System.Windows.Forms.WebBrowser), which Mono
// on these machines has no engine for. It is compiled into the program under the names that the
// program uses, so ExtendedWebBrowser, TabBrowser and Tab stay as they are. Navigate loads the page
// for real through the framework's WebRequest (http, https and file), HtmlAgilityPack parses it,
// and the page is shown plainly: its title and text, with its links, images, buttons and text
// fields as child controls that go through the same element calls as actions do.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using mshtml;

namespace System.Windows.Forms
{
    public class WebBrowser : Panel
    {
        /// <summary>
        /// Cookies are kept only in memory and shared by every WebBrowser in the process; Internet
        /// Explorer also keeps persistent cookies on disk.
        /// </summary>
        private static readonly CookieContainer Cookies = new CookieContainer();
        private readonly List<Uri> _history = new List<Uri>();
        private int _historyIndex = -1;
        private DomDocument _dom;
        private FlowLayoutPanel _page;

        public WebBrowser()
        {
            AutoScroll = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// The WinForms control navigates when Url is set, but this setter is private; pages load
        /// through Navigate, GoBack and GoForward.
        /// </summary>
        public Uri Url { get; private set; }

        public bool IsBusy { get; private set; }

        public HtmlDocument Document { get; private set; }

        /// <summary>
        /// This stub sets it only around a new-window request, and it is null before the first one;
        /// the WinForms control updates it as the pointer moves over links.
        /// </summary>
        public string StatusText { get; private set; }

        public string DocumentTitle
        {
            get { return _dom == null ? string.Empty : _dom.title; }
        }

        public event WebBrowserNavigatingEventHandler Navigating;
        public event WebBrowserNavigatedEventHandler Navigated;
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        public event CancelEventHandler NewWindow;

        /// <summary>
        /// An address without a scheme is taken as http.
        /// </summary>
        public void Navigate(string urlString)
        {
            Uri url;
            if (Uri.TryCreate(urlString, UriKind.Absolute, out url) || Uri.TryCreate("http://" + urlString, UriKind.Absolute, out url))
            {
                Load(url, null, true);
            }
        }

        public bool GoBack()
        {
            return MoveInHistory(-1);
        }

        public bool GoForward()
        {
            return MoveInHistory(1);
        }

        private bool MoveInHistory(int offset)
        {
            int index = _historyIndex + offset;
            if (index < 0 || index >= _history.Count)
            {
                return false;
            }
            _historyIndex = index;
            Load(_history[index], null, false);
            return true;
        }

        protected virtual void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
            if (Navigating != null) Navigating(this, e);
        }

        protected virtual void OnNewWindow(CancelEventArgs e)
        {
            if (NewWindow != null) NewWindow(this, e);
        }

        /// <summary>
        /// A link with target=_blank asks for a new window; StatusText holds its URL meanwhile, as
        /// it does while the pointer is over a link. Without a taker the link opens here.
        /// </summary>
        internal void RequestNewWindow(Uri url)
        {
            StatusText = url.AbsoluteUri;
            var e = new CancelEventArgs();
            OnNewWindow(e);
            StatusText = string.Empty;
            if (!e.Cancel)
            {
                Load(url, null, true);
            }
        }

        /// <summary>
        /// Loads url, with a POST body when postData is given, and shows it.
        /// </summary>
        internal void Load(Uri url, byte[] postData, bool addToHistory)
        {
            // The WinForms control navigates in the background; here the fetch and display finish
            // before this returns, so Navigated and DocumentCompleted fire inside the call that
            // started the load.
            var navigating = new WebBrowserNavigatingEventArgs(url, null);
            OnNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            IsBusy = true;
            string html;
            Url = Fetch(url, postData, out html);
            if (addToHistory)
            {
                _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
                _history.Add(Url);
                _historyIndex = _history.Count - 1;
            }
            _dom = new DomDocument(this, html, Url);
            Document = new HtmlDocument(_dom);
            Render();
            IsBusy = false;
            if (Navigated != null) Navigated(this, new WebBrowserNavigatedEventArgs(Url));
            if (DocumentCompleted != null) DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(Url));
        }

        internal static byte[] FetchBytes(Uri url, byte[] postData, out Uri responseUri, out string charset)
        {
            WebRequest request = WebRequest.Create(url);
            var http = request as HttpWebRequest;
            if (http != null)
            {
                http.CookieContainer = Cookies;
            }
            if (postData != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                }
            }
            WebResponse response;
            try
            {
                response = request.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                response = ex.Response;
            }
            using (response)
            using (Stream stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                responseUri = response.ResponseUri;
                charset = http == null ? null : ((HttpWebResponse)response).CharacterSet;
                return memory.ToArray();
            }
        }

        private static Uri Fetch(Uri url, byte[] postData, out string html)
        {
            if (url.Scheme == "about")
            {
                html = string.Empty;
                return url;
            }
            try
            {
                Uri responseUri;
                string charset;
                byte[] bytes = FetchBytes(url, postData, out responseUri, out charset);
                // Only the charset in the HTTP header is used, with UTF-8 otherwise; a meta
                // charset in the page, which Internet Explorer honors, is ignored.
                Encoding encoding = Encoding.UTF8;
                try
                {
                    if (!string.IsNullOrEmpty(charset)) encoding = Encoding.GetEncoding(charset);
                }
                catch (ArgumentException)
                {
                }
                html = encoding.GetString(bytes);
                return responseUri;
            }
            catch (Exception ex)
            {
                html = "<title>" + WebUtility.HtmlEncode(ex.Message) + "</title>";
                return url;
            }
        }

        private void Render()
        {
            SuspendLayout();
            if (_page != null)
            {
                Controls.Remove(_page);
                var old = _page;
                BeginInvokeIfCreated(() => old.Dispose());
            }
            _page = new FlowLayoutPanel() { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(8) };
            _page.MaximumSize = new System.Drawing.Size(Math.Max(200, ClientSize.Width - 20), 0);
            if (_dom.title.Length > 0)
            {
                var title = new Label() { AutoSize = true, Text = _dom.title, Font = new Font(Font.FontFamily, 14F, System.Drawing.FontStyle.Bold) };
                _page.Controls.Add(title);
                _page.SetFlowBreak(title, true);
            }
            _dom.Render(_page);
            Controls.Add(_page);
            ResumeLayout(true);
        }

        internal void BeginInvokeIfCreated(Action action)
        {
            if (IsHandleCreated) BeginInvoke(action);
            else action();
        }
    }

    /// <summary>
    /// The document that WebBrowser.Document hands out.
    /// </summary>
    public sealed class HtmlDocument
    {
        internal HtmlDocument(DomDocument dom)
        {
            DomDocument = dom;
            Window = new HtmlWindow(dom.parentWindow);
        }

        public object DomDocument { get; private set; }

        public HtmlWindow Window { get; private set; }
    }

    public sealed class HtmlWindow
    {
        internal HtmlWindow(object domWindow)
        {
            DomWindow = domWindow;
        }

        public object DomWindow { get; private set; }
    }
}
