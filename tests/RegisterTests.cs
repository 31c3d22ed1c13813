/*
 * Drives the main window's Regist column against simulated instruments. Each test invokes the
 * private cell-click handler through reflection while a WinForms timer on the same thread works
 * the modal AddDlg and closes any message box. Check fills the dialog from the instrument's
 * answer, and Regist stores a model-specific CCommTarget in the slot for that grid row. A second
 * MainWindow reads that registration back. The tests that register clear their slot again before
 * closing.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The registering job: the "Regist" column opens AddDlg, Check identifies the instrument and
    /// Register puts its model class in the slot; the rules it rests on.
    /// </summary>
    public class RegisterTests
    {
        private static readonly Random s_Random = new Random();

        /// <summary>A loopback address of its own, so the simulator can listen on the LAN port AddDlg tries first.</summary>
        private static IPAddress FreshAddress()
        {
            // System.Random is not thread-safe and tests may run concurrently, so every draw from
            // the shared instance is locked.
            lock (s_Random)
            {
                return IPAddress.Parse(string.Format("127.{0}.{1}.{2}", s_Random.Next(10, 250), s_Random.Next(1, 250), s_Random.Next(1, 250)));
            }
        }

        private static string FreshSerial()
        {
            lock (s_Random)
            {
                // Always a nine-digit number, from 100000000 to 999999998, so the serial string is
                // always nine characters long.
                return s_Random.Next(100000000, 999999999).ToString();
            }
        }

        private static DataGridViewRow Row(MainWindow window, int row)
        {
            return Find<DataGridView>(window, "dgvTargetList").Rows[row];
        }

        private static CCommTarget Slot(MainWindow window, int row)
        {
            // Row n of the grid and slot n of the target list are read as the same registration
            // throughout these tests.
            return Targets(window).GetTarget(row);
        }

        /// <summary>
        /// Clicks a row's Register button as the user does. While the dialogs it opens are shown,
        /// <paramref name="dialog"/> works the AddDlg; a message box is closed and its text returned.
        /// </summary>
        private static string Regist(MainWindow window, int row, Action<AddDlg> dialog)
        {
            // These locals are captured by the timer handler and read after the click handler
            // returns.
            string message = null;
            bool dialog_done = false;
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    // Only this thread's forms: other tests may show theirs at the same time.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToArray())
                    {
                        AddDlg add = form as AddDlg;
                        // dialog_done is set before the action runs. A message box shown during
                        // the action pumps messages, so the timer can tick again while the action
                        // is still running, and the flag keeps the action from running twice.
                        if ((add != null) && !dialog_done)
                        {
                            dialog_done = true;
                            try
                            {
                                dialog(add);
                            }
                            catch (Exception ex)
                            {
                                // Thrown out of the dialog's message loop it would stop the run.
                                failure = ex;
                                // Closing the dialog lets the handler's modal call return, so
                                // Invoke below comes back and the failure is rethrown there.
                                add.Close();
                            }
                        }
                        else if (form.GetType().Name.Contains("MessageBox") && form.Visible)
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            // Reads the message box's private text field when it exists, otherwise
                            // falls back to the form's caption.
                            message = (text != null) ? (string)text.GetValue(form) : form.Text;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                DataGridView grid = Find<DataGridView>(window, "dgvTargetList");
                // Invoke blocks until the handler finishes, which is after AddDlg and any message
                // box close. The timer ticks are delivered through their modal loops.
                typeof(MainWindow).GetMethod("dgvTargetList_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(window, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["colmnRegist"].Index, row) });
                timer.Stop();
            }
            if (failure != null)
            {
                // The dialog's exception is wrapped as the inner exception so the test fails with
                // the original cause.
                throw new Exception("in AddDlg", failure);
            }
            Assert.True(dialog_done, "AddDlg did not open");
            // Null when no message box appeared during the click.
            return message;
        }

        /// <summary>Types an IP address on the LAN tab and presses Check.</summary>
        private static void CheckLan(AddDlg dialog, IPAddress address)
        {
            // Tab 0 is the LAN tab, and the address control is on it.
            Find<TabControl>(dialog, "tabIfSelect").SelectedIndex = 0;
            Find<IPAddressControl>(dialog, "ipAddressCtrl").Text = address.ToString();
            Find<Button>(dialog, "btnCheck").PerformClick();
        }

        private static void Press(AddDlg dialog, string button)
        {
            Find<Button>(dialog, button).PerformClick();
        }

        [Fact]
        public void RegisteredInstrumentIsListedAndComesBackAfterARestartUntilCleared()
        {
            IPAddress address = FreshAddress();
            string serial = FreshSerial();
            // The simulator listens on the fresh address and reports the given model and serial.
            using (new SimulatedInstrument("PW3335", null, null, address, 3300, serial))
            {
                using (MainWindow window = new MainWindow())
                {
                    window.Show();
                    // DoEvents lets the window finish loading its slots before the grid is read.
                    Application.DoEvents();
                    string shown = null;
                    Regist(window, 0, dialog =>
                    {
                        CheckLan(dialog, address);
                        shown = Find<TextBox>(dialog, "txtbxSerialNo").Text;
                        Press(dialog, "btnRegist");
                    });
                    // The serial text box is filled by Check from the simulator's identification.
                    Assert.Equal(serial, shown);
                    Assert.IsType<CPw3335>(Slot(window, 0));
                    Assert.Equal("READY", Row(window, 0).Cells["colmnStatus"].Value);
                    // The target info column is the model and serial joined by one space, e.g.
                    // "PW3335 123456789".
                    Assert.Equal("PW3335 " + serial, Row(window, 0).Cells["colmnTargetInfo"].Value);
                    window.Close();
                }

                // A new window stands for a restart: the registration must be reloaded without any
                // dialog.
                using (MainWindow again = new MainWindow())
                {
                    again.Show();
                    Application.DoEvents();
                    Assert.IsType<CPw3335>(Slot(again, 0));
                    Assert.Equal(serial, Slot(again, 0).m_IdnData.SerialNo);
                    Assert.Equal("READY", Row(again, 0).Cells["colmnStatus"].Value);

                    Regist(again, 0, dialog =>
                    {
                        // Clear followed by Regist empties the slot, so the saved registration
                        // does not carry into other tests.
                        Press(dialog, "btnClear");
                        Press(dialog, "btnRegist");
                    });
                    Assert.False(Slot(again, 0).IsAliveTarget());
                    Assert.Equal("NONE", Row(again, 0).Cells["colmnStatus"].Value);
                    again.Close();
                }
            }
        }

        [Fact]
        public void ModelClassAndItsIdentityComeFromTheIdentification()
        {
            // These simulators are used only for their Target. The model string alone selects the
            // class and its channel count.
            using (SimulatedInstrument s001 = new SimulatedInstrument("PW3336S001"))
            using (SimulatedInstrument pw6001 = new SimulatedInstrument("PW6001-11", "OPT243,MOTOR"))
            using (SimulatedInstrument pw3390 = new SimulatedInstrument("PW3390"))
            using (SimulatedInstrument c3390 = new SimulatedInstrument("3390"))
            {
                Assert.IsType<CPw3336S001>(s001.Target);
                Assert.Equal(2, s001.Target.m_InputChNum);
                Assert.IsType<CPw6001>(pw6001.Target);
                Assert.Equal(6, pw6001.Target.m_InputChNum);
                // The option string "OPT243,MOTOR" becomes two flags combined in OptInfo.
                Assert.Equal(CCommTarget.OPT_INFO.OPT243 | CCommTarget.OPT_INFO.OPT_MOTOR_SIG, pw6001.Target.OptInfo);
                Assert.IsType<CPw3390>(pw3390.Target);
                Assert.IsType<C3390>(c3390.Target);
                Assert.True(c3390.Target.Func.HasFlag(CCommTarget.FUNCTION.VPEAK));
            }
        }

        [Fact]
        public void SameInstrumentInASecondSlotIsRefused()
        {
            IPAddress address = FreshAddress();
            using (new SimulatedInstrument("PW3337", null, null, address, 3300, FreshSerial()))
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Application.DoEvents();
                Action<AddDlg> register = dialog =>
                {
                    CheckLan(dialog, address);
                    Press(dialog, "btnRegist");
                };
                // Null means the first registration raised no message box.
                Assert.Null(Regist(window, 1, register));
                // The same simulator, checked again for slot 2, matches the registration already
                // in slot 1.
                string message = Regist(window, 2, register);

                Assert.Equal(ResourceText("IDS_TARGET_DUPLICATE"), message);
                Assert.IsType<CPw3337>(Slot(window, 1));
                Assert.False(Slot(window, 2).IsAliveTarget());
                Assert.Equal("NONE", Row(window, 2).Cells["colmnStatus"].Value);

                // Slot 1 is cleared so its registration does not remain for other tests.
                Regist(window, 1, dialog =>
                {
                    Press(dialog, "btnClear");
                    Press(dialog, "btnRegist");
                });
                window.Close();
            }
        }

        [Fact]
        public void CheckWithoutAnswerShowsNothingAndRegistersNothing()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Application.DoEvents();
                CCommTarget.STATUS status = CCommTarget.STATUS.READY;
                string shown = null;
                Regist(window, 3, dialog =>
                {
                    // No simulator listens on this fresh address, so Check gets no answer.
                    CheckLan(dialog, FreshAddress());
                    // The dialog's own target is read before Regist, while its status still
                    // reflects the failed Check.
                    status = dialog.m_CommTarget.m_Status;
                    shown = Find<TextBox>(dialog, "txtbxSerialNo").Text;
                    Press(dialog, "btnRegist");
                });

                Assert.Equal(CCommTarget.STATUS.ERROR, status);
                Assert.Equal(string.Empty, shown);
                // With nothing identified, Regist leaves the slot without an interface.
                Assert.Null(Slot(window, 3).GetIf());
                Assert.Equal("NONE", Row(window, 3).Cells["colmnStatus"].Value);
                window.Close();
            }
        }
    }
}
