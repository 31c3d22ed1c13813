using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Target of model PW3335: a single-phase power meter: one input channel; LAN port 3300.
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
            m_InputChNum = 1;
            m_ChNum = 1;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }
    }

    /// <summary>
    /// Target of model PW3336: a power meter with two input channels and their sum; LAN port 3300.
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
            m_InputChNum = 2;
            m_ChNum = 3;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }
    }

    /// <summary>
    /// Target of model PW3336S001: the S001 variant of the PW3336 (its model name starts with "PW3336" and contains
    /// "PW3336S001"): two input channels and their sum; LAN port 3300.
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
            m_InputChNum = 2;
            m_ChNum = 3;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }
    }

    /// <summary>
    /// Target of model PW3337: a power meter with three input channels and their sum; LAN port 3300.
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
            m_InputChNum = 3;
            m_ChNum = 4;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }
    }

    /// <summary>
    /// Target of model PW6001: a power analyzer with six input channels and the sums of their pairs and
    /// triples; LAN port 23. Options: motor analysis (OPT243) and motor signal input (MOTOR).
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
        /// Every input channel is one unit, and the simulated instruments have all of them.
        /// </summary>
        public int UnitNum
        {
            get
            {
                return m_InputChNum;
            }
        }

        /// <summary>
        /// Number of groups of the CSV save item table, which is made on first use.
        /// </summary>
        public int GetGroupNum_Pw6001()
        {
            InitializeCSVSaveItems();
            return (m_MeasCSVSaveItems_Pw6001 != null) ? m_MeasCSVSaveItems_Pw6001.Length : 0;
        }

        /// <summary>
        /// Number of items in a group of the CSV save item table; 0 for a group that does not exist.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public int GetGroupItemNum_Pw6001(int grp)
        {
            int item_num = 0;
            if ((0 <= grp) && (grp < GetGroupNum_Pw6001()) && (m_MeasCSVSaveItems_Pw6001[grp] != null))
            {
                item_num = m_MeasCSVSaveItems_Pw6001[grp].Length;
            }
            return item_num;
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
        /// Makes a PW6001 target from a target whose identification named this model.
        /// </summary>
        /// <param name="original">The target to take the communication settings from.</param>
        public CPw6001(CCommTarget original) : base(original)
        {
            m_InputChNum = 6;
            m_ChNum = 12;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }

        /// <summary>
        /// Options named in the identification's option string (see <see cref="ModelOptions"/>).
        /// </summary>
        public override OPT_INFO OptInfo
        {
            get
            {
                return ModelOptions.Parse(m_IdnData.OptionString);
            }
        }
    }

    /// <summary>
    /// Target of model 3332: a single-phase power meter without harmonics: one input channel; LAN port 3300.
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
            m_InputChNum = 1;
            m_ChNum = 1;
        }
    }

    /// <summary>
    /// Target of model 3333: a single-phase power meter without harmonics: one input channel; LAN port 3300.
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
            m_InputChNum = 1;
            m_ChNum = 1;
        }
    }

    /// <summary>
    /// Target of model PQ3100: a power quality analyzer with four input channels and a sum; LAN port 3100.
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
            m_InputChNum = 4;
            m_ChNum = 5;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC;
            }
        }
    }

    /// <summary>
    /// Target of model PW3390: a power analyzer with four input channels and a sum and a sync terminal (master
    /// or slave); LAN port 3390. Options: motor analysis (OPT243) and motor signal input (MOTOR).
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
            m_InputChNum = 4;
            m_ChNum = 5;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement and a sync terminal.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC | FUNCTION.VPEAK;
            }
        }

        /// <summary>
        /// Options named in the identification's option string (see <see cref="ModelOptions"/>).
        /// </summary>
        public override OPT_INFO OptInfo
        {
            get
            {
                return ModelOptions.Parse(m_IdnData.OptionString);
            }
        }
    }

    /// <summary>
    /// Target of model 3390: a power analyzer with four input channels and a sum and a sync terminal (master
    /// or sample slave); LAN port 3390.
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
            m_InputChNum = 4;
            m_ChNum = 5;
        }

        /// <summary>
        /// Functions of the model: harmonic measurement and a sync terminal.
        /// </summary>
        public override FUNCTION Func
        {
            get
            {
                return FUNCTION.MEASFUNC | FUNCTION.VPEAK;
            }
        }
    }

    /// <summary>
    /// Options an instrument reports in its option string (*OPT?: names joined by ',').
    /// "OPT243" is the motor analysis option, whose motor waveforms the measured value window
    /// draws; "MOTOR" is the motor signal input, which adds the motor entries to the chart menu.
    /// </summary>
    internal static class ModelOptions
    {
        /// <summary>
        /// The option flags named in an option string; unknown names are ignored.
        /// </summary>
        /// <param name="option_string">Option names joined by ','; empty or null for none.</param>
        public static CCommTarget.OPT_INFO Parse(string option_string)
        {
            CCommTarget.OPT_INFO info = 0;
            foreach (string name in (option_string ?? string.Empty).Split(','))
            {
                switch (name.Trim().ToUpperInvariant())
                {
                    case "OPT243":
                        info |= CCommTarget.OPT_INFO.OPT243;
                        break;
                    case "MOTOR":
                        info |= CCommTarget.OPT_INFO.OPT_MOTOR_SIG;
                        break;
                }
            }
            return info;
        }
    }
}
