namespace SyneRix.Scenario.Controls
{
    /// <summary>
    /// Commands whose value names another command (by its Index) as the target.
    /// </summary>
    public static class TargetScenarioTreeNode
    {
        /// <summary> 이동 (0x76) </summary>
        public static bool IsGotoMenu(int menuNumber)
        {
            return menuNumber == 0x76;
        }
    }
}
