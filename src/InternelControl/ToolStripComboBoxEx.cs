using System.Windows.Forms;

namespace SyneRix.InternelControl
{
    /// <summary> The tool bar's menu combo box. </summary>
    public class ToolStripComboBoxEx : ToolStripComboBox
    {
    }
}
