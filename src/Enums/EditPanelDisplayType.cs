namespace SyneRix.Enums
{
    /// <summary> 선택 / 입력창 표시 방식 </summary>
    public enum EditPanelDisplayType
    {
        /// <summary>
        /// Whether the edit panel opens on selection or double click.
        /// </summary>
        Select,
        DoubleClick
    }
}
