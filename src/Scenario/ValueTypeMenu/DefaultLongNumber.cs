using System;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// Number box for the 4-byte value.
    /// </summary>
    public class DefaultLongNumber : DefaultNumber
    {
        public override Type GetReturnType()
        {
            return typeof(int);
        }

        public override object GetValue()
        {
            // Text that isn't a decimal int yields 0.
            return int.TryParse(tbValue.Text, out var value) ? value : 0;
        }

        protected override void tbValue_TextChanged(object sender, EventArgs e)
        {
            // Text that is not an int yet raises no change event.
            if (int.TryParse(tbValue.Text, out var value))
            {
                OnValueWillChange(new ValueChangeEventArgs(value));
            }
        }
    }
}
