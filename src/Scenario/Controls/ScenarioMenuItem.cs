/*
 * Holds a menu number with its list of byte-sequence values in two shapes: a settable serializable
 * one, and a working one whose number is fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace SyneRix.Scenario.Controls {
    public class SimpleScenarioMenuItem {
        public SimpleScenarioMenuItem() {

        }

        public int MenuNumber { get; set; }
        public List<IReadOnlyList<byte>> Values { get; set; }
    }

    public class ScenarioMenuItem {
        public ScenarioMenuItem(int menuNumber, List<IReadOnlyList<byte>> values) {
            MenuNumber = menuNumber;
            Values = values;
        }

        public int Index { get; set; }

        public int MenuNumber { get; }

        public List<IReadOnlyList<byte>> Values { get; set; }

        public void SetValue(int index, IReadOnlyList<byte> value) {
            // Stores a new List copy of value, so later changes to the caller's sequence don't
            // reach this item; index must already exist in Values.
            Values[index] = value.ToList();
        }
    }
}
