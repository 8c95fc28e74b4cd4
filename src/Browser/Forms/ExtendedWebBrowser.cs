/*
 * Web browser control that raises an event carrying the URL before each navigation and each
 * new-window request. It copies the handler's Cancel choice onto the original event before the
 * base class runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// ナビゲーションの開始と新しいウィンドウの要求を、URL 付きで通知するブラウザです。
    /// どちらもイベントで Cancel が設定されると取り消されます。
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        /// <summary>
        /// ナビゲーションを開始するとき
        /// </summary>
        public event EventHandler<WebBrowserExtendedNavigatingEventArgs> StartNavigate;

        /// <summary>
        /// 新しいウィンドウを開こうとするとき
        /// </summary>
        public event EventHandler<WebBrowserExtendedNavigatingEventArgs> StartNewWindow;

        protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
            // A null Url reaches handlers as a null string, and the target frame name is passed
            // through.
            var args = new WebBrowserExtendedNavigatingEventArgs(e.Url == null ? null : e.Url.ToString(), e.TargetFrameName);
            if (StartNavigate != null)
            {
                StartNavigate(this, args);
            }
            e.Cancel = args.Cancel;
            base.OnNavigating(e);
        }

        /// <summary>
        /// 新しいウィンドウの URL は、その要求の元になったリンクを示す StatusText から取得します。
        /// </summary>
        protected override void OnNewWindow(CancelEventArgs e)
        {
            // No frame name is known for a new window, so null is passed.
            var args = new WebBrowserExtendedNavigatingEventArgs(this.StatusText, null);
            if (StartNewWindow != null)
            {
                StartNewWindow(this, args);
            }
            e.Cancel = args.Cancel;
            base.OnNewWindow(e);
        }
    }
}
