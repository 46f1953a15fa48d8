using System.Windows.Forms;

namespace SyneRix.InternelControl
{
    /// <summary> The text box used inside the value controls. </summary>
    public class InnerTextBox : TextBox
    {
    }
}
