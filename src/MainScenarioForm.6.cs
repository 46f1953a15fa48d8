using System.Windows.Forms;

namespace SyneRix
{
    public partial class MainScenarioForm : Form
    {
    }
}
