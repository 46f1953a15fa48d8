using System;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// Event data for a value that a control is about to take.
    /// </summary>
    public class ValueChangeEventArgs : EventArgs
    {
        public ValueChangeEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
