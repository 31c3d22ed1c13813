using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Waveforms: the data of the waveform display, read from the instrument when a window asks
    /// for them, the copy for CSV output, and the chart settings.
    /// </summary>
    /// <remarks>
    /// Instrument commands (see the simulator's command list):
    /// ":WAVEform:CAPTure" freezes a waveform; ":WAVEform:POINts?", ":WAVEform:SAMPling?" (points
    /// per second) and ":WAVEform:STORage?" ("SAMPLE" or "PEAK") describe it;
    /// ":WAVEform:RANGe? name" and ":WAVEform:DATA? name" give a channel's range and its counts
    /// (names U1.., I1.., CHA..CHD).
    /// </remarks>
    public partial class CCommTarget
    {
        #region Waveforms

        /// <summary>
        /// Colours of the channels' traces, by channel.
        /// </summary>
        private static readonly Color[] s_WaveColors =
        {
            Color.Red, Color.Blue, Color.Green, Color.DarkOrange, Color.Magenta, Color.Brown,
        };

        /// <summary>
        /// Names of the motor channels as the instrument knows them.
        /// </summary>
        private static readonly string[] s_MotorChannelNames = { "CHA", "CHB", "CHC", "CHD" };

        /// <summary>
        /// Waveform data of the display; null when the instrument has none.
        /// </summary>
        [NonSerialized]
        public InstWave m_InstWave;

        /// <summary>
        /// Copy of the waveform data for CSV output.
        /// </summary>
        [NonSerialized]
        public InstWave m_InstWaveforCSVOut;

        /// <summary>
        /// False skips drawing the voltage and current waveforms for one update.
        /// </summary>
        public bool bWaveDispUpdate = true;

        /// <summary>
        /// False skips reading the voltage and current waveforms for one update (the motor
        /// waveforms are read all the same).
        /// </summary>
        public bool bUnitWaveDataUpdate = true;

        [NonSerialized]
        private InstWaveChartSetting m_InstWaveChartSetting;

        /// <summary>
        /// True when the instrument's present settings allow a waveform display.
        /// </summary>
        public virtual bool WaveDataCondition
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Text added to the label of the waveform display check box: the motor waveforms when
        /// the motor analysis option is installed.
        /// </summary>
        public virtual string WaveDispLabelAddInfoString
        {
            get
            {
                return OptInfo.HasFlag(OPT_INFO.OPT243) ? " + Motor" : string.Empty;
            }
        }

        /// <summary>
        /// Creates m_InstWave for the instrument. The base target has no waveforms and leaves
        /// it null.
        /// </summary>
        public virtual void InisializeInstWaveData()
        {
        }

        /// <summary>
        /// Chart elements of a waveform kind, the same objects as m_InstWave.m_ChartElements;
        /// null without waveform data.
        /// </summary>
        /// <param name="wave_index">An InstWave.WAVE_INDEX value.</param>
        public ChartElement[] GetInstWave(int wave_index)
        {
            return (m_InstWave != null) ? m_InstWave.m_ChartElements[wave_index] : null;
        }

        /// <summary>
        /// Display setting of the chart an axis belongs to. The three charts of a target share
        /// one setting; the X axis scrolls by one sample at least.
        /// </summary>
        /// <param name="axis">X axis of the chart.</param>
        public virtual InstWaveChartSetting GetInstWaveChartSetting(Axis axis)
        {
            if (m_InstWaveChartSetting == null)
            {
                m_InstWaveChartSetting = new InstWaveChartSetting();
            }
            if (m_InstWave != null && m_InstWave.SampligRate > 0)
            {
                m_InstWaveChartSetting.SmallScrollMinSize = m_InstWave.SampligRate;
            }
            return m_InstWaveChartSetting;
        }

        /// <summary>
        /// Releases waveform buffers.
        /// </summary>
        /// <param name="disp_data">True to release the display's arrays of values (they are
        /// made again from the waveform's counts when read).</param>
        /// <param name="csv_data">True to release the copy for CSV output.</param>
        public virtual void DisposeWaveformData(bool disp_data, bool csv_data)
        {
            InstWave wave = m_InstWave;
            if (disp_data && wave != null)
            {
                foreach (ChartElement[] elements in wave.m_ChartElements)
                {
                    if (elements == null)
                    {
                        continue;
                    }
                    foreach (ChartElement element in elements)
                    {
                        element.ReleaseValues();
                    }
                }
            }
            if (csv_data)
            {
                m_InstWaveforCSVOut = null;
            }
        }

        /// <summary>
        /// Creates m_InstWaveforCSVOut.
        /// </summary>
        public virtual void InitializeInstWaveformDataforCSVOut()
        {
            m_InstWaveforCSVOut = new InstWave();
        }

        /// <summary>
        /// Copies the waveform data into m_InstWaveforCSVOut: the channels with their settings
        /// and data, the point count, the sampling rate and the storage mode.
        /// </summary>
        public virtual void MakeWaveformDataforCSVOut()
        {
            InstWave wave = m_InstWave;
            if (wave == null)
            {
                return;
            }
            InstWave copy = m_InstWaveforCSVOut ?? new InstWave();
            lock (GetMeasDataSyncObject())
            {
                for (int kind = 0; kind < wave.m_ChartElements.Length; kind++)
                {
                    ChartElement[] elements = wave.m_ChartElements[kind];
                    if (elements == null)
                    {
                        copy.m_ChartElements[kind] = null;
                        continue;
                    }
                    copy.m_ChartElements[kind] = new ChartElement[elements.Length];
                    for (int ch = 0; ch < elements.Length; ch++)
                    {
                        copy.m_ChartElements[kind][ch] = elements[ch].Copy(copy);
                    }
                }
                copy.WavePointNum = wave.WavePointNum;
                copy.WavePointNumForDisp = wave.WavePointNumForDisp;
                copy.SampligRate = wave.SampligRate;
                copy.WaveStrageMode = wave.WaveStrageMode;
                copy.m_LabelFormatX = wave.m_LabelFormatX;
            }
            m_InstWaveforCSVOut = copy;
        }

        /// <summary>
        /// Chart elements of a waveform kind of the copy for CSV output; null without a copy.
        /// </summary>
        /// <param name="wave_index">An InstWave.WAVE_INDEX value.</param>
        public ChartElement[] GetInstWaveforCSVOut(int wave_index)
        {
            return (m_InstWaveforCSVOut != null) ? m_InstWaveforCSVOut.m_ChartElements[wave_index] : null;
        }

        /// <summary>
        /// Drops the copy for CSV output.
        /// </summary>
        public void ClearWaveformDataforCSVOut()
        {
            m_InstWaveforCSVOut = null;
        }

        /// <summary>
        /// Encoding of the CSV files the program writes: UTF-8 with a byte order mark, by which
        /// spreadsheet programs recognise it, for measured values and waveforms alike.
        /// </summary>
        /// <param name="is_wave_data">True for waveform data files.</param>
        public static Encoding GetEncodeForFileOutput(bool is_wave_data = false)
        {
            return new UTF8Encoding(true);
        }

        /// <summary>
        /// Reads waveform data when a window asked for it (m_UpdateRequest), and clears the
        /// request once done, also when the transfer failed or was cancelled (m_CancelFlag), so
        /// the window does not wait for ever. The communication thread calls it every cycle; with
        /// no request it returns at once.
        /// </summary>
        /// <returns>True when waveform data was read.</returns>
        public virtual bool UpdateWaveformData()
        {
            InstWave wave = m_InstWave;
            if (wave == null || !wave.m_UpdateRequest)
            {
                return false;
            }
            bool read = false;
            try
            {
                if (!wave.m_CancelFlag)
                {
                    read = ReadWaveform(wave);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CCommTarget.UpdateWaveformData(): " + e.Message);
            }
            wave.WaveState = string.Empty;
            wave.m_UpdateRequest = false;
            return read;
        }

        /// <summary>
        /// State of saving a waveform to the instrument's USB memory.
        /// </summary>
        public enum WAVE_FILE_SAVE_STATE
        {
            /// <summary>The instrument is writing the file.</summary>
            BUSY,
            /// <summary>The file is saved.</summary>
            DONE,
            /// <summary>No USB memory is inserted.</summary>
            NO_MEDIA,
            /// <summary>The save failed, or the instrument did not answer.</summary>
            ERROR,
        }

        /// <summary>
        /// Has the instrument capture a waveform and save it to its USB memory
        /// (see GetWaveFileSaveState for the progress). Opens the connection when it is closed.
        /// </summary>
        /// <returns>True when the command was sent.</returns>
        public virtual bool StartWaveFileSave()
        {
            return Open() && SendCommand(":WAVEform:SAVE") > 0;
        }

        /// <summary>
        /// Progress of the save StartWaveFileSave began.
        /// </summary>
        /// <param name="percent">Part written in percent.</param>
        /// <param name="file_name">Name of the saved file once DONE.</param>
        public virtual WAVE_FILE_SAVE_STATE GetWaveFileSaveState(out int percent, out string file_name)
        {
            percent = 0;
            file_name = string.Empty;
            string[] reply = ExecQuery(":WAVEform:SAVE?").Trim().Split(',');
            switch (reply[0].ToUpperInvariant())
            {
                case "BUSY":
                    if (reply.Length > 1)
                    {
                        int.TryParse(reply[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out percent);
                    }
                    return WAVE_FILE_SAVE_STATE.BUSY;
                case "DONE":
                    percent = 100;
                    file_name = (reply.Length > 1) ? reply[1] : string.Empty;
                    return WAVE_FILE_SAVE_STATE.DONE;
                case "ERROR":
                    return (reply.Length > 1 && reply[1] == "NO MEDIA") ? WAVE_FILE_SAVE_STATE.NO_MEDIA : WAVE_FILE_SAVE_STATE.ERROR;
                default:
                    return WAVE_FILE_SAVE_STATE.ERROR;
            }
        }

        /// <summary>
        /// Makes m_InstWave with the channels of the voltage and current charts, the motor chart
        /// when the motor analysis option is installed, and the display point counts.
        /// </summary>
        /// <param name="ch_num">Number of voltage (and of current) channels.</param>
        /// <param name="point_nums">Display point counts offered.</param>
        /// <param name="disp_point_num">Display point count at first.</param>
        protected void CreateInstWave(int ch_num, int[] point_nums, int disp_point_num)
        {
            InstWave wave = new InstWave();
            foreach (int point_num in point_nums)
            {
                wave.m_PointNumList.Add(new InstWave.PointNumListItem(point_num.ToString(CultureInfo.InvariantCulture), point_num));
            }
            wave.WavePointNumForDisp = disp_point_num;
            wave.m_LabelFormatX = "{F1}";
            wave.m_ChartElements[(int)InstWave.WAVE_INDEX.U] = CreateChannels(wave, InstWave.WAVE_INDEX.U, ch_num);
            wave.m_ChartElements[(int)InstWave.WAVE_INDEX.I] = CreateChannels(wave, InstWave.WAVE_INDEX.I, ch_num);
            if (OptInfo.HasFlag(OPT_INFO.OPT243))
            {
                wave.m_ChartElements[(int)InstWave.WAVE_INDEX.MOTOR] = CreateChannels(wave, InstWave.WAVE_INDEX.MOTOR, s_MotorChannelNames.Length);
            }
            m_InstWave = wave;
        }

        private static ChartElement[] CreateChannels(InstWave wave, InstWave.WAVE_INDEX kind, int ch_num)
        {
            ChartElement[] elements = new ChartElement[ch_num];
            for (int ch = 0; ch < ch_num; ch++)
            {
                ChartElement element = new ChartElement(wave, kind);
                element.WaveColor = s_WaveColors[ch % s_WaveColors.Length];
                element.m_Upper = 1;
                element.m_Lower = -1;
                switch (kind)
                {
                    case InstWave.WAVE_INDEX.U:
                        element.m_Label = "U" + (ch + 1).ToString(CultureInfo.InvariantCulture);
                        element.m_UnitString = "V";
                        element.m_LabelFormatY = "{F1}";
                        break;
                    case InstWave.WAVE_INDEX.I:
                        element.m_Label = "I" + (ch + 1).ToString(CultureInfo.InvariantCulture);
                        element.m_UnitString = "A";
                        element.m_LabelFormatY = "{F2}";
                        break;
                    default:
                        // Channels A and B are analog inputs (V), C and D pulse inputs.
                        element.m_Label = s_MotorChannelNames[ch];
                        element.IsWaveLogic = (ch >= 2);
                        element.m_UnitString = element.IsWaveLogic ? string.Empty : "V";
                        element.m_LabelFormatY = "{F2}";
                        break;
                }
                element.m_LegendHeaderString = (kind == InstWave.WAVE_INDEX.MOTOR)
                    ? "CH " + s_MotorChannelNames[ch].Substring(2)
                    : element.m_Label;
                elements[ch] = element;
            }
            return elements;
        }

        /// <summary>
        /// Freezes a waveform in the instrument and reads the channels; stores them only when
        /// all came.
        /// </summary>
        private bool ReadWaveform(InstWave wave)
        {
            string[] head = ExecQuery(":WAVEform:CAPTure;:WAVEform:POINts?;:WAVEform:SAMPling?;:WAVEform:STORage?").Split(';');
            if (head.Length < 3)
            {
                return false;
            }
            int points = int.Parse(head[0].Trim(), CultureInfo.InvariantCulture);
            double samples_per_s = double.Parse(head[1].Trim(), CultureInfo.InvariantCulture);
            int mode = head[2].Trim().ToUpperInvariant().StartsWith("PEAK") ? 0 : 1;
            if (points <= 0 || samples_per_s <= 0)
            {
                return false;
            }

            List<ChartElement> elements = new List<ChartElement>();
            List<string> names = new List<string>();
            if (bUnitWaveDataUpdate)
            {
                AddChannels(wave, InstWave.WAVE_INDEX.U, "U", elements, names);
                AddChannels(wave, InstWave.WAVE_INDEX.I, "I", elements, names);
            }
            ChartElement[] motor = wave.m_ChartElements[(int)InstWave.WAVE_INDEX.MOTOR];
            if (motor != null)
            {
                for (int ch = 0; ch < motor.Length; ch++)
                {
                    elements.Add(motor[ch]);
                    names.Add(s_MotorChannelNames[ch]);
                }
            }

            int count_num = (mode == 0) ? points * 2 : points;
            double[] ranges = new double[elements.Count];
            short[][] counts = new short[elements.Count][];
            for (int i = 0; i < elements.Count; i++)
            {
                if (wave.m_CancelFlag)
                {
                    return false;
                }
                wave.WaveState = string.Format("{0} ({1}/{2})", names[i], i + 1, elements.Count);
                string reply = ExecQuery(":WAVEform:RANGe? " + names[i] + ";:WAVEform:DATA? " + names[i]);
                int sep = reply.IndexOf(';');
                if (sep < 0)
                {
                    return false;
                }
                ranges[i] = double.Parse(reply.Substring(0, sep), CultureInfo.InvariantCulture);
                counts[i] = ParseCounts(reply, sep + 1);
                if (counts[i].Length != count_num)
                {
                    return false;
                }
            }

            double sampling_rate = 1000.0 / samples_per_s;
            lock (GetMeasDataSyncObject())
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    ChartElement element = elements[i];
                    element.SetData(element.m_Label, ranges[i], counts[i], ranges[i], sampling_rate, (mode == 0) ? points : -1);
                    element.m_Upper = element.IsWaveLogic ? 1 : ranges[i];
                    element.m_Lower = element.IsWaveLogic ? 0 : -ranges[i];
                }
                wave.WavePointNum = points;
                wave.SampligRate = sampling_rate;
                wave.WaveStrageMode = mode;
            }
            return true;
        }

        private static void AddChannels(InstWave wave, InstWave.WAVE_INDEX kind, string prefix, List<ChartElement> elements, List<string> names)
        {
            ChartElement[] channels = wave.m_ChartElements[(int)kind];
            if (channels == null)
            {
                return;
            }
            for (int ch = 0; ch < channels.Length; ch++)
            {
                elements.Add(channels[ch]);
                names.Add(prefix + (ch + 1).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Counts written as decimal integers joined by ',', from position start of text.
        /// </summary>
        private static short[] ParseCounts(string text, int start)
        {
            List<short> counts = new List<short>();
            int value = 0;
            bool negative = false;
            bool digits = false;
            for (int i = start; i <= text.Length; i++)
            {
                char c = (i < text.Length) ? text[i] : ',';
                if (c >= '0' && c <= '9')
                {
                    value = value * 10 + (c - '0');
                    digits = true;
                }
                else if (c == '-')
                {
                    negative = true;
                }
                else if (c == ',')
                {
                    if (!digits)
                    {
                        throw new FormatException("waveform data");
                    }
                    counts.Add((short)(negative ? -value : value));
                    value = 0;
                    negative = false;
                    digits = false;
                }
            }
            return counts.ToArray();
        }

        #endregion
    }
}
