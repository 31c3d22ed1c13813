using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// What a target does for the calculations: the measured items the operands need from it
    /// (registered by the calculator), and its part of the operand menu.
    /// </summary>
    public partial class CCommTarget
    {
        /// <summary>
        /// Items the calculation operands need from this target, one per channel, data type
        /// and order; null while there are none. Registered by Calculator.UpdateFactorCommSetting
        /// and read every cycle with the displayed and saved items.
        /// </summary>
        [NonSerialized]
        private List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> m_CalcFactorItems;

        /// <summary>
        /// True while a calculation uses an item of this target.
        /// </summary>
        public bool IsCalcTarget
        {
            get
            {
                List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> items = m_CalcFactorItems;
                return (items != null) && (items.Count > 0);
            }
        }

        /// <summary>
        /// The items the calculation operands need from this target (group, item, channel,
        /// data type and order of each); empty when there are none.
        /// </summary>
        internal CDispSetting.MEAS_ITEM_LIST_ELEMENT[] GetCalcFactorItems()
        {
            List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> items = m_CalcFactorItems;
            return (items != null) ? items.ToArray() : new CDispSetting.MEAS_ITEM_LIST_ELEMENT[0];
        }

        /// <summary>
        /// Forgets the items the calculation operands needed.
        /// </summary>
        internal void ClearCalcFactorItems()
        {
            m_CalcFactorItems = null;
        }

        /// <summary>
        /// Adds items a calculation operand needs; an item already registered is not added again.
        /// The list is replaced, not changed, so a reader keeps a whole one.
        /// </summary>
        internal void AddCalcFactorItems(CDispSetting.MEAS_ITEM_LIST_ELEMENT[] elements)
        {
            List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> items = new List<CDispSetting.MEAS_ITEM_LIST_ELEMENT>(GetCalcFactorItems());
            foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in elements)
            {
                if (!items.Contains(element))
                {
                    items.Add(element);
                }
            }
            m_CalcFactorItems = items;
        }

        /// <summary>
        /// Adds the operands of calculations that read this target to the list of values read
        /// every cycle.
        /// </summary>
        /// <param name="wanted">The list to add to.</param>
        partial void CollectCalcItemsForDataUpdate(List<CDispSetting.MEAS_ITEM_LIST_ELEMENT> wanted)
        {
            wanted.AddRange(GetCalcFactorItems());
        }

        /// <summary>
        /// Reads the given items from the instrument now, as the communication thread reads
        /// them (one value query for the plain items, one harmonic query giving every order of
        /// the harmonic items), so that an operand can be tried in the calculation setting while
        /// that thread stands still. The connection is left open or closed as it was. A value
        /// the instrument does not give becomes missing.
        /// </summary>
        internal void ReadCalcFactorItems(CDispSetting.MEAS_ITEM_LIST_ELEMENT[] elements)
        {
            GetGroupNum();
            List<CommItem> plain = new List<CommItem>();
            List<CommItem> harm = new List<CommItem>();
            HashSet<string> harm_names = new HashSet<string>();
            foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in elements)
            {
                CMeasItem item = GetMeasItem(element.group, element.item_no);
                if ((item == null) || (element.type < 0) || (element.type >= item.m_DataTypeNum)
                    || (element.ch < 0) || (element.ch >= m_MeasChQueryNames.Length))
                {
                    continue;
                }
                CommItem comm_item = NewCommItem(item, element.ch, element.type);
                if (!IsHarmonicGourp(element.group))
                {
                    plain.Add(comm_item);
                }
                else if (harm_names.Add(comm_item.name))
                {
                    harm.Add(comm_item);
                }
            }
            if ((plain.Count == 0) && (harm.Count == 0))
            {
                return;
            }

            CommItem[] plain_list = plain.ToArray();
            CommItem[] harm_list = harm.ToArray();
            bool ok;
            double[] plain_values;
            double[] harm_values;
            lock (CommLock)
            {
                bool was_open = m_Opened;
                if (!was_open && !Open())
                {
                    return;
                }
                plain_values = QueryValues(":MEASure?", plain_list, 1, out ok);
                harm_values = QueryValues(":HARMonic?", harm_list, HARM_MAX_ORD + 1, out ok);
                if (!was_open)
                {
                    Close();
                }
            }
            lock (GetMeasDataSyncObject())
            {
                StoreValues(plain_list, plain_values, 1);
                StoreValues(harm_list, harm_values, HARM_MAX_ORD + 1);
            }
        }

        /// <summary>
        /// Submenu of the target in the calculation operand menu; null to use the generic menu,
        /// which every model does.
        /// </summary>
        /// <param name="target_letter">Letter of the target's slot.</param>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ToolStripMenuItem CreateCalcFactorItemMenu(string target_letter, EventHandler handler)
        {
            return null;
        }
    }
}
