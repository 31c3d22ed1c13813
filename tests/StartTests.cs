/*
 * Opens the main window twice, to check its startup lists and that a choice made in one window is
 * there when the next one opens.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>The start job: the main window as Program creates it.</summary>
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithSlotsAndListsAndKeepsSettings()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Application.DoEvents();

                DataGridView grid = Find<DataGridView>(window, "dgvTargetList");
                // The list shows eight slot rows, A to H; the interval and split lists hold 14 and
                // 7 entries.
                Assert.Equal(new[] { "A", "B", "C", "D", "E", "F", "G", "H" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colmnId"].Value.ToString()).ToArray());
                Assert.Equal(14, Find<ComboBox>(window, "cmbIntervalTime").Items.Count);
                Assert.Equal(7, Find<ComboBox>(window, "cmbbxFileSplit").Items.Count);
                Assert.Contains("Ver.", window.Text);

                // Split index 2 is chosen and the window is closed; the second window must start
                // at the same index.
                Find<ComboBox>(window, "cmbbxFileSplit").SelectedIndex = 2;
                window.Close();
            }

            using (MainWindow again = new MainWindow())
            {
                again.Show();
                Application.DoEvents();
                Assert.Equal(2, Find<ComboBox>(again, "cmbbxFileSplit").SelectedIndex);
                again.Close();
            }
        }
    }
}
