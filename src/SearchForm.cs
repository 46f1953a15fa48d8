/*
 * A borderless, always-on-top find window that searches the scenario tree of the file the main
 * form reports as selected. The Find Next and Find Previous buttons walk that tree one node at a
 * time from the current selection. Each node is tested with IsMatch, either by the menu number
 * from the combo box or by a substring of the typed text, and the first hit is selected; if none
 * is found, a message says so. The dark title strip works as a drag handle, and the track bar sets
 * window opacity.
 */
using SyneRix.InternelControl;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix
{
    public class SearchForm : Form
    {
        /// <summary>
        /// Drag state shared by the three pbTitle mouse handlers: the press point in title-strip
        /// coordinates, and whether a press is still held.
        /// </summary>
        private Point startPoint = new Point(0, 0);
        private bool drag = false;

        /// <summary>
        /// Supplies SelectedFileInfo, whose TreeView both search handlers walk and select nodes in.
        /// </summary>
        private MainScenarioForm searchingForm;

        private IContainer components = null;
        private ComboBox cbMenus;
        private Label label1;
        private Button btnFindNext;
        private Button btnFindPrev;
        private PictureBox pbTitle;
        private TrackBar trackBarOpacity;
        private RadioButton rbMenu;
        private CloseButton btnClose;
        private Label label2;
        private RadioButton rbText;
        private Label label3;
        private TextBox tbSearchText;

        public SearchForm(MainScenarioForm mainSearchingForm) : base()
        {
            this.InitializeComponent();

            this.searchingForm = mainSearchingForm;
        }

        private void SearchForm_Load(object sender, EventArgs e)
        {
            this.cbMenus.Items.AddRange(Program.Menus.Values.ToArray());
            // Program.Menus must hold at least one entry, since setting index 0 on an empty list
            // throws.
            this.cbMenus.SelectedIndex = 0;
        }

        private void SearchForm_Paint(object sender, PaintEventArgs e)
        {
            Color lineColor = Color.FromArgb(64, 64, 64);

            var control = (Control)sender;
            // FormBorderStyle is None, so a solid 3-pixel border in the title strip's dark gray is
            // drawn on all four sides.
            ControlPaint.DrawBorder(e.Graphics, control.ClientRectangle, lineColor, 3, ButtonBorderStyle.Solid, lineColor, 3, ButtonBorderStyle.Solid, lineColor, 3, ButtonBorderStyle.Solid, lineColor, 3, ButtonBorderStyle.Solid);
        }

        private void pbTitle_MouseUp(object sender, MouseEventArgs e)
        {
            this.drag = false;
        }

        private void pbTitle_MouseDown(object sender, MouseEventArgs e)
        {
            this.startPoint = e.Location;
            this.drag = true;
        }

        private void pbTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.drag)
            {
                Point screenPoint = this.PointToScreen(e.Location);
                // pbTitle sits at the form's origin, so its coordinates serve as form coordinates,
                // and the form moves by as far as the cursor has travelled since the press.
                // Pressed at (50,10) with the cursor now at (60,15), the form shifts 10 right and
                // 5 down.
                this.Location = new Point(screenPoint.X - this.startPoint.X, screenPoint.Y - this.startPoint.Y);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hiding keeps this instance alive, so the search text, mode and opacity remain when
            // the window is shown again.
            this.Hide();
        }

        private void trackBarOpacity_Scroll(object sender, EventArgs e)
        {
            // The track bar runs from 10 to 100, so opacity ranges from 0.1 to 1.0; for example,
            // 45 gives 0.45.
            this.Opacity = this.trackBarOpacity.Value / 100.0;
        }

        private void ShowNotFound()
        {
            MessageBox.Show("찾는 항목이 없습니다.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// With 텍스트 검색 checked a node matches when its text contains the search text;
        /// otherwise a menu node matches by its menu number.
        /// </summary>
        private bool IsMatch(ScenarioTreeNode node, int menuNumber)
        {
            if (this.rbText.Checked)
            {
                // string.Contains compares ordinally and case-sensitively, and an empty search
                // text matches every node; the menu number plays no part here.
                return node.Text.Contains(this.tbSearchText.Text);
            }

            return node.Info.ItemInfo != null && node.Info.ItemInfo.MenuNumber == menuNumber;
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            if (this.searchingForm.SelectedFileInfo == null)
            {
                return;
            }
            // A menu must be selected even in text mode, otherwise the search silently does
            // nothing.
            if (!(this.cbMenus.SelectedItem is ScenarioMenu scMenu))
            {
                return;
            }

            int menuNumber = scMenu.MenuNumber;

            var treeView = this.searchingForm.SelectedFileInfo.TreeView;

            // The walk begins at the node next to the selection, so the selection itself never
            // matches; with nothing selected it begins at the first node. A node that is not a
            // ScenarioTreeNode ends the walk.
            var nextNode = (treeView.SelectedNode == null ? treeView.Nodes[0] : treeView.SelectedNode.GetNextNode()) as ScenarioTreeNode;
            while (nextNode != null)
            {
                if (this.IsMatch(nextNode, menuNumber))
                {
                    treeView.SelectedNode = nextNode;
                    break;
                }
                nextNode = nextNode.GetNextNode() as ScenarioTreeNode;
            }

            // A match breaks out of the loop with nextNode set, so null here means the walk ran
            // past the end. The search does not wrap around to the top.
            if (nextNode == null)
            {
                this.ShowNotFound();
            }
        }

        private void btnFindPrev_Click(object sender, EventArgs e)
        {
            if (this.searchingForm.SelectedFileInfo == null)
            {
                return;
            }
            if (!(this.cbMenus.SelectedItem is ScenarioMenu scMenu))
            {
                return;
            }

            int menuNumber = scMenu.MenuNumber;

            var treeView = this.searchingForm.SelectedFileInfo.TreeView;

            // Mirrors the forward search, walking the other way from the selection; with nothing
            // selected it begins at the last node.
            var prevNode = treeView.SelectedNode?.GetPrevNode() as ScenarioTreeNode;
            if (treeView.SelectedNode == null)
            {
                // Descends through last children from the last root to reach the bottom-most node
                // in display order.
                for (prevNode = treeView.Nodes[treeView.Nodes.Count - 1] as ScenarioTreeNode; prevNode?.LastNode != null;)
                {
                    prevNode = prevNode.LastNode as ScenarioTreeNode;
                }
            }
            while (prevNode != null)
            {
                if (this.IsMatch(prevNode, menuNumber))
                {
                    treeView.SelectedNode = prevNode;
                    break;
                }
                prevNode = prevNode.GetPrevNode() as ScenarioTreeNode;
            }

            if (prevNode == null)
            {
                this.ShowNotFound();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchForm));
            this.cbMenus = new ComboBox();
            this.label1 = new Label();
            this.btnFindNext = new Button();
            this.btnFindPrev = new Button();
            this.pbTitle = new PictureBox();
            this.trackBarOpacity = new TrackBar();
            this.rbMenu = new RadioButton();
            this.label2 = new Label();
            this.rbText = new RadioButton();
            this.label3 = new Label();
            this.tbSearchText = new TextBox();
            this.btnClose = new CloseButton();
            ((ISupportInitialize)(this.pbTitle)).BeginInit();
            ((ISupportInitialize)(this.trackBarOpacity)).BeginInit();
            this.SuspendLayout();
            // 
            // cbMenus
            // 
            this.cbMenus.FormattingEnabled = true;
            this.cbMenus.Location = new Point(71, 75);
            this.cbMenus.Name = "cbMenus";
            this.cbMenus.Size = new Size(286, 20);
            this.cbMenus.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(24, 78);
            this.label1.Name = "label1";
            this.label1.Size = new Size(29, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "메뉴";
            // 
            // btnFindNext
            // 
            this.btnFindNext.Location = new Point(247, 164);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new Size(110, 23);
            this.btnFindNext.TabIndex = 19;
            this.btnFindNext.Text = "다음 찾기";
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Click += new EventHandler(this.btnFindNext_Click);
            // 
            // btnFindPrev
            // 
            this.btnFindPrev.Location = new Point(131, 164);
            this.btnFindPrev.Name = "btnFindPrev";
            this.btnFindPrev.Size = new Size(110, 23);
            this.btnFindPrev.TabIndex = 20;
            this.btnFindPrev.Text = "이전 찾기";
            this.btnFindPrev.UseVisualStyleBackColor = true;
            this.btnFindPrev.Click += new EventHandler(this.btnFindPrev_Click);
            // 
            // pbTitle
            // 
            this.pbTitle.BackColor = Color.FromArgb(64, 64, 64);
            this.pbTitle.Dock = DockStyle.Top;
            this.pbTitle.Location = new Point(0, 0);
            this.pbTitle.Name = "pbTitle";
            this.pbTitle.Size = new Size(380, 22);
            this.pbTitle.TabIndex = 22;
            this.pbTitle.TabStop = false;
            this.pbTitle.MouseDown += new MouseEventHandler(this.pbTitle_MouseDown);
            this.pbTitle.MouseMove += new MouseEventHandler(this.pbTitle_MouseMove);
            this.pbTitle.MouseUp += new MouseEventHandler(this.pbTitle_MouseUp);
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.BackColor = Color.FromArgb(64, 64, 64);
            this.trackBarOpacity.LargeChange = 10;
            this.trackBarOpacity.Location = new Point(185, 3);
            this.trackBarOpacity.Maximum = 100;
            this.trackBarOpacity.Minimum = 10;
            this.trackBarOpacity.Name = "trackBarOpacity";
            this.trackBarOpacity.Size = new Size(132, 19);
            this.trackBarOpacity.TabIndex = 24;
            this.trackBarOpacity.TickStyle = TickStyle.None;
            this.trackBarOpacity.Value = 100;
            this.trackBarOpacity.Scroll += new EventHandler(this.trackBarOpacity_Scroll);
            // 
            // rbMenu
            // 
            this.rbMenu.AutoSize = true;
            this.rbMenu.Checked = true;
            this.rbMenu.Location = new Point(26, 40);
            this.rbMenu.Name = "rbMenu";
            this.rbMenu.Size = new Size(75, 16);
            this.rbMenu.TabIndex = 25;
            this.rbMenu.TabStop = true;
            this.rbMenu.Text = "메뉴 검색";
            this.rbMenu.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(64, 64, 64);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(11, 6);
            this.label2.Name = "label2";
            this.label2.Size = new Size(29, 12);
            this.label2.TabIndex = 29;
            this.label2.Text = "찾기";
            // 
            // rbText
            // 
            this.rbText.AutoSize = true;
            this.rbText.Location = new Point(122, 40);
            this.rbText.Name = "rbText";
            this.rbText.Size = new Size(87, 16);
            this.rbText.TabIndex = 30;
            this.rbText.Text = "텍스트 검색";
            this.rbText.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(24, 104);
            this.label3.Name = "label3";
            this.label3.Size = new Size(41, 12);
            this.label3.TabIndex = 31;
            this.label3.Text = "텍스트";
            // 
            // tbSearchText
            // 
            this.tbSearchText.Location = new Point(71, 101);
            this.tbSearchText.Name = "tbSearchText";
            this.tbSearchText.Size = new Size(286, 21);
            this.tbSearchText.TabIndex = 32;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.BackColor = Color.FromArgb(64, 64, 64);
            this.btnClose.CloseIconSize = new Size(9, 9);
            this.btnClose.Cursor = Cursors.Default;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.HoverBackgroundColor = Color.Gray;
            this.btnClose.Location = new Point(323, -1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(57, 23);
            this.btnClose.TabIndex = 27;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // SearchForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 205);
            this.Controls.Add(this.tbSearchText);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rbText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.rbMenu);
            this.Controls.Add(this.trackBarOpacity);
            this.Controls.Add(this.pbTitle);
            this.Controls.Add(this.btnFindPrev);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbMenus);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SearchForm";
            this.Text = "찾기";
            this.TopMost = true;
            this.Load += new EventHandler(this.SearchForm_Load);
            this.Paint += new PaintEventHandler(this.SearchForm_Paint);
            ((ISupportInitialize)(this.pbTitle)).EndInit();
            ((ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
