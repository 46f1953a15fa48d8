/*
 * Shows a fixed-choice drop-down whose entries SetText builds from text rows, each entry mapping
 * back to an integer. Every row after the first is split on ';' into an input part and a label. A
 * comma list becomes one entry that accepts every listed number and outputs the first. Any other
 * input part is evaluated as a range, giving one entry per value whose label is evaluated against
 * that value. SetValue selects the first entry whose inputs contain the value, and GetValue and
 * the selection-change event report that entry's Output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyneRix.Evaluator;
using SyneRix.Evaluator.Number;
using SyneRix.Evaluator.Range;
using SyneRix.Evaluator.String;
using SyneRix.Evaluator.Strings;
using static SyneRix.Util;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class DefaultDropDown : BaseValueTypeMenu
    {
        public DefaultDropDown()
        {
            InitializeComponent();
            // Only Ctrl+Enter applies. Plain Enter is not handled here.
            cbValues.KeyDown += (sender, e) =>
            {
                if (e.Control && e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override object GetValue()
        {
            var value = (DropdownItemValue) cbValues.SelectedItem;
            // Nothing is selected before SetValue runs or when no row produced an entry, and that
            // case is reported as InvalidDataException.
            if (value == null)
            {
                throw new InvalidDataException("Null");
            }

            return value.Output;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            if (strings.Count <= 0)
            {
                return;
            }

            var context = Context.Default;
            // The first string is the title, itself evaluated as an expression in the default
            // context.
            Title = StringParser.Parse(strings[0]).Eval(context);

            foreach (var table in strings.Skip(1))
            {
                // Rows with no ';' are skipped.
                if (table.IndexOf(';') == -1)
                {
                    continue;
                }

                //범위;이름;

                var parts = StringsParser.Parse(table, ';', true).Eval(context).ToArray();
                // For a first part of "1,3,5", one entry is created that SetValue picks for 1, 3
                // or 5, and whose output is 1.
                if (parts[0].Contains(','))
                {
                    var inputs = parts[0].Split(',').Select(n => NumberParser.Parse(n).Eval(context)).ToArray();
                    cbValues.Items.Add(new DropdownItemValue
                    {
                        Inputs = inputs,
                        Text = StringParser.Parse(parts[1]).Eval(context),
                        Output = inputs[0]
                    });
                }
                else
                {
                    // The label is parsed again for every value and evaluated in a context built
                    // from a single "value" variable, not in Context.Default.
                    foreach (var value in RangeParser.Parse(parts[0]).Eval(context))
                    {
                        var custom = new Context(new Dictionary<string, object>
                        {
                            ["value"] = value
                        });

                        cbValues.Items.Add(new DropdownItemValue
                        {
                            Inputs = Enumerable.Repeat(value, 1),
                            Text = StringParser.Parse(parts[1]).Eval(custom),
                            Output = value
                        });
                    }
                }
            }
        }

        public override void SetValue(object value)
        {
            // value must be a boxed int, otherwise the cast throws.
            var changedValue = (int) value;

            // When entries have overlapping inputs, the first match in list order wins.
            foreach (DropdownItemValue dropdownItem in cbValues.Items)
            {
                if (dropdownItem.Inputs.Contains(changedValue))
                {
                    cbValues.SelectedItem = dropdownItem;
                    return;
                }
            }

            // With no match the first entry is selected. An empty list leaves the selection as it
            // was.
            if (cbValues.Items.Count > 0)
            {
                cbValues.SelectedIndex = 0;
            }
        }

        private void cbValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reports the selected item's Output, the value GetValue returns; -1 with nothing
            // selected.
            OnValueWillChange(new ValueChangeEventArgs((cbValues.SelectedItem as DropdownItemValue)?.Output ?? -1));
        }

        private void DefaultDropDown_Load(object sender, EventArgs e)
        {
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
        ///     디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을
        ///     코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            cbValues = new ComboBox();
            panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.cbValues);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(148, 28);
            this.panel1.TabIndex = 0;
            this.cbValues.Anchor =  AnchorStyles.Left |  AnchorStyles.Right;
            this.cbValues.DropDownStyle =  ComboBoxStyle.DropDownList;
            this.cbValues.FormattingEnabled = true;
            this.cbValues.Location = new Point(6, 4);
            this.cbValues.Name = "cbValues";
            this.cbValues.Size = new Size(128, 20);
            this.cbValues.TabIndex = 2;
            this.cbValues.SelectedIndexChanged += this.cbValues_SelectedIndexChanged;
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode =  AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "DefaultDropDown";
            this.Size = new Size(148, 28);
            this.Load += this.DefaultDropDown_Load;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private IContainer components;
        private Panel panel1;
        protected ComboBox cbValues;
    }

    /// <summary>
    /// Inputs are the values that select this entry, Output is what it yields, and Text is what the
    /// combo box shows through ToString.
    /// </summary>
    internal class DropdownItemValue
    {
        public IEnumerable<int> Inputs { get; set; }
        public int Output { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
