using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Harmonic sub-item shown or graphed: 0 level, 1 content percentage, 2 phase angle. The
    /// values equal the sub-item indexes the callers use.
    /// </summary>
    public enum HARM_ITEM_TYPE
    {
        /// <summary>
        /// Level (the measured value in the item's unit)
        /// </summary>
        GV = 0,
        /// <summary>
        /// Content percentage
        /// </summary>
        HUM = 1,
        /// <summary>
        /// Phase angle
        /// </summary>
        PHASE = 2,
    }

    /// <summary>
    /// A range of harmonic orders: the chosen lower..upper inside the allowed
    /// lower_limit..upper_limit, and which orders of it count (all, even or odd). A value type,
    /// so an assignment copies it.
    /// </summary>
    [Serializable]
    public struct HARM_ORD_RANGE
    {
        /// <summary>
        /// Which orders of the range count. The values follow the order of the selection combo
        /// boxes (all, even, odd), which the callers cast their index to.
        /// </summary>
        public enum ORD_SEL
        {
            /// <summary>
            /// Every order
            /// </summary>
            ALL = 0,
            /// <summary>
            /// Even orders only
            /// </summary>
            EVEN = 1,
            /// <summary>
            /// Odd orders only
            /// </summary>
            ODD = 2,
            /// <summary>
            /// Same as ALL
            /// </summary>
            ORD_ALL = ALL,
            /// <summary>
            /// Same as EVEN
            /// </summary>
            ORD_EVEN = EVEN,
            /// <summary>
            /// Same as ODD
            /// </summary>
            ORD_ODD = ODD,
        }

        /// <summary>
        /// Lowest chosen order
        /// </summary>
        public uint lower;

        /// <summary>
        /// Highest chosen order
        /// </summary>
        public uint upper;

        /// <summary>
        /// Lowest order allowed
        /// </summary>
        public uint lower_limit;

        /// <summary>
        /// Highest order allowed
        /// </summary>
        public uint upper_limit;

        /// <summary>
        /// Which orders of lower..upper count
        /// </summary>
        public ORD_SEL sel;

        /// <summary>
        /// Number of orders from lower to upper that match sel. For example lower 2, upper 9 and
        /// ODD give 4 (3, 5, 7, 9). 0 when lower is above upper.
        /// </summary>
        public int ItemNum
        {
            get
            {
                int count = 0;
                for (ulong order = lower; order <= upper; order++)
                {
                    if (sel == ORD_SEL.EVEN && (order % 2) != 0)
                    {
                        continue;
                    }
                    if (sel == ORD_SEL.ODD && (order % 2) == 0)
                    {
                        continue;
                    }
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Chooses the whole allowed range with every order: lower and upper take the limits and
        /// sel becomes ALL.
        /// </summary>
        public void Reset()
        {
            lower = lower_limit;
            upper = upper_limit;
            sel = ORD_SEL.ALL;
        }

        /// <summary>
        /// Puts the range in order. A pair given the wrong way round (lower_limit above
        /// upper_limit, or lower above upper) is swapped when exchange is true; when false the
        /// upper value is raised to the lower one. Then lower and upper are brought inside the
        /// limits.
        /// </summary>
        /// <param name="exchange">true swaps reversed pairs; false raises the upper value</param>
        public void Normalize(bool exchange)
        {
            Order(ref lower_limit, ref upper_limit, exchange);
            Order(ref lower, ref upper, exchange);
            lower = Math.Min(Math.Max(lower, lower_limit), upper_limit);
            upper = Math.Min(Math.Max(upper, lower_limit), upper_limit);
        }

        /// <summary>
        /// Puts one pair in order: swaps it when exchange is true, else raises high to low.
        /// </summary>
        private static void Order(ref uint low, ref uint high, bool exchange)
        {
            if (low > high)
            {
                if (exchange)
                {
                    uint work = low;
                    low = high;
                    high = work;
                }
                else
                {
                    high = low;
                }
            }
        }

        /// <summary>
        /// Same as Normalize(true), and tells whether any value changed.
        /// </summary>
        /// <param name="modified">true when the range was changed</param>
        public void Normalize(out bool modified)
        {
            HARM_ORD_RANGE before = this;
            Normalize(true);
            modified = (before.lower != lower) || (before.upper != upper)
                    || (before.lower_limit != lower_limit) || (before.upper_limit != upper_limit);
        }
    }

    /// <summary>
    /// One harmonic item of a target (for example voltage, current or power): its label, the
    /// measurement items holding its level, content percentage and phase angle, and the normal
    /// items shown beside it (frequency, THD, power factor).
    /// </summary>
    [Serializable]
    public class CHarmItem
    {
        /// <summary>
        /// Label shown in menus and titles
        /// </summary>
        public string m_Label = string.Empty;

        /// <summary>
        /// Group of the harmonic items in the target's item table
        /// </summary>
        private int m_GroupNo;

        /// <summary>
        /// Item numbers in the harmonic group of the level, content percentage and phase angle
        /// </summary>
        private int[] m_SubItemNo;

        /// <summary>
        /// Group label and item label of the frequency, THD and power factor items; null
        /// entries for items the harmonic item has not.
        /// </summary>
        private string[][] m_NormItemLabels;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="label">label shown in menus and titles</param>
        /// <param name="group_no">group of the harmonic items in the item table</param>
        /// <param name="sub_item_no">item numbers of the level, content percentage and phase angle</param>
        /// <param name="norm_item_labels">{ group label, item label } of frequency, THD and power
        /// factor; null entries for none</param>
        public CHarmItem(string label, int group_no, int[] sub_item_no, string[][] norm_item_labels)
        {
            m_Label = label;
            m_GroupNo = group_no;
            m_SubItemNo = sub_item_no;
            m_NormItemLabels = norm_item_labels;
        }

        /// <summary>
        /// Group number of the harmonic items in the target's item table.
        /// </summary>
        public int GetHarmGroupNo()
        {
            return m_GroupNo;
        }

        /// <summary>
        /// Measurement item of one harmonic sub-item: 0 level, 1 content percentage, 2 phase angle.
        /// null for another index.
        /// </summary>
        /// <param name="target">target owning the item table</param>
        /// <param name="sub_index">sub-item index 0 to 2</param>
        public CMeasItem GetHarmMeasItem(CCommTarget target, int sub_index)
        {
            if ((sub_index < 0) || (sub_index >= m_SubItemNo.Length))
            {
                return null;
            }
            return target.GetMeasItem(m_GroupNo, m_SubItemNo[sub_index]);
        }

        /// <summary>
        /// Normal measurement item shown beside the harmonics: 0 frequency, 1 THD, 2 power factor.
        /// null when the target has no such item.
        /// </summary>
        /// <param name="target">target owning the item table</param>
        /// <param name="index">index 0 to 2</param>
        public CMeasItem GetNormMeasItem(CCommTarget target, int index)
        {
            int grp, item_no;
            return GetNormItemNo(target, index, out grp, out item_no) ? target.GetMeasItem(grp, item_no) : null;
        }

        /// <summary>
        /// Item number in the harmonic group of a harmonic sub-item (0 level, 1 content
        /// percentage, 2 phase angle).
        /// </summary>
        internal int GetHarmItemNo(int sub_index)
        {
            return m_SubItemNo[sub_index];
        }

        /// <summary>
        /// Group and item number of a normal item shown beside the harmonics (0 frequency, 1
        /// THD, 2 power factor); false when the target has no such item.
        /// </summary>
        internal bool GetNormItemNo(CCommTarget target, int index, out int grp, out int item_no)
        {
            grp = -1;
            item_no = -1;
            if ((index < 0) || (index >= m_NormItemLabels.Length) || (m_NormItemLabels[index] == null))
            {
                return false;
            }
            grp = target.GetGroupIndex(m_NormItemLabels[index][0]);
            item_no = (grp < 0) ? -1 : target.GetGroupItemIndex(grp, m_NormItemLabels[index][1]);
            return (item_no >= 0);
        }

        /// <summary>
        /// Text for a harmonic sub-item type, used in graph titles.
        /// </summary>
        public static string GetHarmTypeString(HARM_ITEM_TYPE type)
        {
            string text;
            switch (type)
            {
                case HARM_ITEM_TYPE.GV:
                    text = "Level";
                    break;
                case HARM_ITEM_TYPE.HUM:
                    text = "Content";
                    break;
                case HARM_ITEM_TYPE.PHASE:
                    text = "Phase";
                    break;
                default:
                    text = string.Empty;
                    break;
            }
            return text;
        }
    }
}
