/*
 * A settings dialog with a category list beside a panel area. On load, it builds one panel per
 * list item from the type named by that item's Tag, in list order, so list index i maps to
 * settingPanels[i]. Selecting an item shows only that panel. Apply has every panel apply its
 * values and then saves the application settings once.
 */
using SyneRix.Errors;
using SyneRix.SettingPanel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix
{
    public class SettingForm : Form
    {
        private IContainer components = null;
        private Button btnApply;
        private Button btnCancel;
        private ListView lvSetting;
        private Panel panelSetting;
        private ColumnHeader columnHeader1;

        /// <summary>
        /// Indexed in parallel with lvSetting.Items and filled only by SettingForm_Load.
        /// </summary>
        private readonly List<ISettingPanel> settingPanels = new List<ISettingPanel>();

        public SettingForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// btnApply carries DialogResult.OK, so under ShowDialog the form closes after this handler
        /// runs.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            foreach (var settingPanel in this.settingPanels)
            {
                settingPanel.Apply();
            }
            Properties.Settings.Default.Save();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void lvSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var settingPanel in this.settingPanels)
            {
                settingPanel.Hide();
            }
            // With no item selected, the index stays -1 and every panel remains hidden.
            int listViewIndex = this.lvSetting.SelectedIndices.Count > 0 ? this.lvSetting.SelectedIndices[0] : -1;
            if (listViewIndex != -1)
            {
                this.settingPanels[listViewIndex].Show();
            }
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            // Each item's Tag holds the Name of a panel type in SyneRix.SettingPanel.
            var usingTypes = this.lvSetting.Items.Cast<ListViewItem>().Select(item => item.Tag);
            var types = Util.GetTypes("SyneRix.SettingPanel").ToList();
            try
            {
                foreach (var typeName in usingTypes)
                {
                    // Each Tag is compared by string equality with the type's simple Name, so
                    // "General" needs a class named exactly General. If any step throws, the catch
                    // reports it and the remaining tags get no panel.
                    var type = types.First(type => type.Name.Equals(typeName));
                    if (type != null)
                    {
                        // A panel type needs a public parameterless constructor, must derive from
                        // UserControl and must implement ISettingPanel.
                        var instance = (UserControl)Activator.CreateInstance(type);
                        this.panelSetting.Controls.Add(instance);
                        instance.Hide();
                        this.settingPanels.Add((ISettingPanel)instance);
                    }
                    else
                    {
                        throw new ProgramException("세팅 패널을 생성하는 데에 실패했습니다.", new Exception(), new ProgramExceptionArg("typeName", typeName));
                    }
                }
            }
            catch (Exception ex)
            {
                Util.ShowError("Setting", ex);
            }
            // Selecting the first item raises SelectedIndexChanged, which shows the first panel.
            this.lvSetting.Items[0].Selected = true;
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
            ListViewItem listViewItem1 = new ListViewItem("일반");
            ListViewItem listViewItem2 = new ListViewItem("파일");
            ListViewItem listViewItem3 = new ListViewItem("인물");
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingForm));
            this.btnApply = new Button();
            this.btnCancel = new Button();
            this.lvSetting = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.panelSetting = new Panel();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApply.DialogResult = DialogResult.OK;
            this.btnApply.Location = new Point(556, 434);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(136, 26);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "적용";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(698, 434);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(81, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "취소";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lvSetting
            // 
            this.lvSetting.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lvSetting.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this.lvSetting.FullRowSelect = true;
            this.lvSetting.HeaderStyle = ColumnHeaderStyle.None;
            this.lvSetting.HideSelection = false;
            listViewItem1.Tag = "General";
            listViewItem2.Tag = "File";
            listViewItem3.Tag = "Character";
            this.lvSetting.Items.AddRange(new ListViewItem[] { listViewItem1, listViewItem2, listViewItem3 });
            this.lvSetting.Location = new Point(12, 12);
            this.lvSetting.Name = "lvSetting";
            this.lvSetting.Size = new Size(88, 448);
            this.lvSetting.TabIndex = 6;
            this.lvSetting.UseCompatibleStateImageBehavior = false;
            this.lvSetting.View = View.Details;
            this.lvSetting.SelectedIndexChanged += new EventHandler(this.lvSetting_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 75;
            // 
            // panelSetting
            // 
            this.panelSetting.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelSetting.Location = new Point(117, 15);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new Size(661, 406);
            this.panelSetting.TabIndex = 7;
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(789, 476);
            this.Controls.Add(this.panelSetting);
            this.Controls.Add(this.lvSetting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Font = new Font("맑은 고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "SettingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "설정";
            this.Load += new EventHandler(this.SettingForm_Load);
            this.ResumeLayout(false);
        }
    }
}
