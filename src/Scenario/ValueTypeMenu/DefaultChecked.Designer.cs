namespace SyneRix.Scenario.ValueTypeMenu
{
    partial class DefaultChecked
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
            this.ckValue = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.ckValue);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(94, 32);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // ckValue
            // 
            this.ckValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckValue.AutoSize = true;
            this.ckValue.Location = new System.Drawing.Point(8, 8);
            this.ckValue.Name = "ckValue";
            this.ckValue.Size = new System.Drawing.Size(50, 16);
            this.ckValue.TabIndex = 1;
            this.ckValue.Text = "True";
            this.ckValue.UseVisualStyleBackColor = true;
            this.ckValue.CheckedChanged += new System.EventHandler(this.ckValue_CheckedChanged);
            // 
            // DefaultChecked
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "DefaultChecked";
            this.Size = new System.Drawing.Size(94, 32);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected System.Windows.Forms.CheckBox ckValue;
    }
}
