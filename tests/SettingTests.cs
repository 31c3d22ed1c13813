/*
 * Drives the instrument setting dialog, and the dialogs it opens, against simulated instruments,
 * then checks both what the controls show and what the simulator ends up holding. A modal dialog
 * blocks the test thread inside PerformClick, so the work for it is queued beforehand on Windows
 * Forms timers, which tick inside the dialog's own message loop. WhenOpen and MessagesOf both work
 * this way and must be set up before the click that opens the window. Private dialog members and
 * Mono's internal dialog forms are reached through reflection. Tests that write files use a fresh
 * folder under the temp path and delete it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The instrument setting job: the dialog the "instrument setting" column opens shows the
    /// instrument's settings, sends changes, reads them back, keeps them in files, and opens the
    /// instrument-side CSV item selection.
    /// </summary>
    public class SettingTests
    {

        /// <summary>
        /// Walks the control tree depth first, yielding each control before its own descendants.
        /// Every nested control comes out once, in the order of its parents' Controls collections,
        /// and Combos and the button lookups depend on that order.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c))
                {
                    yield return d;
                }
            }
        }

        /// <summary>The drop-down lists of a page of the dialog, in row order.</summary>
        private static ComboBox[] Combos(InstrumentsSetting dialog, int page)
        {
            TabControl tabs = Find<TabControl>(dialog, "tabconInstrumentSetting");
            // ToArray takes the lists as they are at the moment of the call, so the tests keep the
            // array only while the page stays the same.
            return AllControls(tabs.TabPages[page]).OfType<ComboBox>().ToArray();
        }

        private static void Click(Form form, string button)
        {
            Pump(150);
            // PerformClick runs the button's handler synchronously, so any dialog or message box
            // it opens must already have a timer waiting for it.
            Find<Button>(form, button).PerformClick();
            Pump(150);
        }

        /// <summary>
        /// Runs an action on the first modal window of a type once it is open (from a timer, as
        /// the window's own loop runs); the action closes it.
        /// </summary>
        private static void WhenOpen<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, and a modal window's own loop keeps
            // dispatching those ticks. This lets the action reach a dialog that PerformClick is
            // still waiting on.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                // Only visible forms count, so a hidden or closed window of the same type is
                // passed over; until one is visible the timer keeps ticking every 100 ms.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopping before the action makes it run exactly once, even though the action
                    // itself may let further ticks come due.
                    timer.Stop();
                    Pump(200);
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Closes the message boxes shown while an action runs and returns "title|text" of each.
        /// </summary>
        private static List<string> MessagesOf(Action action)
        {
            List<string> messages = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                // Each tick closes every message box open at that moment. The ToArray copy is
                // needed because closing a form removes it from Application.OpenForms while that
                // collection is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    // f.Text gives the title and the private msgbox_text field of Mono's message
                    // box form gives the body, so a box with an empty title yields an entry that
                    // starts with "|".
                    object text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    messages.Add(f.Text + "|" + text);
                    f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopping in finally keeps the timer from closing the message boxes of later
                // tests when the action throws.
                timer.Stop();
            }
            // Entries come in the order the boxes were closed; an action that shows no box gives
            // an empty list.
            return messages;
        }

        /// <summary>Opens the dialog as MainWindow does and runs a test on it.</summary>
        private static void WithDialog(CCommTarget target, Action<InstrumentsSetting> test)
        {
            // The width stored on the target is applied before Show. Close runs in finally and the
            // using block then disposes the dialog, so a failed assertion does not leave it open
            // for the next test.
            using (InstrumentsSetting dialog = new InstrumentsSetting(target))
            {
                dialog.Width = target.WidthInstrumentSettingDlg;
                dialog.Show();
                Pump(300);
                try
                {
                    test(dialog);
                }
                finally
                {
                    dialog.Close();
                }
            }
        }

        [Fact]
        public void DialogShowsSendsAndReceivesSettingsAndKeepsTheCsvItemChoice()
        {
            using (SimulatedInstrument pw3337 = new SimulatedInstrument("PW3337"))
            using (SimulatedInstrument pw6001 = new SimulatedInstrument("PW6001"))
            {
                // The PW3337 is given 3P4W wiring and averaging of 10 before the dialog opens, so
                // the first checks show that opening reads the instrument.
                pw3337.Simulator.Execute(":WIRing 3P4W;:AVERage 10");
                WithDialog(pw3337.Target, dialog =>
                {
                    TabControl tabs = Find<TabControl>(dialog, "tabconInstrumentSetting");
                    Assert.Equal(new[] { "Input", "Measurement" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                    ComboBox[] input = Combos(dialog, 0);
                    // Row order of the Input page is the wiring list, six lists at AUTO, then
                    // three at U1. The test below pairs the third list with the voltage range of
                    // channel 2.
                    Assert.Equal(new[] { "3P4W", "AUTO", "AUTO", "AUTO", "AUTO", "AUTO", "AUTO", "U1", "U1", "U1" }, input.Select(c => c.Text).ToArray());
                    Assert.Equal("10 times", Combos(dialog, 1)[0].Text);

                    // The list shows values with a unit, "300 V", while the instrument setting
                    // holds the bare number "300".
                    input[2].SelectedItem = "300 V";
                    Click(dialog, "btnSendSetting");
                    Assert.Equal("300", pw3337.Simulator.Setting(":VOLTage:RANGe", 2));

                    // The range is changed behind the dialog's back, so Receive must read it again
                    // for the list to show 600 V.
                    pw3337.Simulator.Execute(":VOLTage:RANGe 2,600");
                    Click(dialog, "btnRecieveSetting");
                    Assert.Equal("600 V", input[2].Text);
                });

                WithDialog(pw6001.Target, dialog =>
                {
                    // The PW6001's Input page has 19 lists, against 10 for the PW3337, and it has
                    // a third page that holds the CSV item button.
                    Assert.Equal(19, Combos(dialog, 0).Length);
                    TabControl tabs = Find<TabControl>(dialog, "tabconInstrumentSetting");
                    tabs.SelectedIndex = 2;
                    // The first button of the third page opens the CSV item dialog; in the last
                    // test, the last button there opens the file picker.
                    Button select = AllControls(tabs.TabPages[2]).OfType<Button>().First();

                    // The instrument-side CSV item dialog opens from the page; a tick kept with OK
                    // is there when it opens again, and Send gives it to the instrument.
                    WhenOpen<CsvSaveMeasItemSetting>(csv =>
                    {
                        // A click on the first item's check box, which lies inside the list.
                        CheckedListBox list = AllControls(csv).OfType<CheckedListBox>().First();
                        // x = 8 lands on the check box at the left of the row, and y is half the
                        // item height, for example 8 for a 16-pixel item. The assertion makes sure
                        // the point is inside the list before it is clicked.
                        System.Drawing.Point box = new System.Drawing.Point(8, list.GetItemRectangle(0).Height / 2);
                        Assert.True(list.ClientRectangle.Contains(box));
                        // 0x0201 and 0x0202 are the Win32 left-button down and up messages, and 1
                        // marks the left button as pressed. The last argument packs y into the
                        // high 16 bits and x into the low ones: with y = 8 and x = 8 it is 524296.
                        foreach (int msg in new[] { 0x0201, 0x0202 })
                        {
                            Send(list, msg, 1, (box.Y << 16) | box.X);
                        }
                        // The selected-count label follows the tick at once, before OK is pressed.
                        Assert.Equal("1", Find<Label>(csv, "lblSelectedItemNum").Text);
                        // Setting DialogResult on a modal form closes it, which lets the
                        // PerformClick below return.
                        csv.DialogResult = DialogResult.OK;
                    });
                    select.PerformClick();
                    // The second WhenOpen is queued only after the first dialog has closed, so it
                    // cannot act on that one. checked_again is written inside the timer action and
                    // read after PerformClick returns.
                    bool checked_again = false;
                    WhenOpen<CsvSaveMeasItemSetting>(csv =>
                    {
                        checked_again = AllControls(csv).OfType<CheckedListBox>().First().GetItemChecked(0);
                        // Cancel closes the dialog without changing the kept choice, so the single
                        // tick is still what Send passes on.
                        csv.DialogResult = DialogResult.Cancel;
                    });
                    select.PerformClick();
                    Assert.True(checked_again);

                    Click(dialog, "btnSendSetting");
                    // Exactly one item in the comma-separated list matches the single tick.
                    string list = pw6001.Simulator.Setting(":CSV:ITEM");
                    Assert.Single(list.Split(','));
                    Assert.Equal(1, ((CPw6001)pw6001.Target).GetMeasDataCsvItemNum_Pw6001());
                });
            }
        }

        [Fact]
        public void TheCsvItemDialogGivesAGroupWithoutItemsNoTabAndTicksTheGroupOfTheShownTab()
        {
            using (SimulatedInstrument pw6001 = new SimulatedInstrument("PW6001"))
            {
                CPw6001 target = (CPw6001)pw6001.Target;
                target.GetGroupNum_Pw6001();
                // The Current group without items: no tab, so the Power group is on tab 1.
                target.m_MeasCSVSaveItems_Pw6001[1] = new CMeasItem[0];
                using (CsvSaveMeasItemSetting csv = new CsvSaveMeasItemSetting(target))
                {
                    csv.Show();
                    Pump(300);
                    TabControl tabs = Find<TabControl>(csv, "tabconCsvSaveMeasItemSetting");
                    // Each tab reads "Group(n)", with n the number of ticked items. With group 1
                    // emptied, the tabs run Voltage, Power, Frequency, Integration, Harmonics, so
                    // the tab index no longer equals the group index.
                    Assert.Equal(new[] { "Voltage(0)", "Power(0)", "Frequency(0)", "Integration(0)", "Harmonics(0)" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                    tabs.SelectedIndex = 1;
                    AllControls(tabs.SelectedTab).OfType<CheckedListBox>().First().SetItemChecked(0, true);
                    Assert.Equal("Power(1)", tabs.SelectedTab.Text);
                    // Group numbers still count the empty group: tab 1 is group 2, and its count
                    // becomes 1 from the tick just made, which the tab text shows too.
                    Assert.Equal(1, ((CPw6001)csv.m_CommTarget).GetMeasDataCsvItemNum_Pw6001(2));
                    csv.Close();
                }
            }
        }

        [Fact]
        public void SendIsRefusedWhileTheInstrumentIntegratesOrHolds()
        {
            using (SimulatedInstrument pw3337 = new SimulatedInstrument("PW3337"))
            {
                WithDialog(pw3337.Target, dialog =>
                {
                    // Averaging is changed in the dialog first, so an accepted Send would show as
                    // a new :AVERage value.
                    Combos(dialog, 1)[0].SelectedItem = "5 times";

                    // While integration runs, Send shows one box, with IDS_CANNOT_SEND as title
                    // and IDS_INTEGRATING as text, and leaves averaging at OFF.
                    pw3337.Simulator.Execute(":INTEGrate:STARt");
                    List<string> messages = MessagesOf(() => Click(dialog, "btnSendSetting"));
                    Assert.Equal(new[] { ResourceText("IDS_CANNOT_SEND") + "|" + ResourceText("IDS_INTEGRATING") }, messages);
                    Assert.Equal("OFF", pw3337.Simulator.Setting(":AVERage"));

                    // Integration is stopped and reset before hold is switched on, so the second
                    // refusal comes from hold alone.
                    pw3337.Simulator.Execute(":INTEGrate:STOP;:INTEGrate:RESet;:HOLD ON");
                    messages = MessagesOf(() => Click(dialog, "btnSendSetting"));
                    Assert.Equal(new[] { ResourceText("IDS_CANNOT_SEND") + "|" + ResourceText("IDS_HOLDING") }, messages);
                    Assert.Equal("OFF", pw3337.Simulator.Setting(":AVERage"));

                    // With neither state left, no box appears and the pending change to 5 times
                    // reaches the instrument as 5.
                    pw3337.Simulator.Execute(":HOLD OFF");
                    Assert.Empty(MessagesOf(() => Click(dialog, "btnSendSetting")));
                    Assert.Equal("5", pw3337.Simulator.Setting(":AVERage"));
                });
            }
        }

        [Fact]
        public void SavedFileRestoresTheSettingsAndAFileOfAnotherModelIsRefused()
        {
            // A GUID in "N" format gives 32 hex digits without hyphens, so each run uses a folder
            // of its own.
            string folder = Path.Combine(Path.GetTempPath(), "SettingTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (SimulatedInstrument pw6001 = new SimulatedInstrument("PW6001"))
            using (SimulatedInstrument pw3337 = new SimulatedInstrument("PW3337"))
            {
                try
                {
                    string other_file = Path.Combine(folder, "PW3337Setting.txt");
                    // The PW3337 file is written straight from its target, without a dialog; the
                    // PW6001 dialog must refuse it later as a file of another model.
                    pw3337.Target.BuildSettingItems(false);
                    Assert.True(pw3337.Target.SaveSettingFile(other_file));

                    // Wiring, the current range of channel 4 and the data rate are set on the
                    // instrument before the file is saved with the dialog open.
                    pw6001.Simulator.Execute(":WIRing 3P4W;:CURRent:RANGe 4,80;:RATE 200");
                    WithDialog(pw6001.Target, dialog =>
                    {
                        string file = Path.Combine(folder, "PW6001Setting.txt");
                        Assert.True(pw6001.Target.SaveSettingFile(file));

                        // *RST followed by Receive puts the dialog in the reset state, 1P2W, so
                        // the restored values below can only come from the file.
                        pw6001.Simulator.Execute("*RST");
                        Click(dialog, "btnRecieveSetting");
                        Assert.Equal("1P2W", Combos(dialog, 0)[0].Text);

                        // What the Load button does once a file is chosen.
                        MethodInfo load = typeof(InstrumentsSetting).GetMethod("LoadSetting", BindingFlags.Instance | BindingFlags.NonPublic);
                        MethodInfo restore = typeof(InstrumentsSetting).GetMethod("SettingControlRestore", BindingFlags.Instance | BindingFlags.NonPublic);
                        // LoadSetting returns false for the PW3337 file and true for the PW6001
                        // one; SettingControlRestore then writes the loaded values into the lists.
                        Assert.False((bool)load.Invoke(dialog, new object[] { other_file }));
                        Assert.True((bool)load.Invoke(dialog, new object[] { file }));
                        restore.Invoke(dialog, new object[] { true });
                        // Lists 0 and 10 of the Input page hold the wiring and the current range
                        // of channel 4; list 1 of the second page holds the data rate.
                        Assert.Equal("3P4W", Combos(dialog, 0)[0].Text);
                        Assert.Equal("80 A", Combos(dialog, 0)[10].Text);
                        Assert.Equal("200 ms", Combos(dialog, 1)[1].Text);

                        // Send hands the restored values to the instrument, and the simulator
                        // reads back bare numbers for the range and the rate.
                        Click(dialog, "btnSendSetting");
                        Assert.Equal("3P4W", pw6001.Simulator.Setting(":WIRing"));
                        Assert.Equal("80", pw6001.Simulator.Setting(":CURRent:RANGe", 4));
                        Assert.Equal("200", pw6001.Simulator.Setting(":RATE"));

                        // A value of the file equal to the last reading is sent too: the instrument changed since.
                        Click(dialog, "btnRecieveSetting");
                        // After Receive, the dialog's last reading has a rate of 200. The
                        // instrument then moves to 50 without the dialog knowing, and the file's
                        // 200 must still be sent.
                        pw6001.Simulator.Execute(":RATE 50");
                        Assert.True((bool)load.Invoke(dialog, new object[] { file }));
                        restore.Invoke(dialog, new object[] { true });
                        Click(dialog, "btnSendSetting");
                        Assert.Equal("200", pw6001.Simulator.Setting(":RATE"));
                    });
                }
                finally
                {
                    // The folder is deleted recursively, files included, whatever the outcome;
                    // this runs while both simulators are still open.
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void ASettingFileThatCannotBeWrittenShowsItsMessage()
        {
            using (SimulatedInstrument pw3337 = new SimulatedInstrument("PW3337"))
            {
                WithDialog(pw3337.Target, dialog =>
                {
                    // Mono's save dialog: a name typed into its box, then its Save button. /proc
                    // takes no new file, even from root. The dialog opens in the folder it showed
                    // last, which fails once another test has deleted that folder.
                    typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
                    // A timer waits for Mono's file dialog form, fills in the file name through
                    // private fields of the SaveFileDialog that owns it, and clicks Save. It stops
                    // once the form is found, so it acts only once.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 100;
                    timer.Tick += (s, e) =>
                    {
                        // The form is matched by its type name and must be visible.
                        Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                        if (form != null)
                        {
                            timer.Stop();
                            object sfd = Field<object>(form, "owner");
                            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(sfd)).Text = "/proc/PW3337Setting.txt";
                            ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(sfd)).PerformClick();
                        }
                    };
                    timer.Start();
                    // MessagesOf is set up after the file dialog timer, and both tick inside the
                    // modal loops that Save opens. MessagesOf collects the error box that follows
                    // the failed write.
                    List<string> messages = MessagesOf(() => Click(dialog, "btnFileSave"));
                    // The failure shows exactly one box, with IDS_ERROR as title and
                    // IDS_FILE_SAVE_FAIL as text.
                    Assert.Equal(new[] { ResourceText("IDS_ERROR") + "|" + ResourceText("IDS_FILE_SAVE_FAIL") }, messages);
                });
            }
        }

        [Fact]
        public void TheFilePickerListsASubfolderByItsPathAndSavesTheChosenFileIntoAnExistingFolder()
        {
            // media holds a file three folders deep under USB, plus a separate out folder that
            // serves as the target of the download.
            string media = Path.Combine(Path.GetTempPath(), "SettingTests" + Guid.NewGuid().ToString("N"));
            string sub = Path.Combine(media, "USB", "DATA", "SUB");
            string saved = Path.Combine(media, "out");
            Directory.CreateDirectory(sub);
            Directory.CreateDirectory(saved);
            byte[] bytes = new byte[3000];
            // Random seeded with 5 gives the same 3000 bytes on each run, and the copy is compared
            // with them byte for byte.
            new Random(5).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(sub, "W0002.BIN"), bytes);
            try
            {
                // The third argument gives the simulator the media folder, whose contents the file
                // picker lists.
                using (SimulatedInstrument pw6001 = new SimulatedInstrument("PW6001", null, media))
                {
                    WithDialog(pw6001.Target, dialog =>
                    {
                        TabControl tabs = Find<TabControl>(dialog, "tabconInstrumentSetting");
                        tabs.SelectedIndex = 2;
                        string[] listed = null;
                        List<string> messages = null;
                        WhenOpen<FileDownLoad>(picker =>
                        {
                            TreeView tree = Find<TreeView>(picker, "treeViewFolders");
                            // Three levels down from the first root node is the SUB folder;
                            // selecting it fills the file list.
                            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                            ListBox files = Find<ListBox>(picker, "listBoxFiles");
                            // Each list entry is cut to its first 30 characters and trimmed, which
                            // leaves the name, so every entry must be at least that long. The
                            // expected value joins the parts of the node path with /.
                            listed = files.Items.Cast<object>().Select(i => tree.SelectedNode.FullPath + ": " + i.ToString().Substring(0, 30).Trim()).ToArray();
                            files.SelectedIndex = 0;
                            // A folder that is not there: its message, and nothing is read or written.
                            Find<TextBox>(picker, "txtFolderPath").Text = Path.Combine(saved, "none");
                            // A download to a folder that does not exist must show one message and
                            // write nothing. The real folder is then set and the same selected
                            // file is downloaded.
                            messages = MessagesOf(() => Find<Button>(picker, "btnDownLoad").PerformClick());
                            Find<TextBox>(picker, "txtFolderPath").Text = saved;
                            Find<Button>(picker, "btnDownLoad").PerformClick();
                            picker.Close();
                        });
                        // The last button of the third page opens the picker; the WhenOpen above
                        // runs inside its modal loop and closes it.
                        AllControls(tabs.TabPages[2]).OfType<Button>().Last().PerformClick();
                        Assert.Equal(new[] { "USB/DATA/SUB: W0002.BIN" }, listed);
                        // The message box has an empty title, so its entry starts with |.
                        Assert.Equal(new[] { "|保存先フォルダが存在しません。" }, messages);
                        // No W0002.BIN appears in the working folder, so the download was not
                        // written there by bare name.
                        Assert.False(File.Exists("W0002.BIN"));
                        // The out folder holds exactly the downloaded file, with the same bytes as
                        // the source.
                        Assert.Equal(new[] { "W0002.BIN" }, Directory.GetFiles(saved).Select(Path.GetFileName).ToArray());
                        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(saved, "W0002.BIN")));
                    });
                }
            }
            finally
            {
                // Deleting media removes the source tree and the downloaded copy together.
                Directory.Delete(media, true);
            }
        }
    }
}
