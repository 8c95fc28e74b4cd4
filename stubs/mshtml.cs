// Stand-in for mshtml, the COM interop of Internet Explorer's DOM, which these machines lack and no
// package serves: only the types and members that the program calls. The stand-in browser control
// (WebBrowser.cs) hands out documents that implement them.
namespace mshtml
{
    /// <summary>
    /// An element, as an event's srcElement hands it out.
    /// </summary>
    public interface IHTMLElement
    {
        string id { get; }
        string tagName { get; }
        object getAttribute(string strAttributeName, int lFlags = 0);
    }

    /// <summary>
    /// What an event tells of itself. button is 1 for the left and 4 for the middle button;
    /// keyCode is 13 for Enter.
    /// </summary>
    public interface IHTMLEventObj
    {
        IHTMLElement srcElement { get; }
        int button { get; }
        bool shiftKey { get; }
        bool ctrlKey { get; }
        bool altKey { get; }
        int keyCode { get; }
    }

    /// <summary>
    /// Returning false cancels what the click would do.
    /// </summary>
    public delegate bool HTMLDocumentEvents2_onclickEventHandler(IHTMLEventObj pEvtObj);

    public delegate void HTMLDocumentEvents2_onmousedownEventHandler(IHTMLEventObj pEvtObj);

    /// <summary>
    /// Returning false cancels what the key would do.
    /// </summary>
    public delegate bool HTMLDocumentEvents2_onkeypressEventHandler(IHTMLEventObj pEvtObj);

    public delegate void HTMLDocumentEvents2_onfocusoutEventHandler(IHTMLEventObj pEvtObj);

    /// <summary>
    /// The events of one document that the main window hooks.
    /// </summary>
    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onclickEventHandler onclick;
        event HTMLDocumentEvents2_onmousedownEventHandler onmousedown;
        event HTMLDocumentEvents2_onkeypressEventHandler onkeypress;
        event HTMLDocumentEvents2_onfocusoutEventHandler onfocusout;
    }

    /// <summary>
    /// A document's window, as parentWindow hands it out.
    /// </summary>
    public interface IHTMLWindow2
    {
        HTMLHistory history { get; }
    }

    /// <summary>
    /// The window's history.
    /// </summary>
    public interface HTMLHistory
    {
        void back();
        void forward();
    }
}
