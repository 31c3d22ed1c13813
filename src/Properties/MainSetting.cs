using System;
using System.Configuration;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator.Properties
{
    /// <summary>
    /// User settings of the main window, kept in the user's configuration file between runs.
    /// Objects are stored with binary serialization, so their classes must be [Serializable].
    /// </summary>
    internal sealed partial class MainSetting : ApplicationSettingsBase
    {
        private static MainSetting defaultInstance = ((MainSetting)(ApplicationSettingsBase.Synchronized(new MainSetting())));

        /// <summary>
        /// The one shared instance.
        /// </summary>
        public static MainSetting Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Takes over the settings stored by an earlier version of the program. Mono's settings
        /// provider finds no earlier version and instead stores every setting empty, so under
        /// Mono nothing is taken over and the current values stay.
        /// </summary>
        public new void Upgrade()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                base.Upgrade();
            }
        }

        /// <summary>
        /// Stores the settings. Each setting still at its default value (or not read yet) is
        /// first set to that value, because Mono's settings provider stores such a setting
        /// empty, and a string setting would then come back as "" instead of its default.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in this.Properties)
            {
                // Reading a setting loads it into PropertyValues.
                object current = this[property.Name];
                SettingsPropertyValue value = this.PropertyValues[property.Name];
                if (value != null && value.UsingDefaultValue)
                {
                    value.PropertyValue = current;
                }
            }
            base.Save();
        }

        /// <summary>
        /// UI culture name such as "ja-JP". Empty keeps the system UI culture.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get
            {
                return ((string)(this["Language"]));
            }
            set
            {
                this["Language"] = value;
            }
        }

        /// <summary>
        /// True once the settings of an earlier version have been taken over by Upgrade().
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsUpgrade
        {
            get
            {
                return ((bool)(this["IsUpgrade"]));
            }
            set
            {
                this["IsUpgrade"] = value;
            }
        }

        /// <summary>
        /// Number of target slots. The main window never shows fewer than its 8 slots.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("8")]
        public int TargetNum
        {
            get
            {
                return ((int)(this["TargetNum"]));
            }
            set
            {
                this["TargetNum"] = value;
            }
        }

        /// <summary>
        /// Text of the chosen save interval, one of the interval list entries such as "1s".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1s")]
        public string SaveInterval
        {
            get
            {
                return ((string)(this["SaveInterval"]));
            }
            set
            {
                this["SaveInterval"] = value;
            }
        }

        /// <summary>
        /// Path of the CSV file to save to. Empty disables saving.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveTo
        {
            get
            {
                return ((string)(this["SaveTo"]));
            }
            set
            {
                this["SaveTo"] = value;
            }
        }

        /// <summary>
        /// Text of the chosen file split entry: "OFF" or a line count such as "60,000".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("OFF")]
        public string FileSplit
        {
            get
            {
                return ((string)(this["FileSplit"]));
            }
            set
            {
                this["FileSplit"] = value;
            }
        }

        /// <summary>
        /// State of the countdown timer checkbox.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Unchecked")]
        public CheckState TimerEnable
        {
            get
            {
                return ((CheckState)(this["TimerEnable"]));
            }
            set
            {
                this["TimerEnable"] = value;
            }
        }

        /// <summary>
        /// Length of the countdown timer.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("01:00:00")]
        public TimeSpan TimerValue
        {
            get
            {
                return ((TimeSpan)(this["TimerValue"]));
            }
            set
            {
                this["TimerValue"] = value;
            }
        }

        /// <summary>
        /// State of the integration linkage checkbox.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Unchecked")]
        public CheckState IntegLinkage
        {
            get
            {
                return ((CheckState)(this["IntegLinkage"]));
            }
            set
            {
                this["IntegLinkage"] = value;
            }
        }

        /// <summary>
        /// The registered targets. Null until first stored.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public CCommTargets ConnectTargets
        {
            get
            {
                return ((CCommTargets)(this["ConnectTargets"]));
            }
            set
            {
                this["ConnectTargets"] = value;
            }
        }

        /// <summary>
        /// Save on/off flag of each slot. Null until first stored.
        /// </summary>
        [UserScopedSetting]
        public bool[] SaveOnOffs
        {
            get
            {
                return ((bool[])(this["SaveOnOffs"]));
            }
            set
            {
                this["SaveOnOffs"] = value;
            }
        }

        /// <summary>
        /// The calculation settings. Null until first stored.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Calculator CalcucatorObject
        {
            get
            {
                return ((Calculator)(this["CalcucatorObject"]));
            }
            set
            {
                this["CalcucatorObject"] = value;
            }
        }

        /// <summary>
        /// Position and size of the main window. Null until first stored.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public CFormSizeInformation FormSizeInfomation
        {
            get
            {
                return ((CFormSizeInformation)(this["FormSizeInfomation"]));
            }
            set
            {
                this["FormSizeInfomation"] = value;
            }
        }
    }
}
