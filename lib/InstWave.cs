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
            /// Voltage data; the maxima in storage mode 0
            /// </summary>
            ELECTNRIC_V = 0,
            /// <summary>
            /// Current data
            /// </summary>
            CURRENT_A = 1,
        }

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

        private Color m_WaveColor = Color.Empty;
        private bool m_IsWaveLogic = false;
        private double m_SamplingRate = 0;
        private double[][] m_Data = new double[2][];
        private double[] m_DataMAXMIN = null;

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
            get { return m_DataMAXMIN == null ? 0 : m_DataMAXMIN.Length; }
        }

        /// <summary>
        /// One data array; null when absent.
        /// </summary>
        public double[] GetData(DATA_INDEX index)
        {
            return m_Data[(int)index];
        }

        /// <summary>
        /// The values: the minima in storage mode 0, the samples in mode 1. null when absent.
        /// </summary>
        public double[] GetDataMAXMIN()
        {
            return m_DataMAXMIN;
        }

        /// <summary>
        /// Adds the channel's points to a chart series.
        /// </summary>
        /// <param name="series">series to fill</param>
        /// <param name="point_num">number of points of the waveform</param>
        public void Regist2Series(Series series, int point_num)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stores raw waveform data of the channel.
        /// </summary>
        public void SetData(string label, double range_u, short[] data, double range_i, double sampling_rate, int no)
        {
            throw new NotImplementedException();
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
