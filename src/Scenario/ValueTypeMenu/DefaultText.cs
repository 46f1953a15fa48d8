/*
 * Edits a string command value in a multi-line box, converting between the game's "\n" line breaks
 * and the box's "\r\n". Each text edit raises ValueWillChange with the converted text, and
 * Ctrl+Enter raises ApplyByKeyDown instead of adding a line.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// Multi-line box for the text value (type 5). The game's line break is "\n".
    /// </summary>
    public class DefaultText : BaseValueTypeMenu
    {
        public DefaultText()
        {
            InitializeComponent();
            tbValue.KeyDown += (sender, e) =>
            {
                // Plain Enter makes a new line, so applying needs Ctrl+Enter.
                if (e.Control && e.KeyCode == Keys.Return)
                {
                    // Because the box accepts Return, suppressing the key press keeps it from
                    // inserting a line break when applying.
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override Type GetReturnType()
        {
            return typeof(string);
        }

        public override object GetValue()
        {
            return tbValue.Text.Replace("\r\n", "\n");
        }

        public override void SetValue(object value)
        {
            // Turning "\r\n" into "\n" first stops existing pairs from becoming "\r\r\n"; e.g.
            // "a\r\nb\nc" shows as "a\r\nb\r\nc".
            tbValue.Text = ((string)value).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        private void tbValue_TextChanged(object sender, EventArgs e)
        {
            OnValueWillChange(new ValueChangeEventArgs(GetValue()));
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
            this.tbValue = new SyneRix.InternelControl.InnerTextBox();
            this.SuspendLayout();
            // 
            // tbValue
            // 
            this.tbValue.AcceptsReturn = true;
            this.tbValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbValue.Location = new System.Drawing.Point(0, 0);
            this.tbValue.Multiline = true;
            this.tbValue.Name = "tbValue";
            this.tbValue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbValue.Size = new System.Drawing.Size(240, 64);
            this.tbValue.TabIndex = 0;
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            // 
            // DefaultText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbValue);
            this.Name = "DefaultText";
            this.Size = new System.Drawing.Size(240, 64);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        protected InternelControl.InnerTextBox tbValue;
    }
}
