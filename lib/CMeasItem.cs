using System;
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
        /// Whether the item can be chosen on a channel.
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="use_old_setting">passed by the harmonic list and the calculation menus</param>
        public bool IsEnable(int ch, bool use_old_setting = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Name of a data type as shown at the given place.
        /// </summary>
        public string GetDataTypeString(int type, MEAS_ITEM_TYPE_PURPOSE purpose = MEAS_ITEM_TYPE_PURPOSE.ITEM)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Data type index of a data type name.
        /// </summary>
        public int GetDataType(string type_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Latest measured value as text; an empty string when there is no value.
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="type">data type</param>
        /// <param name="ord">harmonic order (0 for items without orders)</param>
        /// <param name="with_unit">true appends the unit</param>
        public string GetMeasValueString(int ch, int type, int ord, bool with_unit)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Latest measured value.
        /// </summary>
        /// <param name="ch">channel</param>
        /// <param name="type">data type</param>
        /// <param name="ord">harmonic order (0 for items without orders)</param>
        public double GetMeasValue(int ch, int type, int ord)
        {
            throw new NotImplementedException();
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
        /// Sets the save state of a channel and data type.
        /// </summary>
        public void SetSaveSetting(CheckState state, int ch, int type)
        {
            if (m_SaveSetting == null)
            {
                m_SaveSetting = new CheckState[m_ChNum, m_DataTypeNum];
            }
            m_SaveSetting[ch, type] = state;
        }

        /// <summary>
        /// Sets the save state of one harmonic order of a channel and data type. Orders outside
        /// 0..m_MaxOrd do not exist for the item and are ignored.
        /// </summary>
        public void SetSaveSettingOrd(CheckState state, int ch, int type, int ord)
        {
            if (ord < 0 || ord > m_MaxOrd)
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
