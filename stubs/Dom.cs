// Part of the stand-in for Internet Explorer's browser control (see WebBrowser.cs): the page's DOM
// as the program and its actions reach it through DomDocument, built on HtmlAgilityPack from the
// fetched page. The classes are public because actions, compiled into other assemblies, bind to
// them late. A call from another thread runs on the browser control's thread, as IE's COM calls do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace mshtml
{
    public class DomDocument : HTMLDocumentEvents2_Event
    {
        /// <summary>
        /// Script is never run in this stub, unlike in Internet Explorer's control. The children of
        /// these tags are not shown, so a select offers no list to choose from.
        /// </summary>
        private static readonly string[] SkippedTags = { "head", "script", "style", "title", "noscript", "select" };
        private static readonly string[] BlockTags = { "p", "div", "br", "h1", "h2", "h3", "h4", "h5", "h6", "form", "li", "ul", "ol", "tr", "table", "hr", "pre" };
        private readonly HtmlAgilityPack.HtmlDocument _html = new HtmlAgilityPack.HtmlDocument();
        private readonly Dictionary<HtmlNode, DomElement> _elements = new Dictionary<HtmlNode, DomElement>();

        static DomDocument()
        {
            // A form holds its fields as children.
            HtmlNode.ElementsFlags.Remove("form");
        }

        internal DomDocument(WebBrowser browser, string html, Uri url)
        {
            Browser = browser;
            Uri = url;
            _html.LoadHtml(html);
            parentWindow = new DomWindow(browser);
        }

        internal WebBrowser Browser { get; private set; }

        internal Uri Uri { get; private set; }

        public event HTMLDocumentEvents2_onclickEventHandler onclick;
        public event HTMLDocumentEvents2_onmousedownEventHandler onmousedown;
        public event HTMLDocumentEvents2_onkeypressEventHandler onkeypress;
        public event HTMLDocumentEvents2_onfocusoutEventHandler onfocusout;

        public string title
        {
            get
            {
                HtmlNode node = _html.DocumentNode.SelectSingleNode("//title");
                return node == null ? string.Empty : HtmlEntity.DeEntitize(node.InnerText).Trim();
            }
        }

        public string url
        {
            get { return Uri.AbsoluteUri; }
        }

        public IHTMLWindow2 parentWindow { get; private set; }

        public DomElement getElementById(string elementId)
        {
            return Sync(() => Wrap(_html.DocumentNode.Descendants().FirstOrDefault(n => n.GetAttributeValue("id", null) == elementId)));
        }

        public DomElementCollection getElementsByName(string elementName)
        {
            return Sync(() => Collect(n => n.GetAttributeValue("name", null) == elementName));
        }

        public DomElementCollection getElementsByTagName(string tagName)
        {
            // In the DOM, "*" gives every element, but this stub compares the tag name as written,
            // so "*" gives an empty collection.
            return Sync(() => Collect(n => string.Equals(n.Name, tagName, StringComparison.OrdinalIgnoreCase)));
        }

        private DomElementCollection Collect(Func<HtmlNode, bool> match)
        {
            return new DomElementCollection(_html.DocumentNode.Descendants().Where(n => n.NodeType == HtmlNodeType.Element && match(n)).Select(Wrap).ToList());
        }

        internal DomElement Wrap(HtmlNode node)
        {
            if (node == null) return null;
            DomElement element;
            if (!_elements.TryGetValue(node, out element))
            {
                element = new DomElement(this, node);
                _elements.Add(node, element);
            }
            return element;
        }

        internal T Sync<T>(Func<T> func)
        {
            return Browser.InvokeRequired ? (T)Browser.Invoke(func) : func();
        }

        internal bool RaiseClick(DomElement element)
        {
            return onclick == null || onclick(new DomEvent(element, 1, Keys.None, 0));
        }

        internal void RaiseMouseDown(DomElement element, int button, Keys modifiers)
        {
            if (onmousedown != null) onmousedown(new DomEvent(element, button, modifiers, 0));
        }

        internal bool RaiseKeyPress(DomElement element, int keyCode)
        {
            return onkeypress == null || onkeypress(new DomEvent(element, 0, Keys.None, keyCode));
        }

        internal void RaiseFocusOut(DomElement element)
        {
            if (onfocusout != null) onfocusout(new DomEvent(element, 0, Keys.None, 0));
        }

        /// <summary>
        /// Adds the body's text and its elements' controls to page, in document order.
        /// </summary>
        internal void Render(FlowLayoutPanel page)
        {
            Render(_html.DocumentNode.SelectSingleNode("//body") ?? _html.DocumentNode, page);
        }

        private void Render(HtmlNode node, FlowLayoutPanel page)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text)
                {
                    string text = string.Join(" ", HtmlEntity.DeEntitize(child.InnerText).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    if (text.Length > 0) page.Controls.Add(new Label() { AutoSize = true, Text = text, Margin = new Padding(0, 6, 0, 0) });
                    continue;
                }
                if (child.NodeType != HtmlNodeType.Element) continue;
                Control control = Wrap(child).CreateControl();
                if (control != null) page.Controls.Add(control);
                else if (!SkippedTags.Contains(child.Name)) Render(child, page);
                if (BlockTags.Contains(child.Name) && page.Controls.Count > 0)
                {
                    page.SetFlowBreak(page.Controls[page.Controls.Count - 1], true);
                }
            }
        }
    }

    public class DomElement : IHTMLElement
    {
        private static readonly string[] TextTypes = { "text", "password", "search", "email", "url", "tel", "number" };
        private readonly DomDocument _document;
        private readonly HtmlNode _node;
        private string _value;
        private Control _control;

        internal DomElement(DomDocument document, HtmlNode node)
        {
            _document = document;
            _node = node;
            _value = node.Name == "textarea" ? HtmlEntity.DeEntitize(node.InnerText) : HtmlEntity.DeEntitize(node.GetAttributeValue("value", string.Empty));
        }

        public string id
        {
            get { return _node.GetAttributeValue("id", string.Empty); }
        }

        public string name
        {
            get { return _node.GetAttributeValue("name", string.Empty); }
        }

        public string tagName
        {
            get { return _node.Name.ToUpperInvariant(); }
        }

        /// <summary>
        /// The FORM that holds this field, or null.
        /// </summary>
        public DomElement form
        {
            get { return _document.Wrap(_node.Ancestors("form").FirstOrDefault()); }
        }

        public string innerText
        {
            get { return HtmlEntity.DeEntitize(_node.InnerText); }
        }

        public string value
        {
            // For a select, reading gives the value of the selected or first option in the markup,
            // so setting value does not change what is read. In Internet Explorer, setting it
            // selects the matching option.
            get { return _document.Sync(() => _node.Name == "select" ? SelectedOption() : _value); }
            set
            {
                _document.Sync(() =>
                {
                    _value = value;
                    if (_control != null && _control.Text != value) _control.Text = value;
                    return value;
                });
            }
        }

        public List<DomAttribute> Attributes
        {
            get { return _node.Attributes.Select(a => new DomAttribute(a.Name, HtmlEntity.DeEntitize(a.Value))).ToList(); }
        }

        /// <summary>
        /// As the control does by default, href and src come back resolved against the page.
        /// </summary>
        public object getAttribute(string strAttributeName, int lFlags = 0)
        {
            // lFlags is ignored here. Internet Explorer returns the value exactly as written when
            // lFlags is 2, while this stub resolves href and src whatever the flags.
            HtmlAttribute attribute = _node.Attributes[strAttributeName];
            if (attribute == null) return null;
            string value = HtmlEntity.DeEntitize(attribute.Value);
            Uri url;
            return (attribute.Name == "href" || attribute.Name == "src") && Uri.TryCreate(_document.Uri, value, out url) ? url.AbsoluteUri : value;
        }

        /// <summary>
        /// The document's onclick comes first and may cancel. Then a link (this element or one
        /// around it) navigates, or asks for a new window for target=_blank, and a submit button
        /// submits its form.
        /// </summary>
        public void click()
        {
            _document.Sync(() =>
            {
                if (!_document.RaiseClick(this)) return false;
                HtmlNode link = _node.AncestorsAndSelf("a").FirstOrDefault(n => n.Attributes["href"] != null);
                // In Internet Explorer, click() toggles a checkbox, selects a radio button and
                // makes a reset button clear its form; this stub does none of these.
                string type = _node.GetAttributeValue("type", _node.Name == "button" ? "submit" : "text").ToLowerInvariant();
                if (link != null)
                {
                    var url = new Uri(_document.Uri, HtmlEntity.DeEntitize(link.GetAttributeValue("href", string.Empty)));
                    if (link.GetAttributeValue("target", string.Empty) == "_blank") _document.Browser.RequestNewWindow(url);
                    else _document.Browser.Load(url, null, true);
                }
                else if ((_node.Name == "input" || _node.Name == "button") && (type == "submit" || type == "image"))
                {
                    if (form != null) form.Submit(this);
                }
                return true;
            });
        }

        /// <summary>
        /// Submits this FORM: its fields go into the query of a GET, or the body of a POST, to its
        /// action resolved against the page.
        /// </summary>
        public void submit()
        {
            _document.Sync(() => Submit(null));
        }

        private bool Submit(DomElement submitter)
        {
            var fields = new List<string>();
            foreach (HtmlNode node in _node.Descendants().Where(n => n.Name == "input" || n.Name == "textarea" || n.Name == "select" || n.Name == "button"))
            {
                DomElement field = _document.Wrap(node);
                string type = node.GetAttributeValue("type", node.Name == "button" ? "submit" : "text").ToLowerInvariant();
                bool isButton = type == "submit" || type == "button" || type == "image" || type == "reset";
                if (field.name.Length == 0 || type == "file" || (isButton && field != submitter)) continue;
                // Checked state is read from the markup, since this stub offers no control that
                // changes it; Internet Explorer sends the state the field has at the time.
                if ((type == "checkbox" || type == "radio") && node.Attributes["checked"] == null) continue;
                fields.Add(HttpUtility.UrlEncode(field.name) + "=" + HttpUtility.UrlEncode(field.value));
            }
            // Fields are always URL-encoded in UTF-8 here. Internet Explorer follows the form's
            // enctype and the page's charset, and sends a multipart body for multipart/form-data.
            string data = string.Join("&", fields);
            var action = new Uri(_document.Uri, HtmlEntity.DeEntitize(_node.GetAttributeValue("action", string.Empty)));
            if (_node.GetAttributeValue("method", "get").ToLowerInvariant() == "post")
            {
                _document.Browser.Load(action, Encoding.UTF8.GetBytes(data), true);
            }
            else
            {
                _document.Browser.Load(new UriBuilder(action) { Query = data }.Uri, null, true);
            }
            return true;
        }

        private string SelectedOption()
        {
            HtmlNode option = _node.Descendants("option").FirstOrDefault(o => o.Attributes["selected"] != null) ?? _node.Descendants("option").FirstOrDefault();
            return option == null ? string.Empty : HtmlEntity.DeEntitize(option.GetAttributeValue("value", option.InnerText));
        }

        /// <summary>
        /// The control that shows this element, or null when its children are shown instead.
        /// </summary>
        internal Control CreateControl()
        {
            string type = _node.GetAttributeValue("type", "text").ToLowerInvariant();
            if (_node.Name == "a" && _node.Attributes["href"] != null && innerText.Trim().Length > 0)
            {
                var link = new LinkLabel() { AutoSize = true, Text = innerText.Trim(), Margin = new Padding(0, 6, 0, 0) };
                link.LinkClicked += (s, e) => { if (e.Button == MouseButtons.Left) Later(click); };
                _control = link;
            }
            else if (_node.Name == "img")
            {
                _control = CreateImage();
            }
            else if ((_node.Name == "input" && TextTypes.Contains(type)) || _node.Name == "textarea")
            {
                var box = new TextBox() { Width = 200, Text = _value, Multiline = _node.Name == "textarea" };
                if (type == "password") box.PasswordChar = '*';
                if (box.Multiline) box.Height = 60;
                box.TextChanged += (s, e) => _value = box.Text;
                box.Leave += (s, e) => _document.RaiseFocusOut(this);
                // In this stub, onkeypress is raised only for Enter in a single-line box, whereas
                // Internet Explorer raises it for every character key typed.
                box.KeyDown += (s, e) =>
                {
                    if (e.KeyCode != Keys.Enter || box.Multiline) return;
                    e.SuppressKeyPress = true;
                    if (_document.RaiseKeyPress(this, 13) && form != null) Later(form.submit);
                };
                _control = box;
            }
            else if ((_node.Name == "input" && (type == "submit" || type == "button" || type == "reset")) || _node.Name == "button")
            {
                string text = _node.Name == "button" ? innerText.Trim() : (_value.Length > 0 ? _value : "Submit");
                var button = new Button() { AutoSize = true, Text = text };
                button.Click += (s, e) => Later(click);
                _control = button;
            }
            else
            {
                return null;
            }
            _control.MouseDown += (s, e) =>
            {
                if (e.Button == MouseButtons.Middle) _document.RaiseMouseDown(this, 4, Control.ModifierKeys);
            };
            return _control;
        }

        private Control CreateImage()
        {
            try
            {
                Uri responseUri;
                string charset;
                byte[] bytes = WebBrowser.FetchBytes(new Uri(_document.Uri, getAttribute("src") as string ?? string.Empty), null, out responseUri, out charset);
                var picture = new PictureBox() { SizeMode = PictureBoxSizeMode.AutoSize, Image = Image.FromStream(new System.IO.MemoryStream(bytes)) };
                picture.MouseClick += (s, e) => { if (e.Button == MouseButtons.Left) Later(click); };
                return picture;
            }
            catch (Exception)
            {
                var label = new Label() { AutoSize = true, Text = "[" + (getAttribute("alt") ?? "image") + "]" };
                label.Click += (s, e) => Later(click);
                return label;
            }
        }

        /// <summary>
        /// A control's own event runs the element's call after it returns, because the page and
        /// the control may be replaced.
        /// </summary>
        private void Later(Action action)
        {
            _document.Browser.BeginInvokeIfCreated(action);
        }
    }

    public class DomElementCollection : IEnumerable
    {
        private readonly List<DomElement> _elements;

        internal DomElementCollection(List<DomElement> elements)
        {
            _elements = elements;
        }

        public DomElement this[int index]
        {
            get { return _elements[index]; }
        }

        public int length
        {
            get { return _elements.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _elements.GetEnumerator();
        }
    }

    public class DomAttribute
    {
        internal DomAttribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string name { get; private set; }

        public string value { get; private set; }
    }

    public class DomWindow : IHTMLWindow2, HTMLHistory
    {
        private readonly WebBrowser _browser;

        internal DomWindow(WebBrowser browser)
        {
            _browser = browser;
        }

        public HTMLHistory history
        {
            get { return this; }
        }

        public void back()
        {
            _browser.Invoke(new Action(() => _browser.GoBack()));
        }

        public void forward()
        {
            _browser.Invoke(new Action(() => _browser.GoForward()));
        }
    }

    public class DomEvent : IHTMLEventObj
    {
        internal DomEvent(DomElement element, int button, Keys modifiers, int keyCode)
        {
            srcElement = element;
            this.button = button;
            shiftKey = (modifiers & Keys.Shift) != 0;
            ctrlKey = (modifiers & Keys.Control) != 0;
            altKey = (modifiers & Keys.Alt) != 0;
            this.keyCode = keyCode;
        }

        public IHTMLElement srcElement { get; private set; }
        public int button { get; private set; }
        public bool shiftKey { get; private set; }
        public bool ctrlKey { get; private set; }
        public bool altKey { get; private set; }
        public int keyCode { get; private set; }
    }
}
