namespace EldeTor.Browser.Forms
{
    partial class AutomationPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationPanel));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.newToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.newVbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.recordVbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordCsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.runToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.stopToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.renameToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.propertyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newVbtoolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.newCsToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.操作の記録ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordVbToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.recordCsToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripDropDownButton,
            this.recordToolStripDropDownButton,
            this.toolStripSeparator3,
            this.runToolStripButton,
            this.stopToolStripButton,
            this.toolStripSeparator4,
            this.removeToolStripButton,
            this.renameToolStripButton,
            this.propertyToolStripButton,
            this.toolStripSeparator5,
            this.refreshToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(356, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // newToolStripDropDownButton
            // 
            this.newToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newVbToolStripMenuItem,
            this.newCsToolStripMenuItem});
            this.newToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripDropDownButton.Image")));
            this.newToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripDropDownButton.Name = "newToolStripDropDownButton";
            this.newToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.newToolStripDropDownButton.Text = "新規作成";
            // 
            // newVbToolStripMenuItem
            // 
            this.newVbToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newVbToolStripMenuItem.Image")));
            this.newVbToolStripMenuItem.Name = "newVbToolStripMenuItem";
            this.newVbToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.newVbToolStripMenuItem.Text = "Visual Basic(&V)";
            this.newVbToolStripMenuItem.Click += new System.EventHandler(this.newVbToolStripMenuItem_Click);
            // 
            // newCsToolStripMenuItem
            // 
            this.newCsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newCsToolStripMenuItem.Image")));
            this.newCsToolStripMenuItem.Name = "newCsToolStripMenuItem";
            this.newCsToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.newCsToolStripMenuItem.Text = "Visual C#(&C)";
            this.newCsToolStripMenuItem.Click += new System.EventHandler(this.newCsToolStripMenuItem_Click);
            // 
            // recordToolStripDropDownButton
            // 
            this.recordToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.recordToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recordVbToolStripMenuItem,
            this.recordCsToolStripMenuItem});
            this.recordToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("recordToolStripDropDownButton.Image")));
            this.recordToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.recordToolStripDropDownButton.Name = "recordToolStripDropDownButton";
            this.recordToolStripDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.recordToolStripDropDownButton.Text = "操作の記録";
            // 
            // recordVbToolStripMenuItem
            // 
            this.recordVbToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("recordVbToolStripMenuItem.Image")));
            this.recordVbToolStripMenuItem.Name = "recordVbToolStripMenuItem";
            this.recordVbToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.recordVbToolStripMenuItem.Text = "Visual Basic(&V)";
            this.recordVbToolStripMenuItem.Click += new System.EventHandler(this.recordVbToolStripMenuItem_Click);
            // 
            // recordCsToolStripMenuItem
            // 
            this.recordCsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("recordCsToolStripMenuItem.Image")));
            this.recordCsToolStripMenuItem.Name = "recordCsToolStripMenuItem";
            this.recordCsToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.recordCsToolStripMenuItem.Text = "C#(&C)";
            this.recordCsToolStripMenuItem.Click += new System.EventHandler(this.recordCsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // runToolStripButton
            // 
            this.runToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.runToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("runToolStripButton.Image")));
            this.runToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.runToolStripButton.Name = "runToolStripButton";
            this.runToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.runToolStripButton.Text = "開始";
            this.runToolStripButton.Click += new System.EventHandler(this.runToolStripButton_Click);
            // 
            // stopToolStripButton
            // 
            this.stopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("stopToolStripButton.Image")));
            this.stopToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopToolStripButton.Name = "stopToolStripButton";
            this.stopToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.stopToolStripButton.Text = "停止";
            this.stopToolStripButton.Click += new System.EventHandler(this.stopToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // removeToolStripButton
            // 
            this.removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripButton.Image")));
            this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeToolStripButton.Name = "removeToolStripButton";
            this.removeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeToolStripButton.Text = "削除";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // renameToolStripButton
            // 
            this.renameToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.renameToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("renameToolStripButton.Image")));
            this.renameToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.renameToolStripButton.Name = "renameToolStripButton";
            this.renameToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.renameToolStripButton.Text = "名前の変更";
            this.renameToolStripButton.Click += new System.EventHandler(this.renameToolStripButton_Click);
            // 
            // propertyToolStripButton
            // 
            this.propertyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.propertyToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("propertyToolStripButton.Image")));
            this.propertyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.propertyToolStripButton.Name = "propertyToolStripButton";
            this.propertyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.propertyToolStripButton.Text = "プロパティ";
            this.propertyToolStripButton.Click += new System.EventHandler(this.propertyToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripButton.Image")));
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshToolStripButton.Text = "更新";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 25);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(356, 593);
            this.treeView.TabIndex = 1;
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "folder");
            this.imageList.Images.SetKeyName(1, "execCode");
            this.imageList.Images.SetKeyName(2, "code");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.操作の記録ToolStripMenuItem,
            this.toolStripSeparator1,
            this.runToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripSeparator2,
            this.removeToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.propertyToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(146, 170);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newVbtoolStripMenuItem2,
            this.newCsToolStripMenuItem2});
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.newToolStripMenuItem.Text = "新規作成(&N)";
            // 
            // newVbtoolStripMenuItem2
            // 
            this.newVbtoolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("newVbtoolStripMenuItem2.Image")));
            this.newVbtoolStripMenuItem2.Name = "newVbtoolStripMenuItem2";
            this.newVbtoolStripMenuItem2.Size = new System.Drawing.Size(151, 22);
            this.newVbtoolStripMenuItem2.Text = "Visual Basic(&V)";
            this.newVbtoolStripMenuItem2.Click += new System.EventHandler(this.newVbtoolStripMenuItem2_Click);
            // 
            // newCsToolStripMenuItem2
            // 
            this.newCsToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("newCsToolStripMenuItem2.Image")));
            this.newCsToolStripMenuItem2.Name = "newCsToolStripMenuItem2";
            this.newCsToolStripMenuItem2.Size = new System.Drawing.Size(151, 22);
            this.newCsToolStripMenuItem2.Text = "C#(&C)";
            this.newCsToolStripMenuItem2.Click += new System.EventHandler(this.newCsToolStripMenuItem2_Click);
            // 
            // 操作の記録ToolStripMenuItem
            // 
            this.操作の記録ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recordVbToolStripMenuItem2,
            this.recordCsToolStripMenuItem2});
            this.操作の記録ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("操作の記録ToolStripMenuItem.Image")));
            this.操作の記録ToolStripMenuItem.Name = "操作の記録ToolStripMenuItem";
            this.操作の記録ToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.操作の記録ToolStripMenuItem.Text = "操作の記録";
            // 
            // recordVbToolStripMenuItem2
            // 
            this.recordVbToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("recordVbToolStripMenuItem2.Image")));
            this.recordVbToolStripMenuItem2.Name = "recordVbToolStripMenuItem2";
            this.recordVbToolStripMenuItem2.Size = new System.Drawing.Size(151, 22);
            this.recordVbToolStripMenuItem2.Text = "Visual Basic(&V)";
            this.recordVbToolStripMenuItem2.Click += new System.EventHandler(this.recordVbToolStripMenuItem2_Click);
            // 
            // recordCsToolStripMenuItem2
            // 
            this.recordCsToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("recordCsToolStripMenuItem2.Image")));
            this.recordCsToolStripMenuItem2.Name = "recordCsToolStripMenuItem2";
            this.recordCsToolStripMenuItem2.Size = new System.Drawing.Size(151, 22);
            this.recordCsToolStripMenuItem2.Text = "C#(&C)";
            this.recordCsToolStripMenuItem2.Click += new System.EventHandler(this.recordCsToolStripMenuItem2_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(142, 6);
            // 
            // runToolStripMenuItem
            // 
            this.runToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("runToolStripMenuItem.Image")));
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            this.runToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.runToolStripMenuItem.Text = "開始(&R)";
            this.runToolStripMenuItem.Click += new System.EventHandler(this.runToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopToolStripMenuItem.Image")));
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.stopToolStripMenuItem.Text = "停止(&S)";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripMenuItem.Image")));
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.removeToolStripMenuItem.Text = "削除(&D)";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("renameToolStripMenuItem.Image")));
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.renameToolStripMenuItem.Text = "名前の変更(M)";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // propertyToolStripMenuItem
            // 
            this.propertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("propertyToolStripMenuItem.Image")));
            this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
            this.propertyToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.propertyToolStripMenuItem.Text = "プロパティ(&P)...";
            this.propertyToolStripMenuItem.Click += new System.EventHandler(this.propertyToolStripMenuItem_Click);
            // 
            // AutomationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolStrip);
            this.Name = "AutomationPanel";
            this.Size = new System.Drawing.Size(356, 618);
            this.Load += new System.EventHandler(this.AutomationPanel_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripButton runToolStripButton;
        private System.Windows.Forms.ToolStripButton stopToolStripButton;
        private System.Windows.Forms.ToolStripButton propertyToolStripButton;
        private System.Windows.Forms.ToolStripButton renameToolStripButton;
        private System.Windows.Forms.ToolStripButton removeToolStripButton;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newCsToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem newVbtoolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertyToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton recordToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem recordVbToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordCsToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton newToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem newVbToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newCsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 操作の記録ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordVbToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem recordCsToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
