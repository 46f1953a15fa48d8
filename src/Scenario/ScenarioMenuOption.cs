using System.Linq;
using SyneRix.Config;
using SyneRix.Evaluator.Number;

namespace SyneRix.Scenario
{
    /// <summary>
    /// Per-menu options of one value type, read from ScenarioMenu.config.
    /// </summary>
    public class ScenarioMenuOption
    {
        public int MenuNumber { get; private set; }
        public int ValueTypeNumber { get; private set; }

        /// <summary> The value type is listed in MenuForceSpecific_XX. </summary>
        public bool ForceSpecific { get; private set; }

        /// <summary> The value type is listed in MenuAdditionalItems_XX. </summary>
        public bool NeedAdditionalItems { get; private set; }

        /// <summary> 0 weapon, 1 armor, 2 auxiliary (value types 59, 60, 61); -1 otherwise. </summary>
        public int ItemPartType { get; private set; }

        /// <summary> Titles by group index from MenuValueTypeTitle_XX; empty when absent. </summary>
        public string[] DisplayValueTypeTitles { get; private set; }

        public static ScenarioMenuOption CreateOption(int menuNumber, int valueTypeNumber)
        {
            return new ScenarioMenuOption
            {
                MenuNumber = menuNumber,
                ValueTypeNumber = valueTypeNumber,
                ForceSpecific = IsListed("MenuForceSpecific", menuNumber, valueTypeNumber),
                NeedAdditionalItems = IsListed("MenuAdditionalItems", menuNumber, valueTypeNumber),
                ItemPartType = valueTypeNumber >= 59 && valueTypeNumber <= 61 ? valueTypeNumber - 59 : -1,
                DisplayValueTypeTitles = MenuConfigure.GetMenuConfigurationValues("MenuValueTypeTitle", menuNumber) ?? new string[0]
            };
        }

        private static bool IsListed(string postfix, int menuNumber, int valueTypeNumber)
        {
            var types = MenuConfigure.GetMenuConfigurationValues(postfix, menuNumber, false, ',');
            return types != null && types.Any(type => NumberParser.Parse(type).Eval(Context.Default) == valueTypeNumber);
        }
    }
}
