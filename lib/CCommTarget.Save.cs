using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Saving measured values to CSV: which items of the item table are saved (the save flags of
    /// CMeasItem), the CSV columns they give, and the integration the main window starts and
    /// stops with an interval save.
    /// </summary>
    /// <remarks>
    /// A saved column is a checked channel and data type of an item that exists on that channel;
    /// an item with harmonic orders (m_MaxOrd above 0) gives one column per checked order
    /// instead. Columns follow the item table: group, item, channel, data type, order. The item
    /// table is not stored with the settings, so the save flags are kept in m_SaveItemSetting as
    /// texts "group\titem\tchannel\ttype[\torder]" made of the labels, and put back into the item
    /// table when it is built.
    /// </remarks>
    public partial class CCommTarget
    {
        /// <summary>
        /// One saved CSV column.
        /// </summary>
        private struct SaveColumn
        {
            /// <summary>The item.</summary>
            public CMeasItem item;

            /// <summary>Channel.</summary>
            public int ch;

            /// <summary>Data type.</summary>
            public int type;

            /// <summary>Harmonic order; -1 for an item without orders.</summary>
            public int ord;
        }

        /// <summary>
        /// Save flags in the form stored with the settings; null when none was stored.
        /// </summary>
        [OptionalField]
        private string[] m_SaveItemSetting;

        /// <summary>
        /// Harmonic order range of the harmonics window (window 2) of the target this object was
        /// made from; the save item setting dialog's copy saves the orders of this range.
        /// </summary>
        [NonSerialized]
        private HARM_ORD_RANGE m_HarmOrdOfOriginal;

        #region Save flags

        /// <summary>
        /// Takes over the save flags of another item table, item by item where the labels match.
        /// The flags are copied, so later edits of either table leave the other alone. A null
        /// table changes nothing.
        /// </summary>
        /// <param name="items">The table to copy, indexed by group and item.</param>
        public virtual void SetMeasItems(CMeasItem[][] items)
        {
            if ((items == null) || (items == m_MeasItems))
            {
                return;
            }
            CMeasItem[][] own = MeasItems;
            lock (GetMeasDataSyncObject())
            {
                for (int grp = 0; grp < own.Length; grp++)
                {
                    for (int item_no = 0; (own[grp] != null) && (item_no < own[grp].Length); item_no++)
                    {
                        CMeasItem item = own[grp][item_no];
                        CMeasItem source = ((grp < items.Length) && (items[grp] != null) && (item_no < items[grp].Length)) ? items[grp][item_no] : null;
                        if ((item != null) && (source != null) && (source.m_DispLabel == item.m_DispLabel))
                        {
                            item.CopySaveSettingFrom(source);
                        }
                    }
                }
            }
            NormalizeSaveSetting();
        }

        /// <summary>
        /// Puts the save flags into the form stored with the settings (labels of group, item,
        /// channel and data type), which does not depend on where the model keeps its items.
        /// </summary>
        public virtual void NormalizeSaveSetting()
        {
            if (m_MeasItems != null)
            {
                m_SaveItemSetting = MakeSaveItemSetting();
            }
        }

        /// <summary>
        /// Prepares the save item setting dialog's copy of the target. Pass 0 (before the
        /// communication settings and the save flags are applied) builds the item table and the
        /// window settings the dialog reads; pass 1 (after) gives the harmonics window the order
        /// range of the target the copy was made from (else the whole range), by which ticked
        /// harmonic items save their orders, and clears the flags of items the dialog locks, so
        /// the counts shown are what will be saved.
        /// </summary>
        /// <param name="called_by_instrument_setting">True when opened from the instrument setting.</param>
        /// <param name="process_type">0 before the settings are applied, 1 after.</param>
        public virtual void PreProcess4SaveItemSetting(bool called_by_instrument_setting, int process_type)
        {
            GetGroupNum();
            if (process_type == 0)
            {
                if (m_DispSetting == null)
                {
                    m_DispSetting = new CDispSetting[] { new CDispSetting(32, 5, false), new CDispSetting(64, 0, true), new CDispSetting(3, 0, false) };
                }
                return;
            }
            CDispSetting harm = m_DispSetting[2];
            if (harm.HarmOrd.upper_limit == 0)
            {
                harm.HarmOrd = m_HarmOrdOfOriginal;
                if (harm.HarmOrd.upper_limit == 0)
                {
                    harm.HarmOrd = m_HarmOrd;
                    harm.HarmOrd.Reset();
                }
            }
            CMeasItem.OPTION locked = called_by_instrument_setting ? CMeasItem.OPTION.SAVE : CMeasItem.OPTION.NOT_SAVE;
            for (int grp = 0; grp < GetGroupNum(); grp++)
            {
                for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
                {
                    CMeasItem item = GetMeasItem(grp, item_no);
                    if ((item != null) && item.Option.HasFlag(locked))
                    {
                        item.CopySaveSettingFrom(new CMeasItem());
                    }
                }
            }
        }

        /// <summary>
        /// True when an item exists on a channel, so its data types can be chosen for saving. An
        /// item that exists only as the sum is chosen on channel 0.
        /// </summary>
        /// <param name="called_by_instrument_setting">True when asked for the instrument setting.</param>
        /// <param name="item">The item.</param>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="type">Data type number.</param>
        public virtual bool IsMeasItemEnable(bool called_by_instrument_setting, CMeasItem item, int ch, int type)
        {
            if ((item == null) || (type < 0) || (type >= item.m_DataTypeNum))
            {
                return false;
            }
            return item.IsEnable(ch) || ((item.m_ChExistAttr == 0x80000000) && (ch == 0));
        }

        /// <summary>
        /// Takes over the save flags of the save item setting dialog's copy (after OK), and the
        /// harmonic order range its harmonics window was given there.
        /// </summary>
        /// <param name="source">The edited copy.</param>
        public virtual void CopySaveSetting(CCommTarget source)
        {
            SetMeasItems(source.m_MeasItems);
            if ((m_DispSetting != null) && (source.m_DispSetting != null) && (source.m_DispSetting[2].HarmOrd.upper_limit != 0))
            {
                m_DispSetting[2].HarmOrd = source.m_DispSetting[2].HarmOrd;
            }
        }

        /// <summary>
        /// The save flags as texts "group\titem\tchannel\ttype[\torder]".
        /// </summary>
        private string[] MakeSaveItemSetting()
        {
            List<string> keys = new List<string>();
            ForEachSaveKey(MeasItems, (item, ch, type, ord, key) =>
            {
                CheckState state = (ord < 0) ? item.GetSaveSetting(ch, type) : item.GetSaveSettingOrd(ch, type, ord);
                if (state == CheckState.Checked)
                {
                    keys.Add(key);
                }
            });
            return keys.ToArray();
        }

        /// <summary>
        /// Calls visit for each channel and data type of every item of a table with its stored text
        /// and an order of -1, then for each harmonic order of it with the order added to the text.
        /// </summary>
        private void ForEachSaveKey(CMeasItem[][] items, Action<CMeasItem, int, int, int, string> visit)
        {
            for (int grp = 0; grp < items.Length; grp++)
            {
                for (int item_no = 0; (items[grp] != null) && (item_no < items[grp].Length); item_no++)
                {
                    CMeasItem item = items[grp][item_no];
                    for (int ch = 0; (item != null) && (ch < item.m_ChNum); ch++)
                    {
                        for (int type = 0; type < item.m_DataTypeNum; type++)
                        {
                            string key = GetGroupLabal(grp) + "\t" + item.m_DispLabel + "\t" + GetMeasItemChLabel(ch, false) + "\t" + item.GetDataTypeString(type);
                            visit(item, ch, type, -1, key);
                            for (int ord = 0; (item.m_MaxOrd > 0) && (ord <= item.m_MaxOrd); ord++)
                            {
                                visit(item, ch, type, ord, key + "\t" + ord.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the stored save flags into the item table just built; called by the item table
        /// when it is built.
        /// </summary>
        private void ApplyStoredSaveSetting()
        {
            if ((m_SaveItemSetting == null) || (m_MeasItems == null))
            {
                return;
            }
            HashSet<string> keys = new HashSet<string>(m_SaveItemSetting);
            ForEachSaveKey(m_MeasItems, (item, ch, type, ord, key) =>
            {
                if (!keys.Contains(key))
                {
                    return;
                }
                if (ord < 0)
                {
                    item.SetSaveSetting(CheckState.Checked, ch, type);
                }
                else
                {
                    item.SetSaveSettingOrd(CheckState.Checked, ch, type, ord);
                }
            });
        }

        /// <summary>
        /// Takes the save flags of the target a model object is made from (see the copy
        /// constructor).
        /// </summary>
        /// <param name="original">The target copied.</param>
        private void CopySaveItemSettingFrom(CCommTarget original)
        {
            m_SaveItemSetting = (original.m_MeasItems != null) ? original.MakeSaveItemSetting() : original.m_SaveItemSetting;
            if ((original.m_DispSetting != null) && (original.m_DispSetting.Length > 2) && (original.m_DispSetting[2] != null))
            {
                m_HarmOrdOfOriginal = original.m_DispSetting[2].HarmOrd;
            }
        }

        /// <summary>
        /// Stores the present save flags with the target when the settings are written.
        /// </summary>
        [OnSerializing]
        private void OnSerializingSaveItemSetting(StreamingContext context)
        {
            NormalizeSaveSetting();
        }

        #endregion

        #region CSV columns

        /// <summary>
        /// The saved columns of groups first_grp..last_grp, in table order.
        /// </summary>
        private List<SaveColumn> GetSaveColumns(int first_grp, int last_grp)
        {
            List<SaveColumn> columns = new List<SaveColumn>();
            for (int grp = Math.Max(0, first_grp); (grp <= last_grp) && (grp < GetGroupNum()); grp++)
            {
                for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
                {
                    CMeasItem item = GetMeasItem(grp, item_no);
                    for (int ch = 0; (item != null) && (ch < item.m_ChNum); ch++)
                    {
                        for (int type = 0; type < item.m_DataTypeNum; type++)
                        {
                            if ((item.GetSaveSetting(ch, type) != CheckState.Checked) || !IsMeasItemEnable(false, item, ch, type))
                            {
                                continue;
                            }
                            SaveColumn column = new SaveColumn();
                            column.item = item;
                            column.ch = ch;
                            column.type = type;
                            column.ord = -1;
                            if (item.m_MaxOrd <= 0)
                            {
                                columns.Add(column);
                                continue;
                            }
                            for (int ord = 0; ord <= item.m_MaxOrd; ord++)
                            {
                                if (item.GetSaveSettingOrd(ch, type, ord) == CheckState.Checked)
                                {
                                    column.ord = ord;
                                    columns.Add(column);
                                }
                            }
                        }
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Number of CSV columns of the saved items.
        /// </summary>
        public virtual int GetMeasDataCsvItemNum()
        {
            return GetSaveColumns(0, int.MaxValue).Count;
        }

        /// <summary>
        /// Number of CSV columns of the saved items of a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual int GetMeasDataCsvItemNum(int grp)
        {
            return GetSaveColumns(grp, grp).Count;
        }

        /// <summary>
        /// Column labels of the saved items joined by the CSV delimiter, one per column of
        /// GetMeasDataCsvString: the item label, then the channel (for items on several
        /// channels), the data type (for items with several) and the order (harmonics), joined
        /// by '_', e.g. "Urms_CH1", "Upk_CH2_+pk", "P_Σ".
        /// </summary>
        /// <param name="unit_disp">True to add the unit in brackets, e.g. "Urms_CH1(V)".</param>
        public virtual string GetMeasDataLabelCsvString(bool unit_disp)
        {
            List<string> labels = new List<string>();
            foreach (SaveColumn column in GetSaveColumns(0, int.MaxValue))
            {
                CMeasItem item = column.item;
                string label = item.m_DispLabel;
                if ((item.m_ChNum > 1) && (item.m_ChExistAttr != 0x80000000))
                {
                    label += "_" + GetMeasItemChLabel(column.ch, false);
                }
                if (item.m_DataTypeNum > 1)
                {
                    label += "_" + item.GetDataTypeString(column.type);
                }
                if (column.ord >= 0)
                {
                    label += "_" + column.ord.ToString(CultureInfo.InvariantCulture);
                }
                if (unit_disp && (item.m_MeasUnit.Length > 0))
                {
                    label += "(" + item.m_MeasUnit + ")";
                }
                labels.Add(label);
            }
            return string.Join(NumStringUtility.GetCsvDelim(), labels.ToArray());
        }

        /// <summary>
        /// The latest values of the saved columns joined by the CSV delimiter, without a leading
        /// one; a missing value is an empty column. Numbers have five significant digits, with
        /// '.' as decimal sign, and no unit.
        /// </summary>
        public virtual string GetMeasDataCsvString()
        {
            List<SaveColumn> columns = GetSaveColumns(0, int.MaxValue);
            string[] values = new string[columns.Count];
            lock (GetMeasDataSyncObject())
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    values[i] = columns[i].item.GetMeasValueString(columns[i].ch, columns[i].type, Math.Max(0, columns[i].ord), false);
                }
            }
            return string.Join(NumStringUtility.GetCsvDelim(), values);
        }

        #endregion

        #region Integration

        /// <summary>
        /// Starts, stops or resets the instrument's integration (":INTEGrate:STARt", ":STOP",
        /// ":RESet") and reads the state back into IntegState.
        /// </summary>
        /// <param name="state">RESET, START or STOP.</param>
        /// <returns>True when the instrument is then in that state.</returns>
        public virtual bool SetIntegState(INTEG_STATE state)
        {
            string command;
            switch (state)
            {
                case INTEG_STATE.START:
                    command = ":INTEGrate:STARt";
                    break;
                case INTEG_STATE.STOP:
                    command = ":INTEGrate:STOP";
                    break;
                default:
                    command = ":INTEGrate:RESet";
                    break;
            }
            if (SendCommand(command) <= 0)
            {
                return false;
            }
            ReadIntegState();
            return m_IntegState == state;
        }

        #endregion
    }
}
