using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Display settings of one window type of a target: the items shown in its rows, its options,
    /// its harmonic rows and order range, and the window's position and size.
    /// </summary>
    [Serializable]
    public class CDispSetting
    {
        /// <summary>
        /// One displayed or selected measurement item. target_no is the target's slot, or a marker:
        /// 1000 a calculation result (its number in group), 1100 a constant, -1 nothing. group
        /// -1 means OFF and 1000 a calculation. A value type, so an assignment copies it.
        /// </summary>
        [Serializable]
        public struct MEAS_ITEM_LIST_ELEMENT
        {
            /// <summary>
            /// Target slot, or 1000 (calculation result), 1100 (constant), -1 (none)
            /// </summary>
            public int target_no;

            /// <summary>
            /// Group in the target's item table; -1 OFF, 1000 calculation
            /// </summary>
            public int group;

            /// <summary>
            /// Item in the group
            /// </summary>
            public int item_no;

            /// <summary>
            /// Channel
            /// </summary>
            public int ch;

            /// <summary>
            /// Data type
            /// </summary>
            public int type;

            /// <summary>
            /// Harmonic order
            /// </summary>
            public int ord;

            /// <summary>
            /// Additional value
            /// </summary>
            public int option;

            /// <summary>
            /// Constructor. Values left out are 0.
            /// </summary>
            public MEAS_ITEM_LIST_ELEMENT(int target_no, int group, int item_no = 0, int ch = 0, int type = 0, int ord = 0, int option = 0)
            {
                this.target_no = target_no;
                this.group = group;
                this.item_no = item_no;
                this.ch = ch;
                this.type = type;
                this.ord = ord;
                this.option = option;
            }
        }

        /// <summary>
        /// One row of the harmonic list: the harmonic item (item_no indexes the target's harmonic
        /// items), channel and data type, and per sub-item (0 level, 1 content percentage, 2 phase
        /// angle) whether it is shown and saved. group -1 means OFF. A value type, so an
        /// assignment copies it.
        /// </summary>
        [Serializable]
        public struct HARM_ITEM_LIST_ELEMENT
        {
            /// <summary>
            /// Target ID
            /// </summary>
            public int target_no;

            /// <summary>
            /// Harmonic group in the target's item table; -1 OFF
            /// </summary>
            public int group;

            /// <summary>
            /// Index of the target's harmonic item
            /// </summary>
            public int item_no;

            /// <summary>
            /// Channel
            /// </summary>
            public int ch;

            /// <summary>
            /// Data type
            /// </summary>
            public int type;

            /// <summary>
            /// Shown sub-items, one bit per sub-item index
            /// </summary>
            private uint m_DispFlags;

            /// <summary>
            /// Saved sub-items, one bit per sub-item index
            /// </summary>
            private uint m_SaveFlags;

            /// <summary>
            /// Constructor. No sub-item is shown or saved.
            /// </summary>
            public HARM_ITEM_LIST_ELEMENT(int target_no, int group, int item_no, int ch, int type)
            {
                this.target_no = target_no;
                this.group = group;
                this.item_no = item_no;
                this.ch = ch;
                this.type = type;
                m_DispFlags = 0;
                m_SaveFlags = 0;
            }

            /// <summary>
            /// Whether a sub-item (0 level, 1 content percentage, 2 phase angle) is shown.
            /// </summary>
            public bool IsDispEnable(int sub_index)
            {
                return (m_DispFlags & (1u << sub_index)) != 0;
            }

            /// <summary>
            /// Shows or hides a sub-item.
            /// </summary>
            public void SetDisp(int sub_index, bool enable)
            {
                m_DispFlags = WithFlag(m_DispFlags, sub_index, enable);
            }

            /// <summary>
            /// Whether a sub-item is saved.
            /// </summary>
            public bool IsSaveEnable(int sub_index)
            {
                return (m_SaveFlags & (1u << sub_index)) != 0;
            }

            /// <summary>
            /// Sets whether a sub-item is saved.
            /// </summary>
            public void SetSave(int sub_index, bool enable)
            {
                m_SaveFlags = WithFlag(m_SaveFlags, sub_index, enable);
            }

            /// <summary>
            /// The flags with the bit of a sub-item set or cleared.
            /// </summary>
            private static uint WithFlag(uint flags, int sub_index, bool enable)
            {
                return enable ? (flags | (1u << sub_index)) : (flags & ~(1u << sub_index));
            }
        }

        /// <summary>
        /// Items shown in the window's rows
        /// </summary>
        public MEAS_ITEM_LIST_ELEMENT[] m_DispItemList;

        /// <summary>
        /// Window options, indexed by the window's option numbers. 0 means not set.
        /// </summary>
        public uint[] m_DispOption;

        /// <summary>
        /// Whether waveform data is transmitted for display
        /// </summary>
        public bool m_WaveDispTransmitMode;

        /// <summary>
        /// Rows of the harmonic list; null until PrepareHarmItemList runs.
        /// </summary>
        public HARM_ITEM_LIST_ELEMENT[] m_DispHarmItemList = null;

        /// <summary>
        /// Harmonic order range of the window. A field, so it can be changed in place.
        /// </summary>
        public HARM_ORD_RANGE HarmOrd;

        /// <summary>
        /// Position and size of the window; null until it has been closed once.
        /// </summary>
        public CFormSizeInformation FormSizeInfo = null;

        /// <summary>
        /// Constructor. Every row starts OFF and every option at 0.
        /// </summary>
        /// <param name="item_num">number of rows</param>
        /// <param name="option_num">number of options</param>
        /// <param name="wave_disp_transmit_mode">whether waveform data is transmitted for display</param>
        public CDispSetting(int item_num, int option_num, bool wave_disp_transmit_mode)
        {
            m_DispItemList = new MEAS_ITEM_LIST_ELEMENT[item_num];
            for (int i = 0; i < item_num; i++)
            {
                m_DispItemList[i] = new MEAS_ITEM_LIST_ELEMENT(-1, -1);
            }
            m_DispOption = new uint[option_num];
            m_WaveDispTransmitMode = wave_disp_transmit_mode;
        }

        /// <summary>
        /// Makes the harmonic rows, all OFF.
        /// </summary>
        /// <param name="item_num">number of rows</param>
        public void PrepareHarmItemList(int item_num)
        {
            m_DispHarmItemList = new HARM_ITEM_LIST_ELEMENT[item_num];
            for (int i = 0; i < item_num; i++)
            {
                m_DispHarmItemList[i] = new HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0);
            }
        }
    }
}
