namespace SyneRix.Scenario
{
    /// <summary> 특별한 의미를 갖는 메뉴 번호 </summary>
    public enum MenuType
    {
        /// <summary> Stands right before every command that owns a child block. </summary>
        CON_Start = 0x01,

        /// <summary> 사건 시작 </summary>
        SEQ_Start = 0x02
    }
}
