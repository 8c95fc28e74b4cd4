// Stand-in for mshtml, the COM interop of Internet Explorer's DOM, which these machines lack and no
// package serves: only the types and members that the program calls.
namespace mshtml
{
    /// <summary>
    /// The events of one document that the main window hooks.
    /// </summary>
    public interface HTMLDocumentEvents2_Event
    {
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
