using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Waveforms of a target: the channels of the voltage, current and motor charts, the request
    /// flags the display and the communication side exchange, and the sampling information.
    /// </summary>
    [Serializable]
    public class InstWave
    {
        /// <summary>
        /// Chart index of m_ChartElements
        /// </summary>
        public enum WAVE_INDEX
        {
            /// <summary>
            /// Voltage
            /// </summary>
            U = 0,
            /// <summary>
            /// Current
            /// </summary>
            I = 1,
            /// <summary>
            /// Motor
            /// </summary>
            MOTOR = 2,
        }

        /// <summary>
        /// One entry of the display point count list
        /// </summary>
        [Serializable]
        public class PointNumListItem
        {
            private string m_Label;
            private int m_PointNum;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="label">text shown in the list</param>
            /// <param name="point_num">number of display points</param>
            public PointNumListItem(string label, int point_num)
            {
                m_Label = label;
                m_PointNum = point_num;
            }

            /// <summary>
            /// Text shown in the list
            /// </summary>
            public string Label
            {
                get { return m_Label; }
            }

            /// <summary>
            /// Number of display points
            /// </summary>
            public int PointNum
            {
                get { return m_PointNum; }
            }
        }

        /// <summary>
        /// Channels per chart, indexed by WAVE_INDEX
        /// </summary>
        public ChartElement[][] m_ChartElements = new ChartElement[3][];

        /// <summary>
        /// Set by the display to ask for a waveform; cleared by the communication side when the
        /// waveform has been stored.
        /// </summary>
        public volatile bool m_UpdateRequest = false;

        /// <summary>
        /// Set by the display to stop a waveform transfer.
        /// </summary>
        public volatile bool m_CancelFlag = false;

        /// <summary>
        /// Whether the transfer waits for a trigger.
        /// </summary>
        public volatile bool m_WaitTrgFlag = false;

        /// <summary>
        /// Display point count choices
        /// </summary>
        public List<PointNumListItem> m_PointNumList = new List<PointNumListItem>();

        /// <summary>
        /// Format of the X axis labels; empty keeps the chart's format.
        /// </summary>
        public string m_LabelFormatX = string.Empty;

        private string m_WaveState = string.Empty;
        private int m_WavePointNumForDisp = 0;
        private int m_WavePointNum = 0;
        private double m_SampligRate = 0;
        private int m_WaveStrageMode = 0;

        /// <summary>
        /// State of the waveform transfer, shown while waiting
        /// </summary>
        public string WaveState
        {
            get { return m_WaveState; }
            set { m_WaveState = value; }
        }

        /// <summary>
        /// Number of points drawn per channel
        /// </summary>
        public int WavePointNumForDisp
        {
            get { return m_WavePointNumForDisp; }
            set { m_WavePointNumForDisp = value; }
        }

        /// <summary>
        /// Number of points in the stored waveform
        /// </summary>
        public int WavePointNum
        {
            get { return m_WavePointNum; }
            set { m_WavePointNum = value; }
        }

        /// <summary>
        /// Time per sample in milliseconds
        /// </summary>
        public double SampligRate
        {
            get { return m_SampligRate; }
            set { m_SampligRate = value; }
        }

        /// <summary>
        /// Storage mode of the waveform: 0 maximum and minimum pairs, 1 samples
        /// </summary>
        public int WaveStrageMode
        {
            get { return m_WaveStrageMode; }
            set { m_WaveStrageMode = value; }
        }
    }

    /// <summary>
    /// One channel of a waveform chart: its data and how it is drawn.
    /// The data are kept as the instrument sent them (16-bit counts and the value of one count);
    /// the arrays of values the display reads are made from them when first asked for, and
    /// <see cref="ReleaseValues"/> drops those arrays again while the counts stay.
    /// </summary>
    [Serializable]
    public class ChartElement
    {
        /// <summary>
        /// Data arrays of the channel
        /// </summary>
        public enum DATA_INDEX
        {
            /// <summary>
            /// Upper values: the maxima of the maximum and minimum pairs in storage mode 0, the
            /// samples in storage mode 1
            /// </summary>
            ELECTNRIC_V = 0,
            /// <summary>
            /// Lower values: the minima of the pairs in storage mode 0, the samples in mode 1
            /// </summary>
            CURRENT_A = 1,
        }

        /// <summary>
        /// Counts of the value given by the range: a count of RANGE_COUNT is the range value.
        /// </summary>
        public const int RANGE_COUNT = 10000;

        /// <summary>
        /// Channel label
        /// </summary>
        public string m_Label = string.Empty;

        /// <summary>
        /// Whether the channel is drawn
        /// </summary>
        public bool m_DispEnable = true;

        /// <summary>
        /// Legend header
        /// </summary>
        public string m_LegendHeaderString = string.Empty;

        /// <summary>
        /// Unit of the values
        /// </summary>
        public string m_UnitString = string.Empty;

        /// <summary>
        /// Format of the Y values, for example "{F3}"; used for the axis labels and tool tips.
        /// </summary>
        public string m_LabelFormatY = string.Empty;

        /// <summary>
        /// Tool tip of the series
        /// </summary>
        public string m_ToolTip = string.Empty;

        /// <summary>
        /// Upper end of the Y range
        /// </summary>
        public double m_Upper = 0;

        /// <summary>
        /// Lower end of the Y range
        /// </summary>
        public double m_Lower = 0;

        private readonly InstWave m_Owner;
        private readonly InstWave.WAVE_INDEX m_WaveIndex;
        private Color m_WaveColor = Color.Empty;
        private bool m_IsWaveLogic = false;
        private double m_SamplingRate = 0;
        private short[] m_Counts = null;
        private double m_CountValue = 0;
        private int m_PairNum = -1;
        private double[][] m_Data = new double[2][];
        private double[] m_DataMAXMIN = null;

        /// <summary>
        /// Makes an empty channel of a chart.
        /// </summary>
        /// <param name="owner">Waveform the channel belongs to; its display point count limits
        /// the points Regist2Series adds.</param>
        /// <param name="wave_index">Chart of the channel; it chooses the range SetData scales with.</param>
        public ChartElement(InstWave owner, InstWave.WAVE_INDEX wave_index)
        {
            m_Owner = owner;
            m_WaveIndex = wave_index;
        }

        /// <summary>
        /// Colour of the trace
        /// </summary>
        public Color WaveColor
        {
            get { return m_WaveColor; }
            set { m_WaveColor = value; }
        }

        /// <summary>
        /// Whether the channel is a logic (pulse) signal
        /// </summary>
        public bool IsWaveLogic
        {
            get { return m_IsWaveLogic; }
            set { m_IsWaveLogic = value; }
        }

        /// <summary>
        /// Time per sample in milliseconds
        /// </summary>
        public double SamplingRate
        {
            get { return m_SamplingRate; }
            set { m_SamplingRate = value; }
        }

        /// <summary>
        /// Number of values held (the length of GetDataMAXMIN); 0 without data.
        /// </summary>
        public int DataNum
        {
            get
            {
                short[] counts = m_Counts;
                if (counts == null)
                {
                    return 0;
                }
                return (m_PairNum >= 0) ? m_PairNum : counts.Length;
            }
        }

        /// <summary>
        /// One data array; null when absent.
        /// </summary>
        public double[] GetData(DATA_INDEX index)
        {
            MakeValues();
            return m_Data[(int)index];
        }

        /// <summary>
        /// The values: the minima in storage mode 0, the samples in mode 1. null when absent.
        /// </summary>
        public double[] GetDataMAXMIN()
        {
            MakeValues();
            return m_DataMAXMIN;
        }

        /// <summary>
        /// Adds the channel's points to a chart series: the first point_num values, reduced to
        /// at most the display point count of the waveform. Where values are reduced (and for
        /// maximum and minimum pairs) each step adds two points at the same time, its maximum
        /// and then its minimum, so a line through them covers the whole band.
        /// </summary>
        /// <param name="series">series to fill</param>
        /// <param name="point_num">number of points of the waveform</param>
        public void Regist2Series(Series series, int point_num)
        {
            double[] upper = GetData(DATA_INDEX.ELECTNRIC_V);
            double[] lower = GetData(DATA_INDEX.CURRENT_A);
            if (upper == null || lower == null)
            {
                return;
            }
            int num = Math.Min(point_num, upper.Length);
            int disp_num = (m_Owner != null && m_Owner.WavePointNumForDisp > 0) ? m_Owner.WavePointNumForDisp : num;
            double[] max_data;
            double[] min_data;
            int step = ReducePoints(upper, lower, num, disp_num, out max_data, out min_data);
            bool pairs = (step > 1) || (m_PairNum >= 0);
            for (int i = 0; i < max_data.Length; i++)
            {
                double x = m_SamplingRate * step * i;
                series.Points.AddXY(x, max_data[i]);
                if (pairs)
                {
                    series.Points.AddXY(x, min_data[i]);
                }
            }
        }

        /// <summary>
        /// Stores raw waveform data of the channel: 16-bit counts, of which RANGE_COUNT make the
        /// range value. The voltage chart scales with range_u, the current chart with range_i and
        /// the motor chart with range_u.
        /// </summary>
        /// <param name="label">channel label</param>
        /// <param name="range_u">voltage range (value of RANGE_COUNT counts)</param>
        /// <param name="data">the counts: the samples, or with pair_num of 0 and more the maxima
        /// of the pairs followed by their minima</param>
        /// <param name="range_i">current range (value of RANGE_COUNT counts)</param>
        /// <param name="sampling_rate">time per sample (per pair) in milliseconds</param>
        /// <param name="pair_num">number of maximum and minimum pairs in data; -1 when data holds samples</param>
        public void SetData(string label, double range_u, short[] data, double range_i, double sampling_rate, int pair_num)
        {
            double range = (m_WaveIndex == InstWave.WAVE_INDEX.I) ? range_i : range_u;
            lock (this)
            {
                m_Label = label;
                m_SamplingRate = sampling_rate;
                m_CountValue = range / RANGE_COUNT;
                m_PairNum = pair_num;
                m_Counts = data;
                m_Data = new double[2][];
                m_DataMAXMIN = null;
            }
        }

        /// <summary>
        /// Drops the arrays of values made from the counts; they are made again when asked for.
        /// </summary>
        internal void ReleaseValues()
        {
            lock (this)
            {
                m_Data = new double[2][];
                m_DataMAXMIN = null;
            }
        }

        /// <summary>
        /// A copy of the channel (its settings and counts) for another waveform.
        /// </summary>
        internal ChartElement Copy(InstWave owner)
        {
            ChartElement copy = new ChartElement(owner, m_WaveIndex);
            lock (this)
            {
                copy.m_Label = m_Label;
                copy.m_DispEnable = m_DispEnable;
                copy.m_LegendHeaderString = m_LegendHeaderString;
                copy.m_UnitString = m_UnitString;
                copy.m_LabelFormatY = m_LabelFormatY;
                copy.m_ToolTip = m_ToolTip;
                copy.m_Upper = m_Upper;
                copy.m_Lower = m_Lower;
                copy.m_WaveColor = m_WaveColor;
                copy.m_IsWaveLogic = m_IsWaveLogic;
                copy.m_SamplingRate = m_SamplingRate;
                copy.m_Counts = m_Counts;
                copy.m_CountValue = m_CountValue;
                copy.m_PairNum = m_PairNum;
            }
            return copy;
        }

        /// <summary>
        /// Reduces values to at most disp_num steps: the first num values are cut into blocks of
        /// ceil(num / disp_num) and each block gives the maximum of its upper values and the
        /// minimum of its lower values (the last block may be shorter).
        /// </summary>
        /// <returns>the number of values per block</returns>
        internal static int ReducePoints(double[] upper, double[] lower, int num, int disp_num, out double[] max_data, out double[] min_data)
        {
            int step = (num <= disp_num || disp_num <= 0) ? 1 : (num + disp_num - 1) / disp_num;
            int blocks = (num + step - 1) / step;
            max_data = new double[blocks];
            min_data = new double[blocks];
            for (int b = 0; b < blocks; b++)
            {
                int first = b * step;
                int last = Math.Min(num, first + step);
                double max = upper[first];
                double min = lower[first];
                for (int i = first + 1; i < last; i++)
                {
                    max = Math.Max(max, upper[i]);
                    min = Math.Min(min, lower[i]);
                }
                max_data[b] = max;
                min_data[b] = min;
            }
            return step;
        }

        private void MakeValues()
        {
            lock (this)
            {
                if (m_Counts == null || m_DataMAXMIN != null)
                {
                    return;
                }
                if (m_PairNum >= 0)
                {
                    double[] max_data = new double[m_PairNum];
                    double[] min_data = new double[m_PairNum];
                    for (int i = 0; i < m_PairNum; i++)
                    {
                        max_data[i] = m_Counts[i] * m_CountValue;
                        min_data[i] = m_Counts[m_PairNum + i] * m_CountValue;
                    }
                    m_Data = new double[][] { max_data, min_data };
                    m_DataMAXMIN = min_data;
                }
                else
                {
                    double[] samples = new double[m_Counts.Length];
                    for (int i = 0; i < samples.Length; i++)
                    {
                        samples[i] = m_Counts[i] * m_CountValue;
                    }
                    m_Data = new double[][] { samples, samples };
                    m_DataMAXMIN = samples;
                }
            }
        }
    }

    /// <summary>
    /// Chart behaviour settings of a target for one axis.
    /// </summary>
    [Serializable]
    public class InstWaveChartSetting
    {
        private bool m_ToolTip = true;
        private double m_SmallScrollSize = double.NaN;
        private double m_SmallScrollMinSize = 1.0;
        private double m_CursorIntervalXRate = 1.0;
        private bool m_IsDockedInsideChartArea = true;

        /// <summary>
        /// Whether the series show tool tips
        /// </summary>
        public bool ToolTip
        {
            get { return m_ToolTip; }
            set { m_ToolTip = value; }
        }

        /// <summary>
        /// Small scroll step of the X axis view
        /// </summary>
        public double SmallScrollSize
        {
            get { return m_SmallScrollSize; }
            set { m_SmallScrollSize = value; }
        }

        /// <summary>
        /// Smallest scroll step of the X axis view
        /// </summary>
        public double SmallScrollMinSize
        {
            get { return m_SmallScrollMinSize; }
            set { m_SmallScrollMinSize = value; }
        }

        /// <summary>
        /// Cursor step of the X axis relative to one point
        /// </summary>
        public double CursorIntervalXRate
        {
            get { return m_CursorIntervalXRate; }
            set { m_CursorIntervalXRate = value; }
        }

        /// <summary>
        /// Whether the legend is docked inside the chart area
        /// </summary>
        public bool IsDockedInsideChartArea
        {
            get { return m_IsDockedInsideChartArea; }
            set { m_IsDockedInsideChartArea = value; }
        }
    }
}
