namespace SyneRix.Scenario
{
    /// <summary> 표시 방법 </summary>
    public enum MenuValueDisplayType
    {
        /// <summary> Checkbox 표시 </summary>
        Checked,

        /// <summary> DropDown 표시 </summary>
        DropDown,

        /// <summary> TextBox 표시 </summary>
        Text,

        /// <summary> Int 정수 표시 </summary>
        LongNumber,

        /// <summary> Short 정수 표시 </summary>
        Number,

        /// <summary> Int 정수를 Checkbox로 표시 </summary>
        Specific
    }
}
