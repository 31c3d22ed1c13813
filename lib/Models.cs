using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Target of model PW3335.
    /// </summary>
    [Serializable]
    public partial class CPw3335 : CCommTarget
    {
        /// <summary>
        /// Makes a PW3335 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw3335(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PW3336.
    /// </summary>
    [Serializable]
    public partial class CPw3336 : CCommTarget
    {
        /// <summary>
        /// Makes a PW3336 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw3336(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PW3336S001.
    /// </summary>
    [Serializable]
    public partial class CPw3336S001 : CCommTarget
    {
        /// <summary>
        /// Makes a PW3336S001 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw3336S001(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PW3337.
    /// </summary>
    [Serializable]
    public partial class CPw3337 : CCommTarget
    {
        /// <summary>
        /// Makes a PW3337 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw3337(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PW6001.
    /// </summary>
    [Serializable]
    public partial class CPw6001 : CCommTarget
    {
        /// <summary>
        /// Set while the instrument setting dialog updates all its controls at once, so the
        /// items do not recalculate one another on every change.
        /// </summary>
        [NonSerialized]
        public bool SettingFlag;

        /// <summary>
        /// Item table of the instrument's own CSV save setting, indexed by group and item.
        /// </summary>
        [NonSerialized]
        public CMeasItem[][] m_MeasCSVSaveItems_Pw6001;

        /// <summary>
        /// Harmonic order range of the instrument's own CSV save setting.
        /// </summary>
        [NonSerialized]
        public HARM_ORD_RANGE m_HarmOrd_CSVSaveSetting;

        /// <summary>
        /// Number of measurement units connected; channels from this number on are not shown.
        /// </summary>
        public int UnitNum
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Takes over the save flags of another CSV save item table.
        /// </summary>
        /// <param name="items">The table to copy, indexed by group and item.</param>
        public void SetMeasItems_Pw6001(CMeasItem[][] items)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Number of groups of the CSV save item table.
        /// </summary>
        public int GetGroupNum_Pw6001()
        {
            return (m_MeasCSVSaveItems_Pw6001 != null) ? m_MeasCSVSaveItems_Pw6001.Length : 0;
        }

        /// <summary>
        /// Number of items in a group of the CSV save item table; 0 for a group that does not exist.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public int GetGroupItemNum_Pw6001(int grp)
        {
            int num = 0;
            if ((0 <= grp) && (grp < GetGroupNum_Pw6001()) && (m_MeasCSVSaveItems_Pw6001[grp] != null))
            {
                num = m_MeasCSVSaveItems_Pw6001[grp].Length;
            }
            return num;
        }

        /// <summary>
        /// Number of items in a group of the CSV save item table.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public int GetMeasItemNum_Pw6001(int grp)
        {
            return GetGroupItemNum_Pw6001(grp);
        }

        /// <summary>
        /// Label of a group of the CSV save item table.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public string GetGroupLabal_Pw6001(int grp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An item of the CSV save item table, or null past the end of the group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        /// <param name="item_no">Item number in the group.</param>
        public CMeasItem GetMeasItem_Pw6001(int grp, int item_no)
        {
            CMeasItem item = null;
            if ((0 <= item_no) && (item_no < GetGroupItemNum_Pw6001(grp)))
            {
                item = m_MeasCSVSaveItems_Pw6001[grp][item_no];
            }
            return item;
        }

        /// <summary>
        /// Number of columns the instrument's CSV file gets from the CSV save item table.
        /// </summary>
        public int GetMeasDataCsvItemNum_Pw6001()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Number of columns the instrument's CSV file gets from one group of the CSV save item
        /// table.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public int GetMeasDataCsvItemNum_Pw6001(int grp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Makes a PW6001 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw6001(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model 3332.
    /// </summary>
    [Serializable]
    public partial class C3332 : CCommTarget
    {
        /// <summary>
        /// Makes a 3332 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public C3332(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model 3333.
    /// </summary>
    [Serializable]
    public partial class C3333 : CCommTarget
    {
        /// <summary>
        /// Makes a 3333 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public C3333(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PQ3100.
    /// </summary>
    [Serializable]
    public partial class CPq3100 : CCommTarget
    {
        /// <summary>
        /// Makes a PQ3100 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPq3100(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model PW3390.
    /// </summary>
    [Serializable]
    public partial class CPw3390 : CCommTarget
    {
        /// <summary>
        /// Makes a PW3390 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw3390(CCommTarget original) : base(original)
        {
        }
    }

    /// <summary>
    /// Target of model 3390.
    /// </summary>
    [Serializable]
    public partial class C3390 : CCommTarget
    {
        /// <summary>
        /// Makes a 3390 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public C3390(CCommTarget original) : base(original)
        {
        }
    }
}
