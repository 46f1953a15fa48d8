namespace SyneRix.Scenario.ValueTypeMenu
{
    partial class StatusSelectMenu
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.ckRelease = new System.Windows.Forms.CheckBox();
            this.ckParalysis = new System.Windows.Forms.CheckBox();
            this.ckNoMagic = new System.Windows.Forms.CheckBox();
            this.ckConfusion = new System.Windows.Forms.CheckBox();
            this.ckPoisoning = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.ckRelease);
            this.flowLayoutPanel1.Controls.Add(this.ckParalysis);
            this.flowLayoutPanel1.Controls.Add(this.ckNoMagic);
            this.flowLayoutPanel1.Controls.Add(this.ckConfusion);
            this.flowLayoutPanel1.Controls.Add(this.ckPoisoning);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(290, 35);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // ckRelease
            // 
            this.ckRelease.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckRelease.AutoSize = true;
            this.ckRelease.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.ckRelease.Location = new System.Drawing.Point(8, 8);
            this.ckRelease.Name = "ckRelease";
            this.ckRelease.Size = new System.Drawing.Size(50, 19);
            this.ckRelease.TabIndex = 1;
            this.ckRelease.Text = "해제";
            this.ckRelease.UseVisualStyleBackColor = true;
            // 
            // ckParalysis
            // 
            this.ckParalysis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckParalysis.AutoSize = true;
            this.ckParalysis.Location = new System.Drawing.Point(64, 8);
            this.ckParalysis.Name = "ckParalysis";
            this.ckParalysis.Size = new System.Drawing.Size(50, 19);
            this.ckParalysis.TabIndex = 2;
            this.ckParalysis.Text = "마비";
            this.ckParalysis.UseVisualStyleBackColor = true;
            // 
            // ckNoMagic
            // 
            this.ckNoMagic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckNoMagic.AutoSize = true;
            this.ckNoMagic.Location = new System.Drawing.Point(120, 8);
            this.ckNoMagic.Name = "ckNoMagic";
            this.ckNoMagic.Size = new System.Drawing.Size(50, 19);
            this.ckNoMagic.TabIndex = 3;
            this.ckNoMagic.Text = "금책";
            this.ckNoMagic.UseVisualStyleBackColor = true;
            // 
            // ckConfusion
            // 
            this.ckConfusion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckConfusion.AutoSize = true;
            this.ckConfusion.Location = new System.Drawing.Point(176, 8);
            this.ckConfusion.Name = "ckConfusion";
            this.ckConfusion.Size = new System.Drawing.Size(50, 19);
            this.ckConfusion.TabIndex = 4;
            this.ckConfusion.Text = "혼란";
            this.ckConfusion.UseVisualStyleBackColor = true;
            // 
            // ckPoisoning
            // 
            this.ckPoisoning.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckPoisoning.AutoSize = true;
            this.ckPoisoning.Location = new System.Drawing.Point(232, 8);
            this.ckPoisoning.Name = "ckPoisoning";
            this.ckPoisoning.Size = new System.Drawing.Size(50, 19);
            this.ckPoisoning.TabIndex = 5;
            this.ckPoisoning.Text = "중독";
            this.ckPoisoning.UseVisualStyleBackColor = true;
            // 
            // StatusSelectMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "StatusSelectMenu";
            this.Size = new System.Drawing.Size(290, 35);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox ckRelease;
        private System.Windows.Forms.CheckBox ckParalysis;
        private System.Windows.Forms.CheckBox ckNoMagic;
        private System.Windows.Forms.CheckBox ckConfusion;
        private System.Windows.Forms.CheckBox ckPoisoning;
    }
}
