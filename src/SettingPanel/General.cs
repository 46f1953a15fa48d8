/*
 * A settings panel for how the menu edit panel opens, where focus goes when a menu is edited, and
 * an ordered list of shortcut menus for quick adding. General_Load maps the two int settings onto
 * radio buttons and rebuilds the shortcut list from a JSON array of menu numbers looked up in
 * Program.Menus. The add, remove and move buttons edit that list in place, and Apply turns the
 * radio choices back into ints and saves the menu numbers in list order as JSON.
 */
using SyneRix.Config;
using SyneRix.Enums;
using SyneRix.Scenario;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.SettingPanel
{
    public class General : UserControl, ISettingPanel
    {
        public General()
        {
            InitializeComponent();
        }

        private void General_Load(object sender, EventArgs e)
        {
            // The setting holds the enum's int value; a value matching neither case is passed to
            // Util.ShowArgumentRangeOutError and leaves both radio buttons unchecked, so Apply
            // then keeps the stored value unchanged.
            var editPanelDisplayType = (EditPanelDisplayType)Properties.Settings.Default.EditPanelDisplayType;
            switch (editPanelDisplayType)
            {
                case EditPanelDisplayType.Select:
                    this.rbSelect.Checked = true;
                    break;
                case EditPanelDisplayType.DoubleClick:
                    this.rbDoubleClick.Checked = true;
                    break;
                default:
                    Util.ShowArgumentRangeOutError(nameof(editPanelDisplayType), editPanelDisplayType);
                    break;
            }

            // Same mapping for the focus target, with the same outcome when the stored int is
            // unknown.
            var focusControlType = (FocusControlType)Properties.Settings.Default.FocusControl;
            switch (focusControlType)
            {
                case FocusControlType.Menu:
                    this.rbMenuFocus.Checked = true;
                    break;
                case FocusControlType.EditPanel:
                    this.rbMenuEditFocus.Checked = true;
                    break;
                default:
                    Util.ShowArgumentRangeOutError(nameof(focusControlType), focusControlType);
                    break;
            }

            // Every known menu is offered for adding, with the first one preselected.
            this.cbMenus.Items.AddRange(Program.Menus.Values.ToArray());
            this.cbMenus.SelectedIndex = 0;
            try
            {
                // Invalid JSON stops loading; a number with no menu is skipped.
                foreach (int menuNumber in JsonConvert.DeserializeObject<int[]>(Properties.Settings.Default.FastAddMenuNumbers).Where(Program.Menus.ContainsKey))
                {
                    this.lbShortcutMenus.Items.Add(Program.Menus[menuNumber]);
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnAddItem_Click(object sender, EventArgs e)
        {
            // Duplicates are allowed; setting SelectedItem selects the first matching entry, so
            // when a menu is repeated the earlier copy ends up selected.
            if (!(this.cbMenus.SelectedItem is ScenarioMenu menu))
                return;

            this.lbShortcutMenus.Items.Add(menu);
            this.lbShortcutMenus.SelectedItem = menu;
        }

        private void btnRemoveItem_Click(object sender, EventArgs e)
        {
            if (!(this.lbShortcutMenus.SelectedItem is ScenarioMenu menu))
                return;

            // By position, so the selected copy of a menu added twice is the one removed.
            this.lbShortcutMenus.Items.RemoveAt(this.lbShortcutMenus.SelectedIndex);
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // Index 0 cannot move up.
            if (!(this.lbShortcutMenus.SelectedItem is ScenarioMenu menu) ||
                this.lbShortcutMenus.SelectedIndex < 1)
                return;

            // Example: with index 3 selected, index becomes 2; the menu is removed from 3,
            // reinserted at 2 and reselected there, so repeated clicks keep moving the same item.
            int index = this.lbShortcutMenus.SelectedIndex - 1;
            this.lbShortcutMenus.Items.RemoveAt(index + 1);
            this.lbShortcutMenus.Items.Insert(index, menu);
            this.lbShortcutMenus.SelectedIndex = index;
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            // The last item cannot move down.
            if (!(this.lbShortcutMenus.SelectedItem is ScenarioMenu menu) ||
                this.lbShortcutMenus.SelectedIndex >= this.lbShortcutMenus.Items.Count - 1)
                return;

            // Example with 4 items and index 1 selected: index becomes 2; removing at 1 shifts the
            // next item into 1, so inserting at 2 places the menu just after it.
            int index = this.lbShortcutMenus.SelectedIndex + 1;
            this.lbShortcutMenus.Items.RemoveAt(index - 1);
            this.lbShortcutMenus.Items.Insert(index, menu);
            this.lbShortcutMenus.SelectedIndex = index;
        }

        #region ISettingPanel Support
        void ISettingPanel.Show()
        {
            this.Show();
        }

        void ISettingPanel.Hide()
        {
            this.Hide();
        }

        public void Apply()
        {
            // If neither button is checked, as after an unknown stored value, the setting is left
            // as it was loaded.
            if (this.rbSelect.Checked)
            {
                Properties.Settings.Default.EditPanelDisplayType = (int)EditPanelDisplayType.Select;
            }
            else if (this.rbDoubleClick.Checked)
            {
                Properties.Settings.Default.EditPanelDisplayType = (int)EditPanelDisplayType.DoubleClick;
            }

            if (this.rbMenuFocus.Checked)
            {
                Properties.Settings.Default.FocusControl = (int)FocusControlType.Menu;
            }
            else if (this.rbMenuEditFocus.Checked)
            {
                Properties.Settings.Default.FocusControl = (int)FocusControlType.EditPanel;
            }

            // Menu numbers are saved in display order, so the order set with the move buttons is
            // the order General_Load reads back.
            List<int> nums = new List<int>();
            foreach (ScenarioMenu menu in this.lbShortcutMenus.Items)
            {
                nums.Add(menu.MenuNumber);
            }
            Properties.Settings.Default.FastAddMenuNumbers = JsonConvert.SerializeObject(nums);
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox2;
        private RadioButton rbDoubleClick;
        private RadioButton rbSelect;
        private ComboBox cbMenus;
        private Button btnRemoveItem;
        private Button btnAddItem;
        private ListBox lbShortcutMenus;
        private Button btnMoveUp;
        private Button btnMoveDown;
        private Label label1;
        private GroupBox groupBox1;
        private RadioButton rbMenuEditFocus;
        private RadioButton rbMenuFocus;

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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbDoubleClick = new System.Windows.Forms.RadioButton();
            this.rbSelect = new System.Windows.Forms.RadioButton();
            this.cbMenus = new System.Windows.Forms.ComboBox();
            this.btnRemoveItem = new System.Windows.Forms.Button();
            this.btnAddItem = new System.Windows.Forms.Button();
            this.lbShortcutMenus = new System.Windows.Forms.ListBox();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbMenuEditFocus = new System.Windows.Forms.RadioButton();
            this.rbMenuFocus = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbDoubleClick);
            this.groupBox2.Controls.Add(this.rbSelect);
            this.groupBox2.Location = new System.Drawing.Point(14, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(258, 48);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "메뉴 수정 창 띄우는 방식";
            // 
            // rbDoubleClick
            // 
            this.rbDoubleClick.AutoSize = true;
            this.rbDoubleClick.Location = new System.Drawing.Point(141, 20);
            this.rbDoubleClick.Name = "rbDoubleClick";
            this.rbDoubleClick.Size = new System.Drawing.Size(103, 16);
            this.rbDoubleClick.TabIndex = 1;
            this.rbDoubleClick.TabStop = true;
            this.rbDoubleClick.Text = "메뉴 더블 클릭";
            this.rbDoubleClick.UseVisualStyleBackColor = true;
            // 
            // rbSelect
            // 
            this.rbSelect.AutoSize = true;
            this.rbSelect.Location = new System.Drawing.Point(15, 20);
            this.rbSelect.Name = "rbSelect";
            this.rbSelect.Size = new System.Drawing.Size(115, 16);
            this.rbSelect.TabIndex = 0;
            this.rbSelect.TabStop = true;
            this.rbSelect.Text = "메뉴 선택 시마다";
            this.rbSelect.UseVisualStyleBackColor = true;
            // 
            // cbMenus
            // 
            this.cbMenus.FormattingEnabled = true;
            this.cbMenus.Location = new System.Drawing.Point(14, 100);
            this.cbMenus.Name = "cbMenus";
            this.cbMenus.Size = new System.Drawing.Size(211, 20);
            this.cbMenus.TabIndex = 7;
            // 
            // btnRemoveItem
            // 
            this.btnRemoveItem.Location = new System.Drawing.Point(203, 155);
            this.btnRemoveItem.Name = "btnRemoveItem";
            this.btnRemoveItem.Size = new System.Drawing.Size(22, 23);
            this.btnRemoveItem.TabIndex = 14;
            this.btnRemoveItem.Text = "-";
            this.btnRemoveItem.UseVisualStyleBackColor = true;
            this.btnRemoveItem.Click += new System.EventHandler(this.btnRemoveItem_Click);
            // 
            // btnAddItem
            // 
            this.btnAddItem.Location = new System.Drawing.Point(203, 126);
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.Size = new System.Drawing.Size(22, 23);
            this.btnAddItem.TabIndex = 13;
            this.btnAddItem.Text = "+";
            this.btnAddItem.UseVisualStyleBackColor = true;
            this.btnAddItem.Click += new System.EventHandler(this.btnAddItem_Click);
            // 
            // lbShortcutMenus
            // 
            this.lbShortcutMenus.FormattingEnabled = true;
            this.lbShortcutMenus.ItemHeight = 12;
            this.lbShortcutMenus.Location = new System.Drawing.Point(14, 126);
            this.lbShortcutMenus.Name = "lbShortcutMenus";
            this.lbShortcutMenus.Size = new System.Drawing.Size(183, 160);
            this.lbShortcutMenus.TabIndex = 12;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(203, 184);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(22, 23);
            this.btnMoveUp.TabIndex = 15;
            this.btnMoveUp.Text = "▲";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(203, 213);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(22, 23);
            this.btnMoveDown.TabIndex = 16;
            this.btnMoveDown.Text = "▼";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "단축 추가 메뉴 설정";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbMenuEditFocus);
            this.groupBox1.Controls.Add(this.rbMenuFocus);
            this.groupBox1.Location = new System.Drawing.Point(278, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(190, 48);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "메뉴 수정시 포커스";
            // 
            // rbMenuEditFocus
            // 
            this.rbMenuEditFocus.AutoSize = true;
            this.rbMenuEditFocus.Location = new System.Drawing.Point(83, 20);
            this.rbMenuEditFocus.Name = "rbMenuEditFocus";
            this.rbMenuEditFocus.Size = new System.Drawing.Size(91, 16);
            this.rbMenuEditFocus.TabIndex = 1;
            this.rbMenuEditFocus.TabStop = true;
            this.rbMenuEditFocus.Text = "메뉴 수정 창";
            this.rbMenuEditFocus.UseVisualStyleBackColor = true;
            // 
            // rbMenuFocus
            // 
            this.rbMenuFocus.AutoSize = true;
            this.rbMenuFocus.Location = new System.Drawing.Point(15, 20);
            this.rbMenuFocus.Name = "rbMenuFocus";
            this.rbMenuFocus.Size = new System.Drawing.Size(47, 16);
            this.rbMenuFocus.TabIndex = 0;
            this.rbMenuFocus.TabStop = true;
            this.rbMenuFocus.Text = "메뉴";
            this.rbMenuFocus.UseVisualStyleBackColor = true;
            // 
            // General
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnRemoveItem);
            this.Controls.Add(this.btnAddItem);
            this.Controls.Add(this.lbShortcutMenus);
            this.Controls.Add(this.cbMenus);
            this.Controls.Add(this.groupBox2);
            this.Name = "General";
            this.Size = new System.Drawing.Size(485, 297);
            this.Load += new System.EventHandler(this.General_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
