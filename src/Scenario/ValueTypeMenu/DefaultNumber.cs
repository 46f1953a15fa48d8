/*
 * A single text box edits an unsigned 16-bit number, and Enter applies it. GetValue parses the
 * text as a decimal ushort and returns 0 for anything unparsable or out of range: "70000" and "-1"
 * both give 0. Each non-blank edit raises a value change through Util's ToUInt16.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static SyneRix.Util;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class DefaultNumber : BaseValueTypeMenu
    {
        public DefaultNumber()
        {
            InitializeComponent();
            tbValue.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override object GetValue()
        {
            return ushort.TryParse(tbValue.Text, out var value) ? (int) value : 0;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            // Expects at least one string. An empty list makes the index throw.
            Title = strings[0];
        }

        public override void SetValue(object value)
        {
            // Writing the text raises tbValue_TextChanged, which reports the change when the text
            // is not blank.
            tbValue.Text = value.ToString();
        }

        /// <summary>
        /// Protected and virtual, so derived menus can replace how edits are reported.
        /// </summary>
        protected virtual void tbValue_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbValue.Text))
            {
                OnValueWillChange(new ValueChangeEventArgs(ToUInt16(tbValue.Text)));
            }
        }

        /// <summary>
        ///     사용중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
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
            // DefaultNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "DefaultNumber";
            this.Size = new System.Drawing.Size(132, 26);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private Panel panel1;
        protected InternelControl.InnerTextBox tbValue;
    }
}
