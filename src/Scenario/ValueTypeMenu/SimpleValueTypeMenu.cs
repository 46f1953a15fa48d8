using System;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// The value of one repeat of a collection. It has no control; the collection's shared
    /// controls edit it while its row is selected.
    /// </summary>
    public class SimpleValueTypeMenu : IScenarioValueType
    {
        private Type returnType = typeof(ushort);

        public event EventHandler<PropertyEventArgs> PropertyChange;

        public int TypeNumber { get; set; }

        public object Value { get; set; }

        public void SetReturnType(Type type)
        {
            returnType = type;
        }

        public Type GetReturnType()
        {
            return returnType;
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            Value = value;
        }

        public void OnPropertyChange(PropertyEventArgs e)
        {
            PropertyChange?.Invoke(this, e);
        }
    }
}
