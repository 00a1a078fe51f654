using System.Linq;
using System.Windows.Forms;
using CL_Works_Pro;
using Xunit;

namespace CLWorksPro.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowShowsMenuAndStatusSlots()
        {
            using (var main = new frmMain())
            {
                main.Show();
                Application.DoEvents();
                Assert.NotNull(main.MainMenuStrip);
                Assert.True(main.MainMenuStrip.Visible);
                var status = main.Controls.OfType<StatusStrip>().Single();
                Assert.Equal(5, status.Items.Count);
                main.Close();
            }
        }
    }
}
