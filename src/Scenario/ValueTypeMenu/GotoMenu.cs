/*
 * A long-number editor registered as a specific menu for value type 4, the four-byte number type;
 * Init simply defers to DefaultLongNumber.
 */
using System.Collections.Generic;

namespace SyneRix.Scenario.ValueTypeMenu
{
    internal class GotoMenu : DefaultLongNumber
    {
        public override bool IsSpecificMenu()
        {
            return true;
        }

        public override IReadOnlyList<int> GetSpecificTypes()
        {
            return new[] {4};
        }

        public override void Init(object value, ScenarioMenuOption option = null)
        {
            base.Init(value, option);
        }
    }
}
