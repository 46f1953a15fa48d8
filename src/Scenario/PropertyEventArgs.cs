using System;

namespace SyneRix.Scenario
{
    /// <summary>
    /// Event data for a property change of a value control, such as a new input mode.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
