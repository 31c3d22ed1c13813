/*
 * These tests check the waveform features against a simulated instrument. WithWavePane puts the
 * instrument in slot A of a main window, opens its values window through the menu handler,
 * switches the wave pane on and waits for a first complete draw. The chart contents are read by
 * reflection: Prop, SeriesOf and Points turn each data point into its X value followed by its Y
 * values. The later tests call the target's waveform read directly, as ReadWave does, to check
 * peak storage, the max/min reduction to fewer display points, and request and cancel handling.
 * Each test makes and disposes its own simulator.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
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
    /// The waveform jobs: the wave pane of the values window fed by the main window's
    /// communication thread, its channel controls, the waveform CSV and image files, and the
    /// instrument's USB save; then the data rules they rest on.
    /// </summary>
    public class WaveTests
    {
        /// <summary>
        /// Each call makes a new folder with a unique name under the system temp path, so tests
        /// never share files. Nothing here deletes these folders.
        /// </summary>
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wavetests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs a test on a main window whose slot A holds the instrument, with its values window
        /// open and the wave pane switched on and drawn once.
        /// </summary>
        private static void WithWavePane(SimulatedInstrument instrument, Action<MainWindow, CDispInstForm> test)
        {
            // PrepareAsRegistered gives the target its display settings and polled item list
            // before it goes into slot A, so the values window opens as it would for a registered
            // instrument.
            WithWindow(new[] { instrument }, PrepareAsRegistered, window =>
            {
                SelectTarget(window, 0);
                // The handler acts on the selected slot, which is 0 here. The test then takes the
                // form from entry 0 of MainWindow's static m_DispInstDlg array.
                Call(window, "measValueToolStripMenuItem_Click", null, EventArgs.Empty);
                CDispInstForm form = ((CDispInstForm[])typeof(MainWindow).GetField("m_DispInstDlg", Any).GetValue(null))[0];
                Field<CheckBox>(form, "chkbxDispWave").Checked = true;
                // The first pass may come before the thread runs; then the user presses Update.
                DateTime next = DateTime.Now.AddSeconds(3);
                // A draw counts as done only when U1 has points and no fetch is running. If that
                // has not happened after 3 s and no fetch is busy, Update is pressed and the
                // deadline moves 3 s on. For example, with no points at t = 3 s the button is
                // pressed, and the next press can come at t = 6 s at the earliest.
                WaitFor(() =>
                {
                    bool drawn = Points(form, "chartU", "U1").Length > 0 && !Field<bool>(form, "m_GettingWaveDispChart");
                    if (!drawn && DateTime.Now > next && !Field<bool>(form, "m_GettingWaveDispChart"))
                    {
                        Call(form, "btnUpdate_Click", null, EventArgs.Empty);
                        next = DateTime.Now.AddSeconds(3);
                    }
                    return drawn;
                });
                // The test body starts only after one full draw, so every chart it reads already
                // holds data.
                test(window, form);
                // A fetch still running when the thread stops would keep the form's chart
                // lock (shared by all forms) for good.
                Field<CheckBox>(form, "chkbxAutoUpdate").Checked = false;
                // With auto update off, no new fetch starts, so waiting for the busy flag to drop
                // leaves no fetch running when the form closes.
                WaitFor(() => !Field<bool>(form, "m_GettingWaveDispChart"));
                form.Close();
            });
        }

        // The chart types are reached by reflection, so the tests compile whichever assembly
        // gives the chart control.
        private static object Prop(object obj, string name)
        {
            // GetProperty without binding flags finds only public properties, which is all the
            // chart types need.
            return obj.GetType().GetProperty(name).GetValue(obj, null);
        }

        private static object SeriesOf(CDispInstForm form, string chart, string series)
        {
            object all = Prop(Field<Control>(form, chart), "Series");
            // Item is the name of the indexer, so this looks up a series by its name, for example
            // "U1" in chartU.
            return all.GetType().GetProperty("Item", new[] { typeof(string) }).GetValue(all, new object[] { series });
        }

        /// <summary>The points of a series, each its X value followed by its Y values.</summary>
        private static double[][] Points(object series)
        {
            // A point at X 0.00002 with one Y value of 141.2 becomes {0.00002, 141.2}.
            return ((IEnumerable)Prop(series, "Points")).Cast<object>()
                .Select(p => new[] { (double)Prop(p, "XValue") }.Concat((double[])Prop(p, "YValues")).ToArray()).ToArray();
        }

        private static double[][] Points(CDispInstForm form, string chart, string series)
        {
            return Points(SeriesOf(form, chart, series));
        }

        private static double Max(double[][] points)
        {
            // Skip(1) drops the X value, and Take(2) keeps up to two Y values per point, so both
            // ends of a two-value point count toward the maximum.
            return points.SelectMany(p => p.Skip(1).Take(2)).Max();
        }

        /// <summary>Reads one waveform as the communication thread does when a window asks.</summary>
        private static InstWave ReadWave(CCommTarget target)
        {
            // The communication thread's timeout (MainWindow sets 3 s when it starts).
            target.m_timeout = 3;
            // The wave data is reset before the request is raised, so the result holds only this
            // read.
            target.InisializeInstWaveData();
            target.m_InstWave.m_UpdateRequest = true;
            Assert.True(target.UpdateWaveformData());
            // After a successful read the request flag is clear, so the communication thread would
            // not read the waveform again until it is asked.
            Assert.False(target.m_InstWave.m_UpdateRequest);
            return target.m_InstWave;
        }

        [Fact]
        public void WavePaneDrawsTheVoltageCurrentAndMotorWaveformsOfTheInstrument()
        {
            // With this option string the pane is expected to show the motor chart, and the box
            // reads "Waveform + Motor".
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001", "OPT243"))
            {
                WithWavePane(instrument, (window, form) =>
                {
                    // 100 V and 5 A on CH1: peaks of about 141 V and 7 A.
                    Assert.InRange(Max(Points(form, "chartU", "U1")), 135, 155);
                    Assert.InRange(Max(Points(form, "chartI", "I1")), 6, 9);
                    Assert.InRange(Max(Points(form, "chartMotor", "CH A")), 2.5, 2.8);
                    // CH C is drawn against the secondary Y axis of the motor chart, not the
                    // primary one.
                    Assert.Equal("Secondary", Prop(SeriesOf(form, "chartMotor", "CH C"), "YAxisType").ToString());
                    Assert.Equal("Waveform + Motor", Field<CheckBox>(form, "chkbxDispWave").Text);

                    // The traces follow the signals: a doubled voltage is drawn doubled.
                    lock (instrument.Simulator.StateLock)
                    {
                        // The signal is changed under the simulator's StateLock while the
                        // simulator keeps answering. At 200 V rms the peak is about 283 V.
                        instrument.Simulator.Signals[0].VoltageRms = 200;
                    }
                    // With auto update on, the pane keeps redrawing. A threshold of 270 V cannot
                    // be met by the old 100 V trace, which peaks at about 141 V.
                    Field<CheckBox>(form, "chkbxAutoUpdate").Checked = true;
                    WaitFor(() => Max(Points(form, "chartU", "U1")) > 270);
                });
            }
        }

        [Fact]
        public void OperationLockBetweenAutoUpdatesEndsWithoutAFetchRunning()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                WithWavePane(instrument, (window, form) =>
                {
                    Field<CheckBox>(form, "chkbxAutoUpdate").Checked = true;
                    // This waits for a gap between two auto updates, when neither a fetch nor a
                    // display update is under way.
                    WaitFor(() => !Field<bool>(form, "m_GettingWaveDispChart") && !Field<bool>(form, "m_UpdateDispNow"));
                    // A wait that outlasts 5 s is ended from outside and fails the test.
                    bool hung = false;
                    // A Windows Forms timer ticks on the UI thread. It can only fire if
                    // OperatonLock's wait keeps handling messages, and clearing m_AbortWaveUpdate
                    // is what this test uses to end that wait.
                    System.Windows.Forms.Timer release = new System.Windows.Forms.Timer();
                    release.Interval = 5000;
                    release.Tick += (s, e) =>
                    {
                        release.Stop();
                        hung = true;
                        typeof(CDispInstForm).GetField("m_AbortWaveUpdate", Any).SetValue(form, false);
                    };
                    release.Start();
                    // OperatonLock(true) should come back at once here, since no fetch is running.
                    // The lock is then released so WithWavePane's clean-up can still switch auto
                    // update off.
                    form.OperatonLock(true);
                    release.Stop();
                    form.OperatonLock(false);
                    Assert.False(hung);
                });
            }
        }

        [Fact]
        public void ChannelsCanBeHiddenRecolouredAndDrawnWithOtherPointCounts()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001"))
            {
                WithWavePane(instrument, (window, form) =>
                {
                    // The boxes are indexed by chart and then by channel. The second test shows
                    // that row 1 is the current chart, and row 0 here is the voltage chart with
                    // the PW6001's six channels.
                    CheckBox[][] shown = Field<CheckBox[][]>(form, "m_chkbxChartChOnOff");
                    Button[][] colours = Field<Button[][]>(form, "m_btnChartChColor");
                    Assert.Equal(6, shown[0].Length);
                    // The pane draws 1000 points per series by default.
                    Assert.Equal(1000, Points(form, "chartU", "U1").Length);

                    shown[0][1].Checked = false;
                    // A hidden channel keeps its series but loses its chart area, so the check is
                    // for an empty ChartArea while U1 stays in ChartArea1.
                    WaitFor(() => (string)Prop(SeriesOf(form, "chartU", "U2"), "ChartArea") == string.Empty);
                    Assert.Equal("ChartArea1", Prop(SeriesOf(form, "chartU", "U1"), "ChartArea"));

                    // What the colour button's dialog leads to, with black chosen.
                    colours[0][0].BackColor = Color.Black;
                    Type options = typeof(CDispInstForm).GetNestedType("UPDATE_CHART_ITEM", Any);
                    // Enum.Parse combines the comma-separated names, so CHART_ALL and APPEARANCE
                    // are passed as one value.
                    Call(form, "UpdateChart", Enum.Parse(options, "CHART_ALL, APPEARANCE"));
                    WaitFor(() => ((Color)Prop(SeriesOf(form, "chartU", "U1"), "Color")).ToArgb() == Color.Black.ToArgb());
                    WaitFor(() => !Field<bool>(form, "m_GettingWaveDispChart"));

                    // The PW6001 makes its series anew for other point counts; they keep both settings.
                    Field<ComboBox>(form, "cmbbxPointNum").SelectedValue = 2000;
                    WaitFor(() => Points(form, "chartU", "U1").Length == 2000 && !Field<bool>(form, "m_GettingWaveDispChart"));
                    Assert.Equal(string.Empty, Prop(SeriesOf(form, "chartU", "U2"), "ChartArea"));
                    Assert.Equal(Color.Black.ToArgb(), ((Color)Prop(SeriesOf(form, "chartU", "U1"), "Color")).ToArgb());
                });
            }
        }

        [Fact]
        public void WaveformCsvHasTheTimeColumnAndOneColumnPerShownChannel()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                WithWavePane(instrument, (window, form) =>
                {
                    // The box's handler only queues the redraw that copies the boxes into the
                    // channels (and raises the busy flag when it starts): the user saves once
                    // the trace is gone.
                    Field<CheckBox[][]>(form, "m_chkbxChartChOnOff")[1][1].Checked = false;
                    // Once the I2 trace has left its chart area and no fetch is running, the
                    // channel settings have been copied, so the file reflects the unchecked box.
                    WaitFor(() => (string)Prop(SeriesOf(form, "chartI", "I2"), "ChartArea") == string.Empty && !Field<bool>(form, "m_GettingWaveDispChart"));
                    string file = Path.Combine(TempFolder(), "wave.csv");
                    Call(form, "CsvOutput", file, false);

                    string[] lines = File.ReadAllLines(file);
                    // TrimStart drops a byte order mark if the writer put one first. I2 is missing
                    // because its box was unchecked, which leaves eight columns: time, four
                    // voltages and three currents.
                    Assert.Equal("(Time),U1(V),U2(V),U3(V),U4(V),I1(A),I3(A),I4(A)", lines[0].TrimStart('\uFEFF'));
                    // Not counting the header, there is one non-empty line per sample, 5000 for
                    // the PW3390.
                    Assert.Equal(5000, lines.Count(l => l.Length > 0) - 1);
                    Assert.StartsWith("2.000000E-05,", lines[2]);
                    Assert.Equal(8, lines[2].Split(',').Length);
                });
            }
        }

        [Fact]
        public void ChartImageIsWrittenToTheChosenFile()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                WithWavePane(instrument, (window, form) =>
                {
                    string folder = TempFolder();
                    SaveFileDialog dialog = Field<SaveFileDialog>(form, "saveFileDialog1");
                    dialog.InitialDirectory = folder;
                    // The user takes the offered name and type (JPEG) in the save dialog.
                    System.Windows.Forms.Timer accept = new System.Windows.Forms.Timer();
                    accept.Interval = 500;
                    accept.Tick += (s, e) =>
                    {
                        // The save dialog is looked for among the open forms as the one with an
                        // AcceptButton that is neither the values window nor the main window.
                        // Clicking that button takes the offered name and type.
                        Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null && !(f is CDispInstForm) && !(f is MainWindow));
                        if (open != null)
                        {
                            accept.Stop();
                            open.AcceptButton.PerformClick();
                        }
                    };
                    accept.Start();
                    // This call blocks while the dialog is open, and the timer ticks during that
                    // time to accept it.
                    Call(form, "saveChartImageUToolStripMenuItem_Click", null, EventArgs.Empty);
                    accept.Stop();

                    // The offered name is the model followed by WaveformImage.jpg, placed in the
                    // InitialDirectory set above.
                    string image = Path.Combine(folder, "PW3390WaveformImage.jpg");
                    Assert.True(File.Exists(image));
                    using (Image read = Image.FromFile(image))
                    {
                        // The saved image is as wide as the voltage chart.
                        Assert.Equal(Field<Control>(form, "chartU").Width, read.Width);
                    }
                });
            }
        }

        [Fact]
        public void UsbSaveLeavesAWaveformFileOnTheInstrumentsMedia()
        {
            string media = TempFolder();
            // The USB subfolder of the media folder is where the test later looks for the saved
            // file.
            Directory.CreateDirectory(Path.Combine(media, "USB"));
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001", null, media))
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                CCommTargets targets = Targets(window);
                targets.SetTarget(0, instrument.Target);
                SelectTarget(window, 0);
                string shown = null;
                // Every 100 ms the timer looks for the USB save dialog. Once the dialog has
                // stopped saving, the timer records its state text and closes it, which ends the
                // modal call below.
                System.Windows.Forms.Timer close = new System.Windows.Forms.Timer();
                close.Interval = 100;
                close.Tick += (s, e) =>
                {
                    USBWaveSave dialog = Application.OpenForms.OfType<USBWaveSave>().FirstOrDefault();
                    if (dialog != null && !dialog.IsSaving)
                    {
                        close.Stop();
                        shown = dialog.StateText;
                        dialog.Close();
                    }
                };
                close.Start();
                try
                {
                    Call(window, "USBSaveToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                finally
                {
                    close.Stop();
                    // The slot is emptied before the window closes, as WithWindow does, so the
                    // window does not store this target.
                    targets.SetTarget(0, new CCommTarget());
                    window.Close();
                }

                // On empty media the first saved file is WAVE0001.CSV.
                Assert.Equal("USB: WAVE0001.CSV", shown);
                string[] lines = File.ReadAllLines(Path.Combine(media, "USB", "WAVE0001.CSV"));
                Assert.StartsWith("Time(s),U1(V),U2(V)", lines[0]);
                // The file has one header line and 10000 data rows.
                Assert.Equal(10001, lines.Length);
            }
        }

        [Fact]
        public void PeakStorageGivesAMaximumAndAMinimumPerPoint()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                instrument.Simulator.Execute(":WAVEform:STORage PEAK");
                InstWave wave = ReadWave(instrument.Target);
                ChartElement u1 = wave.m_ChartElements[(int)InstWave.WAVE_INDEX.U][0];
                double[] max = u1.GetData(ChartElement.DATA_INDEX.ELECTNRIC_V);
                // In peak mode, the voltage data slot holds the maxima and the CURRENT_A slot
                // holds the minima, which GetDataMAXMIN also returns.
                double[] min = u1.GetDataMAXMIN();

                Assert.Equal(0, wave.WaveStrageMode);
                Assert.Equal(5000, u1.DataNum);
                Assert.Equal(min, u1.GetData(ChartElement.DATA_INDEX.CURRENT_A));
                Assert.True(Enumerable.Range(0, 5000).All(i => max[i] >= min[i]));
                // Since more than 4000 of the 5000 pairs differ, the minima are not a copy of the
                // maxima.
                Assert.True(Enumerable.Range(0, 5000).Count(i => max[i] > min[i]) > 4000);
                Assert.Equal(200, u1.m_Upper);
            }
        }

        [Fact]
        public void FewerDisplayPointsKeepTheExtremesOfEachBlock()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390"))
            {
                InstWave wave = ReadWave(instrument.Target);
                ChartElement i4 = wave.m_ChartElements[(int)InstWave.WAVE_INDEX.I][3];
                double[] samples = i4.GetDataMAXMIN();
                // 5000 samples for 3000 display points gives blocks of 2, because 3000 cannot hold
                // one point per sample.
                wave.WavePointNumForDisp = 3000;
                MethodInfo regist = typeof(ChartElement).GetMethod("Regist2Series");
                // The series object is built from the parameter type of Regist2Series, so the
                // chart assembly is never named here.
                object series = Activator.CreateInstance(regist.GetParameters()[0].ParameterType);
                regist.Invoke(i4, new object[] { series, wave.WavePointNum });
                double[][] points = Points(series);

                // 5000 samples in blocks of 2: 2500 steps of a maximum and a minimum.
                Assert.Equal(5000, points.Length);
                // Each block gives its maximum first, then its minimum.
                Assert.Equal(Math.Max(samples[0], samples[1]), points[0][1]);
                Assert.Equal(Math.Min(samples[0], samples[1]), points[1][1]);
                // The third point starts the second block, at sample 2, so its X value is 2 ×
                // SampligRate.
                Assert.Equal(2 * wave.SampligRate, points[2][0], 9);
                // Reducing the points keeps the overall highest and lowest samples.
                Assert.Equal(samples.Max(), points.Max(p => p[1]));
                Assert.Equal(samples.Min(), points.Min(p => p[1]));
            }
        }

        [Fact]
        public void DisplayPointsThatTheBlocksDoNotFillAreLeftEmpty()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001"))
            using (CDispInstForm form = new CDispInstForm())
            {
                InstWave wave = ReadWave(instrument.Target);
                ChartElement u1 = wave.m_ChartElements[(int)InstWave.WAVE_INDEX.U][0];
                double[] samples = u1.GetDataMAXMIN();
                // The arrays are sized to the display point count, and MakeChartPointSkip writes
                // one maximum and one minimum per block.
                double[] max = new double[4000];
                double[] min = new double[4000];
                wave.WavePointNumForDisp = 4000;
                Call(form, "MakeChartPointSkip", u1, wave, max, min);

                // 10000 samples in blocks of 3: 3334 pairs, the last of one sample.
                Assert.Equal(samples[9999], min[3333]);
                // The entries from 3334 to 3999 get no block, so they stay NaN and are not drawn
                // as zero.
                Assert.True(double.IsNaN(max[3334]) && double.IsNaN(min[3999]));
            }
        }

        [Fact]
        public void AWaveformIsReadOnlyOnRequestAndACancelEndsTheWait()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001"))
            {
                CCommTarget target = instrument.Target;
                target.InisializeInstWaveData();
                // The simulator is stopped before the call, so nothing could be read anyway. With
                // no request raised, UpdateWaveformData returns false.
                instrument.Simulator.Stop();
                Assert.False(target.UpdateWaveformData());

                target.m_InstWave.m_UpdateRequest = true;
                target.m_InstWave.m_CancelFlag = true;
                // A raised request with the cancel flag set also returns false. It clears the
                // request and leaves U1 with no data, so a waiting window is not left waiting.
                Assert.False(target.UpdateWaveformData());
                Assert.False(target.m_InstWave.m_UpdateRequest);
                Assert.Equal(0, target.GetInstWave((int)InstWave.WAVE_INDEX.U)[0].DataNum);
            }
        }
    }
}
