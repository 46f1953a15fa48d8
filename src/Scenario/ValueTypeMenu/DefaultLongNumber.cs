using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// Number box for the 4-byte value.
    /// </summary>
    public class DefaultLongNumber : BaseValueTypeMenu
    {
        public DefaultLongNumber()
        {
            InitializeComponent();
            tbValue.KeyDown += (sender, e) =>
            {
                // Plain Enter applies the value and is kept out of the text box.
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override Type GetReturnType()
        {
            return typeof(int);
        }

        public override object GetValue()
        {
            // Text that isn't a decimal int yields 0.
            return int.TryParse(tbValue.Text, out var value) ? value : 0;
        }

        public override void SetValue(object value)
        {
            tbValue.Text = value.ToString();
        }

        private void tbValue_TextChanged(object sender, EventArgs e)
        {
            // Text that is not an int yet raises no change event.
            if (int.TryParse(tbValue.Text, out var value))
            {
                OnValueWillChange(new ValueChangeEventArgs(value));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbValue = new SyneRix.InternelControl.InnerTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(132, 26);
            this.panel1.TabIndex = 0;
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValue.Location = new System.Drawing.Point(3, 2);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(114, 21);
            this.tbValue.TabIndex = 27;
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            // 
            // DefaultLongNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "DefaultLongNumber";
            this.Size = new System.Drawing.Size(132, 26);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private Panel panel1;
        protected InternelControl.InnerTextBox tbValue;
    }
}
