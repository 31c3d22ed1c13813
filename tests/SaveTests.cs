/*
 * Tests CSV saving by calling MainWindow's private handlers and fields through the TestHelpers
 * reflection calls. WithTwo builds the shared fixture: it places two simulated targets directly in
 * slots 0 and 1, installs a Calculator and sets the save controls. In finally it aborts a running
 * save thread, empties the slots and deletes the folder. Saves run on m_FileSaveThread, so tests
 * wait for that thread and read files with shared access. A timer closes message boxes and records
 * their texts, and the tests compare these with resource strings. The last two tests use a
 * CCommTarget and FileNameMaker directly, without a window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// Saving measured values to CSV from the main window's save group, with two instruments
    /// registered and saving on; and the rules the files rest on.
    /// </summary>
    public class SaveTests
    {
        /// <summary>Lines of a file the save thread may still be writing.</summary>
        private static string[] Lines(string path)
        {
            // A missing file counts as empty, so polling loops can call this before the save
            // thread has created it.
            if (!File.Exists(path))
            {
                return new string[0];
            }
            // FileShare.ReadWrite lets the file open while the save thread still holds it for
            // writing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
            {
                // Empty lines are dropped, so a trailing newline adds no line. With "\r\n" as the
                // newline, "a\r\nb\r\n" gives two lines.
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None).Where(l => l.Length > 0).ToArray();
            }
        }

        /// <summary>
        /// Runs a test on a main window whose slots A (PW3335) and B (PW3390) hold simulated
        /// instruments with saving on and Urms of CH1 chosen; the save path is "//" + a fresh
        /// folder + "/v.csv" (a network-path form, as the window demands an absolute path). Message
        /// boxes are closed and their texts collected.
        /// </summary>
        private static void WithTwo(Action<MainWindow, SimulatedInstrument[], string, List<string>> test)
        {
            // The folder is only named here, not created. Only a save creates it, which the
            // path-message test relies on.
            string folder = Path.Combine(Path.GetTempPath(), "save_" + Guid.NewGuid().ToString("N"));
            List<string> messages = new List<string>();
            using (SimulatedInstrument a = new SimulatedInstrument("PW3335"))
            using (SimulatedInstrument b = new SimulatedInstrument("PW3390"))
            using (MainWindow window = new MainWindow())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
            {
                closer.Interval = 50;
                closer.Tick += (s, e) =>
                {
                    // Message boxes are found by type name and visibility. Each text is recorded
                    // before its box is closed.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToArray())
                    {
                        messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.Close();
                    }
                };
                closer.Start();
                window.Show();
                Application.DoEvents();
                CCommTargets targets = Targets(window);
                // This is the window's own array, not a copy: writing an element turns saving on
                // or off for that slot.
                bool[] on = Field<bool[]>(window, "m_SaveOnOffs");
                try
                {
                    SimulatedInstrument[] both = { a, b };
                    for (int slot = 0; slot < 2; slot++)
                    {
                        CCommTarget target = both[slot].Target;
                        InitializeWindowInfo(target);
                        // SetItemListForDataUpdate follows each save-setting change in these
                        // tests, so the update list matches the chosen columns.
                        target.GetMeasItem(0, 0).SetSaveSetting(CheckState.Checked, 0, 0);
                        target.SetItemListForDataUpdate();
                        targets.SetTarget(slot, target);
                        // Refreshes the grid row for the slot, since the target was set without
                        // the Regist dialog.
                        Call(window, "UpdateTargetList", slot, target);
                        on[slot] = true;
                    }
                    window.GetType().GetField("m_Calculator", Any).SetValue(window, new Calculator(32, targets));
                    Find<CheckBox>(window, "chkbxCountDownTimer").Checked = false;
                    Find<CheckBox>(window, "chkbxIntegLinkage").Checked = false;
                    // File splitting is off, so every save here writes to the one file unless a
                    // test replaces the change checker.
                    Find<ComboBox>(window, "cmbbxFileSplit").SelectedItem = "OFF";
                    Find<ComboBox>(window, "cmbIntervalTime").SelectedIndex = 2;
                    // On a Unix temp path, "/" plus "/tmp/..." gives a path starting with "//".
                    Find<TextBox>(window, "txtbxSaveTo").Text = "/" + Path.Combine(folder, "v.csv");
                    // Refreshes the status of every slot, which picks up the targets set above.
                    Call(window, "UpdateAllTargetStatus");
                    test(window, both, folder, messages);
                }
                finally
                {
                    // A failed test can leave the save thread running. Requesting the abort and
                    // waiting keeps it from writing into the folder deleted below.
                    Thread thread = Field<Thread>(window, "m_FileSaveThread");
                    if ((thread != null) && thread.IsAlive)
                    {
                        window.GetType().GetField("m_ReqFileSaveAbort", Any).SetValue(window, true);
                        WaitFor(() => !thread.IsAlive);
                    }
                    on[0] = on[1] = false;
                    // Empty targets replace the simulated ones, so the slots are left empty for
                    // the next window.
                    targets.SetTarget(0, new CCommTarget());
                    targets.SetTarget(1, new CCommTarget());
                    window.Close();
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
        }

        /// <summary>Starts or aborts the interval save as the Start/Abort button does.</summary>
        private static void PressStart(MainWindow window)
        {
            // The same handler starts the save, or aborts it when one is running; the button then
            // reads "Abort".
            Call(window, "btnExecIntervalSave_Click", null, EventArgs.Empty);
        }

        private static void WaitForSaveEnd(MainWindow window)
        {
            WaitFor(() => !Field<Thread>(window, "m_FileSaveThread").IsAlive);
        }

        /// <summary>The check lists under a control, in the order they were added.</summary>
        private static IEnumerable<CheckedListBox> Boxes(Control parent)
        {
            // Depth-first order: each control comes before the lists inside it, and children
            // follow their Controls order.
            foreach (Control child in parent.Controls)
            {
                if (child is CheckedListBox)
                {
                    yield return (CheckedListBox)child;
                }
                foreach (CheckedListBox box in Boxes(child))
                {
                    yield return box;
                }
            }
        }

        [Fact]
        public void SaveItemDialogChoosesColumnsAndCancelKeepsThem()
        {
            WithTwo((window, both, folder, messages) =>
            {
                // Slot B, the PW3390, whose save columns the dialog edits.
                CCommTarget target = both[1].Target;
                DataGridView grid = Find<DataGridView>(window, "dgvTargetList");
                // The Cancel pass starts from the columns the OK pass left, and must leave them
                // unchanged.
                foreach (DialogResult answer in new[] { DialogResult.OK, DialogResult.Cancel })
                {
                    List<string> seen = new List<string>();
                    using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
                    {
                        timer.Interval = 100;
                        timer.Tick += (s, e) =>
                        {
                            SaveItemSetting dialog = Application.OpenForms.OfType<SaveItemSetting>().FirstOrDefault(f => f.Visible);
                            if (dialog != null)
                            {
                                // The timer stops first, so a later tick cannot act on the same
                                // dialog while it is closing.
                                timer.Stop();
                                Label count = Find<Label>(dialog, "lblSelectedItemNum");
                                seen.Add(count.Text);
                                // Urms of CH2 (second cell of the Voltage tab) and P of Σ on the Power tab:
                                // ticked, then (Cancel) unticked.
                                bool tick = (answer == DialogResult.OK);
                                TabControl tabs = Find<TabControl>(dialog, "tabconSaveItemSetting");
                                // Second check list on the opening tab, first item. ElementAt
                                // counts in the order Boxes yields.
                                Boxes(tabs.SelectedTab).ElementAt(1).SetItemChecked(0, tick);
                                tabs.SelectedIndex = 2;
                                Boxes(tabs.SelectedTab).ElementAt(4).SetItemChecked(0, tick);
                                seen.Add(count.Text);
                                seen.Add(tabs.SelectedTab.Text);
                                // Setting DialogResult closes the modal dialog, so the handler
                                // call below returns.
                                dialog.DialogResult = answer;
                            }
                        };
                        timer.Start();
                        Call(window, "dgvTargetList_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["colmnSaveSetting"].Index, 1));
                    }
                    bool ok = (answer == DialogResult.OK);
                    // OK pass: one column before, three after ticking, and the Power tab shows
                    // "Power(1)". Cancel pass: it starts at three, unticking shows one and
                    // "Power(0)", but the target keeps three columns.
                    Assert.Equal(new[] { ok ? "1" : "3", ok ? "3" : "1", ok ? "Power(1)" : "Power(0)" }, seen);
                    Assert.Equal("Urms_CH1,Urms_CH2,P_Σ", target.GetMeasDataLabelCsvString(false));
                }
                // Checked after Cancel, so the row shows the count left by the OK choice.
                Assert.Equal("6", grid.Rows[1].Cells["colmnItemNum"].Value);
            });
        }

        [Fact]
        public void OneShotAppendsOneLineAndNoHeaderLeavesTheHeaderOut()
        {
            WithTwo((window, both, folder, messages) =>
            {
                string file = Path.Combine(folder, "v.csv");
                Button once = Find<Button>(window, "btnExecOneShotSave");
                CheckBox no_header = Find<CheckBox>(window, "chkbxNoHeader");
                once.PerformClick();
                WaitForSaveEnd(window);
                no_header.Checked = true;
                once.PerformClick();
                WaitForSaveEnd(window);
                no_header.Checked = false;

                string[] lines = Lines(file);
                // The first save writes three header lines and one data line. The second save,
                // with no header, adds only its data line, for five lines in total.
                Assert.Equal(5, lines.Length);
                // The file begins with a byte order mark, U+FEFF, before the serial line.
                Assert.StartsWith("\uFEFFSERIAL,,,,PW3335 ", lines[0]);
                Assert.EndsWith(",START", lines[1]);
                Assert.Equal("Date,Time,Laptime,Laptime(ms),Urms,Urms_CH1", lines[2]);
                // Each data line has the four time columns plus one value per slot, six fields
                // like the header.
                Assert.All(lines.Skip(3), l => Assert.Equal(6, l.Split(',').Length));
                // Field 4 is slot A's value on the second data line, parsed with the invariant
                // culture so "." is the decimal point.
                Assert.InRange(double.Parse(lines[4].Split(',')[4], System.Globalization.CultureInfo.InvariantCulture), 90.0, 110.0);
                Assert.Empty(messages);
            });
        }

        [Fact]
        public void IntervalSaveWritesAHeaderAndALinePerIntervalWithIntegrationUntilAbort()
        {
            WithTwo((window, both, folder, messages) =>
            {
                foreach (SimulatedInstrument instrument in both)
                {
                    // Adds item (4, 2) to both instruments; it appears as a "Time" column after
                    // each slot's value.
                    instrument.Target.GetMeasItem(4, 2).SetSaveSetting(CheckState.Checked, 0, 0);
                    instrument.Target.SetItemListForDataUpdate();
                }
                // With the link on, starting the save starts integration on every instrument and
                // aborting it stops integration.
                Find<CheckBox>(window, "chkbxIntegLinkage").Checked = true;
                string file = Path.Combine(folder, "v.csv");
                PressStart(window);
                // Eight lines are the three header lines plus five data lines.
                WaitFor(() => Lines(file).Length >= 8);
                Assert.All(both, i => Assert.Equal("START", i.Simulator.IntegState));
                Assert.Equal("Abort", Find<Button>(window, "btnExecIntervalSave").Text);
                PressStart(window);
                WaitForSaveEnd(window);

                string[] lines = Lines(file);
                Assert.Equal("Date,Time,Laptime,Laptime(ms),Urms,Time,Urms_CH1,Time", lines[2]);
                // Field 5 is slot A's Time column. Its rise from first to last line shows
                // integration ran during the save.
                double[] time = lines.Skip(3).Select(l => double.Parse(l.Split(',')[5], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                Assert.True(time.Last() > time.First());
                // The first data line is skipped before averaging the Laptime(ms) field.
                Assert.InRange(lines.Skip(4).Average(l => int.Parse(l.Split(',')[3])), 150, 300);
                // Integration can stop after the save thread ends, so this is polled rather than
                // asserted at once.
                WaitFor(() => both.All(i => i.Simulator.IntegState == "STOP"));
                Assert.Empty(messages);
            });
        }

        [Fact]
        public void CountdownEndsTheSaveAndTheLineCountStartsNewFilesWithTheirOwnHeader()
        {
            WithTwo((window, both, folder, messages) =>
            {
                // A click sets CheckState, which enables the boxes (Mono's Checked raises no CheckStateChanged).
                Find<CheckBox>(window, "chkbxCountDownTimer").CheckState = CheckState.Checked;
                // Day, hour and minute are zero, so the countdown is only the typed seconds.
                foreach (string spinner in new[] { "numudDay", "numudHour", "numudMinute" })
                {
                    Find<NumericUpDown>(window, spinner).Value = 0;
                }
                // The seconds are typed as a user does, 5 and then 3 over it, each time leaving the box.
                NumericUpDown sec = Find<NumericUpDown>(window, "numudSec");
                // The editable box inside the NumericUpDown, which the typed digits go to.
                TextBox typed = sec.Controls.OfType<TextBox>().Single();
                foreach (char digit in "53")
                {
                    typed.Focus();
                    typed.SelectAll();
                    // 0x0102 is WM_CHAR, delivering the digit as a typed character over the
                    // selected text.
                    Send(typed, 0x0102, digit, 0);
                    // Moving focus away commits the typed text to Value.
                    Find<Button>(window, "btnExecIntervalSave").Focus();
                    // Char arithmetic gives the digit's value, e.g. '5' - '0' = 5.
                    Assert.Equal(digit - '0', sec.Value);
                }
                PressStart(window);
                // The smallest line count the box offers is 1,000: a checker of 4 lines stands in.
                FieldInfo checker = typeof(MainWindow).GetField("m_FileChangeTimingChecker", Any);
                // The checker is replaced after the save starts, with a new instance of the
                // field's own type built with 4.
                checker.SetValue(window, Activator.CreateInstance(checker.FieldType, 4));
                WaitForSaveEnd(window);

                string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
                // A three-second countdown split every four lines leaves room for three to five
                // files.
                Assert.InRange(files.Length, 3, 5);
                // The base name is the first file, and the next one gets the _001 suffix.
                Assert.Equal("v.csv", files[0]);
                Assert.Equal("v_001.csv", files[1]);
                foreach (string name in files)
                {
                    string[] lines = Lines(Path.Combine(folder, name));
                    Assert.StartsWith("Date,", lines[2]);
                    // Each file repeats the three header lines, with one to four data lines after
                    // them.
                    Assert.InRange(lines.Length - 3, 1, 4);
                }
                // The first file has been filled to the full four lines before the split.
                Assert.Equal(4, Lines(Path.Combine(folder, files[0])).Length - 3);
                Assert.Equal("Start", Find<Button>(window, "btnExecIntervalSave").Text);
                // After the countdown ends, the button reads Start again and the seconds box still
                // shows the typed 3.
                Assert.Equal(3, Find<NumericUpDown>(window, "numudSec").Value);
            });
        }

        [Fact]
        public void ASaveWithoutInstrumentPathOrWithARelativePathShowsItsMessage()
        {
            WithTwo((window, both, folder, messages) =>
            {
                TextBox path = Find<TextBox>(window, "txtbxSaveTo");
                bool[] on = Field<bool[]>(window, "m_SaveOnOffs");
                // With saving off in both slots, the save has no target.
                on[0] = on[1] = false;
                Call(window, "btnExecOneShotSave_Click", null, EventArgs.Empty);
                WaitForSaveEnd(window);
                on[0] = on[1] = true;
                // Saving is back on, but the path is empty.
                path.Text = string.Empty;
                Call(window, "btnExecOneShotSave_Click", null, EventArgs.Empty);
                WaitForSaveEnd(window);
                // A relative path is refused because the window requires an absolute one.
                path.Text = "data/v.csv";
                Call(window, "btnExecOneShotSave_Click", null, EventArgs.Empty);
                WaitForSaveEnd(window);
                // Messages arrive through the timer, so the count is polled.
                WaitFor(() => messages.Count == 3);
                // Texts are compared in attempt order: no target, no path, then a refused path.
                Assert.Equal(new[] { "IDS_SAVE_TARGET_NONE", "IDS_SAVE_TO_NONE", "IDS_ELLEGAL_SAVE_PATH" }.Select(ResourceText), messages);
                // All three saves were refused before anything was written, so the folder was
                // never created.
                Assert.False(Directory.Exists(folder));
            });
        }

        [Fact]
        public void SavedColumnsMatchTheirLabelsAndTheChoiceSurvivesARestart()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                CCommTarget target = instrument.Target;
                target.GetMeasItem(0, 2).SetSaveSetting(CheckState.Checked, 1, 1);
                target.GetMeasItem(2, 0).SetSaveSetting(CheckState.Checked, 3, 0);
                target.GetMeasItem(4, 2).SetSaveSetting(CheckState.Checked, 0, 0);
                // Not on the item's channels (the peak has only the inputs): no column.
                target.GetMeasItem(0, 2).SetSaveSetting(CheckState.Checked, 3, 0);
                target.SetItemListForDataUpdate();
                // Fills the values that the CSV string below reads.
                target.UpdateMeasValue(1);

                // The two entries outside the item's channels add no column, leaving three labels.
                // Passing true adds each label's unit.
                Assert.Equal("Upk_CH2_-pk,P_Σ,Time", target.GetMeasDataLabelCsvString(false));
                Assert.Equal("Upk_CH2_-pk(V),P_Σ(W),Time(s)", target.GetMeasDataLabelCsvString(true));
                Assert.Equal(3, target.GetMeasDataCsvItemNum());
                // The overload taking 2 counts one column here.
                Assert.Equal(1, target.GetMeasDataCsvItemNum(2));
                string[] values = target.GetMeasDataCsvString().Split(',');
                Assert.Equal(3, values.Length);
                // The first column is the -pk peak, which comes out negative from the simulator.
                Assert.True(double.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture) < 0);

                // A BinaryFormatter round trip stands for storing a target and loading it again.
                // CreateCommTargetLookModel then rebuilds the model class from the stored base
                // object.
                BinaryFormatter formatter = new BinaryFormatter();
                using (MemoryStream stream = new MemoryStream())
                {
                    formatter.Serialize(stream, target);
                    stream.Position = 0;
                    CCommTarget stored = (CCommTarget)formatter.Deserialize(stream);
                    CCommTarget restarted = MainWindow.CreateCommTargetLookModel(stored);
                    Assert.Equal("Upk_CH2_-pk,P_Σ,Time", restarted.GetMeasDataLabelCsvString(false));
                }
            }
        }

        [Fact]
        public void FreshFileNamesCountOnFromTheLastNumberAndAnAppendKeepsTheFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "names_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // FileNameMaker is not public, so it is fetched by name from the window's
                // assembly.
                Type maker_type = typeof(MainWindow).Assembly.GetType("PW_Communicator.FileNameMaker");
                string path = Path.Combine(folder, "log.csv");
                object maker = Activator.CreateInstance(maker_type, path, FileMode.OpenOrCreate);
                // No file exists yet, so the requested path itself is usable.
                Assert.Equal(path, Call(maker, "GetUsableFileName"));
                File.WriteAllText(path, "x");
                string first = (string)Call(maker, "GetUsableFileName");
                // With the base file present, the first free numbered name is _001.
                Assert.Equal(Path.Combine(folder, "log_001.csv"), first);
                File.WriteAllText(first, "x");
                File.Delete(path);
                // Once the base file is deleted, it is usable again even though _001 exists.
                Assert.Equal(path, Call(maker, "GetUsableFileName"));
                File.WriteAllText(path, "x");
                // Both the base file and _001 now exist, so numbering counts on from the last
                // number to _002.
                Assert.Equal(Path.Combine(folder, "log_002.csv"), Call(maker, "GetUsableFileName"));
                object appender = Activator.CreateInstance(maker_type, path, FileMode.Append);
                // In Append mode an existing file is kept: the same path comes back even though it
                // exists.
                Assert.Equal(path, Call(appender, "GetUsableFileName"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
