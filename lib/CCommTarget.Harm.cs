using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Harmonics: the harmonic group of the item table, the harmonic rows of the harmonic list
    /// (window type 2), the ranges its graphs scale to, its requests and the harmonic polling.
    /// </summary>
    /// <remarks>
    /// A model with harmonics (HasHarmItems) gets a last group "Harmonics" holding, for
    /// voltage, current and power, a level, a content percentage and a phase angle item, each
    /// with the orders 0 to HARM_MAX_ORD on the input channels. Each names its values for the
    /// instrument by m_QueryName + the channel's query suffix, e.g. "HU1" (voltage levels of
    /// CH1), "HIC2" (current contents of CH2), "HPPH3" (power phase angles of CH3). One cycle
    /// reads every listed harmonic item with one query: ":HARMonic? name,name,..." answers the
    /// values of orders 0 to 50 of each name in turn, all joined by ','. ":MEASure:RANGe? n"
    /// answers the voltage and current ranges of input channel n (from 1) in V and A, joined
    /// by ','.
    /// </remarks>
    public partial class CCommTarget
    {
        /// <summary>
        /// Highest harmonic order of the harmonic items.
        /// </summary>
        public const int HARM_MAX_ORD = 50;

        /// <summary>
        /// Group number of the harmonic items; -1 when there are none.
        /// </summary>
        [NonSerialized]
        private int m_HarmGroupNo = -1;

        /// <summary>
        /// Harmonic items read every cycle, one query name each (all orders); replaced as a
        /// whole by SetItemListForDataUpdate.
        /// </summary>
        [NonSerialized]
        private CommItem[] m_HarmCommItems;

        /// <summary>
        /// Voltage ranges by channel of the item table as last read; 0 where not known.
        /// </summary>
        [NonSerialized]
        private double[] m_RangeU;

        /// <summary>
        /// Current ranges by channel of the item table as last read; 0 where not known.
        /// </summary>
        [NonSerialized]
        private double[] m_RangeI;

        #region Item table

        /// <summary>
        /// True for a model that measures harmonics.
        /// </summary>
        protected virtual bool HasHarmItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the harmonic group to an item table being built, when the model has harmonics,
        /// and sets m_MeasHarmItems (0 voltage, 1 current, 2 power) and m_HarmOrd (orders 0 to
        /// HARM_MAX_ORD). The frequency, THD and power factor shown beside a harmonic item are
        /// the items "f", "Uthd"/"Ithd" and "PF" of the table.
        /// </summary>
        /// <param name="group_labels">Group labels; the group is added last.</param>
        /// <param name="items">Items by group.</param>
        /// <param name="ch_num">Channels of the table.</param>
        /// <param name="ch_mask">Channels the harmonic items exist on.</param>
        protected void AppendHarmGroup(ref string[] group_labels, ref CMeasItem[][] items, int ch_num, uint ch_mask)
        {
            m_HarmGroupNo = -1;
            m_MeasHarmItems = new CHarmItem[0];
            if (!HasHarmItems)
            {
                return;
            }
            int grp = items.Length;
            string[] names = { "U", "I", "P" };
            string[] units = { "V", "A", "W" };
            string[] labels = { "Voltage", "Current", "Power" };
            string[] thd_labels = { "Uthd", "Ithd", null };
            List<CMeasItem> group = new List<CMeasItem>();
            CHarmItem[] harm_items = new CHarmItem[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                string x = names[i];
                CMeasItem[] subs =
                {
                    NewMeasItem(x + "harm", units[i], "H" + x, ch_num, ch_mask),
                    NewMeasItem(x + "harm%", "%", "H" + x + "C", ch_num, ch_mask),
                    NewMeasItem(x + "phase", "°", "H" + x + "PH", ch_num, ch_mask),
                };
                int[] sub_no = new int[subs.Length];
                for (int s = 0; s < subs.Length; s++)
                {
                    subs[s].m_MaxOrd = HARM_MAX_ORD;
                    sub_no[s] = group.Count;
                    group.Add(subs[s]);
                }
                string[][] norm =
                {
                    new string[] { "Frequency", "f" },
                    (thd_labels[i] == null) ? null : new string[] { labels[i], thd_labels[i] },
                    new string[] { "Power", "PF" },
                };
                harm_items[i] = new CHarmItem(labels[i], grp, sub_no, norm);
            }
            Array.Resize(ref group_labels, grp + 1);
            group_labels[grp] = "Harmonics";
            Array.Resize(ref items, grp + 1);
            items[grp] = group.ToArray();
            m_HarmGroupNo = grp;
            m_MeasHarmItems = harm_items;
            m_HarmOrd = new HARM_ORD_RANGE();
            m_HarmOrd.lower_limit = 0;
            m_HarmOrd.upper_limit = HARM_MAX_ORD;
            m_HarmOrd.Reset();
        }

        /// <summary>
        /// Group number of the harmonic items; -1 when there are none.
        /// </summary>
        public virtual int GetHarmonicGourpNo()
        {
            GetGroupNum();
            return ((m_MeasHarmItems != null) && (m_MeasHarmItems.Length > 0)) ? m_HarmGroupNo : -1;
        }

        /// <summary>
        /// Number of harmonic items.
        /// </summary>
        public virtual int GetHarmItemNum()
        {
            GetGroupNum();
            return (m_MeasHarmItems != null) ? m_MeasHarmItems.Length : 0;
        }

        /// <summary>
        /// Titles of the Freq, THD and PF values shown with the harmonics.
        /// </summary>
        public virtual string[] GetHarmDataTitles()
        {
            return new string[] { "Freq", "THD", "PF" };
        }

        /// <summary>
        /// Item menu of the harmonics window: OFF, then each harmonic item, its channels when
        /// the table has several, and its data types when it has several. Each entry carries
        /// its row (target_no is m_ID) with the level shown; only the last entry of a path gets
        /// the handler.
        /// </summary>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ContextMenuStrip CreateHarmMeasItemMenu(EventHandler handler)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(HarmMenuEntry("OFF", new CDispSetting.HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0), handler));
            for (int i = 0; i < GetHarmItemNum(); i++)
            {
                CHarmItem harm_item = m_MeasHarmItems[i];
                CMeasItem level = harm_item.GetHarmMeasItem(this, 0);
                bool by_channel = (m_ChNum > 1);
                bool by_type = (level.m_DataTypeNum > 1);
                List<int> channels = new List<int>();
                for (int ch = 0; ch < m_ChNum; ch++)
                {
                    if (level.IsEnable(ch, true) && IsAvailableCh(ch))
                    {
                        channels.Add(ch);
                    }
                }
                if (channels.Count == 0)
                {
                    continue;
                }
                CDispSetting.HARM_ITEM_LIST_ELEMENT first = NewHarmRow(harm_item, i, channels[0], 0);
                ToolStripMenuItem item_entry = HarmMenuEntry(harm_item.m_Label, first, (by_channel || by_type) ? null : handler);
                menu.Items.Add(item_entry);
                foreach (int ch in channels)
                {
                    ToolStripMenuItem type_parent = item_entry;
                    if (by_channel)
                    {
                        type_parent = HarmMenuEntry(GetMeasItemChLabel(level, ch, false), NewHarmRow(harm_item, i, ch, 0), by_type ? null : handler);
                        item_entry.DropDownItems.Add(type_parent);
                    }
                    for (int type = 0; by_type && (type < level.m_DataTypeNum); type++)
                    {
                        type_parent.DropDownItems.Add(HarmMenuEntry(level.GetDataTypeString(type, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.HARMONIC),
                            NewHarmRow(harm_item, i, ch, type), handler));
                    }
                    if (!by_channel)
                    {
                        break;
                    }
                }
            }
            return menu;
        }

        /// <summary>
        /// A harmonic row showing the level.
        /// </summary>
        private CDispSetting.HARM_ITEM_LIST_ELEMENT NewHarmRow(CHarmItem harm_item, int item_no, int ch, int type)
        {
            CDispSetting.HARM_ITEM_LIST_ELEMENT row = new CDispSetting.HARM_ITEM_LIST_ELEMENT(m_ID, harm_item.GetHarmGroupNo(), item_no, ch, type);
            row.SetDisp((int)HARM_ITEM_TYPE.GV, true);
            return row;
        }

        /// <summary>
        /// A menu entry carrying one harmonic row; the handler is attached when not null.
        /// </summary>
        private static ToolStripMenuItemWithHarmItemInfo HarmMenuEntry(string text, CDispSetting.HARM_ITEM_LIST_ELEMENT row, EventHandler handler)
        {
            ToolStripMenuItemWithHarmItemInfo entry = new ToolStripMenuItemWithHarmItemInfo(text, row);
            if (handler != null)
            {
                entry.Click += handler;
            }
            return entry;
        }

        #endregion

        #region Display and save settings

        /// <summary>
        /// A row of a window's harmonic item list. The window's order range starts as the
        /// target's whole range (m_HarmOrd) the first time.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="row">Row number.</param>
        public virtual CDispSetting.HARM_ITEM_LIST_ELEMENT GetDispHarmItem(int disp_no, int row)
        {
            CDispSetting setting = m_DispSetting[disp_no];
            GetGroupNum();
            if ((setting.HarmOrd.upper_limit == 0) && (m_HarmOrd.upper_limit != 0))
            {
                setting.HarmOrd = m_HarmOrd;
                setting.HarmOrd.Reset();
            }
            return setting.m_DispHarmItemList[row];
        }

        /// <summary>
        /// Sets a row of a window's harmonic item list.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="row">Row number.</param>
        /// <param name="item">The item.</param>
        public virtual void SetDispHarmItem(int disp_no, int row, CDispSetting.HARM_ITEM_LIST_ELEMENT item)
        {
            m_DispSetting[disp_no].m_DispHarmItemList[row] = item;
        }

        /// <summary>
        /// Clears the save flags of a group: every channel and data type, and every order.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual void ClearSaveItem(int grp)
        {
            for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
            {
                CMeasItem item = GetMeasItem(grp, item_no);
                for (int ch = 0; ch < item.m_ChNum; ch++)
                {
                    for (int type = 0; type < item.m_DataTypeNum; type++)
                    {
                        item.SetSaveSetting(CheckState.Unchecked, ch, type);
                        for (int ord = 0; ord <= item.m_MaxOrd; ord++)
                        {
                            item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, ord);
                        }
                    }
                }
            }
        }

        #endregion

        #region Ranges

        /// <summary>
        /// Voltage or current range of a channel as last read (a GET_ITEMDATA request reads
        /// the ranges of Get_RangeValue_Ch); 0 when not known. No I/O.
        /// </summary>
        /// <param name="type">VOLTAGE or CURRENT.</param>
        /// <param name="ch">Channel number from 0.</param>
        public virtual double GetRangeValue(RANGE_TYPE type, int ch)
        {
            double[] ranges = (type == RANGE_TYPE.VOLTAGE) ? m_RangeU : m_RangeI;
            return ((ranges != null) && (0 <= ch) && (ch < ranges.Length)) ? ranges[ch] : 0;
        }

        /// <summary>
        /// Channel whose ranges the next GET_ITEMDATA request reads.
        /// </summary>
        [field: NonSerialized]
        public int Get_RangeValue_Ch { get; set; }

        /// <summary>
        /// Voltage range of channel Get_RangeValue_Ch, read by the last GET_ITEMDATA request.
        /// </summary>
        [field: NonSerialized]
        public double Range_value_u { get; set; }

        /// <summary>
        /// Current range of channel Get_RangeValue_Ch, read by the last GET_ITEMDATA request.
        /// </summary>
        [field: NonSerialized]
        public double Range_value_i { get; set; }

        /// <summary>
        /// Reads the ranges of a channel of the item table (those of the first input channel it
        /// covers) into the cache and into Range_value_u and Range_value_i. Nothing changes when
        /// the instrument does not answer.
        /// </summary>
        /// <param name="ch">Channel number from 0.</param>
        private void ReadRangeValue(int ch)
        {
            GetGroupNum();
            if ((ch < 0) || (ch >= m_MeasChQueryNames.Length) || (m_MeasChQueryNames[ch].Length == 0))
            {
                return;
            }
            string[] reply = ExecQuery(":MEASure:RANGe? " + m_MeasChQueryNames[ch][0]).Split(',');
            double u, i;
            if ((reply.Length != 2)
                || !double.TryParse(reply[0], NumberStyles.Float, CultureInfo.InvariantCulture, out u)
                || !double.TryParse(reply[1], NumberStyles.Float, CultureInfo.InvariantCulture, out i))
            {
                return;
            }
            if ((m_RangeU == null) || (m_RangeU.Length != m_ChNum))
            {
                m_RangeU = new double[m_ChNum];
                m_RangeI = new double[m_ChNum];
            }
            m_RangeU[ch] = u;
            m_RangeI[ch] = i;
            Range_value_u = u;
            Range_value_i = i;
        }

        #endregion

        #region Requests and polling

        /// <summary>
        /// Carries out a request of the harmonic list: GET_ITEMDATA reads the ranges of the
        /// channels of the harmonic rows (for the graphs) and, last, of Get_RangeValue_Ch; both
        /// it and SET_ITEM_SELECT set up the list of values read every cycle again. Called by
        /// ExecOperationRequest on the communication thread.
        /// </summary>
        /// <param name="request">GET_ITEMDATA or SET_ITEM_SELECT.</param>
        private void ExecHarmOperationRequest(OPE_REQ request)
        {
            if (request == OPE_REQ.GET_ITEMDATA)
            {
                if ((m_DispSetting != null) && (m_DispSetting.Length > 2) && (m_DispSetting[2] != null)
                    && (m_DispSetting[2].m_DispHarmItemList != null))
                {
                    foreach (CDispSetting.HARM_ITEM_LIST_ELEMENT row in m_DispSetting[2].m_DispHarmItemList)
                    {
                        if ((row.group >= 0) && (row.ch != Get_RangeValue_Ch))
                        {
                            ReadRangeValue(row.ch);
                        }
                    }
                }
                ReadRangeValue(Get_RangeValue_Ch);
            }
            SetItemListForDataUpdate();
        }

        /// <summary>
        /// Adds to the list of values read every cycle what the harmonic list shows (the
        /// frequency, THD and power factor of its rows), then sets up the harmonic items read
        /// every cycle: the shown sub-items of its rows, the harmonic items of the list
        /// (saved ones and calculation operands) and those with a saved order. No I/O.
        /// </summary>
        /// <param name="wanted">The list of values read every cycle.</param>
        private void CollectHarmItemsForDataUpdate(List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> wanted)
        {
            List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> harm = new List<CDispSetting.MEAS_ITEM_LIST_ELEMENT>();
            int grp = GetHarmonicGourpNo();
            if ((grp >= 0) && (m_DispSetting != null) && (m_DispSetting.Length > 2) && (m_DispSetting[2] != null)
                && (m_DispSetting[2].m_DispHarmItemList != null))
            {
                foreach (CDispSetting.HARM_ITEM_LIST_ELEMENT row in m_DispSetting[2].m_DispHarmItemList)
                {
                    if ((row.group < 0) || (row.item_no < 0) || (row.item_no >= m_MeasHarmItems.Length))
                    {
                        continue;
                    }
                    CHarmItem harm_item = m_MeasHarmItems[row.item_no];
                    for (int k = 0; k < 3; k++)
                    {
                        int norm_grp, norm_item_no;
                        if (harm_item.GetNormItemNo(this, k, out norm_grp, out norm_item_no))
                        {
                            wanted.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, norm_grp, norm_item_no, row.ch, row.type));
                        }
                        if (row.IsDispEnable(k))
                        {
                            harm.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, harm_item.GetHarmItemNo(k), row.ch, row.type));
                        }
                    }
                }
            }
            foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in wanted)
            {
                if ((grp >= 0) && (element.group == grp))
                {
                    harm.Add(element);
                }
            }
            for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
            {
                CMeasItem item = GetMeasItem(grp, item_no);
                for (int ch = 0; ch < item.m_ChNum; ch++)
                {
                    for (int type = 0; type < item.m_DataTypeNum; type++)
                    {
                        for (int ord = 0; ord <= item.m_MaxOrd; ord++)
                        {
                            if (item.GetSaveSettingOrd(ch, type, ord) == CheckState.Checked)
                            {
                                harm.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, type));
                                break;
                            }
                        }
                    }
                }
            }

            List<CommItem> list = new List<CommItem>();
            HashSet<string> names = new HashSet<string>();
            foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in harm)
            {
                CMeasItem item = GetMeasItem(element.group, element.item_no);
                if ((item == null) || !item.IsEnable(element.ch) || (element.type < 0) || (element.type >= item.m_DataTypeNum))
                {
                    continue;
                }
                CommItem comm_item = NewCommItem(item, element.ch, element.type);
                if (names.Add(comm_item.name))
                {
                    list.Add(comm_item);
                }
            }
            m_HarmCommItems = list.ToArray();
        }

        /// <summary>
        /// Reads the harmonic items of the list with one query and stores the values of every
        /// order in the items, under the measured data lock, with a new m_MeasValueTimeStamp.
        /// When the instrument does not answer (or answers a wrong count) the status becomes
        /// ERROR and the values are cleared. With an empty list nothing is sent.
        /// </summary>
        private void UpdateHarmValue()
        {
            CommItem[] list = m_HarmCommItems;
            if ((list == null) || (list.Length == 0))
            {
                return;
            }
            bool ok;
            double[] values = QueryValues(":HARMonic?", list, HARM_MAX_ORD + 1, out ok);
            lock (GetMeasDataSyncObject())
            {
                StoreValues(list, ok ? values : null, HARM_MAX_ORD + 1);
                if (!ok)
                {
                    m_Status = STATUS.ERROR;
                }
                m_MeasValueTimeStamp = DateTime.Now;
            }
        }

        #endregion
    }
}
