/*
 * Extends TabControl with mouse handling. Dragging a tab with the left button and dropping it on
 * another tab reorders the pages, a middle click closes the tab under the cursor, and a right
 * click selects that tab and opens a menu of close commands. All closing goes through
 * RemoveTabPage. It moves the selection to a neighbour at once, but defers the actual removal, the
 * TabPageDeleted event and the recursive disposal to a BeginInvoke callback. Each mouse, drag and
 * menu handler swallows every exception, so failures are not reported to the caller.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// タブコントロール
    /// </summary>
    public class AdvancedTabControl : TabControl
    {
        /// <summary>
        /// タブページが削除されたとき
        /// </summary>
        public event EventHandler<TabPageDeletedEventArgs> TabPageDeleted;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public AdvancedTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// コンポーネントを初期化
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DragDrop += new DragEventHandler(tabControl_DragDrop);
            this.DragOver += new DragEventHandler(tabControl_DragOver);
            this.MouseDown += new MouseEventHandler(tabControl_MouseDown);
            this.MouseMove += new MouseEventHandler(tabControl_MouseMove);
            this.MouseUp += new MouseEventHandler(tabControl_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// タブコントロールの上へドラッグしてきたとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void tabControl_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Drag event coordinates are in screen space, so they are converted to client
                // coordinates before the tab headers are hit-tested; the mouse events below
                // already give client coordinates.
                var point = new Point(e.X, e.Y);
                point = PointToClient(point);
                TabPage page = GetTabPageByTab(point);
                TabPage dragPage = (TabPage)e.Data.GetData(typeof(TabPage));
                // Move is offered only over a tab other than the one being dragged. Over the
                // dragged tab itself, or outside every tab header, the drop is refused.
                if (page != null && page != dragPage)
                {
                    if (e.Data.GetDataPresent(typeof(TabPage)))
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// クリックしたとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void tabControl_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                var point = new Point(e.X, e.Y);
                // A click outside every tab header yields null, which RemoveTabPage ignores.
                TabPage page = GetTabPageByTab(point);
                if (e.Button == MouseButtons.Middle)
                {
                    RemoveTabPage(page);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right click selects the tab first, so the menu opened on MouseUp, whose
                    // items act on SelectedTab, applies to the tab under the cursor.
                    SelectTab(page);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// タブコントロールの上でドロップした時
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void tabControl_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var point = new Point(e.X, e.Y);
                point = PointToClient(point);
                TabPage page = GetTabPageByTab(point);
                TabPage dragPage = (TabPage)e.Data.GetData(typeof(TabPage));
                if (page != null && page != dragPage && e.Data.GetDataPresent(typeof(TabPage)))
                {
                    int dragPageIndex = FindIndex(dragPage);
                    int moveIndex = FindIndex(page);

                    if (dragPageIndex != moveIndex)
                    {
                        // Rebuilds the order by taking the dragged page out and reinserting it at
                        // the target's original index. With A,B,C,D, dropping A on C gives
                        // B,C,A,D, and dropping D on B gives A,D,B,C. The dragged tab therefore
                        // lands after the target when moving right and before it when moving left.
                        var list = new ArrayList();
                        for (int index = 0; index < TabPages.Count; index++)
                        {
                            if (index != dragPageIndex)
                            {
                                list.Add(TabPages[index]);
                            }
                        }
                        list.Insert(moveIndex, dragPage);
                        // The collection is cleared and refilled in the new order, then the
                        // dragged page is selected so it stays the active tab after the move.
                        TabPages.Clear();
                        TabPages.AddRange((TabPage[])list.ToArray(typeof(TabPage)));
                        SelectedTab = dragPage;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// クリックボタンを離したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void tabControl_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }
                Point point = new Point(e.X, e.Y);
                TabPage page = GetTabPageByTab(point);
                if (page != null)
                {
                    // A new menu is built on each right click over a tab. Item names identify the
                    // entries, and the & in each text marks its access key.
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    ToolStripItem menuItem = new ToolStripMenuItem();
                    menuItem.Name = "閉じる";
                    menuItem.Text = "閉じる(&C)";
                    menuItem.Click += new EventHandler(DeleteTab_Click);
                    contextMenu.Items.Add(menuItem);
                    menuItem = new ToolStripMenuItem();
                    menuItem.Name = "これ以外を閉じる";
                    menuItem.Text = "これ以外を閉じる(&X)";
                    menuItem.Click += new EventHandler(DeleteExceptTab_Click);
                    contextMenu.Items.Add(menuItem);
                    menuItem = new ToolStripMenuItem();
                    menuItem.Name = "すべて閉じる";
                    menuItem.Text = "すべて閉じる(&A)";
                    menuItem.Click += new EventHandler(DeleteAllTab_Click);
                    contextMenu.Items.Add(menuItem);
                    menuItem = new ToolStripMenuItem();
                    menuItem.Name = "左側すべてを閉じる";
                    menuItem.Text = "左側すべてを閉じる(&L)";
                    menuItem.Click += new EventHandler(DeleteLeftTab_Click);
                    contextMenu.Items.Add(menuItem);
                    menuItem = new ToolStripMenuItem();
                    menuItem.Name = "右側すべてを閉じる";
                    menuItem.Text = "右側すべてを閉じる(&R)";
                    menuItem.Click += new EventHandler(DeleteRightTab_Click);
                    contextMenu.Items.Add(menuItem);
                    // The menu is disposed once it has closed and its Click has run.
                    contextMenu.Closed += (s, e2) => BeginInvoke(new Action(contextMenu.Dispose));
                    // Shown at the click point, which is already in this control's coordinates.
                    contextMenu.Show(this, point);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 閉じるボタンを押したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void DeleteTab_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts on SelectedTab, which MouseDown set to the right-clicked tab.
                var page = SelectedTab;
                if (page != null)
                {
                    RemoveTabPage(page);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 全て閉じるボタンを押したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void DeleteAllTab_Click(object sender, EventArgs e)
        {
            try
            {
                // TabPages can be enumerated while closing because RemoveTabPage defers the actual
                // removal until after this loop has finished.
                foreach (TabPage page in TabPages)
                {
                    RemoveTabPage(page);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// これ以外を閉じるボタンを押したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void DeleteExceptTab_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedPage = SelectedTab;
                foreach (TabPage page in TabPages)
                {
                    if (selectedPage != page)
                    {
                        RemoveTabPage(page);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 左側すべてを閉じるボタンを押したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void DeleteLeftTab_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedPage = SelectedTab;
                foreach (TabPage page in TabPages)
                {
                    // Pages are queued for removal from the left edge until the selected page is
                    // reached; the selected page and every page after it stay.
                    if (selectedPage == page)
                    {
                        break;
                    }
                    RemoveTabPage(page);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 右側すべてを閉じるボタンを押したとき
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void DeleteRightTab_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedPage = SelectedTab;
                var isRightSide = false;
                foreach (TabPage page in TabPages)
                {
                    // The check runs before the flag is set, so the selected page itself is kept
                    // and only the pages after it are removed.
                    if (isRightSide)
                    {
                        RemoveTabPage(page);
                    }
                    if (selectedPage == page)
                    {
                        isRightSide = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// タブを削除
        /// </summary>
        /// <param name="tabPage">削除するタブ</param>
        public void RemoveTabPage(TabPage tabPage)
        {
            if (tabPage == null)
            {
                return;
            }
            // When the selected tab is closed, the selection moves first: to the right neighbour
            // if there is one, otherwise to the left. With four tabs, closing index 1 selects 2
            // and closing index 3 selects 2; with a single tab the index stays 0.
            if (SelectedTab == tabPage)
            {
                var index = SelectedIndex;
                if (index + 1 < TabPages.Count)
                {
                    index++;
                }
                else if (TabPages.Count >= 2)
                {
                    index--;
                }
                SelectedIndex = index;
            }
            // Removal is posted through BeginInvoke, so it runs after the current handler or loop
            // returns. This keeps loops over TabPages valid and lets the selection change happen
            // first. BeginInvoke needs the control's window handle to exist.
            this.BeginInvoke(new Action(
                delegate
                {
                    TabPages.Remove(tabPage);
                    if (TabPageDeleted != null)
                    {
                        // Raised after the page is removed but before it is disposed, so handlers
                        // can still read the page and its controls.
                        TabPageDeleted(this, new TabPageDeletedEventArgs(tabPage));
                    }
                    DeepDispose(tabPage);
                    // The page and all its nested controls are disposed, then a garbage collection
                    // is forced.
                    GC.Collect();
                }));
        }

        /// <summary>
        /// タブページを深くDisposeする
        /// </summary>
        /// <param name="control"></param>
        public void DeepDispose(Control control)
        {
            // Depth first: children are disposed before their parent.
            foreach (Control childControl in control.Controls)
            {
                DeepDispose(childControl);
            }
            control.Dispose();
        }

        /// <summary>
        /// タブページを取得
        /// </summary>
        /// <param name="pt">取得するポイント</param>
        /// <returns>取得したタブページ</returns>
        private TabPage GetTabPageByTab(Point pt)
        {
            // Returns the first tab whose header rectangle contains the client point, or null when
            // the point lies outside every header.
            TabPage page = null;
            for (int index = 0; index < TabPages.Count; index++)
            {
                if (GetTabRect(index).Contains(pt))
                {
                    page = TabPages[index];
                    break;
                }
            }
            return page;
        }

        /// <summary>
        /// インデックスを獲得する
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        private int FindIndex(TabPage page)
        {
            for (int index = 0; index < TabPages.Count; index++)
            {
                if (TabPages[index] == page)
                {
                    return index;
                }
            }
            // Returns -1 when the page does not belong to this control.
            return -1;
        }

        /// <summary>
        /// ドラッグしたときの処理
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント</param>
        private void tabControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a left-button drag over a tab header starts dragging. DoDragDrop blocks
                // until the drop ends and hands over the TabPage itself as the data that DragOver
                // and DragDrop read back.
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }
                var point = new Point(e.X, e.Y);
                var page = GetTabPageByTab(point);
                if (page != null)
                {
                    DoDragDrop(page, DragDropEffects.All);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// TabPageが削除されたときのイベントデータ
    /// </summary>
    public class TabPageDeletedEventArgs : EventArgs
    {
        /// <summary>
        /// タブページ
        /// </summary>
        public TabPage TabPage { get; set; }

        /// <summary>
        /// データを初期化する
        /// </summary>
        /// <param name="tabPage"></param>
        public TabPageDeletedEventArgs(TabPage tabPage)
        {
            TabPage = tabPage;
        }
    }
}
