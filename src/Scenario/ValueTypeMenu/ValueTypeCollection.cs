/*
 * Lets a user edit many rows of the same grouped values with one shared set of editor menus: a
 * list box shows one label per row, and a panel holds the editors. Each row keeps one
 * SimpleValueTypeMenu per editor as its stored values. Selecting a row loads these into the
 * editors, and an editor's value-change event writes back into the selected row and relabels it.
 * SetCollection must run before SetListItems, which builds the labels from a display formula and
 * keeps each row's starting values. A context menu copies a row, pastes into the selected row, or
 * restores its starting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyneRix.Errors;
using SyneRix.Evaluator;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public partial class ValueTypeCollection : UserControl
    {
        /// <summary>
        /// Number of rows in the list; groupCount is the number of editors, and so the number of
        /// values, per row.
        /// </summary>
        private int collectionCount;
        private int groupCount;
        /// <summary>
        /// Kept from SetListItems so that RenameItem can later relabel rows with the same formula.
        /// </summary>
        private Node<string> displayItemFormat;

        private IReadOnlyList<BaseValueTypeMenu> menus;
        /// <summary>
        /// Indexed as [row][editor]. Row numbers match list box positions, and editor numbers match
        /// positions in menus.
        /// </summary>
        private IReadOnlyList<IReadOnlyList<SimpleValueTypeMenu>> simpleValueTypeMenus;
        /// <summary>
        /// Each row's values when the list was filled, for 복원.
        /// </summary>
        private IReadOnlyList<object[]> initialValues;
        /// <summary>
        /// The row values kept by 복사.
        /// </summary>
        private object[] copiedValues;

        public ValueTypeCollection()
        {
            InitializeComponent();
        }

        public IReadOnlyList<IReadOnlyList<SimpleValueTypeMenu>> SetCollection(IEnumerable<Control> controls, IReadOnlyList<BaseValueTypeMenu> argMenus, int count)
        {
            collectionCount = count;
            groupCount = argMenus.Count;

            List<List<SimpleValueTypeMenu>> result = new List<List<SimpleValueTypeMenu>>();

            // Subscribe value-changed event
            for (int i = 0; i < argMenus.Count; i++)
            {
                BaseValueTypeMenu arg = argMenus[i];
                // A per-iteration copy, so each handler writes to its own editor's column rather
                // than to the final loop value.
                int menuIndex = i;

                // The handler reads result when the event fires, after the loop below has filled
                // it. Changes made while no row is selected are ignored.
                arg.ValueWillChange += new EventHandler<ValueChangeEventArgs>((sender, e) =>
                {
                    object value = e.Value;
                    if (lbList.SelectedIndex != -1)
                    {
                        int selectedIndex = lbList.SelectedIndex;
                        result[selectedIndex][menuIndex].SetValue(value);
                        RenameItem(selectedIndex);
                    }
                });
            }

            for (int i = 0; i < count; i++)
            {
                List<SimpleValueTypeMenu> simpleMenus = new List<SimpleValueTypeMenu>();

                foreach(BaseValueTypeMenu menu in argMenus)
                {
                    SimpleValueTypeMenu simple = new SimpleValueTypeMenu();
                    // Each stored value copies its editor's return type and type number, so every
                    // row mirrors the editor layout column by column.
                    simple.SetReturnType(menu.GetReturnType());
                    simple.TypeNumber = menu.TypeNumber;

                    simpleMenus.Add(simple);
                }

                result.Add(simpleMenus);
            }

            menus = argMenus;
            simpleValueTypeMenus = result;

            Control[] controlsArray = controls as Control[] ?? controls.ToArray();

            flpGroups.Controls.AddRange(controlsArray);

            // The height fits all given controls stacked with their margins and padding, wrapped
            // with the panel's own margin and padding, plus a fixed 45.
            this.Height =
                Util.GetHeightIncludingSpace(controlsArray.Sum(control
                    => Util.GetHeightIncludingSpace(control.Height, control.Margin, control.Padding)),
                    flpGroups.Margin, flpGroups.Padding)
                + 45;

            return result;
        }

        public void SetListItems(Node<string> givenDisplayItemFormat)
        {
            displayItemFormat = givenDisplayItemFormat;
            // The snapshot is taken before any labels exist: one array per row, each with one
            // value per editor. 복원 writes these arrays back.
            initialValues = simpleValueTypeMenus.Select(row => row.Select(menu => menu.GetValue()).ToArray()).ToList();
            for(int i = 0; i < collectionCount; i++)
            {
                Dictionary<string, object> variableTable
                    = new Dictionary<string, object>();

                for(int j = 0; j < groupCount; j++)
                {
                    // Formula variables are named by editor position. For example, with two
                    // editors, row 3 is evaluated with $0 and $1 set to that row's two values.
                    variableTable[$"${j}"]
                        = simpleValueTypeMenus[i][j].Value;
                }

                try
                {
                    Context context = new Context(variableTable);
                    string displayItem = givenDisplayItemFormat.Eval(context);

                    if(string.IsNullOrWhiteSpace(displayItem))
                    {
                        // A blank label falls back to the row number, for example "3".
                        lbList.Items.Add($"{i}");
                    }
                    else
                    {
                        lbList.Items.Add(displayItem);
                    }
                }
                catch(Exception exception)
                {
                    // Any evaluation failure is rethrown with the row index and the formula. The
                    // fill stops there, and only the rows before it have labels.
                    throw new ProgramException(
                        "리스트 이름을 파싱하는 데에 실패했습니다.",
                        exception,
                        new ProgramExceptionArg("index", i),
                        new ProgramExceptionArg("givenDisplayItemFormat", givenDisplayItemFormat));
                }
            }

            if(lbList.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged, which loads that row's
                // values into the editors.
                lbList.SelectedIndex = 0;
            }
        }

        private void flpGroups_SizeChanged(object sender, EventArgs e)
        {
            foreach(Control menu in flpGroups.Controls)
            {
                // Sizing every editor to the panel's width makes each one span the panel.
                menu.Width = flpGroups.Width;
            }
        }

        private void lbList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = lbList.SelectedIndex;
            // menus stays null until SetCollection runs, and the index is -1 when no row is
            // selected.
            if(menus == null || selectedIndex == -1)
            {
                return;
            }

            for(int i = 0; i < menus.Count; i++)
            {
                // An editor that raises its value-change event here sends the same value back into
                // this row and relabels it. The checkbox menu does so whenever its state changes.
                menus[i].SetValue(
                    simpleValueTypeMenus[selectedIndex][i].GetValue());
            }
        }

        /// <summary>
        /// Re-evaluates the display formula for one row and renames it. A blank result keeps the
        /// row's current label.
        /// </summary>
        private void RenameItem(int selectedIndex)
        {
            Dictionary<string, object> variableTable =
                new Dictionary<string, object>();
            // Builds the same $0, $1, ... table as SetListItems, so a relabel matches the first
            // label for the same values.
            for (int j = 0; j < groupCount; j++)
            {
                variableTable[$"${j}"]
                    = simpleValueTypeMenus[selectedIndex][j].Value;
            }

            try
            {
                Context context = new Context(variableTable);
                string displayItem = displayItemFormat.Eval(context);
                if (!string.IsNullOrWhiteSpace(displayItem))
                {
                    lbList.Items[selectedIndex] = displayItem;
                }
            }
            catch (Exception exception)
            {
                throw new ProgramException(
                    "리스트 이름을 파싱하는 데에 실패했습니다.",
                    exception,
                    new ProgramExceptionArg("selectedIndex", selectedIndex),
                    new ProgramExceptionArg("displayItemFormat", displayItemFormat));
            }
        }

        /// <summary>
        /// Writes values into the selected row, shows them in the editor menus and renames the row.
        /// The row is written after each editor, so its value wins over what the editor reports.
        /// </summary>
        private void SetSelectedRowValues(IReadOnlyList<object> values)
        {
            int selectedIndex = lbList.SelectedIndex;
            if (selectedIndex == -1)
            {
                return;
            }

            for (int i = 0; i < menus.Count; i++)
            {
                // values must hold at least one entry per editor; copied and restored arrays are
                // built with exactly that many.
                menus[i].SetValue(values[i]);
                simpleValueTypeMenus[selectedIndex][i].SetValue(values[i]);
            }

            RenameItem(selectedIndex);
        }

        private void menuCopyItem_Click(object sender, EventArgs e)
        {
            if (lbList.SelectedIndex != -1)
            {
                copiedValues = simpleValueTypeMenus[lbList.SelectedIndex].Select(menu => menu.GetValue()).ToArray();
            }
        }

        private void menuPasteItem_Click(object sender, EventArgs e)
        {
            // Paste does nothing until a row has been copied. The copied values can be written
            // into any row, including the one they came from.
            if (copiedValues != null)
            {
                SetSelectedRowValues(copiedValues);
            }
        }

        private void menuRestore_Click(object sender, EventArgs e)
        {
            // initialValues stays null until SetListItems runs; the selected index picks that
            // row's own snapshot.
            if (initialValues != null && lbList.SelectedIndex != -1)
            {
                SetSelectedRowValues(initialValues[lbList.SelectedIndex]);
            }
        }
    }
}
