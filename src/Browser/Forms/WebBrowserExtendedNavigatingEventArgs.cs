/*
 * Event data for a pending navigation that exposes the target URL and frame as read-only values
 * and, through CancelEventArgs, lets a handler set Cancel to stop it.
 */
using System.ComponentModel;

namespace EldeTor.Browser.Forms
{
    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        private string _url;
        private string _frame;

        public string Url { get { return _url; } }
        public string Frame { get { return _frame; } }

        public WebBrowserExtendedNavigatingEventArgs(string url, string frame)
        {
            this._url = url;
            this._frame = frame;
        }
    }
}
