namespace SyneRix.Scenario
{
    /// <summary>
    /// A scenario command as listed in the menu combo boxes: its number and configured name.
    /// </summary>
    public class ScenarioMenu
    {
        public ScenarioMenu(int menuNumber, string name)
        {
            MenuNumber = menuNumber;
            Name = name;
        }

        public int MenuNumber { get; }
        public string Name { get; }

        public override string ToString()
        {
            return $"{MenuNumber:X2} : {Name}";
        }
    }
}
