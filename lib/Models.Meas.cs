using System.Collections.Generic;

namespace HIOKI_PWlink
{
    /// <summary>
    /// The item table the power meters share, built per model from its channels.
    /// </summary>
    public partial class CCommTarget
    {
        /// <summary>
        /// Builds the item table of a power meter. Groups: Voltage (Urms, Ufnd, Upk, Uthd,
        /// Uunb), Current (the same for I), Power (P, S, Q, PF, φ), Frequency (f) and Integration
        /// (Ih, WP, and Time only as one value). RMS, fundamental, power and integrated items
        /// exist on every channel, the others on the input
        /// channels only (peak with the data types +pk and -pk); the unbalance items only on
        /// the channels of unbalance_mask and not at all when it is 0.
        /// </summary>
        /// <param name="ch_labels">Channel labels: the input channels, then the sums.</param>
        /// <param name="ch_query_names">Input channels each channel covers, e.g. "1", "123".</param>
        /// <param name="input_num">Number of input channels (the first channels).</param>
        /// <param name="with_peak">True when the model measures peak values.</param>
        /// <param name="unbalance_mask">Channels with unbalance items.</param>
        /// <param name="freq_mask">Channels with a frequency item.</param>
        protected void BuildPowerMeterItems(string[] ch_labels, string[] ch_query_names, int input_num, bool with_peak, uint unbalance_mask, uint freq_mask)
        {
            int ch_num = ch_labels.Length;
            uint all = (ch_num >= 32) ? uint.MaxValue : (1u << ch_num) - 1;
            uint inputs = (1u << input_num) - 1;
            string[] group_labels = { "Voltage", "Current", "Power", "Frequency", "Integration" };
            CMeasItem[][] items = new CMeasItem[5][];
            for (int ui = 0; ui < 2; ui++)
            {
                string x = (ui == 0) ? "U" : "I";
                string unit = (ui == 0) ? "V" : "A";
                List<CMeasItem> group = new List<CMeasItem>();
                group.Add(NewMeasItem(x + "rms", unit, x, ch_num, all));
                group.Add(NewMeasItem(x + "fnd", unit, x + "FND", ch_num, all));
                if (with_peak)
                {
                    group.Add(NewMeasItem(x + "pk", unit, x + "PK", ch_num, inputs, new string[] { "+pk", "-pk" }, new string[] { "+", "-" }));
                }
                group.Add(NewMeasItem(x + "thd", "%", x + "THD", ch_num, inputs));
                if (unbalance_mask != 0)
                {
                    group.Add(NewMeasItem(x + "unb", "%", x + "UNB", ch_num, unbalance_mask));
                }
                items[ui] = group.ToArray();
            }
            items[2] = new CMeasItem[]
            {
                NewMeasItem("P", "W", "P", ch_num, all),
                NewMeasItem("S", "VA", "S", ch_num, all),
                NewMeasItem("Q", "var", "Q", ch_num, all),
                NewMeasItem("PF", string.Empty, "PF", ch_num, all),
                NewMeasItem("φ", "°", "DEG", ch_num, all),
            };
            items[3] = new CMeasItem[]
            {
                NewMeasItem("f", "Hz", "FREQ", ch_num, freq_mask),
            };
            // Integrated current and active power since the integration started, and its time
            // in seconds (one value for the instrument).
            items[4] = new CMeasItem[]
            {
                NewMeasItem("Ih", "Ah", "IH", ch_num, all),
                NewMeasItem("WP", "Wh", "WP", ch_num, all),
                NewMeasItem("Time", "s", "ITIME", ch_num, 0x80000000),
            };
            AppendHarmGroup(ref group_labels, ref items, ch_num, inputs);
            SetMeasItemTable(ch_labels, ch_query_names, group_labels, items);
        }

        /// <summary>
        /// Makes an item.
        /// </summary>
        /// <param name="label">Label.</param>
        /// <param name="unit">Unit.</param>
        /// <param name="query_name">Name of the value in the query, without channel.</param>
        /// <param name="ch_num">Channels of the table.</param>
        /// <param name="ch_mask">Channels the item exists on.</param>
        /// <param name="type_names">Data type names; null for one type.</param>
        /// <param name="type_query_names">Query suffix of each data type; null for one type.</param>
        protected static CMeasItem NewMeasItem(string label, string unit, string query_name, int ch_num, uint ch_mask, string[] type_names = null, string[] type_query_names = null)
        {
            CMeasItem item = new CMeasItem();
            item.m_DispLabel = label;
            item.m_MeasUnit = unit;
            item.m_QueryName = query_name;
            item.m_ChNum = ch_num;
            item.m_ChExistAttr = ch_mask;
            item.m_DataTypeNames = (type_names != null) ? type_names : new string[] { string.Empty };
            item.m_DataTypeQueryNames = (type_query_names != null) ? type_query_names : new string[] { string.Empty };
            item.m_DataTypeNum = item.m_DataTypeNames.Length;
            return item;
        }

