namespace SyneRix.Scenario.DisplayForm {
    partial class PreviewTalkDialogForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewTalkDialogForm));
            this.pbLetters = new System.Windows.Forms.PictureBox();
            this.pbFace = new System.Windows.Forms.PictureBox();
            this.pbNonameTalk = new System.Windows.Forms.Panel();
            this.pbLines = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLetters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFace)).BeginInit();
            this.pbNonameTalk.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLines)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLetters
            // 
            this.pbLetters.Location = new System.Drawing.Point(138, 27);
            this.pbLetters.Name = "pbLetters";
            this.pbLetters.Size = new System.Drawing.Size(100, 88);
            this.pbLetters.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLetters.TabIndex = 3;
            this.pbLetters.TabStop = false;
            // 
            // pbFace
            // 
            this.pbFace.Location = new System.Drawing.Point(12, 20);
            this.pbFace.Name = "pbFace";
            this.pbFace.Size = new System.Drawing.Size(120, 120);
            this.pbFace.TabIndex = 2;
            this.pbFace.TabStop = false;
            // 
            // pbNonameTalk
            // 
            this.pbNonameTalk.BackColor = System.Drawing.SystemColors.Control;
            this.pbNonameTalk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbNonameTalk.BackgroundImage")));
            this.pbNonameTalk.Controls.Add(this.pbLines);
            this.pbNonameTalk.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbNonameTalk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pbNonameTalk.Location = new System.Drawing.Point(12, 7);
            this.pbNonameTalk.Name = "pbNonameTalk";
            this.pbNonameTalk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pbNonameTalk.Size = new System.Drawing.Size(356, 147);
            this.pbNonameTalk.TabIndex = 4;
            this.pbNonameTalk.TabStop = true;
            this.pbNonameTalk.Visible = false;
            // 
            // pbLines
            // 
            this.pbLines.BackColor = System.Drawing.SystemColors.Control;
            this.pbLines.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbLines.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pbLines.Image = ((System.Drawing.Image)(resources.GetObject("pbLines.Image")));
            this.pbLines.Location = new System.Drawing.Point(24, 22);
            this.pbLines.Name = "pbLines";
            this.pbLines.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pbLines.Size = new System.Drawing.Size(305, 106);
            this.pbLines.TabIndex = 1;
            this.pbLines.TabStop = false;
            // 
            // PreviewTalkDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 159);
            this.Controls.Add(this.pbNonameTalk);
            this.Controls.Add(this.pbLetters);
            this.Controls.Add(this.pbFace);
            this.Name = "PreviewTalkDialogForm";
            this.Text = "대사 미리보기";
            ((System.ComponentModel.ISupportInitialize)(this.pbLetters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFace)).EndInit();
            this.pbNonameTalk.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLines)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbLetters;
        private System.Windows.Forms.PictureBox pbFace;
        public System.Windows.Forms.Panel pbNonameTalk;
        public System.Windows.Forms.PictureBox pbLines;
    }
}
