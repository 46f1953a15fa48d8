/*
 * Edits an on/off value with one checkbox, read and written as the integer 1 or 0. Toggling the
 * box raises the value-change notification with the new integer. Pressing Enter in the box
 * triggers the apply path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public partial class DefaultChecked : BaseValueTypeMenu
    {
        public DefaultChecked()
        {
            InitializeComponent();
            ckValue.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Enter is marked as handled, so the checkbox does no further processing of
                    // the key and only the apply call reacts to it.
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override object GetValue()
        {
            return ckValue.Checked ? 1 : 0;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            if (!strings.Any())
            {
                return;
            }

            ckValue.Text = strings[0];
        }

        public override void SetValue(object value)
        {
            // Only exactly 1 checks the box; 0 or any other integer, such as 2, leaves it
            // unchecked.
            ckValue.Checked = (int) value == 1;
        }

        private void ckValue_CheckedChanged(object sender, System.EventArgs e)
        {
            OnValueWillChange(new ValueChangeEventArgs(ckValue.Checked ? 1 : 0));
        }
    }
}
