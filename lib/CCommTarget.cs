using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace HIOKI_PWlink
{
    /// <summary>
    /// One instrument the program talks to. A plain CCommTarget is an empty slot or an
    /// instrument of unknown model; the model classes derive from it and override what differs.
    /// The object is stored with the user settings by binary serialization, so runtime state is
    /// marked NonSerialized. The communication part is in CCommTarget.Comm.cs.
    /// </summary>
    [Serializable]
    public partial class CCommTarget
    {
        #region Types

        /// <summary>
        /// Communication state of the target.
        /// </summary>
        public enum STATUS
        {
            /// <summary>The last communication failed.</summary>
            ERROR = -1,
            /// <summary>Ready to communicate.</summary>
            READY = 0,
            /// <summary>The instrument is busy.</summary>
            BUSY = 1,
        }

        /// <summary>
        /// Synchronization role of the instrument.
        /// </summary>
        public enum SYNC_CONT
        {
            OFF,
            SYNC_MASTER,
            SYNC_SLAVE,
            SAMPLE_SLAVE,
            SYNC_MASTER_MEAS,
            SYNC_MASTER_WAVE,
            SAMPLE_SLAVE_MEAS,
            SAMPLE_SLAVE_WAVE,
        }

        /// <summary>
        /// Integration state of the instrument.
        /// </summary>
        public enum INTEG_STATE
        {
            RESET,
            START,
            STOP,
            /// <summary>Not integrating: the same state as RESET.</summary>
            OFF = RESET,
        }

        /// <summary>
        /// Functions the instrument has.
        /// </summary>
        [Flags]
        public enum FUNCTION
        {
            WAVE_MONITOR = 0x01,
            MEASFUNC = 0x02,
            VPEAK = 0x04,
            WAVEFORM = 0x08,
        }

        /// <summary>
        /// Options installed in the instrument.
        /// </summary>
        [Flags]
        public enum OPT_INFO
        {
            OPT243 = 0x01,
            OPT_MOTOR_SIG = 0x02,
        }

        /// <summary>
        /// Requests the windows leave for the communication thread.
        /// </summary>
        public enum OPE_REQ
        {
            /// <summary>No request pending.</summary>
            NONE,
            GetSetting,
            SetOutputItem,
            GET_ITEMDATA,
            SET_ITEM_SELECT,
        }

        /// <summary>
        /// Kind of range.
        /// </summary>
        public enum RANGE_TYPE
        {
            VOLTAGE,
            CURRENT,
        }

        #endregion

        #region Construction

        /// <summary>
        /// Creates an empty target with no interface.
        /// </summary>
        public CCommTarget()
        {
        }

        /// <summary>
        /// Creates a target from another one, taking its communication settings and its
        /// synchronization setting. Model classes call this to take over a target.
        /// </summary>
        /// <param name="original">The target to copy.</param>
        public CCommTarget(CCommTarget original)
        {
            CopyCommFrom(original);
            m_SyncControl = original.m_SyncControl;
            HarmOrdTmp = original.HarmOrdTmp;
            CopySaveItemSettingFrom(original);
        }

        #endregion

        #region State

        /// <summary>
        /// Communication state, cached by the communication thread.
        /// </summary>
        [NonSerialized]
        public STATUS m_Status = STATUS.READY;

        /// <summary>
        /// Synchronization role set to the instrument.
        /// </summary>
        public SYNC_CONT m_SyncControl = SYNC_CONT.OFF;

        /// <summary>
        /// Cycle number of the last measured values taken.
        /// </summary>
        [NonSerialized]
        public int m_DataId;

        /// <summary>
        /// Calculator of the program, given to the target by the main window.
        /// </summary>
        [NonSerialized]
        public Calculator m_Calculator;

        /// <summary>
        /// Identifier of the target used in display items.
        /// </summary>
        public int m_ID;

        /// <summary>
        /// Number of channels of the item tables.
        /// </summary>
        public int m_ChNum;

        /// <summary>
        /// Number of input channels of the instrument.
        /// </summary>
        public int m_InputChNum;

        /// <summary>
        /// Time at which the last measured values arrived.
        /// </summary>
        [NonSerialized]
        public DateTime m_MeasValueTimeStamp;

        /// <summary>
        /// Cached integration state.
        /// </summary>
        [NonSerialized]
        protected INTEG_STATE m_IntegState = INTEG_STATE.RESET;

        /// <summary>
        /// Cached hold state.
        /// </summary>
        [NonSerialized]
        protected HOLD_STATE m_HoldState = HOLD_STATE.OFF;

        /// <summary>
        /// Request pending for the communication thread.
        /// </summary>
        [NonSerialized]
        private volatile OPE_REQ m_OperationRequest = OPE_REQ.NONE;

        /// <summary>
        /// Lock object for the measured values.
        /// </summary>
        [NonSerialized]
        private object m_MeasDataSyncObject;

        /// <summary>
        /// Functions of the instrument.
        /// </summary>
        public virtual FUNCTION Func
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Options installed in the instrument.
        /// </summary>
        public virtual OPT_INFO OptInfo
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// True when waveforms can be saved to the instrument's USB memory.
        /// </summary>
        public virtual bool IsWaveFileSaveEnable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Interval in milliseconds at which the instrument updates its measured values; 0 when
        /// unknown.
        /// </summary>
        public virtual double DataUpdateRate_Ms
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Width of the save-setting column of the target list.
        /// </summary>
        public virtual int WidthcolumnSaveSettingDlg
        {
            get
            {
                return 80;
            }
        }

        /// <summary>
        /// Width of the save item setting dialog.
        /// </summary>
        public virtual int WidthOfSaveItemSetting
        {
            get
            {
                return 640;
            }
        }

        /// <summary>
        /// Width of the instrument setting dialog.
        /// </summary>
        public virtual int WidthInstrumentSettingDlg
        {
            get
            {
                return 800;
            }
        }

        /// <summary>
        /// Icon of the target's windows; null for the default icon.
        /// </summary>
        public virtual Icon TargetIcon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Colour for the target's measured values: red on error.
        /// </summary>
        public virtual Color GetStatusColor()
        {
            Color color;
            switch (m_Status)
            {
                case STATUS.ERROR:
                    color = Color.Red;
                    break;
                case STATUS.BUSY:
                    color = Color.LightBlue;
                    break;
                default:
                    color = Color.White;
                    break;
            }
            return color;
        }

        /// <summary>
        /// Model name as used in suggested file names.
        /// </summary>
        public virtual string GetModelNameForFileName()
        {
            return m_IdnData.ModelName;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised, possibly from another thread, when the instrument asks for the save item
        /// setting.
        /// </summary>
        [field: NonSerialized]
        public event Action<object> ServiceNotifyEvent;

        /// <summary>
        /// Raised, possibly from another thread, when the instrument asks for a file download.
        /// </summary>
        [field: NonSerialized]
        public event Action<object> ServiceNotifyEvent_FileDownLoad;

        #endregion

        #region Requests and data acquisition

        /// <summary>
        /// Leaves a request for the communication thread.
        /// </summary>
        /// <param name="request">The request.</param>
        public void OperationRequest(OPE_REQ request)
        {
            m_OperationRequest = request;
        }

        /// <summary>
        /// The request pending; NONE once the communication thread has taken it.
        /// </summary>
        public OPE_REQ GetOperationRequest
        {
            get
            {
                return m_OperationRequest;
            }
        }

        /// <summary>
        /// Drops the pending request.
        /// </summary>
        public void ClearOperationRequest()
        {
            m_OperationRequest = OPE_REQ.NONE;
        }

        /// <summary>
        /// Lock object that guards the measured values.
        /// </summary>
        public object GetMeasDataSyncObject()
        {
            if (m_MeasDataSyncObject == null)
            {
                Interlocked.CompareExchange(ref m_MeasDataSyncObject, new object(), null);
            }
            return m_MeasDataSyncObject;
        }

        #endregion

        #region Measurement item tables

        /// <summary>
        /// Measurement items indexed by group and item.
        /// </summary>
        [NonSerialized]
        public CMeasItem[][] m_MeasItems;

        /// <summary>
        /// Harmonic items: 0 voltage, 1 current, 2 and on power.
        /// </summary>
        [NonSerialized]
        public CHarmItem[] m_MeasHarmItems;

        /// <summary>
        /// Harmonic orders the instrument supports.
        /// </summary>
        [NonSerialized]
        public HARM_ORD_RANGE m_HarmOrd;

        /// <summary>
        /// True when a group holds harmonic items.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual bool IsHarmonicGourp(int grp)
        {
            return (0 <= grp) && (grp == GetHarmonicGourpNo());
        }

        #endregion

        #region Display settings

        /// <summary>
        /// Settings of the target's windows: 0 measured values, 1 detail list, 2 harmonics.
        /// </summary>
        public CDispSetting[] m_DispSetting;

        /// <summary>
        /// Positions of the target's other windows, indexed by window type.
        /// </summary>
        private CFormSizeInformation[] m_DispFormSizeInformation;

        /// <summary>
        /// Takes the display settings over from a stored target.
        /// </summary>
        /// <param name="stored">The target read from the settings.</param>
        public void InitializeDispSetting(CCommTarget stored)
        {
            if (stored.m_DispSetting != null)
            {
                m_DispSetting = stored.m_DispSetting;
            }
            if (stored.m_DispFormSizeInformation != null)
            {
                m_DispFormSizeInformation = stored.m_DispFormSizeInformation;
            }
        }

        /// <summary>
        /// Last position and size of a window of the target; null when none is known.
        /// </summary>
        /// <param name="window_type_no">Window type: 0 to 2 as in m_DispSetting, others free.</param>
        public CFormSizeInformation GetDispFormSizeAndPosition(int window_type_no)
        {
            CFormSizeInformation info = null;
            if ((m_DispSetting != null) && (window_type_no < m_DispSetting.Length) && (m_DispSetting[window_type_no] != null))
            {
                info = m_DispSetting[window_type_no].FormSizeInfo;
            }
            else if ((m_DispFormSizeInformation != null) && (window_type_no < m_DispFormSizeInformation.Length))
            {
                info = m_DispFormSizeInformation[window_type_no];
            }
            return info;
        }

        /// <summary>
        /// Stores the position and size of a window of the target.
        /// </summary>
        /// <param name="window_type_no">Window type: 0 to 2 as in m_DispSetting, others free.</param>
        /// <param name="info">Position and size.</param>
        public void SetDispFormSizeAndPosition(int window_type_no, CFormSizeInformation info)
        {
            if ((m_DispSetting != null) && (window_type_no < m_DispSetting.Length) && (m_DispSetting[window_type_no] != null))
            {
                m_DispSetting[window_type_no].FormSizeInfo = info;
            }
            else
            {
                if ((m_DispFormSizeInformation == null) || (m_DispFormSizeInformation.Length <= window_type_no))
                {
                    CFormSizeInformation[] infos = new CFormSizeInformation[window_type_no + 1];
                    if (m_DispFormSizeInformation != null)
                    {
                        Array.Copy(m_DispFormSizeInformation, infos, m_DispFormSizeInformation.Length);
                    }
                    m_DispFormSizeInformation = infos;
                }
                m_DispFormSizeInformation[window_type_no] = info;
            }
        }

        /// <summary>
        /// An option value of a window; 0 when not stored.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="option_no">Option number.</param>
        public virtual uint GetDispOption(int disp_no, int option_no)
        {
            uint value = 0;
            if ((m_DispSetting != null) && (0 <= disp_no) && (disp_no < m_DispSetting.Length) && (m_DispSetting[disp_no] != null))
            {
                uint[] options = m_DispSetting[disp_no].m_DispOption;
                if ((options != null) && (0 <= option_no) && (option_no < options.Length))
                {
                    value = options[option_no];
                }
            }
            return value;
        }

        /// <summary>
        /// Stores an option value of a window.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="option_no">Option number.</param>
        /// <param name="value">The value.</param>
        public virtual void SetDispOption(int disp_no, int option_no, uint value)
        {
            uint before = m_DispSetting[disp_no].m_DispOption[option_no];
            m_DispSetting[disp_no].m_DispOption[option_no] = value;
            // The values window's row count (option 0) limits the polled list: the next poll reads the new rows.
            if ((disp_no == 0) && (option_no == 0) && (before != value))
            {
                SetItemListForDataUpdate();
            }
        }

        /// <summary>
        /// A row of a window's item list.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="row">Row number.</param>
        public virtual CDispSetting.MEAS_ITEM_LIST_ELEMENT GetDispListItem(int disp_no, int row)
        {
            return m_DispSetting[disp_no].m_DispItemList[row];
        }

        /// <summary>
        /// Sets a row of a window's item list.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="row">Row number.</param>
        /// <param name="item">The item.</param>
        public virtual void SetDispListItem(int disp_no, int row, CDispSetting.MEAS_ITEM_LIST_ELEMENT item)
        {
            m_DispSetting[disp_no].m_DispItemList[row] = item;
        }

        /// <summary>
        /// Sets the item lists of all windows back to the model's default items.
        /// </summary>
        public void ResetDispItemAll()
        {
            if (m_DispSetting != null)
            {
                for (int disp_no = 0; disp_no < m_DispSetting.Length; disp_no++)
                {
                    ResetDispItem(disp_no);
                }
            }
        }

        #endregion

        #region Instrument settings

        /// <summary>
        /// Setting groups of the instrument setting dialog, one page each.
        /// </summary>
        [NonSerialized]
        public CSettingItems[] m_SettingItems;

        /// <summary>
        /// Number of setting groups.
        /// </summary>
        public virtual int SettingGroupNum
        {
            get
            {
                return (m_SettingItems != null) ? m_SettingItems.Length : 0;
            }
        }

        /// <summary>
        /// Page the instrument setting dialog opens at.
        /// </summary>
        public virtual int InstumentSettingInitialPage
        {
            get
            {
                return 0;
            }
        }

        #endregion
    }
}
