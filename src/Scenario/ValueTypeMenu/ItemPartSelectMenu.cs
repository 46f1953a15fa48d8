/*
 * Offers a drop-down of equipment for one equipment part, where the stored value is this menu's
 * own index rather than the game's item index. Init builds the list from two fixed entries at
 * indices 0 and 1, then adds the weapons, armors or auxiliaries chosen by the option's part type,
 * each with its game index shifted past those two entries. GetValue and SetValue convert between
 * that index and the selected entry, and fall back to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyneRix.Config;
using static SyneRix.Config.GameConfigure;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class ItemPartSelectMenu : DefaultDropDown
    {
        public override IReadOnlyList<int> GetSpecificTypes()
        {
            return new[] { 59, 60, 61 };
        }


        public override object GetValue()
        {
            Data.ItemData selected = cbValues.SelectedItem as Data.ItemData;

            if (selected != null)
            {
                return selected.Index;
            }

            // With nothing selected the result is 0, the same index as the first fixed entry.
            return 0;
        }

        List<Data.ItemData> items = new List<Data.ItemData>();

        public override void Init(object value, ScenarioMenuOption option = null)
        {
            int armorBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.ArmorBaseIndex);
            int auxBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.AuxBaseIndex);
            int consumablesBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.ConsumablesBaseIndex);
            int consumablesCount = GameConfigure.GetIntValue(GameConfigureKey.ConsumablesCount);

            items = new List<Data.ItemData>()
            {
                new Data.ItemData(0, "기본 장비"),
                new Data.ItemData(1, "장비 없음"),
            };

            // Without loaded game data or an option, the list holds only the two fixed entries; a
            // part type other than 0, 1 or 2 also adds nothing.
            if (Program.GameData != null && option != null)
            {
                List<Data.ItemData> partItems = new List<Data.ItemData>();

                switch (option.ItemPartType)
                {
                    case 0: //weapon
                        partItems = Program.GetWeapons().Select(weapon => new Data.ItemData(
                            weapon.Index + 2,
                            weapon.Name)).ToList();
                        break;
                    case 1: //armor
                        // For example, with an armor base index of 100, armor 103 becomes 103 + 2
                        // - 100 = 5.
                        partItems = Program.GetArmors().Select(armor => new Data.ItemData(
                            armor.Index + 2 - armorBaseIndex,
                            armor.Name)).ToList();
                        break;
                    case 2: //aux
                        // Auxiliaries at or past the consumables base also skip the consumable
                        // range. With an aux base of 200, a consumables base of 210 and 5
                        // consumables, aux 205 becomes 7 and aux 215 becomes 215 + 2 - 200 - 5 =
                        // 12.
                        partItems = Program.GetAuxiliaries().Select(aux => new Data.ItemData(
                            aux.Index >= consumablesBaseIndex ? aux.Index + 2 - auxBaseIndex - consumablesCount : aux.Index + 2 - auxBaseIndex,
                            aux.Name)).ToList();
                        break;
                }

                items.AddRange(partItems);
            }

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
                // A value that is not a boxed int makes the cast throw, and the catch then selects
                // the first entry, the same as an index with no match.
                Data.ItemData selected = items.Find(item => item.Index == (int)value);

                if (selected != null)
                {
                    cbValues.SelectedItem = selected;
                }
                else
                {
                    cbValues.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                cbValues.SelectedIndex = 0;
            }
        }
    }
}
