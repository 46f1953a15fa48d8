using System.Windows.Forms;
using Xunit;

namespace SyneRix.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs()
        {
            System.Console.WriteLine(Application.StartupPath);
            System.Console.WriteLine(System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            System.Console.WriteLine(System.Text.Encoding.Default.WebName);
            Assert.True(true);
        }
    }
}
