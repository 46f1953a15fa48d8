/*
 * A settings panel for file options: its Load handler copies the AutoBackup setting into
 * ckAutoBackup, and Apply writes the checkbox state back to that setting.
 */
using SyneRix.Config;
using System;
using System.Windows.Forms;

namespace SyneRix.SettingPanel
{
    public class File : UserControl, ISettingPanel
    {
        public File()
        {
            InitializeComponent();
        }

        private void File_Load(object sender, EventArgs e)
        {
            // Runs on the Load event, so the checkbox reflects the setting as it is when the panel
            // is first loaded, not when it is constructed.
            this.ckAutoBackup.Checked = Properties.Settings.Default.AutoBackup;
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
            Properties.Settings.Default.AutoBackup = this.ckAutoBackup.Checked;
        }
        #endregion 

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private CheckBox ckAutoBackup;
        private CheckBox ckAutoSave;
        private Label label1;
        private TextBox tbAutoSaveInterval;
        private Label label2;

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
            this.ckAutoBackup = new System.Windows.Forms.CheckBox();
            this.ckAutoSave = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAutoSaveInterval = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ckAutoBackup
            // 
            this.ckAutoBackup.AutoSize = true;
            this.ckAutoBackup.Location = new System.Drawing.Point(15, 15);
            this.ckAutoBackup.Name = "ckAutoBackup";
            this.ckAutoBackup.Size = new System.Drawing.Size(148, 16);
            this.ckAutoBackup.TabIndex = 0;
            this.ckAutoBackup.Text = "저장 시 백업 파일 생성";
            this.ckAutoBackup.UseVisualStyleBackColor = true;
            // 
            // ckAutoSave
            // 
            this.ckAutoSave.AutoSize = true;
            this.ckAutoSave.Location = new System.Drawing.Point(15, 49);
            this.ckAutoSave.Name = "ckAutoSave";
            this.ckAutoSave.Size = new System.Drawing.Size(76, 16);
            this.ckAutoSave.TabIndex = 1;
            this.ckAutoSave.Text = "자동 저장";
            this.ckAutoSave.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(110, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "자동 저장 간격";
            // 
            // tbAutoSaveInterval
            // 
            this.tbAutoSaveInterval.Location = new System.Drawing.Point(201, 45);
            this.tbAutoSaveInterval.Name = "tbAutoSaveInterval";
            this.tbAutoSaveInterval.Size = new System.Drawing.Size(44, 21);
            this.tbAutoSaveInterval.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(251, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "분";
            // 
            // File
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbAutoSaveInterval);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckAutoSave);
            this.Controls.Add(this.ckAutoBackup);
            this.Name = "File";
            this.Size = new System.Drawing.Size(364, 256);
            this.Load += new System.EventHandler(this.File_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
