/*
 * A drop-down for value type 3 whose items are the class names from the executable data, or
 * ClassCount "?" entries when that data is not loaded; the stored value is the selected index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyneRix.Config;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class ClassSelectMenu : DefaultDropDown
    {
        public override IReadOnlyList<int> GetSpecificTypes()
        {
            return new[] {3};
        }

        public override object GetValue()
        {
            return cbValues.SelectedIndex;
        }

        /// <summary>
        /// Init is async void, so it returns to its caller at the await; the items and the
        /// selection are set only after the name list is loaded.
        /// </summary>
        public override async void Init(object value, ScenarioMenuOption option = null)
        {
            var classCount = GameConfigure.GetIntValue(GameConfigureKey.ClassCount);

            var classNames = new List<string>();
            await Task.Run(() =>
            {
                if (Program.ExeData != null)
                    classNames = Program.ExeData.ClassNames.ToList();
                else
                    classNames = Enumerable.Repeat("?", classCount).ToList();
            });
            cbValues.Items.AddRange(classNames.ToArray<object>());

            SetValue(value);
        }

        public override bool IsSpecificMenu()
        {
            return true;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            Title = "병종";
        }

        public override void SetValue(object value)
        {
            try
            {
                // A value that is not a boxed int, or an index outside the list, falls back to the
                // first entry.
                cbValues.SelectedIndex = (int) value;
            }
            catch (Exception)
            {
                cbValues.SelectedIndex = 0;
            }
        }
    }
}
