namespace SyneRix.Enums
{
    /// <summary> 포커스 컨트롤 타입 </summary>
    public enum FocusControlType
    {
        /// <summary> 메뉴 </summary>
        Menu,

        /// <summary> 데이터 입력창 </summary>
        EditPanel
    }
}