        /// <summary>Channels of a one-channel model.</summary>
        protected static readonly string[][] s_Channels1 = { new string[] { "CH1" }, new string[] { "1" } };

        /// <summary>Channels of a two-channel model.</summary>
        protected static readonly string[][] s_Channels2 = { new string[] { "CH1", "CH2", "Σ" }, new string[] { "1", "2", "12" } };

        /// <summary>Channels of a three-channel model.</summary>
        protected static readonly string[][] s_Channels3 = { new string[] { "CH1", "CH2", "CH3", "Σ" }, new string[] { "1", "2", "3", "123" } };

        /// <summary>Channels of a four-channel model: the sum is of CH1 to CH3.</summary>
        protected static readonly string[][] s_Channels4 =
        {
            new string[] { "CH1", "CH2", "CH3", "CH4", "Σ" },
            new string[] { "1", "2", "3", "4", "123" },
        };

        /// <summary>Channels of a six-channel model: pair sums, the total, and two three-phase sums.</summary>
        protected static readonly string[][] s_Channels6 =
        {
            new string[] { "CH1", "CH2", "CH3", "CH4", "CH5", "CH6", "Σ12", "Σ34", "Σ56", "Σ1-6", "Σ123", "Σ456" },
            new string[] { "1", "2", "3", "4", "5", "6", "12", "34", "56", "123456", "123", "456" },
        };
    }

    /// <summary>
    /// Measured items of the PW3335: one channel with peaks; updates every 200 ms.
    /// </summary>
    public partial class CPw3335
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels1[0], s_Channels1[1], 1, true, 0, 0x1);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PW3336: two channels and their sum; updates every 200 ms.
    /// </summary>
    public partial class CPw3336
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels2[0], s_Channels2[1], 2, true, 0, 0x3);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PW3336S001: as the PW3336.
    /// </summary>
    public partial class CPw3336S001
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels2[0], s_Channels2[1], 2, true, 0, 0x3);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PW3337: three channels and their sum; updates every 200 ms.
    /// </summary>
    public partial class CPw3337
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels3[0], s_Channels3[1], 3, true, 0, 0x7);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PW6001: six channels, pair sums, the total and two three-phase
    /// sums (channels 10 and 11), which also have the unbalance items; updates every 50 ms.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels6[0], s_Channels6[1], 6, true, 0xC00, 0x3F);
        }

        /// <summary>The instrument updates its values every 50 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 50; }
        }
    }

    /// <summary>
    /// Measured items of the 3332: one channel with peaks; updates every 200 ms.
    /// </summary>
    public partial class C3332
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels1[0], s_Channels1[1], 1, true, 0, 0x1);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the 3333: one channel with peaks; updates every 200 ms.
    /// </summary>
    public partial class C3333
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels1[0], s_Channels1[1], 1, true, 0, 0x1);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PQ3100: four channels and the sum of CH1 to CH3, no peaks, the
    /// frequency of CH1 only; updates every 200 ms.
    /// </summary>
    public partial class CPq3100
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels4[0], s_Channels4[1], 4, false, 0, 0x1);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }

    /// <summary>
    /// Measured items of the PW3390: four channels and the sum of CH1 to CH3; updates every
    /// 50 ms.
    /// </summary>
    public partial class CPw3390
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels4[0], s_Channels4[1], 4, true, 0, 0xF);
        }

        /// <summary>The instrument updates its values every 50 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 50; }
        }
    }

    /// <summary>
    /// Measured items of the 3390: four channels and the sum of CH1 to CH3; updates every
    /// 200 ms.
    /// </summary>
    public partial class C3390
    {
        /// <summary>Builds the item table.</summary>
        protected override void BuildMeasItems()
        {
            BuildPowerMeterItems(s_Channels4[0], s_Channels4[1], 4, true, 0, 0xF);
        }

        /// <summary>The instrument updates its values every 200 ms.</summary>
        public override double DataUpdateRate_Ms
        {
            get { return 200; }
        }
    }
}
