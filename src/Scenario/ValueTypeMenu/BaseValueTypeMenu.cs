using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    /// <summary>
    /// Base of the edit controls of one command value. The default value is the 2-byte number,
    /// handed over as an int.
    /// </summary>
    public abstract class BaseValueTypeMenu : UserControl, IScenarioValueType
    {
        public event EventHandler<PropertyEventArgs> PropertyChange;

        /// <summary> Raised when the user changes the value in the control. </summary>
        public event EventHandler<ValueChangeEventArgs> ValueWillChange;

        /// <summary> Raised when a key asks to apply the values. </summary>
        public event EventHandler ApplyByKeyDown;

        public string Title { get; set; }

        public int TypeNumber { get; set; }

        public virtual Type GetReturnType()
        {
            return typeof(ushort);
        }

        public abstract object GetValue();

        public abstract void SetValue(object value);

        public void OnPropertyChange(PropertyEventArgs e)
        {
            PropertyChange?.Invoke(this, e);
        }

        protected void OnValueWillChange(ValueChangeEventArgs e)
        {
            ValueWillChange?.Invoke(this, e);
        }

        protected void OnApplyByKeyDown(EventArgs e)
        {
            ApplyByKeyDown?.Invoke(this, e);
        }

        /// <summary> The first string is the title; an empty list leaves it unchanged. </summary>
        public virtual void SetText(IReadOnlyList<string> strings)
        {
            if (strings.Count > 0)
            {
                Title = strings[0];
            }
        }

        public virtual void Init(object value, ScenarioMenuOption option = null)
        {
            SetValue(value);
        }

        /// <summary> True for a control that replaces the default one for GetSpecificTypes. </summary>
        public virtual bool IsSpecificMenu()
        {
            return false;
        }

        public virtual IReadOnlyList<int> GetSpecificTypes()
        {
            return new int[0];
        }
    }
}
