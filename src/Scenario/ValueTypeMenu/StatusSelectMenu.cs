/*
 * Edits a status value as bit flags with five checkboxes: release is 128, and paralysis, no-magic,
 * confusion and poisoning are 2, 4, 8 and 16. The value 0xFFFF means no ailment, both when the
 * value is read and when it is written.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public partial class StatusSelectMenu : BaseValueTypeMenu
    {
        public StatusSelectMenu()
        {
            InitializeComponent();
        }

        public override IReadOnlyList<int> GetSpecificTypes()
        {
            return new[] {48};
        }

        public override object GetValue()
        {
            // Only the four ailment boxes set this flag, so checking release alone still yields
            // 0xFFFF, and setting that value back clears every box.
            bool isValid = false;
            int result = 0;

            if(ckRelease.Checked)
            {
                result += 128;
            }
            if(ckParalysis.Checked)
            {
                isValid = true;
                result += 2;
            }
            if(ckNoMagic.Checked)
            {
                isValid = true;
                result += 4;
            }
            if(ckConfusion.Checked)
            {
                isValid = true;
                result += 8;
            }
            if(ckPoisoning.Checked)
            {
                isValid = true;
                // For example, paralysis with poisoning gives 2 + 16 = 18, and release with
                // confusion gives 128 + 8 = 136.
                result += 16;
            }

            if(!isValid)
            {
                result = 0xFFFF;
            }

            return result;
        }

        public override bool IsSpecificMenu()
        {
            return true;
        }

        public override void SetValue(object value)
        {
            int flagsValue = (int)value;
            // 0xFFFF means no ailment, so every checkbox is cleared.
            if(flagsValue == 0xFFFF)
            {
                flagsValue = 0;
            }
            ckRelease.Checked = (flagsValue & 128) != 0;
            ckParalysis.Checked = (flagsValue & 2) != 0;
            ckNoMagic.Checked = (flagsValue & 4) != 0;
            ckConfusion.Checked = (flagsValue & 8) != 0;
            ckPoisoning.Checked = (flagsValue & 16) != 0;
        }
    }
}
