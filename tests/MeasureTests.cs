/*
 * Tests the measured values display, and the communication rules behind it, against simulated
 * instruments. The window tests open forms through the main window's menu handlers with
 * OpenWindow, then wait on grid cells that the polling thread fills. The other tests drive
 * CCommTarget directly, one update cycle at a time. They cover a stopped and restarted simulator,
 * a channel mask, a requested output list, and a link wrapper that fails one query so that polling
 * of two instruments must resume.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HIOKI_PWlink;
using InstrumentSimulator;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The measured values job: the values window and the detail list opened from the main
    /// window's display menu, fed by its communication thread; and the rules the polling rests on.
    /// </summary>
    public class MeasureTests
    {
        /// <summary>
        /// Chooses an entry of slot A's display menu, as the user does; returns the window it opened.
        /// </summary>
        private static T OpenWindow<T>(MainWindow window, string handler, string windows) where T : Form
        {
            // The window tables are static non-public fields of MainWindow, so they are read by
            // reflection from the type rather than the instance.
            T[] opened = (T[])typeof(MainWindow).GetField(windows, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The table is static: a window an earlier test left open would be shown again.
            opened[0] = null;
            SelectTarget(window, 0);
            Call(window, handler, null, EventArgs.Empty);
            // The handler stores the window it opens in slot 0 of the table, which is how the
            // caller gets hold of it.
            return opened[0];
        }

        private static string[] Column(DataGridView grid, int column)
        {
            // Cell values as strings; an empty cell, whose value is null, becomes an empty string
            // so that waits can test Length.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value ?? string.Empty).ToArray();
        }

        /// <summary>Row titles; a title wrapped into lines is joined by spaces.</summary>
        private static string[] Titles(DataGridView grid)
        {
            return Column(grid, 0).Select(t => t.Replace("\r\n", " ")).ToArray();
        }

        [Fact]
        public void ValuesWindowShowsFourRowsOfChangingValuesThatItsMenusChange()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                WithWindow(new[] { instrument }, PrepareAsRegistered, window =>
                {
                    CDispInstForm form = OpenWindow<CDispInstForm>(window, "measValueToolStripMenuItem_Click", "m_DispInstDlg");
                    DataGridView grid = (DataGridView)form.Controls.Find("dgvInstNumDisp", true).Single();

                    // Waits until the polling thread has filled every value cell of the four
                    // default rows.
                    WaitFor(() => Column(grid, 1).All(v => v.Length > 0));
                    Assert.Equal(new[] { "Urms CH1", "Irms CH1", "P CH1", "PF CH1" }, Titles(grid));
                    string[] first = Column(grid, 1);
                    Assert.EndsWith(" V", first[0]);
                    Assert.EndsWith(" A", first[1]);
                    Assert.EndsWith(" W", first[2]);
                    // PF parses as a plain number with no unit suffix; the other three values
                    // carry their unit after a space.
                    Assert.InRange(double.Parse(first[3], CultureInfo.InvariantCulture), 0.8, 0.9);
                    // The values must change between cycles, showing the window keeps receiving
                    // readings and not a single snapshot.
                    WaitFor(() => !Column(grid, 1).SequenceEqual(first));

                    // ">" of row 2 waits until the thread took the request, then opens the item menu.
                    Call(form, "dgvInstNumDisp_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["colmnSetting"].Index, 1));
                    // Row 2 is index 1. Its title changes as soon as the entry is clicked, while
                    // its value waits for a cycle that reads the new item.
                    ContextMenuStrip menu = Field<ContextMenuStrip>(form, "contextMenu_DispItemSel");
                    Entry(menu.Items, "Power", "S", "Σ").PerformClick();
                    menu.Close();
                    Assert.Equal("S Σ", Titles(grid)[1]);
                    // S Σ arrives in kVA once the next cycle has read it.
                    WaitFor(() => Column(grid, 1)[1].EndsWith(" kVA"));

                    ((ComboBox)form.Controls.Find("cmbbxDispItemNum", true).Single()).SelectedItem = "8";
                    // Choosing 8 rebuilds the grid at once; the four new rows then wait for their
                    // first values.
                    Assert.Equal(8, grid.Rows.Count);
                    WaitFor(() => Column(grid, 1).All(v => v.Length > 0), 10);
                    Field<ToolStripMenuItem>(form, "toolStripMenuItem_AllOff").PerformClick();
                    // All Off empties every row's item, so each title reads OFF. Reset then
                    // restores the default list, which for 8 rows spans CH1 and CH2.
                    Assert.All(Titles(grid), t => Assert.Equal("OFF", t));
                    Field<ToolStripMenuItem>(form, "toolStripMenuItem_Reset").PerformClick();
                    WaitFor(() => Titles(grid).All(t => t.Length > 0));
                    Assert.Equal(new[] { "Urms CH1", "Irms CH1", "P CH1", "PF CH1", "Urms CH2", "Irms CH2", "P CH2", "PF CH2" }, Titles(grid));
                    form.Close();
                });
            }
        }

        [Fact]
        public void ValuesWindowWithoutACalculatorShowsTheValuesHeldAlsoInANewRowCount()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                // The target is opened and read once, outside any main window, so no communication
                // thread refreshes the values afterwards.
                CCommTarget target = instrument.Target;
                PrepareAsRegistered(target);
                target.Open();
                target.UpdateMeasValue(1);
                // The form is built directly for slot 0 with the target, and draws the values
                // already held.
                using (CDispInstForm form = new CDispInstForm(0, target))
                {
                    form.Show();
                    DataGridView grid = Find<DataGridView>(form, "dgvInstNumDisp");
                    WaitFor(() => Column(grid, 1).All(v => v.Length > 0), 5);

                    // No new values arrive: the rebuilt rows show the ones held.
                    Find<ComboBox>(form, "cmbbxDispItemNum").SelectedItem = "8";
                    // Row 4, the first new row, gets the CH2 default, and row 0 still shows its
                    // held value after the rebuild.
                    Assert.Equal("Urms CH2", Titles(grid)[4]);
                    Assert.NotEqual(string.Empty, Column(grid, 1)[0]);
                    form.Close();
                }
                target.Close();
            }
        }

        [Fact]
        public void DetailListShowsEveryItemWithItsValueAndIsReadWhileOpen()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                WithWindow(new[] { instrument }, PrepareAsRegistered, window =>
                {
                    // Number of items polled before the list opens, for the comparison below.
                    int polled = instrument.Target.GetCommItemNumAll();
                    DispMeasValueList list = OpenWindow<DispMeasValueList>(window, "detailListToolStripMenuItem_Click_1", "m_DispDetailDlg");
                    DataGridView grid = list.Controls.OfType<DataGridView>().Single();

                    // The list holds per-channel frequency but no frequency for Σ, while power
                    // does have a Σ entry.
                    string[] items = Column(grid, 0);
                    Assert.Equal("Urms CH1", items[0]);
                    Assert.Contains("Upk CH3 -pk", items);
                    Assert.Contains("P Σ", items);
                    Assert.Contains("f CH3", items);
                    Assert.DoesNotContain("f Σ", items);
                    WaitFor(() => Column(grid, 1).All(v => v.Length > 0));
                    // Opening the list widens polling: afterwards the thread reads at least as
                    // many items as the list shows, where before it read fewer.
                    Assert.True(instrument.Target.GetCommItemNumAll() >= items.Length);
                    Assert.True(polled < items.Length);

                    // A click on a header leaves the list in the item list's order.
                    typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                        new object[] { new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                    // OnColumnHeaderMouseClick is protected, so it is invoked by reflection; row
                    // index -1 marks a header cell. Column 0 is compared in full, so any
                    // reordering fails the test.
                    Assert.Equal(items, Column(grid, 0));
                    list.Close();
                });
            }
        }

        [Fact]
        public void AStoppedInstrumentTurnsTheStatusToErrorAndAnAnswerBackToReady()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3335"))
            {
                CCommTarget target = instrument.Target;
                PrepareAsRegistered(target);
                // With a timeout of 3, the failed cycle below must end within 3.5 s, so a single
                // timeout has to end the whole cycle.
                target.m_timeout = 3;
                target.Open();
                target.UpdateMeasValue(1);
                Assert.Equal(CCommTarget.STATUS.READY, target.m_Status);
                CMeasItem urms = target.GetMeasItem(0, 0);
                Assert.NotEqual(string.Empty, urms.GetMeasValueString(0, 0, 0, true));
                // The port is kept so that a new simulator can listen on the same one later.
                int port = instrument.Simulator.Port;

                instrument.Simulator.Stop();
                // Timestamp from before the failure; a failed cycle must still advance it.
                DateTime stamp = target.m_MeasValueTimeStamp;
                Stopwatch watch = Stopwatch.StartNew();
                target.UpdateMeasValue(1);
                Assert.True(watch.Elapsed.TotalSeconds < 3.5);
                Assert.Equal(CCommTarget.STATUS.ERROR, target.m_Status);
                // After the failure the status is ERROR, the held value is cleared to an empty
                // string, and polling still covers the four listed items.
                Assert.Equal(string.Empty, urms.GetMeasValueString(0, 0, 0, true));
                Assert.NotEqual(stamp, target.m_MeasValueTimeStamp);
                Assert.Equal(4, target.GetCommItemNumAll());

                // A fresh simulator on the same port answers again, and the next cycle alone
                // brings the status back to READY without reopening the target.
                Simulator again = new Simulator("PW3335", port);
                again.Start();
                try
                {
                    target.UpdateMeasValue(1);
                    Assert.Equal(CCommTarget.STATUS.READY, target.m_Status);
                }
                finally
                {
                    target.Close();
                    again.Stop();
                }
            }
        }

        [Fact]
        public void ASumChannelIsAvailableOnlyWhenAllItsInputsAre()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                CCommTarget target = instrument.Target;
                // The mask is written under the simulator's state lock.
                lock (instrument.Simulator.StateLock)
                {
                    instrument.Simulator.ValidInputChannels = 0xB;
                }
                // UpdateValidCH queries the mask from the instrument. With this mask CH1, CH2 and
                // CH4 are available and CH3 is not, so index 4, Σ, is unavailable as well.
                target.UpdateValidCH();

                Assert.Equal(new[] { true, true, false, true, false }, Enumerable.Range(0, 5).Select(target.IsAvailableCh).ToArray());
                // The measurement menu offers only the available channels: Urms lists CH1, CH2 and
                // CH4, with no CH3 and no Σ.
                ToolStripMenuItem urms = Entry(target.CreateMeasItemMenu(null).Items, "Voltage", "Urms");
                Assert.Equal(new[] { "CH1", "CH2", "CH4" }, urms.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            }
        }

        [Fact]
        public void ARequestedRowIsReadInTheNextCycleTogetherWithTheOthers()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                CCommTarget target = instrument.Target;
                PrepareAsRegistered(target);
                target.Open();
                // Group and item indexes are looked up by name, so the test does not rely on their
                // positions.
                int power = target.GetGroupIndex("Power");
                int p = target.GetGroupItemIndex(power, "P");
                // Rows 0 to 3 become P of CH1, CH2, CH3 and Σ.
                for (int ch = 0; ch < 4; ch++)
                {
                    target.SetDispListItem(0, ch, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(0, power, p, ch));
                }
                // The request is executed here rather than by a thread. Afterwards it is cleared
                // and the four rows are the only polled items.
                target.OperationRequest(CCommTarget.OPE_REQ.SetOutputItem);
                target.ExecOperationRequest();
                Assert.Equal(CCommTarget.OPE_REQ.NONE, target.GetOperationRequest);
                Assert.Equal(4, target.GetCommItemNumAll());

                target.UpdateMeasValue(1);
                CMeasItem item = target.GetMeasItem(power, p);
                // The Σ reading must equal the sum of CH1 to CH3 within a relative tolerance of
                // 3e-5 of that sum; for a sum of 1000 W, that is 0.03 W. This shows all four rows
                // come from the same cycle.
                double sum = item.GetMeasValue(0, 0, 0) + item.GetMeasValue(1, 0, 0) + item.GetMeasValue(2, 0, 0);
                Assert.Equal(sum, item.GetMeasValue(3, 0, 0), 3 * sum * 1e-5);
                target.Close();
            }
        }

        /// <summary>A link to an instrument on which, once Fail is set, the next channel query fails with an I/O error.</summary>
        private sealed class BreakingLink : IComm
        {
            /// <summary>
            /// The wrapped link; every member except Send forwards to it unchanged.
            /// </summary>
            private readonly IComm m_Link;
            /// <summary>
            /// Set on the test thread and read on the communication thread, hence volatile. It is
            /// cleared when the failure is raised, so only one query fails.
            /// </summary>
            public volatile bool Fail;

            public BreakingLink(IComm link)
            {
                m_Link = link;
            }

            public bool IsOpen { get { return m_Link.IsOpen; } }
            public string GetOptionString(string key) { return m_Link.GetOptionString(key); }
            public int KBytePerSec() { return m_Link.KBytePerSec(); }
            public bool Open(int timeout_ms) { return m_Link.Open(timeout_ms); }
            public void Close() { m_Link.Close(); }
            public int Receive(byte[] buffer, int offset, int count, int timeout_ms) { return m_Link.Receive(buffer, offset, count, timeout_ms); }
            public void DiscardInput() { m_Link.DiscardInput(); }

            public int Send(byte[] data)
            {
                // Only an outgoing command that contains the channel query fails, and only once;
                // every other command passes through.
                if (Fail && System.Text.Encoding.ASCII.GetString(data).Contains(":CHANnel?"))
                {
                    Fail = false;
                    throw new System.IO.IOException("link broken");
                }
                return m_Link.Send(data);
            }
        }

        [Fact]
        public void PollingOfTwoInstrumentsStartsAgainAfterACallFailsInTheirParallelStep()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3335"))
            using (SimulatedInstrument b = new SimulatedInstrument("PW3335"))
            {
                WithWindow(new[] { a, b }, PrepareAsRegistered, window =>
                {
                    // The link field is private. Replacing it with the wrapper on instrument b
                    // makes b's next channel query throw.
                    FieldInfo field = typeof(CCommTarget).GetField("m_If", Any);
                    BreakingLink link = new BreakingLink((IComm)field.GetValue(b.Target));
                    field.SetValue(b.Target, link);
                    // Starts the receive threads for slots 0 and 1, so both instruments are
                    // polled.
                    Call(window, "RequestDataReceiveThread", 0, false);
                    Call(window, "RequestDataReceiveThread", 1, false);

                    // The channel request is carried out for both instruments at once.
                    link.Fail = true;
                    // Fail is set before the request, so the first channel query that the request
                    // sends is the one that breaks.
                    b.Target.OperationRequest(CCommTarget.OPE_REQ.GetSetting);
                    // A cleared Fail shows the query was sent and failed; the request returning to
                    // NONE shows that polling went on past the failure.
                    WaitFor(() => !link.Fail && (b.Target.GetOperationRequest == CCommTarget.OPE_REQ.NONE));
                    // Both threads are cancelled before the window closes, in reverse order of
                    // their start.
                    Call(window, "CancelDataReceiveThread", 1, false);
                    Call(window, "CancelDataReceiveThread", 0, false);
                });
            }
        }
    }
}
