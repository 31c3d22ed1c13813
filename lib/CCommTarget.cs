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
        /// Hold state of the instrument.
        /// </summary>
        public enum HOLD_STATE
        {
            OFF,
            POST_HOLD_RELEASE,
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

        /// <summary>
        /// Buttons the media file download window shows.
        /// </summary>
        [Flags]
        public enum MediaFileDownloadDisp
        {
            disp_Media_Information = 0x01,
            disp_Media_Download = 0x02,
            disp_Media_delete = 0x04,
            disp_UnderDownloading = 0x08,
        }

        /// <summary>
        /// Names a file or folder on the instrument's storage media.
        /// </summary>
        public class ExecQueryEvenArgs : EventArgs
        {
            /// <summary>
            /// Folder path on the media.
            /// </summary>
            public string m_FolderPath;

            /// <summary>
            /// File name in the folder.
            /// </summary>
            public string m_FileName;

            /// <summary>
            /// Separator used between the folders of m_FolderPath.
            /// </summary>
            public string treeView_PathSeparator = "\\";

            /// <summary>
            /// Names a file or folder.
            /// </summary>
            /// <param name="folder_path">Folder path on the media.</param>
            /// <param name="file_name">File name in the folder.</param>
            public ExecQueryEvenArgs(string folder_path, string file_name)
            {
                m_FolderPath = folder_path;
                m_FileName = file_name;
            }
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
        /// Integration state, as last read from the instrument.
        /// </summary>
        public virtual INTEG_STATE IntegState
        {
            get
            {
                return m_IntegState;
            }
        }

        /// <summary>
        /// Hold state, as last read from the instrument.
        /// </summary>
        public virtual HOLD_STATE HoldState
        {
            get
            {
                return m_HoldState;
            }
        }

        /// <summary>
        /// Text of the synchronization role for the target list. A master's text contains
        /// "MASTER" and a slave's text "SLAVE".
        /// </summary>
        public virtual string SyncStateString
        {
            get
            {
                string text;
                switch (m_SyncControl)
                {
                    case SYNC_CONT.SYNC_MASTER:
                        text = "MASTER";
                        break;
                    case SYNC_CONT.SYNC_SLAVE:
                    case SYNC_CONT.SAMPLE_SLAVE:
                        text = "SLAVE";
                        break;
                    case SYNC_CONT.SYNC_MASTER_MEAS:
                        text = "MASTER MEAS.";
                        break;
                    case SYNC_CONT.SYNC_MASTER_WAVE:
                        text = "MASTER WAVE";
                        break;
                    case SYNC_CONT.SAMPLE_SLAVE_MEAS:
                        text = "SLAVE MEAS.";
                        break;
                    case SYNC_CONT.SAMPLE_SLAVE_WAVE:
                        text = "SLAVE WAVE";
                        break;
                    default:
                        text = "OFF";
                        break;
                }
                return text;
            }
        }

        /// <summary>
        /// True when the instrument is a synchronization master.
        /// </summary>
        public bool IsSyncMaster
        {
            get
            {
                return (m_SyncControl == SYNC_CONT.SYNC_MASTER)
                    || (m_SyncControl == SYNC_CONT.SYNC_MASTER_MEAS)
                    || (m_SyncControl == SYNC_CONT.SYNC_MASTER_WAVE);
            }
        }

        /// <summary>
        /// True when the instrument is a synchronization slave.
        /// </summary>
        public bool IsSyncSlave
        {
            get
            {
                return (m_SyncControl == SYNC_CONT.SYNC_SLAVE)
                    || (m_SyncControl == SYNC_CONT.SAMPLE_SLAVE)
                    || (m_SyncControl == SYNC_CONT.SAMPLE_SLAVE_MEAS)
                    || (m_SyncControl == SYNC_CONT.SAMPLE_SLAVE_WAVE);
            }
        }

        /// <summary>
        /// True while a calculation uses an item of this target.
        /// </summary>
        [field: NonSerialized]
        public bool IsCalcTarget { get; set; }

        /// <summary>
        /// True when the instrument can be operated through the remote dialog.
        /// </summary>
        public virtual bool IsRemoteControlEnable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True when files can be downloaded from the instrument's storage media.
        /// </summary>
        public virtual bool IsMediaFileDownLoadEnable
        {
            get
            {
                return false;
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

        /// <summary>
        /// Encoding of the CSV files the program writes.
        /// </summary>
        /// <param name="is_wave_data">True for waveform data files.</param>
        public static Encoding GetEncodeForFileOutput(bool is_wave_data = false)
        {
            throw new NotImplementedException();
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
        /// Carries out the pending request. Called by the communication thread every cycle.
        /// </summary>
        public virtual void ExecOperationRequest()
        {
            throw new NotImplementedException();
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

        /// <summary>
        /// Sets the integration state of the instrument.
        /// </summary>
        /// <param name="state">RESET, START or STOP.</param>
        /// <returns>True on success.</returns>
        public virtual bool SetIntegState(INTEG_STATE state)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the synchronization role of the instrument, opening the target if needed.
        /// </summary>
        /// <param name="state">The new role.</param>
        /// <returns>True on success.</returns>
        public virtual bool SetSyncState(SYNC_CONT state)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the synchronization role from the instrument into m_SyncControl.
        /// </summary>
        public virtual void UpdateSyncState()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads from the instrument which channels are valid.
        /// </summary>
        public virtual void UpdateValidCH()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets up the list of items read every cycle from the display, save and calculation
        /// settings.
        /// </summary>
        public virtual void SetItemListForDataUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Number of items read every cycle.
        /// </summary>
        public virtual int GetCommItemNumAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tells the target that data acquisition starts.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void DataAquisitionStartNotify(int alive_target_num)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts one synchronized cycle.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void SyncStart(int alive_target_num)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prepares the end of a synchronized cycle.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void SyncFin_Preprocess(int alive_target_num)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ends a synchronized cycle.
        /// </summary>
        public virtual void SyncFin()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the measured values of the item list from the instrument.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void UpdateMeasValue(int alive_target_num)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads waveform data when a window asked for it.
        /// </summary>
        /// <returns>True when waveform data was read.</returns>
        public virtual bool UpdateWaveformData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The saved measured values joined by the CSV delimiter, without a leading one.
        /// </summary>
        public virtual string GetMeasDataCsvString()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Column labels of the saved measured values, as many as GetMeasDataCsvString gives.
        /// </summary>
        /// <param name="unit_disp">True to add the units.</param>
        public virtual string GetMeasDataLabelCsvString(bool unit_disp)
        {
            throw new NotImplementedException();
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
        /// Harmonic order range edited by the save item setting opened from the instrument
        /// setting.
        /// </summary>
        [field: NonSerialized]
        public HARM_ORD_RANGE HarmOrdTmp { get; set; }

        /// <summary>
        /// Number of groups of the item table.
        /// </summary>
        public virtual int GetGroupNum()
        {
            return (m_MeasItems != null) ? m_MeasItems.Length : 0;
        }

        /// <summary>
        /// Number of items in a group; 0 for a group that does not exist.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual int GetGroupItemNum(int grp)
        {
            int num = 0;
            if ((0 <= grp) && (grp < GetGroupNum()) && (m_MeasItems[grp] != null))
            {
                num = m_MeasItems[grp].Length;
            }
            return num;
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
                item = m_MeasItems[grp][item_no];
            }
            return item;
        }

        /// <summary>
        /// Label of a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual string GetGroupLabal(int grp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Group number of a group label.
        /// </summary>
        /// <param name="label">The group label.</param>
        public virtual int GetGroupIndex(string label)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Item number of an item label in a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        /// <param name="label">The item label.</param>
        public virtual int GetGroupItemIndex(int grp, string label)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Channel or data type number of a channel or type label.
        /// </summary>
        /// <param name="label">The label.</param>
        public virtual int GetMeasItemChNo(string label)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a group holds harmonic items.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual bool IsHarmonicGourp(int grp)
        {
            return (0 <= grp) && (grp == GetHarmonicGourpNo());
        }

        /// <summary>
        /// Group number of the harmonic items; -1 when there are none.
        /// </summary>
        public virtual int GetHarmonicGourpNo()
        {
            return -1;
        }

        /// <summary>
        /// Number of harmonic items.
        /// </summary>
        public virtual int GetHarmItemNum()
        {
            return (m_MeasHarmItems != null) ? m_MeasHarmItems.Length : 0;
        }

        /// <summary>
        /// Titles of the Freq, THD and PF values shown with the harmonics.
        /// </summary>
        public virtual string[] GetHarmDataTitles()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a channel is valid with the instrument's present wiring.
        /// </summary>
        /// <param name="ch">Channel number from 0.</param>
        public virtual bool IsAvailableCh(int ch)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Label of a channel of an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="all_3phase">True to label all three phases together.</param>
        public virtual string GetMeasItemChLabel(CMeasItem item, int ch, bool all_3phase = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Label of a channel.
        /// </summary>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="all_3phase">True to label all three phases together.</param>
        public virtual string GetMeasItemChLabel(int ch, bool all_3phase)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Label of a display item.
        /// </summary>
        /// <param name="item">The display item.</param>
        /// <param name="with_meas_value">True to add the measured value.</param>
        /// <param name="separator">Text between the parts of the label.</param>
        /// <param name="ddc_output">True to add the data type.</param>
        public virtual string GetMeasItemLabel(CDispSetting.MEAS_ITEM_LIST_ELEMENT item, bool with_meas_value, string separator, bool ddc_output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Item menu of the measured value window; null to use the generic menu.
        /// </summary>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ContextMenuStrip CreateMeasItemMenu(EventHandler handler)
        {
            return null;
        }

        /// <summary>
        /// Item menu of the harmonics window; null to use the generic menu.
        /// </summary>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ContextMenuStrip CreateHarmMeasItemMenu(EventHandler handler)
        {
            return null;
        }

        /// <summary>
        /// Submenu of the target in the calculation operand menu; null to use the generic menu.
        /// </summary>
        /// <param name="target_letter">Letter of the target's slot.</param>
        /// <param name="handler">Handler of the item entries.</param>
        public virtual ToolStripMenuItem CreateCalcFactorItemMenu(string target_letter, EventHandler handler)
        {
            return null;
        }

        /// <summary>
        /// Voltage or current range of a channel.
        /// </summary>
        /// <param name="type">VOLTAGE or CURRENT.</param>
        /// <param name="ch">Channel number from 0.</param>
        public virtual double GetRangeValue(RANGE_TYPE type, int ch)
        {
            throw new NotImplementedException();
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

        #endregion

        #region Save settings

        /// <summary>
        /// Takes over the save flags of another item table.
        /// </summary>
        /// <param name="items">The table to copy, indexed by group and item.</param>
        public virtual void SetMeasItems(CMeasItem[][] items)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Turns the save flags into a form that does not depend on the model's item names.
        /// </summary>
        public virtual void NormalizeSaveSetting()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prepares the target for the save item setting dialog.
        /// </summary>
        /// <param name="called_by_instrument_setting">True when opened from the instrument setting.</param>
        /// <param name="process_type">0 before the settings are applied, 1 after.</param>
        public virtual void PreProcess4SaveItemSetting(bool called_by_instrument_setting, int process_type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when an item's channel and data type can be saved.
        /// </summary>
        /// <param name="called_by_instrument_setting">True when asked for the instrument setting.</param>
        /// <param name="item">The item.</param>
        /// <param name="ch">Channel number from 0.</param>
        /// <param name="type">Data type number.</param>
        public virtual bool IsMeasItemEnable(bool called_by_instrument_setting, CMeasItem item, int ch, int type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes over the save settings of the save item setting dialog's copy.
        /// </summary>
        /// <param name="source">The edited copy.</param>
        public virtual void CopySaveSetting(CCommTarget source)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes over the instrument-side CSV save settings of the dialog's copy.
        /// </summary>
        /// <param name="source">The edited copy.</param>
        public virtual void CopyCSVSaveSetting(CCommTarget source)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the save flags of a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual void ClearSaveItem(int grp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Number of CSV columns of the saved items.
        /// </summary>
        public virtual int GetMeasDataCsvItemNum()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Number of CSV columns of the saved items of a group.
        /// </summary>
        /// <param name="grp">Group number.</param>
        public virtual int GetMeasDataCsvItemNum(int grp)
        {
            throw new NotImplementedException();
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
            m_DispSetting[disp_no].m_DispOption[option_no] = value;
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
        /// A row of a window's harmonic item list.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="row">Row number.</param>
        public virtual CDispSetting.HARM_ITEM_LIST_ELEMENT GetDispHarmItem(int disp_no, int row)
        {
            return m_DispSetting[disp_no].m_DispHarmItemList[row];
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
        /// Clears the rows of a window's item lists.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        /// <param name="limit">Number of rows to clear; -1 for all.</param>
        public virtual void ClearDispItem(int disp_no, int limit)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets a window's item lists back to the model's default items. The base target has no
        /// items, so every row is set OFF.
        /// </summary>
        /// <param name="disp_no">Window type.</param>
        public virtual void ResetDispItem(int disp_no)
        {
            CDispSetting setting = m_DispSetting[disp_no];
            if (setting.m_DispItemList != null)
            {
                for (int row = 0; row < setting.m_DispItemList.Length; row++)
                {
                    setting.m_DispItemList[row] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1);
                }
            }
            if (setting.m_DispHarmItemList != null)
            {
                for (int row = 0; row < setting.m_DispHarmItemList.Length; row++)
                {
                    setting.m_DispHarmItemList[row] = new CDispSetting.HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0);
                }
            }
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

        #region Waveforms

        /// <summary>
        /// Waveform data of the display; null when the instrument has none.
        /// </summary>
        [NonSerialized]
        public InstWave m_InstWave;

        /// <summary>
        /// Copy of the waveform data for CSV output.
        /// </summary>
        [NonSerialized]
        public InstWave m_InstWaveforCSVOut;

        /// <summary>
        /// False skips drawing the voltage and current waveforms for one update.
        /// </summary>
        [NonSerialized]
        public bool bWaveDispUpdate = true;

        /// <summary>
        /// False skips reading the voltage and current waveforms for one update.
        /// </summary>
        [NonSerialized]
        public bool bUnitWaveDataUpdate = true;

        /// <summary>
        /// True when the instrument's present settings allow a waveform display.
        /// </summary>
        public virtual bool WaveDataCondition
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Text added to the label of the waveform display check box.
        /// </summary>
        public virtual string WaveDispLabelAddInfoString
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates m_InstWave for the instrument. The base target has no waveforms and leaves
        /// it null.
        /// </summary>
        public virtual void InisializeInstWaveData()
        {
        }

        /// <summary>
        /// Chart elements of a waveform kind, the same objects as m_InstWave.m_ChartElements;
        /// null without waveform data.
        /// </summary>
        /// <param name="wave_index">An InstWave.WAVE_INDEX value.</param>
        public ChartElement[] GetInstWave(int wave_index)
        {
            return (m_InstWave != null) ? m_InstWave.m_ChartElements[wave_index] : null;
        }

        /// <summary>
        /// Display setting of the chart an axis belongs to.
        /// </summary>
        /// <param name="axis">X axis of the chart.</param>
        public virtual InstWaveChartSetting GetInstWaveChartSetting(Axis axis)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Releases waveform buffers.
        /// </summary>
        /// <param name="disp_data">True to release the display data.</param>
        /// <param name="csv_data">True to release the copy for CSV output.</param>
        public virtual void DisposeWaveformData(bool disp_data, bool csv_data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates m_InstWaveforCSVOut.
        /// </summary>
        public virtual void InitializeInstWaveformDataforCSVOut()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies the waveform data into m_InstWaveforCSVOut.
        /// </summary>
        public virtual void MakeWaveformDataforCSVOut()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Chart elements of a waveform kind of the copy for CSV output; null without a copy.
        /// </summary>
        /// <param name="wave_index">An InstWave.WAVE_INDEX value.</param>
        public ChartElement[] GetInstWaveforCSVOut(int wave_index)
        {
            return (m_InstWaveforCSVOut != null) ? m_InstWaveforCSVOut.m_ChartElements[wave_index] : null;
        }

        /// <summary>
        /// Drops the copy for CSV output.
        /// </summary>
        public void ClearWaveformDataforCSVOut()
        {
            m_InstWaveforCSVOut = null;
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

        /// <summary>
        /// Builds m_SettingItems.
        /// </summary>
        /// <param name="rebuild">True to build again when already built.</param>
        public virtual void BuildSettingItems(bool rebuild)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the settings from the instrument.
        /// </summary>
        /// <param name="page">Display position of the page to read; -1 for all.</param>
        /// <param name="only_page">True to read only that page.</param>
        /// <returns>True on success.</returns>
        public virtual bool DownloadSetting(int page, bool only_page = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sends the settings to the instrument.
        /// </summary>
        /// <returns>True on success.</returns>
        public virtual bool UploadSetting()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the settings to a file.
        /// </summary>
        /// <param name="file_name">Path of the file.</param>
        /// <returns>True on success.</returns>
        public virtual bool SaveSettingFile(string file_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the settings from a file.
        /// </summary>
        /// <param name="file_name">Path of the file.</param>
        /// <returns>True on success.</returns>
        public virtual bool LoadSettingFile(string file_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the settings in the controls.
        /// </summary>
        public virtual void UpdateSettingControls()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Storage media

        /// <summary>
        /// Message about the last failed DownloadFilePart; blank when none.
        /// </summary>
        [NonSerialized]
        public string m_DownloadFilePart_ErrorMsg = string.Empty;

        /// <summary>
        /// Buttons the download window shows.
        /// </summary>
        public virtual MediaFileDownloadDisp MFDDisp
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Names of the storage media the instrument can have.
        /// </summary>
        public virtual List<string> GetUseMediaNameList
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// True when a medium is inserted.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        public virtual bool IsMediaExist(string media_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Comma-separated names of the folders in a folder.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The folder.</param>
        public virtual string CmdExecQueryFolderName(string media_name, ExecQueryEvenArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Comma-separated names of the files in a folder.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The folder.</param>
        public virtual string CmdExecQueryFileName(string media_name, ExecQueryEvenArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Size of a file in bytes, as decimal text.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The file.</param>
        public virtual string CmdExecQueryFileSize(string media_name, ExecQueryEvenArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes a file or folder; the answer is "1" on success.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The file or folder.</param>
        public virtual string CmdExecQueryFileDelete(string media_name, ExecQueryEvenArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the instrument's event status register, as decimal text.
        /// </summary>
        public virtual string CmdExecSESR()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a folder is shown in the download window.
        /// </summary>
        /// <param name="folder_name">Name of the folder.</param>
        public virtual bool IsFolderDisplayEnable(string folder_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a file is shown in the download window.
        /// </summary>
        /// <param name="file_name">Name of the file.</param>
        public virtual bool IsFileDisplayEnable(string file_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a folder may be downloaded.
        /// </summary>
        /// <param name="folder_path">Path of the folder without separators.</param>
        public virtual bool IsFolderDownloadEnable(string folder_path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a file may be downloaded.
        /// </summary>
        /// <param name="file_name">Name of the file.</param>
        public virtual bool IsFileDownloadEnable(string file_name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when a folder may be deleted.
        /// </summary>
        /// <param name="folder_path">Path of the folder.</param>
        /// <param name="path_separator">Separator used in folder_path.</param>
        public virtual bool IsFolderDeletePermission(string folder_path, string path_separator)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Downloads the next part of a file and writes it to a stream.
        /// </summary>
        /// <param name="fs">Stream to write to.</param>
        /// <param name="offset">Bytes received so far.</param>
        /// <param name="total_size">Size of the file.</param>
        /// <param name="file_name">Name of the file.</param>
        /// <param name="folder_path">Folder of the file.</param>
        /// <param name="media_name">Name of the medium.</param>
        /// <returns>Bytes written; negative on failure.</returns>
        public virtual int DownloadFilePart(FileStream fs, int offset, int total_size, string file_name, string folder_path, string media_name)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
