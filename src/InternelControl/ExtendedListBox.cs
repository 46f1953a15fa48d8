using System.Windows.Forms;

namespace SyneRix.InternelControl
{
    /// <summary> The list box of the settings panels. </summary>
    public class ExtendedListBox : ListBox
    {
    }
}
