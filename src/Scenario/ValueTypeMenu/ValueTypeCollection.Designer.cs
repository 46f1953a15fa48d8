namespace SyneRix.Scenario.ValueTypeMenu
{
    partial class ValueTypeCollection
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbList = new System.Windows.Forms.ListBox();
            this.flpGroups = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPasteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRestore = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.flpGroups);
            this.splitContainer1.Size = new System.Drawing.Size(395, 152);
            this.splitContainer1.SplitterDistance = 159;
            this.splitContainer1.TabIndex = 0;
            // 
            // lbList
            // 
            this.lbList.ContextMenuStrip = this.contextMenuStrip;
            this.lbList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbList.FormattingEnabled = true;
            this.lbList.ItemHeight = 12;
            this.lbList.Location = new System.Drawing.Point(0, 0);
            this.lbList.Name = "lbList";
            this.lbList.Size = new System.Drawing.Size(159, 152);
            this.lbList.TabIndex = 0;
            this.lbList.SelectedIndexChanged += new System.EventHandler(this.lbList_SelectedIndexChanged);
            // 
            // flpGroups
            // 
            this.flpGroups.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpGroups.Location = new System.Drawing.Point(0, 0);
            this.flpGroups.Name = "flpGroups";
            this.flpGroups.Size = new System.Drawing.Size(232, 152);
            this.flpGroups.TabIndex = 0;
            this.flpGroups.SizeChanged += new System.EventHandler(this.flpGroups_SizeChanged);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopyItem,
            this.menuPasteItem,
            this.menuRestore});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(181, 92);
            // 
            // menuCopyItem
            // 
            this.menuCopyItem.Name = "menuCopyItem";
            this.menuCopyItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.menuCopyItem.Size = new System.Drawing.Size(180, 22);
            this.menuCopyItem.Text = "복사(&C)";
            this.menuCopyItem.Click += new System.EventHandler(this.menuCopyItem_Click);
            // 
            // menuPasteItem
            // 
            this.menuPasteItem.Name = "menuPasteItem";
            this.menuPasteItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.menuPasteItem.Size = new System.Drawing.Size(180, 22);
            this.menuPasteItem.Text = "붙여넣기(&V)";
            this.menuPasteItem.Click += new System.EventHandler(this.menuPasteItem_Click);
            // 
            // menuRestore
            // 
            this.menuRestore.Name = "menuRestore";
            this.menuRestore.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuRestore.Size = new System.Drawing.Size(180, 22);
            this.menuRestore.Text = "복원(&R)";
            this.menuRestore.Click += new System.EventHandler(this.menuRestore_Click);
            // 
            // ValueTypeCollection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ValueTypeCollection";
            this.Size = new System.Drawing.Size(395, 152);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flpGroups;
        private System.Windows.Forms.ListBox lbList;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuCopyItem;
        private System.Windows.Forms.ToolStripMenuItem menuPasteItem;
        private System.Windows.Forms.ToolStripMenuItem menuRestore;
    }
}
