using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Instrument settings: the setting groups of the instrument setting dialog, reading them from
    /// the instrument, sending them back, and keeping them in a file. The groups of each model are
    /// made in Models.Setting.cs.
    /// </summary>
    public partial class CCommTarget
    {
        #region Types

        /// <summary>
        /// Hold state of the instrument.
        /// </summary>
        public enum HOLD_STATE
        {
            /// <summary>Measured values are updated.</summary>
            OFF,
            /// <summary>The hold has just been released; settings may be sent again.</summary>
            POST_HOLD_RELEASE,
            /// <summary>Measured values are held.</summary>
            HOLD,
        }

        #endregion

        #region Instrument commands

        /// <summary>Query of the integration state: "RESET", "START" or "STOP".</summary>
        private const string INTEG_STATE_QUERY = ":INTEGrate:STATe?";

        /// <summary>Query of the hold: "ON" or "OFF".</summary>
        private const string HOLD_QUERY = ":HOLD?";

        /// <summary>Key of the model name in a settings file.</summary>
        private const string SETTING_FILE_MODEL_KEY = "MODEL";

        #endregion

        #region Integration and hold state

        /// <summary>Time within which the integration and hold states are not read again.</summary>
        private const int STATE_READ_INTERVAL_MS = 200;

        /// <summary>When the integration state was last read.</summary>
        [NonSerialized]
        private DateTime m_IntegStateReadTime;

        /// <summary>When the hold state was last read.</summary>
        [NonSerialized]
        private DateTime m_HoldStateReadTime;

        /// <summary>
        /// Integration state. While the connection is open and no other command is under way it is
        /// read from the instrument (at most once per STATE_READ_INTERVAL_MS); otherwise it is the
        /// state last read, so the main window's status display never waits for the polling.
        /// </summary>
        public virtual INTEG_STATE IntegState
        {
            get
            {
                ReadStateWhenDue(m_IntegStateReadTime, ReadIntegState);
                return m_IntegState;
            }
        }

        /// <summary>
        /// Reads a state from the instrument when the connection is open, no other command is under
        /// way and the state was last read more than STATE_READ_INTERVAL_MS ago.
        /// </summary>
        private void ReadStateWhenDue(DateTime read_time, Action read)
        {
            if (m_Opened && (DateTime.Now - read_time).TotalMilliseconds > STATE_READ_INTERVAL_MS
                && Monitor.TryEnter(CommLock))
            {
                try
                {
                    read();
                }
                finally
                {
                    Monitor.Exit(CommLock);
                }
            }
        }

        /// <summary>
        /// Hold state. While the connection is open and no other command is under way it is read
        /// from the instrument (at most once per STATE_READ_INTERVAL_MS, so checks in a row see the
        /// same state); otherwise it is the state last read.
        /// </summary>
        public virtual HOLD_STATE HoldState
        {
            get
            {
                ReadStateWhenDue(m_HoldStateReadTime, ReadHoldState);
                return m_HoldState;
            }
        }

        /// <summary>
        /// Reads the integration state from the instrument; an answer it cannot read leaves the
        /// state as it was.
        /// </summary>
        private void ReadIntegState()
        {
            m_IntegStateReadTime = DateTime.Now;
            switch (ExecQuery(INTEG_STATE_QUERY).Trim().ToUpperInvariant())
            {
                case "RESET":
                    m_IntegState = INTEG_STATE.RESET;
                    break;
                case "START":
                    m_IntegState = INTEG_STATE.START;
                    break;
                case "STOP":
                    m_IntegState = INTEG_STATE.STOP;
                    break;
            }
        }

        /// <summary>
        /// Reads the hold from the instrument. A hold found released after it was seen held gives
        /// POST_HOLD_RELEASE; an answer it cannot read leaves the state as it was.
        /// </summary>
        private void ReadHoldState()
        {
            m_HoldStateReadTime = DateTime.Now;
            switch (ExecQuery(HOLD_QUERY).Trim().ToUpperInvariant())
            {
                case "ON":
                    m_HoldState = HOLD_STATE.HOLD;
                    break;
                case "OFF":
                    m_HoldState = (m_HoldState == HOLD_STATE.HOLD) ? HOLD_STATE.POST_HOLD_RELEASE : HOLD_STATE.OFF;
                    break;
            }
        }

        #endregion

        #region Setting groups

        /// <summary>
        /// Builds m_SettingItems.
        /// </summary>
        /// <param name="rebuild">True to build again when already built.</param>
        public virtual void BuildSettingItems(bool rebuild)
        {
            if ((m_SettingItems == null) || rebuild)
            {
                m_SettingItems = MakeSettingItems();
            }
        }

        /// <summary>
        /// Makes the setting groups of the model. A target of unknown model has none.
        /// </summary>
        protected virtual CSettingItems[] MakeSettingItems()
        {
            return new CSettingItems[0];
        }

        /// <summary>
        /// Reads the settings from the instrument and shows them in the controls.
        /// </summary>
        /// <param name="page">Display position of the page to read (pages of empty groups are
        /// not counted); -1 for all.</param>
        /// <param name="only_page">True to read only that page; false reads all pages.</param>
        /// <returns>True when the instrument answered every setting read.</returns>
        public virtual bool DownloadSetting(int page, bool only_page = false)
        {
            BuildSettingItems(false);
            if (!Open())
            {
                return false;
            }
            bool result = true;
            int page_no = 0;
            foreach (CSettingItems group in m_SettingItems)
            {
                if (group.ItemNum <= 0)
                {
                    continue;
                }
                if ((page < 0) || !only_page || (page_no == page))
                {
                    foreach (CSettingItem item in group.m_Items)
                    {
                        if ((item != null) && !item.Download(this))
                        {
                            result = false;
                        }
                    }
                }
                page_no++;
            }
            ReadIntegState();
            ReadHoldState();
            return result;
        }

        /// <summary>
        /// Sends the settings changed since they were read to the instrument. The instrument
        /// refuses changes while it integrates or holds.
        /// </summary>
        /// <returns>True when the instrument took every change.</returns>
        public virtual bool UploadSetting()
        {
            BuildSettingItems(false);
            if (!Open())
            {
                return false;
            }
            bool result = (SendCommand("*CLS") > 0);
            foreach (CSettingItems group in m_SettingItems)
            {
                for (int i = 0; i < group.ItemNum; i++)
                {
                    if ((group.m_Items[i] != null) && !group.m_Items[i].Upload(this))
                    {
                        result = false;
                    }
                }
            }
            // The instrument answers nothing to a setting command: a refused or unknown one shows
            // as an execution (16) or command (32) error in the event status register.
            int esr;
            if (!int.TryParse(ExecQuery("*ESR?").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out esr)
                || ((esr & (16 | 32)) != 0))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes the settings as the controls show them to a text file: the model name, then one
        /// "command=value" line per value.
        /// </summary>
        /// <param name="file_name">Path of the file.</param>
        /// <returns>True on success.</returns>
        public virtual bool SaveSettingFile(string file_name)
        {
            BuildSettingItems(false);
            List<string> lines = new List<string>();
            lines.Add(SETTING_FILE_MODEL_KEY + "=" + m_IdnData.ModelName);
            foreach (CSettingItems group in m_SettingItems)
            {
                for (int i = 0; i < group.ItemNum; i++)
                {
                    if (group.m_Items[i] != null)
                    {
                        group.m_Items[i].SaveValues(lines);
                    }
                }
            }
            File.WriteAllLines(file_name, lines.ToArray(), new UTF8Encoding(false));
            return true;
        }

        /// <summary>
        /// Reads the settings from a file written by SaveSettingFile. A file of another model is
        /// refused and changes nothing. The values are not sent; UpdateSettingControls shows them.
        /// </summary>
        /// <param name="file_name">Path of the file.</param>
        /// <returns>True when the file was taken.</returns>
        public virtual bool LoadSettingFile(string file_name)
        {
            BuildSettingItems(false);
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file_name, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            string model;
            if (!values.TryGetValue(SETTING_FILE_MODEL_KEY, out model) || (model != m_IdnData.ModelName))
            {
                return false;
            }
            foreach (CSettingItems group in m_SettingItems)
            {
                for (int i = 0; i < group.ItemNum; i++)
                {
                    if (group.m_Items[i] != null)
                    {
                        group.m_Items[i].LoadValues(values);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the settings in the controls.
        /// </summary>
        public virtual void UpdateSettingControls()
        {
            BuildSettingItems(false);
            foreach (CSettingItems group in m_SettingItems)
            {
                for (int i = 0; i < group.ItemNum; i++)
                {
                    if (group.m_Items[i] != null)
                    {
                        group.m_Items[i].UpdateControl();
                    }
                }
            }
        }

        #endregion

        #region Dialogs asked for by the settings

        /// <summary>
        /// Asks the program to open the instrument-side save item setting (ServiceNotifyEvent).
        /// </summary>
        protected void RaiseServiceNotifyEvent()
        {
            Action<object> handler = ServiceNotifyEvent;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Asks the program to open the file picker of the instrument's media
        /// (ServiceNotifyEvent_FileDownLoad).
        /// </summary>
        protected void RaiseServiceNotifyEvent_FileDownLoad()
        {
            Action<object> handler = ServiceNotifyEvent_FileDownLoad;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Harmonic order range edited by the save item setting opened from the instrument setting.
        /// </summary>
        [NonSerialized]
        private HARM_ORD_RANGE m_HarmOrdTmp;

        /// <summary>
        /// Harmonic order range edited by the save item setting opened from the instrument
        /// setting; the orders the instrument supports (m_HarmOrd) until one is set.
        /// </summary>
        public HARM_ORD_RANGE HarmOrdTmp
        {
            get
            {
                return (m_HarmOrdTmp.upper_limit == 0) ? m_HarmOrd : m_HarmOrdTmp;
            }
            set
            {
                m_HarmOrdTmp = value;
            }
        }

        /// <summary>
        /// Takes over the instrument-side CSV save settings of the dialog's copy: the save flags
        /// of the item table and the harmonic order range edited in HarmOrdTmp.
        /// </summary>
        /// <param name="source">The edited copy.</param>
        public virtual void CopyCSVSaveSetting(CCommTarget source)
        {
            SetMeasItems(source.m_MeasItems);
            HarmOrdTmp = source.HarmOrdTmp;
        }

        #endregion

        #region Builders for the models' setting groups

        /// <summary>
        /// Row of channel names above the per-channel settings.
        /// </summary>
        /// <param name="ch_num">Number of channels.</param>
        protected static CSettingItem MakeChannelHeader(int ch_num)
        {
            string[] names = new string[ch_num];
            for (int ch = 0; ch < ch_num; ch++)
            {
                names[ch] = "CH" + (ch + 1).ToString(CultureInfo.InvariantCulture);
            }
            return new CSettingItem(string.Empty, names);
        }

        /// <summary>
        /// A setting whose values are shown as the instrument names them.
        /// </summary>
        protected static CSettingChoiceItem MakeChoice(string label, string command, int ch_num, params string[] choices)
        {
            return new CSettingChoiceItem(label, command, ch_num, choices);
        }

        /// <summary>
        /// A range or other value with a unit: "AUTO" stays as it is, the numbers get the unit.
        /// </summary>
        protected static CSettingChoiceItem MakeUnitChoice(string label, string command, int ch_num, string unit, params string[] choices)
        {
            string[] labels = new string[choices.Length];
            for (int i = 0; i < choices.Length; i++)
            {
                labels[i] = (choices[i] == "AUTO" || choices[i] == "OFF") ? choices[i] : choices[i] + " " + unit;
            }
            return new CSettingChoiceItem(label, command, ch_num, choices, labels);
        }

        /// <summary>
        /// The averaging setting the models share.
        /// </summary>
        protected static CSettingChoiceItem MakeAveraging()
        {
            return new CSettingChoiceItem("Averaging", ":AVERage", 0,
                new string[] { "OFF", "2", "5", "10", "20", "50", "100" },
                new string[] { "OFF", "2 times", "5 times", "10 times", "20 times", "50 times", "100 times" });
        }

        #endregion
    }
}
