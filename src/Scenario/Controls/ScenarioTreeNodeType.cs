namespace SyneRix.Scenario.Controls
{
    /// <summary> 트리 노드 타입 </summary>
    public enum ScenarioTreeNodeType
    {
        /// <summary> 상위 </summary>
        Top,

        /// <summary> 신 </summary>
        Scene,

        /// <summary> 섹션 </summary>
        Section,

        /// <summary> 메뉴 </summary>
        Menu
    }
}
