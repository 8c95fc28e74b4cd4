/*
 * Gives scripted actions helpers for console output, tab lookup, navigation, waiting and
 * downloads. Each member that touches the main form does its work inside Global.MainForm.Invoke,
 * stores the result in a captured local, and reads that local after Invoke returns. Failed tab
 * lookups come back as null or as an empty collection rather than as exceptions. FirstTab, LastTab
 * and WaitComplated build on Tabs, and Document and Window build on CurrentTab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// スクリプトで定義するアクションの基本クラスです。
    /// </summary>
    public class ActionBase
    {
        /// <summary>
        /// Set only through the internal setter; until then it is null, so GetAction returns null
        /// for every name.
        /// </summary>
        private ActionExecutor _actionExecutor;
        internal ActionExecutor ActionExecutor
        {
            set
            {
                this._actionExecutor = value;
            }
        }


        /// <summary>
        /// 指定したテキストをコンソールに書き込みます。
        /// </summary>
        /// <param name="value">書き込むテキスト</param>
        public void Write(string value)
        {
            // The text is handed to the main form inside Invoke, so the console update goes
            // through the form rather than running directly on the caller's thread.
            Global.MainForm.Invoke(new Action(() =>
            {
                Global.MainForm.Write(value);
            }));
        }

        /// <summary>
        /// 指定したテキストをコンソールに書き込み、最後に改行コードを付け加えます。
        /// </summary>
        /// <param name="value">書き込むテキスト</param>
        public void WriteLine(string value)
        {
            Write(value + Environment.NewLine);
        }

        /// <summary>
        /// アクショングループから指定した名前のアクションを取得します。該当するアクションが見つからない場合はnullを返します。
        /// </summary>
        /// <param name="actionName">アクショングループから取得するアクション名</param>
        public object GetAction(string actionName)
        {
            // Any exception from the executor is reported as null, just like a missing action;
            // this includes the NullReferenceException raised when no executor is assigned.
            try
            {
                return this._actionExecutor.GetAction(actionName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 現在選択されているタブ
        /// </summary>
        public Tab CurrentTab
        {
            get
            {
                TabBrowser browser = null;
                // If GetCurrentTabBrowser throws, browser stays null, so the property returns null
                // instead of throwing.
                Global.MainForm.Invoke(new Action(() =>
                {
                    try
                    {
                        browser = Global.MainForm.GetCurrentTabBrowser();
                    }
                    catch
                    {
                    }
                }));
                if (browser == null) return null;
                return new Tab(browser);
            }
        }

        /// <summary>
        /// 最初に表示されているタブ
        /// </summary>
        public Tab FirstTab
        {
            get
            {
                TabCollection tabs = this.Tabs;
                // Tabs never returns null, so checking Count is enough here; an empty window gives
                // null both here and in LastTab.
                if (tabs.Count <= 0) return null;
                return tabs.First();
            }
        }

        /// <summary>
        /// 最後に作成されたタブ
        /// </summary>
        public Tab LastTab
        {
            get
            {
                TabCollection tabs = this.Tabs;
                if (tabs.Count <= 0) return null;
                return tabs.Last();
            }
        }

        /// <summary>
        /// 作成されているタブ
        /// </summary>
        public TabCollection Tabs
        {
            get
            {
                TabCollection tabs = null;
                Global.MainForm.Invoke(new Action(() =>
                {
                    try
                    {
                        tabs = Global.MainForm.GetTabCollection();
                    }
                    catch
                    {
                    }
                }));
                // A failed or null lookup is replaced by an empty collection, so callers can
                // iterate the result without a null check.
                if (tabs == null) return new TabCollection(new List<Tab>());
                return tabs;
            }
        }

        internal object Document
        {
            get
            {
                Tab tab = this.CurrentTab;
                if (tab == null) return null;
                return tab.Document;
            }
        }

        internal object Window
        {
            get
            {
                Tab tab = this.CurrentTab;
                if (tab == null) return null;
                return tab.Window;
            }
        }

        /// <summary>
        /// 新しいタブを作成してurlに移動します。
        /// </summary>
        /// <param name="url">移動先URL</param>
        /// <returns>新規作成したタブ</returns>
        public Tab NavigateNewTab(string url, bool waitComplated = true)
        {
            Tab tab = null;
            // The first control of the returned tab page is taken as its TabBrowser.
            Global.MainForm.Invoke(new Action(() =>
            {
                var newTab = Global.MainForm.AppendNewTab(url);
                tab = new Tab(newTab.Controls[0] as TabBrowser);
            }));
            if (waitComplated)
            {
                // Polls every 100 ms up to 1000 times, which is about 100 seconds. After that the
                // tab is returned even if loading has not completed.
                for (int i = 0; i < 1000; i++)
                {
                    Thread.Sleep(100);
                    if (tab != null && tab.IsComplated)
                    {
                        return tab;
                    }
                }
            }
            return tab;
        }

        /// <summary>
        /// アクティブなタブをurlに移動します。
        /// アクティブなタブがない場合は新しいタブを作成し、urlに移動します。
        /// </summary>
        /// <param name="url">移動先URL</param>
        public Tab Navigate(string url, bool waitComplated = true)
        {
            Tab currentTab = this.CurrentTab;
            // Without a current tab this returns the new tab from NavigateNewTab. When an existing
            // tab is reused, the method returns null.
            if (currentTab == null)
            {
                return this.NavigateNewTab(url, waitComplated);
            }
            else
            {
                currentTab.Navigate(url, waitComplated);
            }
            return null;
        }

        /// <summary>
        /// 指定した時間処理を止めます。
        /// </summary>
        /// <param name="milliseconds">スリープする時間（ミリ秒）</param>
        public void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        public void WaitComplated()
        {
            // Waits on the tabs one after another, in collection order. The collection is the one
            // read at the start, so tabs opened during the wait are skipped.
            foreach (var tab in this.Tabs)
            {
                tab.WaitComplated();
            }
        }

        /// <summary>
        /// 指定したリンクをファイルにダウンロードします。
        /// </summary>
        /// <param name="link">ダウンロードするファイルのリンク。</param>
        /// <param name="path">ダウンロードしたファイルを保存するフルパス。</param>
        /// <param name="minSize">最小のファイルサイズ。これ以下のサイズならダウンロードを中止します。</param>
        [DebuggerStepThrough]
        public void Download(string link, string path = null, int minSize = 0)
        {
            // DownloadCancelException keeps its own message when it is rewrapped. Any other
            // failure gets a fixed message. In both cases the original becomes the inner
            // exception, and DebuggerStepThrough makes the debugger step over this wrapper.
            try
            {
                Downloader.Download(link, path, minSize);
            }
            catch (Downloader.DownloadCancelException e)
            {
                throw new ActionException(e.Message, e);
            }
            catch (Exception e2)
            {
                throw new ActionException("ダウンロードに失敗しました。", e2);
            }
        }
    }
}
