namespace SyneRix.Scenario
{
    /// <summary> 캐릭터 선택 방식 </summary>
    public enum CharSelectType
    {
        /// <summary>
        /// Ways of choosing a character.
        /// </summary>
        List,
        Name,
        Number
    }
}
