/*
 * Drives the harmonic list end to end against a simulated instrument, and checks the order range
 * rules directly. The first test opens the list through the main window's menu handler for slot 0.
 * It then changes the shown item, its columns, the order range (through the option dialog), the
 * save row and the graph, asserting the headers and rows after each step while the window's
 * polling fills in values. The second test works on a HARM_ORD_RANGE alone, counting orders and
 * normalizing bounds.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The harmonics job: the harmonic list opened from the main window's display menu, fed by
    /// its communication thread, with its option dialog, save row and graph; and the order range
    /// rules.
    /// </summary>
    public class HarmTests
    {
        /// <summary>
        /// Column titles in display order, used to check which columns each grid option adds or
        /// removes.
        /// </summary>
        private static string[] Headers(ListView list)
        {
            return list.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray();
        }

        /// <summary>
        /// Order labels of the data rows only: row 0 is the save row, so it is skipped. With the
        /// full range 0 to 50 this gives 51 labels.
        /// </summary>
        private static string[] Orders(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Skip(1).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void HarmonicListShowsLevelsByOrderAndItsOptionSaveRowAndGraphWork()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Application.DoEvents();
                CCommTargets targets = Targets(window);
                CCommTarget target = instrument.Target;
                try
                {
                    InitializeWindowInfo(target);
                    // Slot 0 gets the simulator's target before the status update, so the status
                    // update and the menu handler act on the simulated instrument.
                    targets.SetTarget(0, target);
                    Call(window, "UpdateAllTargetStatus");
                    // The harmonic window table outlives a single window, so a window left in slot
                    // 0 would be reused; clearing it makes the menu handler create a new one.
                    Field<HarmList[]>(window, "m_HarmListDlg")[0] = null;
                    SelectTarget(window, 0);
                    Call(window, "harmonicsToolStripMenuItem_Click_1", null, EventArgs.Empty);
                    HarmList form = Field<HarmList[]>(window, "m_HarmListDlg")[0];
                    DataGridView grid = Field<DataGridView>(form, "dgvHarmItem");
                    ListView list = Field<ListView>(form, "listHarmData");

                    // The item button of row 1 opens the harmonic menu; Voltage CH1 shows its levels.
                    Call(form, "dgvHarmItem_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["colmnItem"].Index, 0));
                    Entry(Field<ContextMenuStrip>(form, "contextMenuStrip_ItemSel").Items, "Voltage", "CH1").PerformClick();
                    Assert.Equal(new[] { "Order", "Uharm_CH1" }, Headers(list));
                    Assert.Equal(Enumerable.Range(0, 51).Select(n => n.ToString()), Orders(list));
                    // Waits until the polling thread has filled both the list and the grid's PF
                    // cell. Index 2 is order 1, after the save row and order 0, and its unit is
                    // split off at the space before parsing.
                    WaitFor(() => list.Items[2].SubItems[1].Text.EndsWith(" V") && ((string)grid.Rows[0].Cells["colmnPf"].Value ?? "").Length > 0);
                    Assert.InRange(double.Parse(list.Items[2].SubItems[1].Text.Split(' ')[0], CultureInfo.InvariantCulture), 99, 101);
                    Assert.InRange(double.Parse((string)grid.Rows[0].Cells["colmnFreq"].Value, CultureInfo.InvariantCulture), 49, 51);
                    Assert.InRange(double.Parse((string)grid.Rows[0].Cells["colmnThd"].Value, CultureInfo.InvariantCulture), 3, 4);

                    // The content and phase check boxes add their columns; level off removes its.
                    grid.Rows[0].Cells["colmnPercent"].Value = true;
                    // The check box cells take effect at once: the header assertion below runs
                    // without waiting, and only the new values need the polling thread.
                    grid.Rows[0].Cells["colmnPhaseAngle"].Value = true;
                    grid.Rows[0].Cells["colmnLevel"].Value = false;
                    Assert.Equal(new[] { "Order", "Uharm%_CH1", "Uphase_CH1" }, Headers(list));
                    // Row 4 is order 3, and with the level column off, sub-item 1 now holds the
                    // content in percent.
                    WaitFor(() => list.Items[4].SubItems[1].Text.StartsWith("2.0000"));
                    // Level is turned back on so the save row and graph steps below find it in
                    // column 1.
                    grid.Rows[0].Cells["colmnLevel"].Value = true;

                    // Option: odd orders 3 to 9; the lower bound cannot pass the upper one.
                    System.Windows.Forms.Timer dialog = new System.Windows.Forms.Timer();
                    // The dialog is answered from a Windows Forms timer, whose Tick runs on the UI
                    // thread even inside a modal dialog's loop. It polls until the option form is
                    // open, then stops itself so the answers are given once.
                    dialog.Interval = 200;
                    Exception refused = null;
                    string count = null;
                    dialog.Tick += (s, e) =>
                    {
                        HarmListOption option = Application.OpenForms.OfType<HarmListOption>().FirstOrDefault();
                        if (option == null)
                        {
                            return;
                        }
                        dialog.Stop();
                        Field<NumericUpDown>(option, "numudUpper").Value = 9;
                        // NumericUpDown throws ArgumentOutOfRangeException for a value above its
                        // Maximum, so the refusal shows that the lower bound's maximum followed
                        // the upper bound set just before.
                        refused = Record.Exception(() => Field<NumericUpDown>(option, "numudLower").Value = 10);
                        Field<NumericUpDown>(option, "numudLower").Value = 3;
                        Field<ComboBox>(option, "cmbbxDataSel").SelectedIndex = (int)HARM_ORD_RANGE.ORD_SEL.ODD;
                        // Read before OK: the odd orders from 3 to 9 are 3, 5, 7 and 9, so the
                        // label reads 4.
                        count = Field<Label>(option, "lblItemNumData").Text;
                        Field<Button>(option, "btnOK").PerformClick();
                    };
                    dialog.Start();
                    // The values captured in the Tick are checked only after this call returns.
                    Call(form, "btnOption_Click", null, EventArgs.Empty);
                    Assert.IsType<ArgumentOutOfRangeException>(refused);
                    Assert.Equal("4", count);
                    Assert.Equal(new[] { "3", "5", "7", "9" }, Orders(list));

                    // The save row's tick on the level column saves orders 3, 5, 7, 9 of Uharm CH1.
                    list.Items[0].Selected = true;
                    // The two clicks land inside each sub-item's bounds, a little left of its
                    // centre and near its top: first the order cell, then the level cell of the
                    // save row.
                    Rectangle order = list.Items[0].SubItems[0].Bounds;
                    Call(form, "listHarmData_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, order.X + order.Width / 2 - 5, order.Y + 3, 0));
                    Rectangle cell = list.Items[0].SubItems[1].Bounds;
                    Call(form, "listHarmData_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2 - 5, cell.Y + 3, 0));
                    // After the range change the save row covers only the four shown orders, so
                    // the label string lists exactly those, in order and joined by the program's
                    // delimiter.
                    Assert.Equal(string.Join(NumStringUtility.GetCsvDelim(), "Uharm_CH1_3", "Uharm_CH1_5", "Uharm_CH1_7", "Uharm_CH1_9"),
                        target.GetMeasDataLabelCsvString(false));

                    // The graph of the level column draws a bar per order.
                    ColumnHeader header = list.Columns[1];
                    // The graph is built directly from the column header's harmonic element and
                    // measurement item, which are read by reflection, not opened through a menu.
                    HarmGraph graph = new HarmGraph(target, "Voltage Level CH1", Field<CDispSetting.HARM_ITEM_LIST_ELEMENT>(header, "m_HarmItemListElem"),
                        (CMeasItem)header.GetType().GetProperty("MeasItem").GetValue(header), HARM_ITEM_TYPE.GV);
                    graph.Show();
                    Application.DoEvents();
                    Series bars = Field<Chart>(graph, "chartHarm").Series[0];
                    Assert.Equal(SeriesChartType.Column, bars.ChartType);
                    Assert.Equal("ChartArea1", bars.ChartArea);
                    Assert.Equal(225, Field<Chart>(graph, "chartHarm").ChartAreas[0].AxisY.Maximum);
                    // The graph draws 51 bars, for orders 0 to 50, even though the list shows only
                    // odd orders 3 to 9. Bar 1 holds order 1's level of about 100.
                    Assert.Equal(51, bars.Points.Count);
                    Assert.InRange(bars.Points[1].YValues[0], 99, 101);
                    graph.Close();
                }
                finally
                {
                    // Cleanup runs even after a failed assertion: it closes the harmonic window if
                    // one was created, and gives slot 0 an empty target so the window no longer
                    // refers to the simulator being disposed.
                    HarmList form = Field<HarmList[]>(window, "m_HarmListDlg")[0];
                    if ((form != null) && !form.IsDisposed)
                    {
                        form.Close();
                    }
                    targets.SetTarget(0, new CCommTarget());
                    window.Close();
                }
            }
        }

        [Fact]
        public void OrderRangeCountsItsOrdersAndNormalizesIntoItsLimits()
        {
            // Limits 0 to 50 with a reset range give all 51 orders.
            HARM_ORD_RANGE range = new HARM_ORD_RANGE();
            range.lower_limit = 0;
            range.upper_limit = 50;
            range.Reset();
            Assert.Equal(51, range.ItemNum);
            // For orders 2 to 9, ODD gives 3, 5, 7, 9 and ORD_EVEN gives 2, 4, 6, 8: four each.
            range.lower = 2;
            range.upper = 9;
            range.sel = HARM_ORD_RANGE.ORD_SEL.ODD;
            Assert.Equal(4, range.ItemNum);
            range.sel = HARM_ORD_RANGE.ORD_SEL.ORD_EVEN;
            Assert.Equal(4, range.ItemNum);

            bool modified;
            // The bounds are reversed and the lower one exceeds the limit of 50; normalizing must
            // give the range 7 to 50 and set modified.
            range.lower = 60;
            range.upper = 7;
            range.Normalize(out modified);
            Assert.True(modified);
            Assert.Equal(7u, range.lower);
            Assert.Equal(50u, range.upper);
            // Normalizing a range that is already normal reports no change.
            range.Normalize(out modified);
            Assert.False(modified);
        }
    }
}
