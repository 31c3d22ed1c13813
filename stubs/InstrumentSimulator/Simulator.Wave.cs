namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// The signals at the motor inputs of the motor analysis option ("OPT243"): channels A and B
    /// are analog inputs (the torque and speed sensors' output voltages), C and D pulse inputs
    /// (an encoder's two phases, D a quarter period behind C). They are the world outside the
    /// instrument, so *RST leaves them alone.
    /// </summary>
    public sealed class MotorSignal
    {
        /// <summary>Mean voltage of the torque sensor (CH A) in V.</summary>
        public double TorqueVoltage = 2.5;

        /// <summary>Ripple of the torque voltage in V, at six times the frequency of CH1.</summary>
        public double TorqueRipple = 0.2;

        /// <summary>Voltage of the speed sensor (CH B) in V.</summary>
        public double SpeedVoltage = 3.0;

        /// <summary>Frequency of the encoder pulses (CH C, CH D) in Hz.</summary>
        public double PulseFrequency = 1000.0;
    }

    /// <summary>
    /// Waveforms: a record of every channel's voltage and current (and the motor inputs where the
    /// option "OPT243" is installed), computed from the signal model as it is at the moment of
    /// capture; and saving that record as a file to the USB medium (the folder "USB" of the
    /// media folder).
    /// </summary>
    /// <remarks>
    /// A record has POINts points at SAMPling points per second. Storage "SAMPLE" keeps one
    /// sample per point; "PEAK" keeps the maximum and the minimum of the samples within each
    /// point's time. Values are sent as counts: RANGE_COUNTS counts are the channel's range
    /// (":WAVEform:RANGe?"), the smallest of 1-2-5 steps that holds the record; the pulse inputs
    /// have range 1 and the counts 0 or RANGE_COUNTS. While the display is held the capture
    /// keeps the moment of the last capture before.
    /// </remarks>
    public partial class Simulator
    {
        /// <summary>Counts of a channel's range value.</summary>
        public const int RANGE_COUNTS = 10000;

        /// <summary>Samples within one point of a "PEAK" record.</summary>
        private const int PEAK_SAMPLES = 4;

        private readonly Stopwatch m_WaveClock = Stopwatch.StartNew();
        private readonly Dictionary<string, short[]> m_WaveCounts = new Dictionary<string, short[]>();
        private readonly Dictionary<string, double> m_WaveRanges = new Dictionary<string, double>();
        private MotorSignal m_Motor = new MotorSignal();
        private double m_WaveTime;
        private bool m_WaveCaptured;
        private bool m_WavePeak;
        private string m_WaveSaveResult;
        private int m_WaveSaveProgress;

        /// <summary>
        /// Signals at the motor inputs; change them under <see cref="StateLock"/>.
        /// </summary>
        public MotorSignal Motor
        {
            get { return m_Motor; }
        }

        /// <summary>Points of a record; 0 when the model has no waveforms.</summary>
        public int WavePoints
        {
            get
            {
                switch (Model.Family)
                {
                    case "PW6001":
                        return 10000;
                    case "PW3390":
                        return 5000;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>Points of a record per second.</summary>
        public double WaveSamplesPerSecond
        {
            get
            {
                return (Model.Family == "PW6001") ? 100000.0 : 50000.0;
            }
        }

        /// <summary>True when "PEAK" storage is set (maximum and minimum per point).</summary>
        public bool WavePeak
        {
            get { return m_WavePeak; }
        }

        [Reset]
        private void ResetWave()
        {
            m_WavePeak = false;
            m_WaveCaptured = false;
            m_WaveSaveResult = null;
            m_WaveCounts.Clear();
            m_WaveRanges.Clear();
        }

        [Command(":WAVEform:POINts?")]
        private string CmdWavePoints(Session session, string args)
        {
            return CheckWave().ToString(CultureInfo.InvariantCulture);
        }

        [Command(":WAVEform:SAMPling?")]
        private string CmdWaveSampling(Session session, string args)
        {
            CheckWave();
            return WaveSamplesPerSecond.ToString(CultureInfo.InvariantCulture);
        }

        [Command(":WAVEform:STORage")]
        private string CmdWaveStorage(Session session, string args)
        {
            CheckWave();
            string mode = args.Trim().ToUpperInvariant();
            if (mode != "PEAK" && mode != "SAMP" && mode != "SAMPLE")
            {
                throw new ArgumentException("storage: " + args);
            }
            m_WavePeak = (mode == "PEAK");
            m_WaveCaptured = false;
            return null;
        }

        [Command(":WAVEform:STORage?")]
        private string CmdWaveStorageQuery(Session session, string args)
        {
            CheckWave();
            return m_WavePeak ? "PEAK" : "SAMPLE";
        }

        /// <summary>
        /// ":WAVEform:CAPTure": freezes the record at this moment (at the last one while held).
        /// </summary>
        [Command(":WAVEform:CAPTure")]
        private string CmdWaveCapture(Session session, string args)
        {
            CheckWave();
            CaptureWave();
            return null;
        }

        /// <summary>
        /// ":WAVEform:RANGe? name": value of RANGE_COUNTS counts of a channel (U1.., I1.., CHA..CHD).
        /// </summary>
        [Command(":WAVEform:RANGe?")]
        private string CmdWaveRange(Session session, string args)
        {
            string name = args.Trim().ToUpperInvariant();
            WaveCounts(name);
            return m_WaveRanges[name].ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ":WAVEform:DATA? name": the counts of a channel joined by ','; for "PEAK" storage the
        /// maxima of all points followed by their minima.
        /// </summary>
        [Command(":WAVEform:DATA?")]
        private string CmdWaveData(Session session, string args)
        {
            short[] counts = WaveCounts(args.Trim().ToUpperInvariant());
            StringBuilder sb = new StringBuilder(counts.Length * 6);
            for (int i = 0; i < counts.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(counts[i].ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// ":WAVEform:SAVE": captures a record and starts saving it to the USB medium as a CSV
        /// file WAVEnnnn.CSV (the next free number); the progress and the result are asked with
        /// ":WAVEform:SAVE?". The file is written in the background, as the instrument does.
        /// </summary>
        [Command(":WAVEform:SAVE")]
        private string CmdWaveSave(Session session, string args)
        {
            CheckWave();
            if (m_WaveSaveResult == "BUSY")
            {
                throw new InvalidOperationException("a save is running");
            }
            string folder = (MediaFolder != null) ? Path.Combine(MediaFolder, "USB") : null;
            if (folder == null || !Directory.Exists(folder))
            {
                m_WaveSaveResult = "ERROR,NO MEDIA";
                return null;
            }
            CaptureWave();
            string name = null;
            for (int n = 1; name == null; n++)
            {
                string candidate = string.Format(CultureInfo.InvariantCulture, "WAVE{0:D4}.CSV", n);
                if (!File.Exists(Path.Combine(folder, candidate)))
                {
                    name = candidate;
                }
            }
            List<string> names = WaveChannelNames();
            List<Func<double, double>> signals = new List<Func<double, double>>();
            foreach (string channel in names)
            {
                signals.Add(WaveSignal(channel));
            }
            string path = Path.Combine(folder, name);
            int points = WavePoints;
            double samples_per_s = WaveSamplesPerSecond;
            bool peak = m_WavePeak;
            double time = m_WaveTime;
            m_WaveSaveResult = "BUSY";
            m_WaveSaveProgress = 0;
            ThreadPool.QueueUserWorkItem(state =>
            {
                string result;
                try
                {
                    string text = WaveFileText(names, signals, points, samples_per_s, peak, time, done =>
                    {
                        lock (StateLock)
                        {
                            m_WaveSaveProgress = done;
                        }
                    });
                    File.WriteAllText(path, text, Encoding.ASCII);
                    result = "DONE," + name;
                }
                catch (Exception ex)
                {
                    result = "ERROR," + ex.Message;
                }
                lock (StateLock)
                {
                    m_WaveSaveResult = result;
                }
            });
            return null;
        }

        /// <summary>
        /// ":WAVEform:SAVE?": "NONE" before any save, "BUSY,percent" while the file is written,
        /// then "DONE,file name" or "ERROR,reason".
        /// </summary>
        [Command(":WAVEform:SAVE?")]
        private string CmdWaveSaveQuery(Session session, string args)
        {
            CheckWave();
            if (m_WaveSaveResult == null)
            {
                return "NONE";
            }
            if (m_WaveSaveResult == "BUSY")
            {
                return "BUSY," + m_WaveSaveProgress.ToString(CultureInfo.InvariantCulture);
            }
            return m_WaveSaveResult;
        }

        private int CheckWave()
        {
            int points = WavePoints;
            if (points == 0)
            {
                throw new InvalidOperationException("no waveforms on this model");
            }
            return points;
        }

        private bool HasMotorInputs
        {
            get
            {
                foreach (string option in (Options ?? string.Empty).Split(','))
                {
                    if (option.Trim().ToUpperInvariant() == "OPT243")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void CaptureWave()
        {
            if (!Hold || !m_WaveCaptured)
            {
                m_WaveTime = m_WaveClock.Elapsed.TotalSeconds;
            }
            m_WaveCaptured = true;
            m_WaveCounts.Clear();
            m_WaveRanges.Clear();
        }

        /// <summary>
        /// Counts of a channel of the present record, made when first asked for.
        /// </summary>
        private short[] WaveCounts(string name)
        {
            int points = CheckWave();
            if (!m_WaveCaptured)
            {
                CaptureWave();
            }
            short[] counts;
            if (m_WaveCounts.TryGetValue(name, out counts))
            {
                return counts;
            }

            Func<double, double> signal = WaveSignal(name);
            bool pulse = name == "CHC" || name == "CHD";
            double dt = 1.0 / WaveSamplesPerSecond;
            int sub = m_WavePeak ? PEAK_SAMPLES : 1;
            double[] max = new double[points];
            double[] min = new double[points];
            double peak = 0.0;
            for (int i = 0; i < points; i++)
            {
                max[i] = double.MinValue;
                min[i] = double.MaxValue;
                for (int k = 0; k < sub; k++)
                {
                    double v = signal(m_WaveTime + (i + (double)k / sub) * dt);
                    max[i] = Math.Max(max[i], v);
                    min[i] = Math.Min(min[i], v);
                }
                peak = Math.Max(peak, Math.Max(Math.Abs(max[i]), Math.Abs(min[i])));
            }
            double range = pulse ? 1.0 : WaveRange(peak);
            counts = new short[m_WavePeak ? points * 2 : points];
            for (int i = 0; i < points; i++)
            {
                counts[i] = (short)Math.Round(max[i] / range * RANGE_COUNTS);
                if (m_WavePeak)
                {
                    counts[points + i] = (short)Math.Round(min[i] / range * RANGE_COUNTS);
                }
            }
            m_WaveCounts[name] = counts;
            m_WaveRanges[name] = range;
            return counts;
        }

        /// <summary>
        /// The signal of a channel name over time in seconds.
        /// </summary>
        private Func<double, double> WaveSignal(string name)
        {
            int ch;
            if (name.Length >= 2 && (name[0] == 'U' || name[0] == 'I')
                && int.TryParse(name.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out ch)
                && ch >= 1 && ch <= Signals.Length)
            {
                SignalModel s = Signals[ch - 1].At(m_WaveTime);
                if (name[0] == 'U')
                {
                    return s.VoltageAt;
                }
                return s.CurrentAt;
            }
            if (HasMotorInputs)
            {
                MotorSignal m = m_Motor;
                double f = Signals[0].Frequency;
                switch (name)
                {
                    case "CHA":
                        return t => m.TorqueVoltage + m.TorqueRipple * Math.Sin(2.0 * Math.PI * 6.0 * f * t);
                    case "CHB":
                        return t => m.SpeedVoltage;
                    case "CHC":
                        return t => (Math.Sin(2.0 * Math.PI * m.PulseFrequency * t) >= 0.0) ? 1.0 : 0.0;
                    case "CHD":
                        return t => (Math.Sin(2.0 * Math.PI * m.PulseFrequency * t - Math.PI / 2.0) >= 0.0) ? 1.0 : 0.0;
                }
            }
            throw new ArgumentException("no such waveform channel: " + name);
        }

        /// <summary>
        /// The smallest of the ranges 1, 2, 5, 10, 20, 50... (from 0.001 on) not below a peak value.
        /// </summary>
        private static double WaveRange(double peak)
        {
            double decade = 0.001;
            while (true)
            {
                foreach (double step in new double[] { 1.0, 2.0, 5.0 })
                {
                    if (decade * step >= peak)
                    {
                        return decade * step;
                    }
                }
                decade *= 10.0;
            }
        }

        private List<string> WaveChannelNames()
        {
            List<string> names = new List<string>();
            for (int ch = 1; ch <= Signals.Length; ch++)
            {
                names.Add("U" + ch.ToString(CultureInfo.InvariantCulture));
            }
            for (int ch = 1; ch <= Signals.Length; ch++)
            {
                names.Add("I" + ch.ToString(CultureInfo.InvariantCulture));
            }
            if (HasMotorInputs)
            {
                names.AddRange(new[] { "CHA", "CHB", "CHC", "CHD" });
            }
            return names;
        }

        /// <summary>
        /// A record as the saved file holds it: a header line of the channel names with their
        /// units, then one line per point with its time in seconds and the values (for "PEAK"
        /// storage a MAX and a MIN column per channel).
        /// </summary>
        private static string WaveFileText(List<string> names, List<Func<double, double>> signals, int points, double samples_per_s, bool peak, double time, Action<int> progress)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Time(s)");
            foreach (string name in names)
            {
                string unit = (name[0] == 'U' || name == "CHA" || name == "CHB") ? "(V)" : (name[0] == 'I') ? "(A)" : string.Empty;
                if (peak)
                {
                    sb.Append(',').Append(name).Append(unit).Append("(MAX),").Append(name).Append(unit).Append("(MIN)");
                }
                else
                {
                    sb.Append(',').Append(name).Append(unit);
                }
            }
            sb.Append("\r\n");
            int sub = peak ? PEAK_SAMPLES : 1;
            double dt = 1.0 / samples_per_s;
            double[][] max = new double[names.Count][];
            double[][] min = new double[names.Count][];
            for (int c = 0; c < names.Count; c++)
            {
                max[c] = new double[points];
                min[c] = new double[points];
                for (int i = 0; i < points; i++)
                {
                    max[c][i] = double.MinValue;
                    min[c][i] = double.MaxValue;
                    for (int k = 0; k < sub; k++)
                    {
                        double v = signals[c](time + (i + (double)k / sub) * dt);
                        max[c][i] = Math.Max(max[c][i], v);
                        min[c][i] = Math.Min(min[c][i], v);
                    }
                }
                progress(100 * (c + 1) / (names.Count + 1));
            }
            for (int i = 0; i < points; i++)
            {
                sb.Append((i * dt).ToString("0.000000E+00", CultureInfo.InvariantCulture));
                for (int c = 0; c < names.Count; c++)
                {
                    sb.Append(',').Append(max[c][i].ToString("0.00000E+00", CultureInfo.InvariantCulture));
                    if (peak)
                    {
                        sb.Append(',').Append(min[c][i].ToString("0.00000E+00", CultureInfo.InvariantCulture));
                    }
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
