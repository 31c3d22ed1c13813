/*
 * Exercises synchronization roles between simulated instruments through the main window's list,
 * using both real right-clicks and calls to the private methods the menu items use. It then checks
 * the roles on the list and on the simulators. Polling is started and stopped through private
 * methods, and WaitFor keeps the message loop running while the background work reaches the
 * simulators. Other classes test the remote dialog, the language choice and the version window;
 * the language test reaches the program's settings by reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HIOKI_PWlink;
using InstrumentSimulator;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The sync job: the sync column's menu of the main window sets master and slaves, and each
    /// polling cycle the master holds and releases the synchronized values.
    /// </summary>
    public class SyncTests
    {
        private static DataGridView Grid(MainWindow window)
        {
            // The grid is searched for recursively, and there must be exactly one match, as Single
            // throws otherwise.
            return (DataGridView)window.Controls.Find("dgvTargetList", true).Single();
        }

        private static string SyncText(MainWindow window, int row)
        {
            return (string)Grid(window).Rows[row].Cells["colmnSync"].Value;
        }

        /// <summary>
        /// Sets a row's sync role as its menu item does (the item's handler shows a returned
        /// message in a message box), then lets the display timer update the list.
        /// </summary>
        private static string ChooseSync(MainWindow window, int row, CCommTarget.SYNC_CONT state)
        {
            CCommTargets targets = Targets(window);
            // SetSyncCont2Target returns an empty string when the role is accepted and the error
            // text otherwise. Calling UpdateAllTargetStatus directly makes the cells current
            // before the caller reads them.
            string message = (string)Call(window, "SetSyncCont2Target", targets.GetTarget(row), state);
            Call(window, "UpdateAllTargetStatus");
            return message;
        }

        /// <summary>Waits, keeping the window alive, until a condition holds or 10 s pass.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            // The condition is checked every 50 ms while DoEvents keeps the window handling
            // messages. The last check is returned, so a condition met right at the limit still
            // counts.
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (!condition() && (DateTime.Now < limit))
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>A right-click (button down and up) at a point of a control.</summary>
        private static void RightClick(Control control, System.Drawing.Point point)
        {
            // 0x0204 and 0x0205 are the Win32 right-button down and up messages, and 2 marks the
            // right button as pressed. The point is packed with y in the high 16 bits, so (5, 20)
            // becomes 1310725.
            foreach (int msg in new[] { 0x0204, 0x0205 })
            {
                Send(control, msg, 2, (point.Y << 16) | point.X);
            }
        }

        [Fact]
        public void MasterAndSlaveAreSetFromTheSyncColumnAndPolledWithTheMasterHoldingEachCycle()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3390"))
            using (SimulatedInstrument b = new SimulatedInstrument("PW3390"))
            {
                WithWindow(new[] { a, b }, null, window =>
                {
                    // A right-click on a sync cell opens its menu alone; on the window's free area, the window's menu.
                    ContextMenuStrip sync = Grid(window).Columns["colmnSync"].ContextMenuStrip;
                    // The point is 5 pixels inside the top-left corner of row 0's sync cell, so
                    // the click lands within the cell.
                    RightClick(Grid(window), Grid(window).GetCellDisplayRectangle(Grid(window).Columns["colmnSync"].Index, 0, false).Location + new System.Drawing.Size(5, 5));
                    Assert.True(sync.Visible);
                    Assert.False(window.ContextMenuStrip.Visible);
                    sync.Close();
                    // The second click is 5 pixels in from the left and bottom edges of the
                    // window's client area.
                    RightClick(window, new System.Drawing.Point(5, window.ClientSize.Height - 5));
                    Assert.True(window.ContextMenuStrip.Visible);
                    window.ContextMenuStrip.Close();

                    // An empty reply means the role was accepted. Afterwards the list, both
                    // simulators and the communication check all agree.
                    Assert.Equal(string.Empty, ChooseSync(window, 0, CCommTarget.SYNC_CONT.SYNC_MASTER));
                    Assert.Equal(string.Empty, ChooseSync(window, 1, CCommTarget.SYNC_CONT.SYNC_SLAVE));

                    Assert.Equal("MASTER", SyncText(window, 0));
                    Assert.Equal("SLAVE", SyncText(window, 1));
                    Assert.Equal("MASTER", a.Simulator.SyncRole);
                    Assert.Equal("SLAVE", b.Simulator.SyncRole);
                    // CheakCommCondition_Sync is true with one master and one slave; a later test
                    // shows it false with a slave alone.
                    Assert.True((bool)Call(window, "CheakCommCondition_Sync"));

                    // The slave's values window asks for polling; the master is polled as well.
                    Assert.True((bool)Call(window, "RequestDataReceiveThread", 1, false));
                    // Polling is asked for on row 1, the slave, and the master is expected to hold
                    // at least twice before polling is cancelled.
                    Assert.True(WaitFor(() => a.Simulator.SyncHoldCount >= 2));
                    Call(window, "CancelDataReceiveThread", 1, false);

                    // Both targets received data, with m_DataId above 0, although polling was
                    // requested only for the slave.
                    Assert.True(a.Target.m_DataId > 0);
                    Assert.True(b.Target.m_DataId > 0);
                    // After the polling is cancelled, the master must release its hold. *ESR?
                    // returning 0 shows that neither instrument set a bit in its standard event
                    // status register.
                    Assert.True(WaitFor(() => !a.Simulator.SyncHold));
                    Assert.Equal("0", a.Simulator.Execute("*ESR?"));
                    Assert.Equal("0", b.Simulator.Execute("*ESR?"));
                });
            }
        }

        [Fact]
        public void TheSyncMenuOfARowOtherThanTheSelectedOneSetsThatRow()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3390"))
            using (SimulatedInstrument b = new SimulatedInstrument("PW3390"))
            {
                WithWindow(new[] { a, b }, null, window =>
                {
                    // Windows asks for a cell's menu without selecting its row (Mono selects it).
                    Grid(window).Rows[0].Selected = true;
                    // The handler is called for row 1 while row 0 is selected. The Master item
                    // must then act on row 1, the row the menu was opened for.
                    Call(window, "dgvTargetList_CellContextMenuStripNeeded", Grid(window), new DataGridViewCellContextMenuStripNeededEventArgs(Grid(window).Columns["colmnSync"].Index, 1));
                    Field<ToolStripMenuItem>(window, "toolStripMenuItem_SyncState_Master").PerformClick();

                    Assert.Equal("MASTER", b.Simulator.SyncRole);
                    Assert.Equal("OFF", a.Simulator.SyncRole);
                });
            }
        }

        /// <summary>A PW3390 that has the waveform function as well, which no model class here has.</summary>
        private sealed class WaveformModel : CPw3390
        {
            /// <summary>
            /// The constructor passes the existing target to the CPw3390 base.
            /// </summary>
            public WaveformModel(CCommTarget original) : base(original)
            {
            }

            public override FUNCTION Func
            {
                // FUNCTION is combined as flags: the OR adds WAVEFORM to whatever the base reports
                // and removes no bit.
                get { return base.Func | FUNCTION.WAVEFORM; }
            }
        }

        [Fact]
        public void TheSyncMenuOfAWaveformModelOffersItsRolesWhileNotPolling()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3390"))
            {
                WithWindow(new[] { a }, null, window =>
                {
                    // Row 0's target is replaced in place before the menu opens, so the menu is
                    // built for the waveform model.
                    Targets(window).SetTarget(0, new WaveformModel(a.Target));
                    ContextMenuStrip sync = Grid(window).Columns["colmnSync"].ContextMenuStrip;
                    RightClick(Grid(window), Grid(window).GetCellDisplayRectangle(Grid(window).Columns["colmnSync"].Index, 0, false).Location + new System.Drawing.Size(5, 5));
                    // With the waveform function the Master item reads "MASTER MEAS.", and every
                    // item is enabled because no polling runs. The item name serves as the failure
                    // message inside Assert.All.
                    Assert.Equal("MASTER MEAS.", Field<ToolStripMenuItem>(window, "toolStripMenuItem_SyncState_Master").Text);
                    Assert.All(sync.Items.Cast<ToolStripItem>(), item => Assert.True(item.Enabled, item.Name));
                    sync.Close();
                });
            }
        }

        [Fact]
        public void ASecondMasterIsRefusedAndASlaveNeedsAMaster()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3390"))
            using (SimulatedInstrument b = new SimulatedInstrument("PW3390"))
            {
                WithWindow(new[] { a, b }, null, window =>
                {
                    // A slave alone is accepted, but the communication check fails until a master
                    // exists.
                    Assert.Equal(string.Empty, ChooseSync(window, 1, CCommTarget.SYNC_CONT.SYNC_SLAVE));
                    Assert.False((bool)Call(window, "CheakCommCondition_Sync"));

                    Assert.Equal(string.Empty, ChooseSync(window, 0, CCommTarget.SYNC_CONT.SYNC_MASTER));
                    Assert.True((bool)Call(window, "CheakCommCondition_Sync"));

                    // A second master is refused with IDS_SYNC_SET_ERR_MASTER_NUM, and the
                    // instrument keeps its SLAVE role.
                    string message = ChooseSync(window, 1, CCommTarget.SYNC_CONT.SYNC_MASTER);
                    Assert.Equal(ResourceText("IDS_SYNC_SET_ERR_MASTER_NUM"), message);
                    Assert.Equal("SLAVE", b.Simulator.SyncRole);
                });
            }
        }

        [Fact]
        public void AModelWithoutSyncTerminalRefusesARoleAndReadsOff()
        {
            using (SimulatedInstrument pw = new SimulatedInstrument("PW3335"))
            {
                // The target is opened and read without a window. The PW3335 reads as OFF, and a
                // request to become master returns false and leaves it not master.
                Assert.True(pw.Target.Open());
                pw.Target.UpdateSyncState();
                Assert.Equal("OFF", pw.Target.SyncStateString);
                Assert.False(pw.Target.SetSyncState(CCommTarget.SYNC_CONT.SYNC_MASTER));
                Assert.False(pw.Target.IsSyncMaster);
            }
        }

        [Fact]
        public void The3390FollowsAsSampleSlaveAndItsMasterShowsOnlyWithOne()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("3390"))
            using (SimulatedInstrument b = new SimulatedInstrument("3390"))
            {
                WithWindow(new[] { a, b }, null, window =>
                {
                    // On the 3390, a master alone shows an empty cell; it shows MASTER only once a
                    // slave exists.
                    Assert.Equal(string.Empty, ChooseSync(window, 0, CCommTarget.SYNC_CONT.SYNC_MASTER));
                    Assert.Equal(string.Empty, SyncText(window, 0));

                    Assert.Equal(string.Empty, ChooseSync(window, 1, CCommTarget.SYNC_CONT.SYNC_SLAVE));
                    // A slave request on the 3390 becomes SAMPLE_SLAVE in the target and SAMPLE at
                    // the instrument, while the list still shows SLAVE.
                    Assert.Equal(CCommTarget.SYNC_CONT.SAMPLE_SLAVE, b.Target.m_SyncControl);
                    Assert.Equal("SAMPLE", b.Simulator.SyncRole);
                    Assert.Equal("MASTER", SyncText(window, 0));
                    Assert.Equal("SLAVE", SyncText(window, 1));
                });
            }
        }

        [Fact]
        public void TheRoleSetAtTheInstrumentIsReadAtRegistration()
        {
            using (SimulatedInstrument a = new SimulatedInstrument("PW3390"))
            {
                // The role is set at the simulator before Open, so IsSyncMaster can only be true
                // if UpdateSyncState reads it back.
                a.Simulator.Execute(":SYNC:CONT MASTER");
                Assert.True(a.Target.Open());
                a.Target.UpdateSyncState();
                Assert.True(a.Target.IsSyncMaster);
            }
        }
    }

    /// <summary>The remote job: the Remote menu's dialog operates the instrument at the target's address.</summary>
    public class SyncRemoteTests
    {
        [Fact]
        public void RemoteDialogConnectsToTheAddressAndSendsCommands()
        {
            Simulator sim = new Simulator("PW3390", 3390);
            // Every 127.x.x.x address is loopback, so the dialog reaches the simulator on this
            // machine; the simulator is stopped in finally.
            sim.Address = IPAddress.Parse("127.0.0.211");
            sim.Start();
            try
            {
                using (RemoteDialog remote = new RemoteDialog("127.0.0.211"))
                {
                    remote.Show();
                    Application.DoEvents();
                    TextBox command = (TextBox)remote.Controls.Find("txtbxCommand", true).Single();
                    Button send = (Button)remote.Controls.Find("btnSend", true).Single();
                    // The instrument label must name the PW3390 served at that address.
                    Assert.Contains("PW3390", remote.Controls.Find("lblInstrument", true).Single().Text);

                    command.Text = ":SYNChronize:CONTrol MASTER";
                    send.PerformClick();
                    command.Text = ":SYNChronize:CONTrol?";
                    send.PerformClick();

                    Assert.Equal("MASTER", sim.SyncRole);
                    // The log ends with the query's reply and a newline, after the first command
                    // has changed the simulator's role.
                    Assert.EndsWith("MASTER" + Environment.NewLine, remote.Controls.Find("txtbxLog", true).Single().Text);
                    remote.Close();
                }
            }
            finally
            {
                sim.Stop();
            }
        }
    }

    /// <summary>The language and version jobs.</summary>
    public class SyncLanguageTests
    {
        /// <summary>MainSetting.Default (internal to the program).</summary>
        private static object Settings
        {
            get
            {
                // MainSetting is not public, so the type and its static Default property are found
                // by reflection, with non-public members included.
                Type type = typeof(MainWindow).Assembly.GetType("PW_Communicator.Properties.MainSetting");
                return type.GetProperty("Default", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            }
        }

        private static string Language
        {
            get { return (string)Settings.GetType().GetProperty("Language").GetValue(Settings); }
            set { Settings.GetType().GetProperty("Language").SetValue(Settings, value); }
        }

        [Fact]
        public void JapaneseChosenInLanguageSelectShowsAtTheNextStart()
        {
            // The UI culture and the stored language are kept so that the finally block can put
            // both back and save them for later tests and runs.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string stored = Language;
            try
            {
                // The dialog starts from en-US. Picking entry 1 and pressing OK gives
                // DialogResult.OK and the chosen code in m_Language, which is then stored as the
                // Language setting.
                using (LanguageSelect select = new LanguageSelect("en-US"))
                {
                    select.Show();
                    ((ListBox)select.Controls.Find("lstbxLanguage", true).Single()).SelectedIndex = 1;
                    ((Button)select.Controls.Find("btnOK", true).Single()).PerformClick();
                    Assert.Equal(DialogResult.OK, select.DialogResult);
                    Language = select.m_Language;
                }

                // Windows created afterwards show Japanese texts on the main window, the add
                // dialog and the version window, without being shown.
                using (MainWindow window = new MainWindow())
                {
                    Assert.Equal("開始", window.Controls.Find("btnExecIntervalSave", true).Single().Text);
                    Assert.Equal("閉じる", window.Controls.Find("btnClose", true).Single().Text);
                }
                using (AddDlg add = new AddDlg("A"))
                {
                    Assert.Equal("IPアドレス", add.Controls.Find("lblIpAddress", true).Single().Text);
                }
                using (Splash splash = new Splash())
                {
                    Assert.StartsWith("バージョン ", splash.Controls.Find("lblVersion", true).Single().Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                Language = stored;
                Settings.GetType().GetMethod("Save").Invoke(Settings, null);
            }
        }

        [Fact]
        public void VersionInfoShowsTheVersionAndClosesOnAClick()
        {
            using (Splash splash = new Splash())
            {
                splash.Show();
                Label version = (Label)splash.Controls.Find("lblVersion", true).Single();
                // The label must contain the assembly's informational version.
                Assert.Contains(typeof(Splash).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, version.Text);
                // OnClick is protected, so it is invoked by reflection to raise Click on the
                // label; the splash must then be hidden.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(version, new object[] { EventArgs.Empty });
                Assert.False(splash.Visible);
            }
        }
    }
}
