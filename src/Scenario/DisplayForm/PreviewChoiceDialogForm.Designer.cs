namespace SyneRix.Scenario.DisplayForm {
    partial class PreviewChoiceDialogForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.pbFace = new System.Windows.Forms.PictureBox();
            this.pbLetters = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbFace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLetters)).BeginInit();
            this.SuspendLayout();
            // 
            // pbFace
            // 
            this.pbFace.Location = new System.Drawing.Point(12, 7);
            this.pbFace.Name = "pbFace";
            this.pbFace.Size = new System.Drawing.Size(120, 120);
            this.pbFace.TabIndex = 0;
            this.pbFace.TabStop = false;
            // 
            // pbLetters
            // 
            this.pbLetters.Location = new System.Drawing.Point(138, 22);
            this.pbLetters.Name = "pbLetters";
            this.pbLetters.Size = new System.Drawing.Size(100, 88);
            this.pbLetters.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLetters.TabIndex = 1;
            this.pbLetters.TabStop = false;
            this.pbLetters.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbLetters_MouseMove);
            // 
            // PreviewChoiceDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(273, 135);
            this.Controls.Add(this.pbLetters);
            this.Controls.Add(this.pbFace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreviewChoiceDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "선택문 미리보기";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pbFace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLetters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbFace;
        private System.Windows.Forms.PictureBox pbLetters;
    }
}
