/*
 * Offers a drop-down of all game items plus a trailing entry with index 65535 that stands for no
 * item. The stored value is the item's index. When nothing is selected, GetValue returns 65535.
 * When a value has no matching entry, SetValue selects the last entry, which after Init is that
 * same 65535 entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using SyneRix.Data;
using SyneRix.Errors;
using SyneRix.Evaluator;
using SyneRix.Scenario;
using SyneRix.Properties;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class ItemSelectMenu : DefaultDropDown
    {
        public override IReadOnlyList<int> GetSpecificTypes()
        {
            return new[] { 23 };
        }


        public override object GetValue()
        {
            Data.ItemData selected = cbValues.SelectedItem as Data.ItemData;

            if (selected != null)
            {
                return selected.Index;
            }

            return 65535;
        }


        List<Data.ItemData> items = new List<Data.ItemData>();

        public override void Init(object value, ScenarioMenuOption option = null)
        {
            // Without game data the list starts empty, so the combo box ends up holding only the
            // none entry.
            items = Program.GameData != null ? Program.GetItems().ToList() : Enumerable.Empty<Data.ItemData>().ToList();

            // This entry is added last so that the fallbacks in SetValue, which pick the final
            // combo box item, land on it.
            items.Add(new Data.ItemData(65535, Resources.Display_Item_None));

            cbValues.Items.AddRange(items.ToArray());
            SetValue(value);
        }

        public override bool IsSpecificMenu()
        {
            return true;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            if (!strings.Any())
            {
                return;
            }

            Title = strings[0];
        }


        public override void SetValue(object value)
        {
            try
            {
                // A non-int value makes the cast throw, and it is handled the same way as an index
                // with no match.
                Data.ItemData selected = items.Find(item => item.Index == (int)value);

                if (selected != null)
                {
                    cbValues.SelectedItem = selected;
                }
                else
                {
                    cbValues.SelectedIndex = cbValues.Items.Count - 1;
                }
            }
            catch (Exception)
            {
                cbValues.SelectedIndex = cbValues.Items.Count - 1;
            }
        }
    }
}
