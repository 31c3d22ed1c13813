using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Measured values: the item table of the model, the list of items read every cycle, the
    /// polling done by the communication thread, the item labels and the item menus.
    /// </summary>
    /// <remarks>
    /// The item table is built by the model (BuildMeasItems, see Models.Meas.cs) when first
    /// used; it is not stored with the settings. Each item names its value for the instrument
    /// by m_QueryName + the data type's suffix + the channel's query suffix, e.g. "U" + "" + "1"
    /// for Urms of CH1, "UPK" + "+" + "2" for the positive peak of CH2, "P" + "" + "123" for
    /// the sum of channels 1 to 3. One cycle reads every listed value with one query:
    /// ":MEASure? name,name,..." answers the values in the same order, joined by ',';
    /// ":MEASure:CHANnel?" answers the mask of the valid input channels (bit 0 = CH1).
    /// </remarks>
    public partial class CCommTarget
    {
        /// <summary>
        /// One value read every cycle.
        /// </summary>
        private struct CommItem
        {
            /// <summary>The item.</summary>
            public CMeasItem item;

            /// <summary>Channel.</summary>
            public int ch;

            /// <summary>Data type.</summary>
            public int type;

            /// <summary>Name of the value in the query.</summary>
            public string name;
        }

        /// <summary>
        /// Labels of the items a new values window shows first, on every channel in turn.
        /// </summary>
        private static readonly string[] s_DefaultDispItemLabels = { "Urms", "Irms", "P", "PF" };

        /// <summary>
        /// Group labels of the item table.
        /// </summary>
        [NonSerialized]
        private string[] m_MeasGroupLabels;

        /// <summary>
        /// Channel labels of the item table (CH1, ..., Σ...).
        /// </summary>
        [NonSerialized]
        private string[] m_MeasChLabels;

        /// <summary>
        /// Query suffix of each channel of the item table: the numbers of the input channels it
        /// covers ("1", "123").
        /// </summary>
        [NonSerialized]
        private string[] m_MeasChQueryNames;

        /// <summary>
        /// Valid channels of the item table, one bit each; all valid until UpdateValidCH reads
        /// the instrument.
        /// </summary>
        [NonSerialized]
        private uint m_ValidChMask;

        /// <summary>
        /// True once UpdateValidCH has read the valid channels.
        /// </summary>
        [NonSerialized]
        private bool m_ValidChRead;

        /// <summary>
        /// Values read every cycle; replaced as a whole by SetItemListForDataUpdate.
        /// </summary>
        [NonSerialized]
        private CommItem[] m_CommItems;

        /// <summary>
        /// True while the detail list (window type 1) is open: only then are its rows read.
        /// </summary>
        [NonSerialized]
        internal bool m_DetailListShown;

        /// <summary>
        /// Number of entries of m_CommItems, for the target list.
        /// </summary>
        [NonSerialized]
        private volatile int m_CommItemNum;

        #region Item table

        /// <summary>
        /// Builds the model's item table with SetMeasItemTable. The plain target has no items.
        /// </summary>
        protected virtual void BuildMeasItems()
        {
            SetMeasItemTable(new string[0], new string[0], new string[0], new CMeasItem[0][]);
        }

        /// <summary>
        /// Sets the item table and its channels. m_ChNum becomes the number of channels.
        /// </summary>
        /// <param name="ch_labels">Channel labels.</param>
        /// <param name="ch_query_names">Query suffix of each channel.</param>
        /// <param name="group_labels">Group labels.</param>
        /// <param name="items">Items by group and item.</param>
        protected void SetMeasItemTable(string[] ch_labels, string[] ch_query_names, string[] group_labels, CMeasItem[][] items)
        {
            m_MeasChLabels = ch_labels;
            m_MeasChQueryNames = ch_query_names;
            m_MeasGroupLabels = group_labels;
            m_ChNum = ch_labels.Length;
            if (!m_ValidChRead)
            {
                m_ValidChMask = uint.MaxValue;
            }
            m_MeasItems = items;
        }

        /// <summary>
        /// The item table, built on first use.
        /// </summary>
        private CMeasItem[][] MeasItems
        {
            get
            {
                if (m_MeasItems == null)
                {
                    lock (GetMeasDataSyncObject())
                    {
                        if (m_MeasItems == null)
                        {
                            BuildMeasItems();
                            ApplyStoredSaveSetting();
                        }
                    }
                }
                return m_MeasItems;
            }
        }

        /// <summary>
        /// Number of groups of the item table.
        /// </summary>
        public virtual int GetGroupNum()
        {
            return MeasItems.Length;
        }

        /// <summary>
        /// Number of items in a group; 0 for a group that does not exist.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual int GetGroupItemNum(int grp)
        {
            int item_num = 0;
            CMeasItem[][] items = MeasItems;
            if ((0 <= grp) && (grp < items.Length) && (items[grp] != null))
            {
                item_num = items[grp].Length;
            }
            return item_num;
        }

        /// <summary>
        /// Number of items in a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual int GetMeasItemNum(int grp)
        {
            return GetGroupItemNum(grp);
        }

        /// <summary>
        /// An item, or null past the end of the group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        /// <param name="item_no">Item number in the group.</param>
        public virtual CMeasItem GetMeasItem(int grp, int item_no)
        {
            CMeasItem item = null;
            if ((0 <= item_no) && (item_no < GetGroupItemNum(grp)))
            {
                item = MeasItems[grp][item_no];
            }
            return item;
        }

        /// <summary>
        /// Label of a group; "" for a group that does not exist.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual string GetGroupLabal(int grp)
        {
            string label = string.Empty;
            if ((0 <= grp) && (grp < GetGroupNum()) && (grp < m_MeasGroupLabels.Length))
            {
                label = m_MeasGroupLabels[grp];
            }
            return label;
        }

        /// <summary>
        /// Group number of a group label; -1 when no group has it.
        /// </summary>
        /// <param name="label">The group label.</param>
        public virtual int GetGroupIndex(string label)
        {
            for (int grp = 0; grp < GetGroupNum(); grp++)
            {
                if (GetGroupLabal(grp) == label)
                {
                    return grp;
                }
            }
            return -1;
        }

        /// <summary>
        /// Item number of an item label in a group; -1 when no item has it.
        /// </summary>
        /// <param name="grp">Group number.</param>
        /// <param name="label">The item label.</param>
        public virtual int GetGroupItemIndex(int grp, string label)
        {
            for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
            {
                CMeasItem item = GetMeasItem(grp, item_no);
                if ((item != null) && (item.m_DispLabel == label))
                {
                    return item_no;
                }
            }
            return -1;
        }

        /// <summary>
        /// Channel number of a channel label; 0 when no channel has it.
        /// </summary>
        /// <param name="label">The label.</param>
        public virtual int GetMeasItemChNo(string label)
        {
            GetGroupNum();
            int ch = Array.IndexOf(m_MeasChLabels, label);
            return (ch >= 0) ? ch : 0;
        }

        /// <summary>
        /// True when a channel is valid with the instrument's present wiring, as last read by
        /// UpdateValidCH. No I/O.
        /// </summary>
        /// <param name="ch">Channel number from 0.</param>
        public virtual bool IsAvailableCh(int ch)
        {
            GetGroupNum();
            return (0 <= ch) && (ch < m_ChNum) && (ch < 32) && ((m_ValidChMask & (1u << ch)) != 0);
        }

        /// <summary>
        /// Label of a channel of an item: "Σ" for an item that exists only as the sum.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="all_3phase">True to label all three phases together.</param>
        public virtual string GetMeasItemChLabel(CMeasItem item, int ch, bool all_3phase = false)
        {
            if ((item != null) && (item.m_ChExistAttr == 0x80000000))
            {
                return "Σ";
            }
            return GetMeasItemChLabel(ch, all_3phase);
        }

        /// <summary>
        /// Label of a channel; "" for a channel that does not exist.
        /// </summary>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="all_3phase">True to label all three phases together.</param>
        public virtual string GetMeasItemChLabel(int ch, bool all_3phase)
        {
            GetGroupNum();
            return ((0 <= ch) && (ch < m_MeasChLabels.Length)) ? m_MeasChLabels[ch] : string.Empty;
        }

        /// <summary>
        /// Label of a display item: item, channel (when the item has several) and data type
        /// (when it has several and ddc_output is set), then the value. "OFF" for an empty row.
        /// </summary>
        /// <param name="item">The display item.</param>
        /// <param name="with_meas_value">True to add the measured value.</param>
        /// <param name="separator">Text between the parts of the label.</param>
        /// <param name="ddc_output">True to add the data type.</param>
        public virtual string GetMeasItemLabel(CDispSetting.MEAS_ITEM_LIST_ELEMENT item, bool with_meas_value, string separator, bool ddc_output)
        {
            CMeasItem meas_item = (item.group < 0) ? null : GetMeasItem(item.group, item.item_no);
            if (meas_item == null)
            {
                return "OFF";
            }
            string label = meas_item.m_DispLabel;
            if ((meas_item.m_ChNum > 1) || (meas_item.m_ChExistAttr == 0x80000000))
            {
                label += separator + GetMeasItemChLabel(meas_item, item.ch, false);
            }
            if (ddc_output && (meas_item.m_DataTypeNum > 1))
            {
                label += separator + meas_item.GetDataTypeString(item.type);
            }
            if (with_meas_value)
            {
                lock (GetMeasDataSyncObject())
                {
                    label += separator + meas_item.GetMeasValueString(item.ch, item.type, item.ord, true);
                }
            }
            return label;
        }

        /// <summary>
        /// Item menu of the measured value windows: OFF, then group, item, channel and data type
        /// as the item has them. Each entry carries its item (target_no is m_ID); only the last
        /// entry of a path gets the handler.
        /// </summary>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ContextMenuStrip CreateMeasItemMenu(EventHandler handler)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(MenuEntry("OFF", new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1), handler));
            for (int grp = 0; grp < GetGroupNum(); grp++)
            {
                if ((GetGroupItemNum(grp) == 0) || IsHarmonicGourp(grp))
                {
                    continue;
                }
                ToolStripMenuItem group_entry = new ToolStripMenuItem(GetGroupLabal(grp));
                menu.Items.Add(group_entry);
                for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
                {
                    CMeasItem item = GetMeasItem(grp, item_no);
                    if ((item == null) || (item.m_ChExistAttr == 0))
                    {
                        continue;
                    }
                    bool sigma_only = (item.m_ChExistAttr == 0x80000000);
                    List<int> channels = new List<int>();
                    for (int ch = 0; ch < item.m_ChNum; ch++)
                    {
                        if ((sigma_only && (ch == 0)) || (item.IsEnable(ch) && IsAvailableCh(ch)))
                        {
                            channels.Add(ch);
                        }
                    }
                    if (channels.Count == 0)
                    {
                        continue;
                    }
                    bool by_channel = (item.m_ChNum > 1) && !sigma_only;
                    bool by_type = (item.m_DataTypeNum > 1);
                    ToolStripMenuItem item_entry = MenuEntry(item.m_DispLabel,
                        new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, channels[0], 0),
                        (by_channel || by_type) ? null : handler);
                    group_entry.DropDownItems.Add(item_entry);
                    foreach (int ch in channels)
                    {
                        ToolStripMenuItem type_parent = item_entry;
                        if (by_channel)
                        {
                            type_parent = MenuEntry(GetMeasItemChLabel(item, ch, false),
                                new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, 0),
                                by_type ? null : handler);
                            item_entry.DropDownItems.Add(type_parent);
                        }
                        else if (ch != channels[0])
                        {
                            break;
                        }
                        for (int type = 0; by_type && (type < item.m_DataTypeNum); type++)
                        {
                            type_parent.DropDownItems.Add(MenuEntry(item.GetDataTypeString(type),
                                new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, type), handler));
                        }
                    }
                }
            }
            return menu;
        }

        /// <summary>
        /// A menu entry carrying one item; the handler is attached when not null.
        /// </summary>
        private static ToolStripMenuItemWithMeasItemInfo MenuEntry(string text, CDispSetting.MEAS_ITEM_LIST_ELEMENT element, EventHandler handler)
        {
            ToolStripMenuItemWithMeasItemInfo entry = new ToolStripMenuItemWithMeasItemInfo(text, new CDispSetting.MEAS_ITEM_LIST_ELEMENT[] { element });
            if (handler != null)
            {
                entry.Click += handler;
            }
            return entry;
        }

        #endregion

        #region Display items

        /// <summary>
        /// Sets rows of a window's item lists OFF.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="limit">Number of rows to clear; -1 for all.</param>
        public virtual void ClearDispItem(int disp_no, int limit)
        {
            CDispSetting setting = m_DispSetting[disp_no];
            if (setting.m_DispItemList != null)
            {
                int rows = (limit < 0) ? setting.m_DispItemList.Length : Math.Min(limit, setting.m_DispItemList.Length);
                for (int row = 0; row < rows; row++)
                {
                    setting.m_DispItemList[row] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1);
                }
            }
            if (setting.m_DispHarmItemList != null)
            {
                int rows = (limit < 0) ? setting.m_DispHarmItemList.Length : Math.Min(limit, setting.m_DispHarmItemList.Length);
                for (int row = 0; row < rows; row++)
                {
                    setting.m_DispHarmItemList[row] = new CDispSetting.HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Sets a window's item lists back to the model's default items. Window 0 (measured
        /// values) gets Urms, Irms, P and PF of CH1, then of the next channels; window 1 (detail
        /// list) every channel and data type of every item in table order, as far as its rows
        /// go. Harmonic rows are set OFF.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        public virtual void ResetDispItem(int disp_no)
        {
            ClearDispItem(disp_no, -1);
            CDispSetting.MEAS_ITEM_LIST_ELEMENT[] rows = m_DispSetting[disp_no].m_DispItemList;
            if ((rows == null) || (disp_no > 1))
            {
                return;
            }
            List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> items = new List<CDispSetting.MEAS_ITEM_LIST_ELEMENT>();
            if (disp_no == 0)
            {
                for (int ch = 0; ch < m_ChNum; ch++)
                {
                    foreach (string label in s_DefaultDispItemLabels)
                    {
                        for (int grp = 0; grp < GetGroupNum(); grp++)
                        {
                            int item_no = GetGroupItemIndex(grp, label);
                            if ((item_no >= 0) && GetMeasItem(grp, item_no).IsEnable(ch))
                            {
                                items.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, 0));
                            }
                        }
                    }
                }
            }
            else
            {
                for (int grp = 0; grp < GetGroupNum(); grp++)
                {
                    if (IsHarmonicGourp(grp))
                    {
                        continue;
                    }
                    for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
                    {
                        CMeasItem item = GetMeasItem(grp, item_no);
                        for (int ch = 0; ch < item.m_ChNum; ch++)
                        {
                            bool sigma_only = (item.m_ChExistAttr == 0x80000000) && (ch == 0);
                            if (item.IsEnable(ch) || sigma_only)
                            {
                                for (int type = 0; type < item.m_DataTypeNum; type++)
                                {
                                    items.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, type));
                                }
                            }
                        }
                    }
                }
            }
            for (int row = 0; (row < rows.Length) && (row < items.Count); row++)
            {
                rows[row] = items[row];
            }
        }

        #endregion

        #region Polling

        /// <summary>
        /// Sets up the list of values read every cycle: the shown rows of the measured values
        /// window, the rows of the detail list while it is open, the items marked for saving and
        /// the operands of calculations. No I/O.
        /// </summary>
        public virtual void SetItemListForDataUpdate()
        {
            List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> wanted = new List<CDispSetting.MEAS_ITEM_LIST_ELEMENT>();
            if (m_DispSetting != null)
            {
                for (int disp_no = 0; (disp_no < m_DispSetting.Length) && (disp_no <= 1); disp_no++)
                {
                    CDispSetting setting = m_DispSetting[disp_no];
                    if ((setting == null) || (setting.m_DispItemList == null) || ((disp_no == 1) && !m_DetailListShown))
                    {
                        continue;
                    }
                    int rows = setting.m_DispItemList.Length;
                    if (disp_no == 0)
                    {
                        // The values window shows the first ITEM_NUM rows (option 0; 4 when unset).
                        uint shown = GetDispOption(0, 0);
                        rows = Math.Min(rows, (shown == 0) ? 4 : (int)shown);
                    }
                    for (int row = 0; row < rows; row++)
                    {
                        wanted.Add(setting.m_DispItemList[row]);
                    }
                }
            }
            for (int grp = 0; grp < GetGroupNum(); grp++)
            {
                for (int item_no = 0; item_no < GetGroupItemNum(grp); item_no++)
                {
                    CMeasItem item = GetMeasItem(grp, item_no);
                    for (int ch = 0; ch < item.m_ChNum; ch++)
                    {
                        for (int type = 0; type < item.m_DataTypeNum; type++)
                        {
                            if (item.GetSaveSetting(ch, type) == CheckState.Checked)
                            {
                                wanted.Add(new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_ID, grp, item_no, ch, type));
                            }
                        }
                    }
                }
            }
            CollectCalcItemsForDataUpdate(wanted);
            CollectHarmItemsForDataUpdate(wanted);

            List<CommItem> list = new List<CommItem>();
            HashSet<string> names = new HashSet<string>();
            foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in wanted)
            {
                if ((element.group < 0) || IsHarmonicGourp(element.group))
                {
                    continue;
                }
                CMeasItem item = GetMeasItem(element.group, element.item_no);
                if ((item == null) || (element.type < 0) || (element.type >= item.m_DataTypeNum)
                    || (element.ch < 0) || (element.ch >= m_MeasChQueryNames.Length))
                {
                    continue;
                }
                bool sigma_only = (item.m_ChExistAttr == 0x80000000);
                if (!item.IsEnable(element.ch) && !sigma_only)
                {
                    continue;
                }
                CommItem comm_item = NewCommItem(item, element.ch, element.type);
                if (names.Add(comm_item.name))
                {
                    list.Add(comm_item);
                }
            }
            m_CommItems = list.ToArray();
            m_CommItemNum = list.Count;
        }

        /// <summary>
        /// Adds the operands of calculations that read this target to the list of values read
        /// every cycle. Written by the calculation part, if at all.
        /// </summary>
        /// <param name="wanted">The list to add to.</param>
        partial void CollectCalcItemsForDataUpdate(List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> wanted);

        /// <summary>
        /// Number of values read every cycle, as set by SetItemListForDataUpdate. No I/O.
        /// </summary>
        public virtual int GetCommItemNumAll()
        {
            return m_CommItemNum;
        }

        /// <summary>
        /// Tells the target that data acquisition starts: the status is READY again and the
        /// valid channels are read.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void DataAquisitionStartNotify(int alive_target_num)
        {
            m_Status = STATUS.READY;
            UpdateValidCH();
        }

        /// <summary>
        /// Reads from the instrument which channels are valid (":MEASure:CHANnel?", a mask of
        /// the input channels). A channel of the item table is valid when all the input
        /// channels it covers are. Nothing changes when the instrument does not answer.
        /// </summary>
        public virtual void UpdateValidCH()
        {
            GetGroupNum();
            uint input_mask;
            string reply = ExecQuery(":MEASure:CHANnel?").Trim();
            if (!uint.TryParse(reply, NumberStyles.Integer, CultureInfo.InvariantCulture, out input_mask))
            {
                return;
            }
            uint mask = 0;
            for (int ch = 0; (ch < m_MeasChQueryNames.Length) && (ch < 32); ch++)
            {
                bool valid = true;
                foreach (char c in m_MeasChQueryNames[ch])
                {
                    int input = c - '1';
                    valid &= (0 <= input) && (input < 32) && ((input_mask & (1u << input)) != 0);
                }
                if (valid)
                {
                    mask |= (1u << ch);
                }
            }
            m_ValidChMask = mask;
            m_ValidChRead = true;
        }

        /// <summary>
        /// Carries out the pending request and clears it (the windows wait for that).
        /// SetOutputItem sets up the list of values again; GetSetting also reads the valid
        /// channels. Called by the communication thread every cycle.
        /// </summary>
        public virtual void ExecOperationRequest()
        {
            OPE_REQ request = GetOperationRequest;
            switch (request)
            {
                case OPE_REQ.NONE:
                    return;
                case OPE_REQ.GetSetting:
                    UpdateValidCH();
                    SetItemListForDataUpdate();
                    break;
                case OPE_REQ.SetOutputItem:
                    SetItemListForDataUpdate();
                    break;
                case OPE_REQ.GET_ITEMDATA:
                case OPE_REQ.SET_ITEM_SELECT:
                    ExecHarmOperationRequest(request);
                    break;
                default:
                    break;
            }
            if (GetOperationRequest == request)
            {
                ClearOperationRequest();
            }
        }

        /// <summary>
        /// Reads the values of the list with one query and stores them in the items, under the
        /// measured data lock, with a new m_MeasValueTimeStamp. When the instrument does not
        /// answer (or answers a wrong count) the status becomes ERROR and the listed values are
        /// cleared; an answer makes it READY. With an empty list nothing is sent.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void UpdateMeasValue(int alive_target_num)
        {
            CommItem[] list = m_CommItems;
            if ((list == null) || (list.Length == 0))
            {
                UpdateHarmValue();
                return;
            }
            bool ok;
            double[] values = QueryValues(":MEASure?", list, 1, out ok);
            lock (GetMeasDataSyncObject())
            {
                StoreValues(list, ok ? values : null, 1);
                m_Status = ok ? STATUS.READY : STATUS.ERROR;
                m_MeasValueTimeStamp = DateTime.Now;
            }
            UpdateHarmValue();
        }

        /// <summary>
        /// One value read from the instrument: the item, channel and data type, and its name in
        /// the query (no channel suffix for an item that exists only as the sum).
        /// </summary>
        private CommItem NewCommItem(CMeasItem item, int ch, int type)
        {
            CommItem comm_item = new CommItem();
            comm_item.item = item;
            comm_item.ch = ch;
            comm_item.type = type;
            comm_item.name = item.m_QueryName + item.m_DataTypeQueryNames[type]
                + ((item.m_ChExistAttr == 0x80000000) ? string.Empty : m_MeasChQueryNames[ch]);
            return comm_item;
        }

        /// <summary>
        /// Asks the instrument for the values of the list with one query ("query name,name,..."),
        /// which answers ord_num values per name (orders 0 up), joined by ','. A value that is no
        /// number is NaN, and all are when the reply holds another count; ok tells that every value
        /// came. Nothing is sent for an empty list.
        /// </summary>
        private double[] QueryValues(string query, CommItem[] list, int ord_num, out bool ok)
        {
            double[] values = new double[list.Length * ord_num];
            ok = true;
            if (list.Length == 0)
            {
                return values;
            }
            string[] names = new string[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                names[i] = list[i].name;
            }
            string[] reply = ExecQuery(query + " " + string.Join(",", names)).Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                if ((reply.Length != values.Length)
                    || !double.TryParse(reply[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    values[i] = double.NaN;
                    ok = false;
                }
            }
            return values;
        }

        /// <summary>
        /// Stores values read by QueryValues in the items of the list (orders 0 to ord_num - 1 of
        /// each); null clears them all. The caller holds the measured data lock.
        /// </summary>
        private static void StoreValues(CommItem[] list, double[] values, int ord_num)
        {
            for (int i = 0; i < list.Length; i++)
            {
                for (int ord = 0; ord < ord_num; ord++)
                {
                    list[i].item.SetMeasValue(list[i].ch, list[i].type, ord, (values != null) ? values[i * ord_num + ord] : double.NaN);
                }
            }
        }

        #endregion
    }
}
