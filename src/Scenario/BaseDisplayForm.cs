using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Scenario
{
    /// <summary>
    /// Base of the preview forms in SyneRix.Scenario.DisplayForm. Each form names the menus it
    /// previews and is given their value controls.
    /// </summary>
    public class BaseDisplayForm : Form
    {
        public virtual IEnumerable<int> GetSpecificMenuNumbers()
        {
            return Enumerable.Empty<int>();
        }

        public virtual void SetValues(IReadOnlyList<IScenarioValueType> values)
        {
        }

        public string GetButtonText()
        {
            return Text;
        }
    }
}
