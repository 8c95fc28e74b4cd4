using System.ComponentModel;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// Cancel lets a handler ask to stop the navigation. URL and frame are read-only once
    /// constructed.
    /// </summary>
    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        private string _Url;
        private string _Frame;

        public string Url { get { return _Url; } }
        public string Frame { get { return _Frame; } }

        public WebBrowserExtendedNavigatingEventArgs(string url, string frame)
        {
            this._Url = url;
            this._Frame = frame;
        }
    }
}
