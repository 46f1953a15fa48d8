/*
 * A base control for value-type option panels: it keeps a list of bound value-type menus, forwards
 * each property change to all of them, and supplies empty or no-op defaults for subclasses to
 * override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class BaseOption : UserControl
    {
        protected readonly List<IScenarioValueType> BindingMenus = new List<IScenarioValueType>();
        protected Orientation Orientation;

        public virtual void Bind(IScenarioValueType menu)
        {
            // A menu already in the list is not added again, so it still gets one notification per
            // change.
            if (!BindingMenus.Contains(menu))
                BindingMenus.Add(menu);
        }

        public virtual IEnumerable<int> GetSpecificMenuNumbers()
        {
            return Enumerable.Empty<int>();
        }

        public virtual IEnumerable<int> GetSpecificTypeNumbers()
        {
            return Enumerable.Empty<int>();
        }

        public void OnChange(PropertyEventArgs args)
        {
            BindingMenus.ForEach(menu => menu.OnPropertyChange(args));
        }

        public virtual void SetOrientation(Orientation orientation)
        {
            Orientation = orientation;
        }

        public virtual void SetSize(int width, int height)
        {
        }
    }
}
