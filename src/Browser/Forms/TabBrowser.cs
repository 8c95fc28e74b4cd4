/*
 * A tab's browser control that extends ExtendedWebBrowser to hold MSHTML document event objects.
 * It has one settable slot for the main document and a list for the document's frames.
 */
using mshtml;
using System.Collections.Generic;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// Tab用のブラウザ
    /// </summary>
    public class TabBrowser : ExtendedWebBrowser
    {
        private HTMLDocumentEvents2_Event _htmlDocumentEvent;
        public HTMLDocumentEvents2_Event HTMLDocumentEvent
        {
            get { return _htmlDocumentEvent; }
            set { this._htmlDocumentEvent = value; }
        }

        /// <summary>
        /// The list is created with the instance and has no setter, so it is never replaced.
        /// Callers add and remove frame event objects on it directly.
        /// </summary>
        private List<HTMLDocumentEvents2_Event> _htmlDocumentEventFrames = new List<HTMLDocumentEvents2_Event>();
        /// <summary>
        /// フレームのHTMLDocumentEvents2_Eventを取得します
        /// </summary>
        public List<HTMLDocumentEvents2_Event> HTMLDocumentEventFrames
        {
            get { return this._htmlDocumentEventFrames; }
        }
    }
}
