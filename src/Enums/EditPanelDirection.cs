namespace SyneRix.Enums
{
    /// <summary> 선택 / 입력창 위치 </summary>
    public enum EditPanelDirection
    {
        /// <summary>
        /// Manual leaves placement to the user.
        /// </summary>
        Right,
        Bottom,
        Manual
    }
}
