using System;
using System.Globalization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// One measurement item of a target (for example a voltage): its label, which channels and
    /// data types it has, and which of them are saved to file.
    /// </summary>
    [Serializable]
    public class CMeasItem
    {
        /// <summary>
        /// Save attributes of an item
        /// </summary>
        [Flags]
        public enum OPTION
        {
            /// <summary>
            /// No attribute
            /// </summary>
            NONE = 0,
            /// <summary>
            /// Locked in the save item setting opened from the instrument setting.
            /// </summary>
            SAVE = 0x0001,
            /// <summary>
            /// Locked in the program's save item setting: not saved to file.
            /// </summary>
            NOT_SAVE = 0x0002,
        }

        /// <summary>
        /// Where a data type name is shown, since the wording differs per place.
        /// </summary>
        public enum MEAS_ITEM_TYPE_PURPOSE
        {
            /// <summary>
            /// Item menus
            /// </summary>
            ITEM,
            /// <summary>
            /// Save item setting
            /// </summary>
            FOR_SAVE_SETTING,
            /// <summary>
            /// Check lists of data types
            /// </summary>
            TYPE_OF_LIST,
            /// <summary>
            /// Harmonic list and its menus
            /// </summary>
            HARMONIC,
        }

        /// <summary>
        /// Label shown for the item
        /// </summary>
        public string m_DispLabel = string.Empty;

        /// <summary>
        /// Channels the item exists on, one bit per channel (bit 0 is channel 0). 0 means the item
        /// is absent; 0x80000000 means it exists only as the sum (Σ).
        /// </summary>
        public uint m_ChExistAttr = 0;

        /// <summary>
        /// Number of channels
        /// </summary>
        public int m_ChNum = 0;

        /// <summary>
        /// Number of data types (for example value, maximum, minimum)
        /// </summary>
        public int m_DataTypeNum = 0;

        /// <summary>
        /// Unit of the measured value
        /// </summary>
        public string m_MeasUnit = string.Empty;

        /// <summary>
        /// Highest harmonic order the item has; 0 for an item without orders.
        /// </summary>
        public int m_MaxOrd = 0;

        /// <summary>
        /// Save attributes
        /// </summary>
        private OPTION m_Option = OPTION.NONE;

        /// <summary>
        /// Save state per channel and data type, made on first use.
        /// </summary>
        private CheckState[,] m_SaveSetting = null;

        /// <summary>
        /// Save state per channel, data type and order 0..m_MaxOrd, made on first use.
        /// </summary>
        private CheckState[,,] m_SaveSettingOrd = null;

        /// <summary>
        /// Save attributes
        /// </summary>
        public OPTION Option
        {
            get { return m_Option; }
            set { m_Option = value; }
        }

        /// <summary>
        /// Names of the data types, one per type; "" for the only type of a one-type item.
        /// </summary>
        public string[] m_DataTypeNames = new string[] { string.Empty };

        /// <summary>
        /// Name the instrument knows the item by in the value query; the channel's query suffix
        /// (and the data type's) completes it, e.g. "U" + "1" for the voltage of channel 1.
        /// </summary>
        public string m_QueryName = string.Empty;

        /// <summary>
        /// Query suffix of each data type, added to m_QueryName before the channel's suffix.
        /// </summary>
        public string[] m_DataTypeQueryNames = new string[] { string.Empty };

        /// <summary>
        /// Latest values by channel, data type and order (see ValueIndex); NaN where none.
        /// </summary>
        [NonSerialized]
        private double[] m_Values = null;

        /// <summary>
        /// Whether the item can be chosen on a channel.
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="use_old_setting">passed by the harmonic list and the calculation menus</param>
        public bool IsEnable(int ch, bool use_old_setting = false)
        {
            return (0 <= ch) && (ch < m_ChNum) && (ch < 31) && ((m_ChExistAttr & (1u << ch)) != 0);
        }

        /// <summary>
        /// Name of a data type as shown at the given place. The save and type lists name the
        /// only type of a one-type item by the item's label, so its check box has a text.
        /// </summary>
        public string GetDataTypeString(int type, MEAS_ITEM_TYPE_PURPOSE purpose = MEAS_ITEM_TYPE_PURPOSE.ITEM)
        {
            string name = string.Empty;
            if ((m_DataTypeNames != null) && (0 <= type) && (type < m_DataTypeNames.Length))
            {
                name = m_DataTypeNames[type];
            }
            if (string.IsNullOrEmpty(name) && (type < m_DataTypeNum)
                && ((purpose == MEAS_ITEM_TYPE_PURPOSE.FOR_SAVE_SETTING) || (purpose == MEAS_ITEM_TYPE_PURPOSE.TYPE_OF_LIST)))
            {
                name = m_DispLabel;
            }
            return name;
        }

        /// <summary>
        /// Data type index of a data type name; 0 when no type has the name.
        /// </summary>
        public int GetDataType(string type_name)
        {
            int type = 0;
            if (m_DataTypeNames != null)
            {
                int found = Array.IndexOf(m_DataTypeNames, type_name);
                if (found >= 0)
                {
                    type = found;
                }
            }
            return type;
        }

        /// <summary>
        /// Latest measured value as text; an empty string when there is no value. Values with a
        /// unit get five significant digits and an SI prefix ("100.02 V", "1.7321 kW"); without
        /// the unit the plain number is given ("50.000").
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="type">data type</param>
        /// <param name="ord">harmonic order (0 for items without orders)</param>
        /// <param name="with_unit">true appends the unit</param>
        public string GetMeasValueString(int ch, int type, int ord, bool with_unit)
        {
            double value = GetMeasValue(ch, type, ord);
            if (double.IsNaN(value))
            {
                return string.Empty;
            }
            string prefix = string.Empty;
            if (with_unit && IsPrefixedUnit(m_MeasUnit))
            {
                double abs = Math.Abs(value);
                if (abs >= 1e6)
                {
                    value /= 1e6;
                    prefix = "M";
                }
                else if (abs >= 1e3)
                {
                    value /= 1e3;
                    prefix = "k";
                }
                else if ((abs < 1.0) && (abs >= 1e-3))
                {
                    value *= 1e3;
                    prefix = "m";
                }
            }
            int int_digits = (Math.Abs(value) < 1.0) ? 1 : (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
            int decimals = Math.Max(0, 5 - int_digits);
            if ((decimals > 0) && (Math.Round(Math.Abs(value), decimals) >= Math.Pow(10, Math.Max(1, int_digits))))
            {
                // Rounding adds a digit (99.9996 gives 100.00, not 100.000).
                decimals--;
            }
            string text = value.ToString("F" + decimals, CultureInfo.InvariantCulture);
            if (with_unit && ((prefix.Length > 0) || (m_MeasUnit.Length > 0)))
            {
                text += " " + prefix + m_MeasUnit;
            }
            return text;
        }

        /// <summary>
        /// Latest measured value; NaN when there is none.
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="type">data type</param>
        /// <param name="ord">harmonic order (0 for items without orders)</param>
        public double GetMeasValue(int ch, int type, int ord)
        {
            int index = ValueIndex(ch, type, ord);
            double[] values = m_Values;
            if ((index < 0) || (values == null))
            {
                return double.NaN;
            }
            return values[index];
        }

        /// <summary>
        /// Stores a value read from the instrument; NaN marks it as missing. The caller holds the
        /// target's measured data lock.
        /// </summary>
        internal void SetMeasValue(int ch, int type, int ord, double value)
        {
            int index = ValueIndex(ch, type, ord);
            if (index < 0)
            {
                return;
            }
            if (m_Values == null)
            {
                m_Values = new double[Math.Max(1, m_ChNum) * Math.Max(1, m_DataTypeNum) * (m_MaxOrd + 1)];
                for (int i = 0; i < m_Values.Length; i++)
                {
                    m_Values[i] = double.NaN;
                }
            }
            m_Values[index] = value;
        }

        /// <summary>
        /// Position of a value in m_Values; -1 outside the item. A Σ-only item keeps its value
        /// at channel 0.
        /// </summary>
        private int ValueIndex(int ch, int type, int ord)
        {
            int ch_num = Math.Max(1, m_ChNum);
            int type_num = Math.Max(1, m_DataTypeNum);
            if ((ch < 0) || (ch >= ch_num) || (type < 0) || (type >= type_num) || (ord < 0) || (ord > m_MaxOrd))
            {
                return -1;
            }
            return ((ch * type_num) + type) * (m_MaxOrd + 1) + ord;
        }

        /// <summary>
        /// True for units shown with an SI prefix (k, M, m).
        /// </summary>
        private static bool IsPrefixedUnit(string unit)
        {
            switch (unit)
            {
                case "V":
                case "A":
                case "W":
                case "VA":
                case "var":
                case "Wh":
                case "Ah":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Save state of a channel and data type; Unchecked when never set.
        /// </summary>
        public CheckState GetSaveSetting(int ch, int type)
        {
            CheckState state = CheckState.Unchecked;
            if (m_SaveSetting != null
                && ch >= 0 && ch < m_SaveSetting.GetLength(0)
                && type >= 0 && type < m_SaveSetting.GetLength(1))
            {
                state = m_SaveSetting[ch, type];
            }
            return state;
        }

        /// <summary>
        /// Sets the save state of a channel and data type. A channel or data type the item does
        /// not have is ignored.
        /// </summary>
        public void SetSaveSetting(CheckState state, int ch, int type)
        {
            if ((ch < 0) || (ch >= m_ChNum) || (type < 0) || (type >= m_DataTypeNum))
            {
                return;
            }
            if (m_SaveSetting == null)
            {
                m_SaveSetting = new CheckState[m_ChNum, m_DataTypeNum];
            }
            m_SaveSetting[ch, type] = state;
        }

        /// <summary>
        /// Save state of one harmonic order of a channel and data type; Unchecked when never set.
        /// </summary>
        public CheckState GetSaveSettingOrd(int ch, int type, int ord)
        {
            CheckState state = CheckState.Unchecked;
            if (m_SaveSettingOrd != null
                && ch >= 0 && ch < m_SaveSettingOrd.GetLength(0)
                && type >= 0 && type < m_SaveSettingOrd.GetLength(1)
                && ord >= 0 && ord < m_SaveSettingOrd.GetLength(2))
            {
                state = m_SaveSettingOrd[ch, type, ord];
            }
            return state;
        }

        /// <summary>
        /// Takes over the save states of another item (copies, so later edits of either leave the
        /// other alone). Channels, data types and orders this item does not have are left out.
        /// </summary>
        internal void CopySaveSettingFrom(CMeasItem source)
        {
            m_SaveSetting = null;
            m_SaveSettingOrd = null;
            for (int ch = 0; ch < m_ChNum; ch++)
            {
                for (int type = 0; type < m_DataTypeNum; type++)
                {
                    CheckState state = source.GetSaveSetting(ch, type);
                    if (state != CheckState.Unchecked)
                    {
                        SetSaveSetting(state, ch, type);
                    }
                    for (int ord = 0; ord <= m_MaxOrd; ord++)
                    {
                        state = source.GetSaveSettingOrd(ch, type, ord);
                        if (state != CheckState.Unchecked)
                        {
                            SetSaveSettingOrd(state, ch, type, ord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the save state of one harmonic order of a channel and data type. Orders outside
        /// 0..m_MaxOrd, and channels or data types the item does not have, are ignored.
        /// </summary>
        public void SetSaveSettingOrd(CheckState state, int ch, int type, int ord)
        {
            if (ord < 0 || ord > m_MaxOrd || ch < 0 || ch >= m_ChNum || type < 0 || type >= m_DataTypeNum)
            {
                return;
            }
            if (m_SaveSettingOrd == null)
            {
                m_SaveSettingOrd = new CheckState[m_ChNum, m_DataTypeNum, m_MaxOrd + 1];
            }
            m_SaveSettingOrd[ch, type, ord] = state;
        }
    }

    /// <summary>
    /// Measurement item of a PW6001.
    /// </summary>
    [Serializable]
    public class CMeasItemPw6001 : CMeasItem
    {
    }
}
