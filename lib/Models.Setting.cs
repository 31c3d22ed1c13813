using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Setting groups of the PW3335 (one channel).
    /// </summary>
    public partial class CPw3335
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeUnitChoice("Voltage range", ":VOLTage:RANGe", 1, "V", "AUTO", "6", "15", "30", "60", "150", "300", "600", "1000"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", 1, "A", "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20"),
                    MakeChoice("Sync source", ":SYNChronize:SOURce", 1, "U1", "I1", "DC"),
                }, 1),
                new CSettingItems("Measurement", new CSettingItem[] { MakeAveraging() }, 1),
            };
        }
    }

    /// <summary>
    /// Setting groups of the PW3336 (two channels).
    /// </summary>
    public partial class CPw3336
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return MakePw333xSettingItems(2);
        }
    }

    /// <summary>
    /// Setting groups of the PW3336S001: those of the PW3336.
    /// </summary>
    public partial class CPw3336S001
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return MakePw333xSettingItems(2);
        }
    }

    /// <summary>
    /// Setting groups of the PW3337 (three channels).
    /// </summary>
    public partial class CPw3337
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return MakePw333xSettingItems(3);
        }
    }

    /// <summary>
    /// Setting groups of the 3332 (one channel).
    /// </summary>
    public partial class C3332
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return Make333xSettingItems();
        }
    }

    /// <summary>
    /// Setting groups of the 3333 (one channel).
    /// </summary>
    public partial class C3333
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return Make333xSettingItems();
        }
    }

    /// <summary>
    /// Setting groups of the PQ3100 (four channels; voltage range fixed).
    /// </summary>
    public partial class CPq3100
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeChannelHeader(4),
                    MakeChoice("Wiring", ":WIRing", 0, "1P2W", "1P3W", "3P3W2M", "3P3W3M", "3P4W"),
                    MakeUnitChoice("Nominal frequency", ":FREQuency", 0, "Hz", "50", "60"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", 4, "A", "AUTO", "5", "50", "500", "5000"),
                }, 4),
                new CSettingItems("Recording", new CSettingItem[]
                {
                    new CSettingChoiceItem("Recording interval", ":RATE", 0,
                        new string[] { "200", "1000", "10000", "60000" },
                        new string[] { "200 ms", "1 s", "10 s", "1 min" }),
                }, 1),
            };
        }
    }

    /// <summary>
    /// Setting groups of the PW3390 (four channels).
    /// </summary>
    public partial class CPw3390
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return Make3390SettingItems();
        }
    }

    /// <summary>
    /// Setting groups of the 3390 (four channels).
    /// </summary>
    public partial class C3390
    {
        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            return Make3390SettingItems();
        }
    }

    /// <summary>
    /// Setting groups of the PW6001 (six channels), with the instrument's own CSV save items and
    /// the file picker of its USB memory.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>Number of channels of the settings.</summary>
        private const int SETTING_CH_NUM = 6;

        /// <summary>
        /// The setting that carries the CSV save items to the instrument; made with the groups.
        /// </summary>
        [NonSerialized]
        private CSettingCsvSaveItems m_CsvSaveItemsSetting;

        /// <inheritdoc/>
        public override int WidthInstrumentSettingDlg
        {
            get
            {
                return 900;
            }
        }

        /// <inheritdoc/>
        protected override CSettingItems[] MakeSettingItems()
        {
            InitializeCSVSaveItems();
            m_CsvSaveItemsSetting = new CSettingCsvSaveItems(this);
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeChannelHeader(SETTING_CH_NUM),
                    MakeChoice("Wiring", ":WIRing", 0, "1P2W", "1P3W", "3P3W2M", "3V3A", "3P3W3M", "3P4W"),
                    MakeUnitChoice("Voltage range", ":VOLTage:RANGe", SETTING_CH_NUM, "V", "AUTO", "6", "15", "30", "60", "150", "300", "600", "1500"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", SETTING_CH_NUM, "A", "AUTO", "0.4", "0.8", "2", "4", "8", "20", "40", "80", "200", "400"),
                    MakeChoice("Sync source", ":SYNChronize:SOURce", SETTING_CH_NUM, "U1", "U2", "U3", "U4", "U5", "U6", "I1", "I2", "I3", "I4", "I5", "I6", "EXT", "DC"),
                }, SETTING_CH_NUM),
                new CSettingItems("Measurement", new CSettingItem[]
                {
                    MakeAveraging(),
                    new CSettingChoiceItem("Data update rate", ":RATE", 0,
                        new string[] { "10", "50", "200" },
                        new string[] { "10 ms", "50 ms", "200 ms" }),
                }, 1),
                new CSettingItems("Data out", new CSettingItem[]
                {
                    m_CsvSaveItemsSetting,
                    new CSettingButtonItem("Files on the USB memory", "Download...", RaiseServiceNotifyEvent_FileDownLoad),
                }, 1),
            };
        }

        /// <summary>
        /// Takes over the CSV save items and their harmonic order range from the dialog's copy;
        /// they are sent to the instrument with the next UploadSetting.
        /// </summary>
        /// <param name="source">The edited copy, a CPw6001.</param>
        public override void CopyCSVSaveSetting(CCommTarget source)
        {
            CPw6001 pw = (CPw6001)source;
            SetMeasItems_Pw6001(pw.m_MeasCSVSaveItems_Pw6001);
            m_HarmOrd_CSVSaveSetting = pw.m_HarmOrd_CSVSaveSetting;
            if (m_CsvSaveItemsSetting != null)
            {
                m_CsvSaveItemsSetting.TakeFromTable();
            }
        }

        /// <summary>
        /// Makes the CSV save item table, when there is none yet, from the measurement item table
        /// (built first if need be): the same groups and items, as CMeasItemPw6001, nothing chosen.
        /// </summary>
        private void InitializeCSVSaveItems()
        {
            if (m_MeasCSVSaveItems_Pw6001 == null)
            {
                GetGroupNum();
            }
            if ((m_MeasCSVSaveItems_Pw6001 == null) && (m_MeasItems != null))
            {
                m_MeasCSVSaveItems_Pw6001 = CopyCSVSaveItemTable(m_MeasItems);
                m_HarmOrd_CSVSaveSetting = m_HarmOrd;
            }
        }

        /// <summary>
        /// Takes over the save flags of another CSV save item table (a deep copy, so edits of the
        /// copy leave the original alone).
        /// </summary>
        /// <param name="items">The table to copy, indexed by group and item.</param>
        public void SetMeasItems_Pw6001(CMeasItem[][] items)
        {
            m_MeasCSVSaveItems_Pw6001 = CopyCSVSaveItemTable(items);
        }

        /// <summary>
        /// Label of a group of the CSV save item table: the label of the measurement item group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public string GetGroupLabal_Pw6001(int grp)
        {
            return GetGroupLabal(grp);
        }

        /// <summary>
        /// Number of columns the instrument's CSV file gets from the CSV save item table.
        /// </summary>
        public int GetMeasDataCsvItemNum_Pw6001()
        {
            int num = 0;
            for (int grp = 0; grp < GetGroupNum_Pw6001(); grp++)
            {
                num += GetMeasDataCsvItemNum_Pw6001(grp);
            }
            return num;
        }

        /// <summary>
        /// Number of columns the instrument's CSV file gets from one group of the CSV save item
        /// table: one per chosen channel and data type.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public int GetMeasDataCsvItemNum_Pw6001(int grp)
        {
            int num = 0;
            for (int i = 0; i < GetGroupItemNum_Pw6001(grp); i++)
            {
                CMeasItem item = m_MeasCSVSaveItems_Pw6001[grp][i];
                if (item == null)
                {
                    continue;
                }
                for (int ch = 0; ch < item.m_ChNum; ch++)
                {
                    for (int type = 0; type < item.m_DataTypeNum; type++)
                    {
                        if (item.GetSaveSetting(ch, type) == CheckState.Checked)
                        {
                            num++;
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// The chosen CSV save items as the instrument takes them: "label:channel:type" per
        /// chosen channel (from 1) and data type (from 0), joined by ','.
        /// </summary>
        internal string MakeCSVSaveItemList()
        {
            List<string> tokens = new List<string>();
            for (int grp = 0; grp < GetGroupNum_Pw6001(); grp++)
            {
                for (int i = 0; i < GetGroupItemNum_Pw6001(grp); i++)
                {
                    CMeasItem item = m_MeasCSVSaveItems_Pw6001[grp][i];
                    if (item == null)
                    {
                        continue;
                    }
                    for (int ch = 0; ch < item.m_ChNum; ch++)
                    {
                        for (int type = 0; type < item.m_DataTypeNum; type++)
                        {
                            if (item.GetSaveSetting(ch, type) == CheckState.Checked)
                            {
                                tokens.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", item.m_DispLabel, ch + 1, type));
                            }
                        }
                    }
                }
            }
            return string.Join(",", tokens.ToArray());
        }

        /// <summary>
        /// Chooses the CSV save items a list made by MakeCSVSaveItemList names and no others.
        /// </summary>
        /// <param name="list">The list.</param>
        internal void ApplyCSVSaveItemList(string list)
        {
            HashSet<string> chosen = new HashSet<string>(list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            for (int grp = 0; grp < GetGroupNum_Pw6001(); grp++)
            {
                for (int i = 0; i < GetGroupItemNum_Pw6001(grp); i++)
                {
                    CMeasItem item = m_MeasCSVSaveItems_Pw6001[grp][i];
                    if (item == null)
                    {
                        continue;
                    }
                    for (int ch = 0; ch < item.m_ChNum; ch++)
                    {
                        for (int type = 0; type < item.m_DataTypeNum; type++)
                        {
                            string token = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", item.m_DispLabel, ch + 1, type);
                            item.SetSaveSetting(chosen.Contains(token) ? CheckState.Checked : CheckState.Unchecked, ch, type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the CSV save item setting through ServiceNotifyEvent, after making the table.
        /// </summary>
        internal void RequestCSVSaveItemSetting()
        {
            InitializeCSVSaveItems();
            RaiseServiceNotifyEvent();
        }

        /// <summary>
        /// Deep copy of an item table whose items are CMeasItemPw6001; null for null.
        /// </summary>
        private static CMeasItem[][] CopyCSVSaveItemTable(CMeasItem[][] items)
        {
            if (items == null)
            {
                return null;
            }
            CMeasItem[][] copy = new CMeasItem[items.Length][];
            for (int grp = 0; grp < items.Length; grp++)
            {
                if (items[grp] == null)
                {
                    continue;
                }
                copy[grp] = new CMeasItem[items[grp].Length];
                for (int i = 0; i < items[grp].Length; i++)
                {
                    copy[grp][i] = (items[grp][i] != null) ? CopyAsPw6001Item(items[grp][i]) : null;
                }
            }
            return copy;
        }

        /// <summary>
        /// Deep copy of an item as a CMeasItemPw6001, with every field of the item.
        /// </summary>
        private static CMeasItemPw6001 CopyAsPw6001Item(CMeasItem item)
        {
            CMeasItem clone;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, item);
                stream.Position = 0;
                clone = (CMeasItem)formatter.Deserialize(stream);
            }
            CMeasItemPw6001 pw = clone as CMeasItemPw6001;
            if (pw == null)
            {
                pw = new CMeasItemPw6001();
                foreach (FieldInfo field in typeof(CMeasItem).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    field.SetValue(pw, field.GetValue(clone));
                }
            }
            return pw;
        }
    }

    /// <summary>
    /// The PW6001's CSV save items as a setting: a button that opens the CSV save item setting,
    /// and the list of chosen items, which the instrument is asked with ":CSV:ITEM?" and given
    /// with ':CSV:ITEM "list"'.
    /// </summary>
    public class CSettingCsvSaveItems : CSettingChoiceItem
    {
        /// <summary>
        /// The target whose CSV save item table the setting carries.
        /// </summary>
        private readonly CPw6001 m_Target;

        /// <summary>
        /// The button that opens the dialog, once registered.
        /// </summary>
        private Button m_Button;

        /// <summary>
        /// Creates the setting of a target.
        /// </summary>
        /// <param name="target">The target.</param>
        public CSettingCsvSaveItems(CPw6001 target)
            : base("CSV save items", ":CSV:ITEM", 0, new string[0])
        {
            m_Target = target;
        }

        /// <inheritdoc/>
        public override int RegistControl(TableLayoutPanel panel, int row)
        {
            panel.Controls.Add(MakeLabel(m_Label, System.Drawing.ContentAlignment.MiddleLeft), 0, row);
            m_Button = new Button();
            m_Button.AutoSize = true;
            m_Button.Anchor = AnchorStyles.Left;
            m_Button.Click += (sender, e) => m_Target.RequestCSVSaveItemSetting();
            panel.Controls.Add(m_Button, 1, row);
            UpdateControl();
            return 1;
        }

        /// <summary>
        /// Any list is a value; the instrument answers it in double quotes. Null when there is
        /// no quoted answer.
        /// </summary>
        protected override string FindChoice(string text)
        {
            string value = text.Trim();
            return value.StartsWith("\"") ? value.Trim('"') : null;
        }

        /// <inheritdoc/>
        protected override string CommandString(int index, string value)
        {
            return m_Command + " \"" + value + "\"";
        }

        /// <summary>
        /// Reads the list from the instrument and chooses its items in the table.
        /// </summary>
        public override bool Download(CCommTarget target)
        {
            bool result = base.Download(target);
            if (result)
            {
                m_Target.ApplyCSVSaveItemList(m_Setting[0]);
                RunOnControlThread(m_Button, UpdateControl);
            }
            return result;
        }

        /// <summary>
        /// Takes the list from the table, then sends it when it differs from the instrument's.
        /// </summary>
        public override bool Upload(CCommTarget target)
        {
            TakeFromTable();
            return base.Upload(target);
        }

        /// <summary>
        /// Takes the list from the table and shows it.
        /// </summary>
        internal void TakeFromTable()
        {
            m_Setting[0] = m_Target.MakeCSVSaveItemList();
            RunOnControlThread(m_Button, UpdateControl);
        }

        /// <summary>
        /// Shows the number of chosen items on the button.
        /// </summary>
        public override void UpdateControl()
        {
            if (m_Button != null)
            {
                m_Button.Text = string.Format(CultureInfo.InvariantCulture, "Select... ({0})", m_Target.GetMeasDataCsvItemNum_Pw6001());
            }
        }

        /// <inheritdoc/>
        public override void RestoreControlEnableStatus()
        {
            if (m_Button != null)
            {
                m_Button.Enabled = true;
            }
        }

        /// <inheritdoc/>
        public override void SaveValues(List<string> lines)
        {
            m_Setting[0] = m_Target.MakeCSVSaveItemList();
            base.SaveValues(lines);
        }

        /// <inheritdoc/>
        public override void LoadValues(Dictionary<string, string> values)
        {
            string text;
            if (values.TryGetValue(m_Command, out text))
            {
                m_Setting[0] = text;
                m_Target.ApplyCSVSaveItemList(text);
            }
        }
    }

    /// <summary>
    /// Setting groups shared by several models.
    /// </summary>
    public partial class CCommTarget
    {
        /// <summary>
        /// Groups of the PW3336 and PW3337 family.
        /// </summary>
        /// <param name="ch_num">Number of channels: 2 or 3.</param>
        protected static CSettingItems[] MakePw333xSettingItems(int ch_num)
        {
            bool three = (ch_num == 3);
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeChannelHeader(ch_num),
                    three
                        ? MakeChoice("Wiring", ":WIRing", 0, "1P2W*3", "1P3W&1P2W", "3P3W&1P2W", "3P3W2M", "3V3A", "3P3W3M", "3P4W")
                        : MakeChoice("Wiring", ":WIRing", 0, "1P2W*2", "1P3W", "3P3W", "3P3W2M"),
                    MakeUnitChoice("Voltage range", ":VOLTage:RANGe", ch_num, "V", "AUTO", "15", "30", "60", "150", "300", "600", "1000"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", ch_num, "A", "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20", "50", "100", "200", "500", "1000"),
                    three
                        ? MakeChoice("Sync source", ":SYNChronize:SOURce", ch_num, "U1", "U2", "U3", "I1", "I2", "I3", "DC")
                        : MakeChoice("Sync source", ":SYNChronize:SOURce", ch_num, "U1", "U2", "I1", "I2", "DC"),
                }, ch_num),
                new CSettingItems("Measurement", new CSettingItem[] { MakeAveraging() }, 1),
            };
        }

        /// <summary>
        /// Groups of the 3332 and 3333.
        /// </summary>
        protected static CSettingItems[] Make333xSettingItems()
        {
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeUnitChoice("Voltage range", ":VOLTage:RANGe", 1, "V", "AUTO", "15", "30", "60", "150", "300", "600", "1000"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", 1, "A", "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20", "50"),
                }, 1),
                new CSettingItems("Measurement", new CSettingItem[] { MakeAveraging() }, 1),
            };
        }

        /// <summary>
        /// Groups of the PW3390 and 3390.
        /// </summary>
        protected static CSettingItems[] Make3390SettingItems()
        {
            return new CSettingItems[]
            {
                new CSettingItems("Input", new CSettingItem[]
                {
                    MakeChannelHeader(4),
                    MakeChoice("Wiring", ":WIRing", 0, "1P2W", "1P3W", "3P3W2M", "3V3A", "3P3W3M", "3P4W"),
                    MakeUnitChoice("Voltage range", ":VOLTage:RANGe", 4, "V", "AUTO", "15", "30", "60", "150", "300", "600", "1500"),
                    MakeUnitChoice("Current range", ":CURRent:RANGe", 4, "A", "AUTO", "0.1", "0.2", "0.5", "1", "2", "5", "10", "20", "50"),
                    MakeChoice("Sync source", ":SYNChronize:SOURce", 4, "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4", "EXT", "DC"),
                }, 4),
                new CSettingItems("Measurement", new CSettingItem[]
                {
                    MakeAveraging(),
                    new CSettingChoiceItem("Data update rate", ":RATE", 0,
                        new string[] { "50", "200" },
                        new string[] { "50 ms", "200 ms" }),
                }, 1),
            };
        }
    }
}
