using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu.Option
{
    /// <summary>
    /// Switches the character controls (value types 2, 56 and 57) between choosing from the list,
    /// typing a name and typing a number.
    /// </summary>
    public class CharSelectOption : BaseOption
    {
        private readonly FlowLayoutPanel flpTypes;

        public CharSelectOption()
        {
            flpTypes = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                WrapContents = true,
                Margin = Padding.Empty
            };
            flpTypes.Controls.Add(CreateRadioButton("목록", CharSelectType.List, true));
            flpTypes.Controls.Add(CreateRadioButton("이름", CharSelectType.Name, false));
            flpTypes.Controls.Add(CreateRadioButton("번호", CharSelectType.Number, false));
            Controls.Add(flpTypes);
            Margin = Padding.Empty;
        }

        public override IEnumerable<int> GetSpecificTypeNumbers()
        {
            return new[] { 2, 56, 57 };
        }

        /// <summary>
        /// Takes the given width and the height the wrapped radio buttons need in it.
        /// </summary>
        public override void SetSize(int width, int height)
        {
            Width = width;
            Height = flpTypes.GetPreferredSize(new Size(width, 0)).Height;
        }

        private RadioButton CreateRadioButton(string text, CharSelectType type, bool isChecked)
        {
            var radioButton = new RadioButton
            {
                AutoSize = true,
                Text = text,
                Checked = isChecked
            };
            radioButton.CheckedChanged += (sender, e) =>
            {
                if (radioButton.Checked)
                {
                    OnChange(new PropertyEventArgs(type));
                }
            };
            return radioButton;
        }
    }
}
