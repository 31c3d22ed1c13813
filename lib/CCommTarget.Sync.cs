using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Synchronization of several instruments and remote operation. Instruments with the VPEAK
    /// or WAVEFORM function can be joined by a sync cable: one master and its slaves. The
    /// master's data hold reaches the slaves through the cable, so every cycle the communication
    /// thread holds the master (SyncStart), reads all targets, and releases it (SyncFin); the
    /// values of all instruments then belong to the same instant.
    /// </summary>
    /// <remarks>
    /// Commands (see the simulator's command list):
    /// :SYNChronize:CONTrol OFF|MASTER|SLAVE|SAMPLE|MMEAS|MWAVE|SMEAS|SWAVE (and the query) sets
    /// the role; :SYNChronize:HOLD ON|OFF is the master's hold of one synchronized cycle.
    /// </remarks>
    public partial class CCommTarget
    {
        /// <summary>
        /// Role names of the synchronization command, indexed by SYNC_CONT.
        /// </summary>
        private static readonly string[] s_SyncTokens =
        {
            "OFF", "MASTER", "SLAVE", "SAMPLE", "MMEAS", "MWAVE", "SMEAS", "SWAVE",
        };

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
        /// True when the instrument can be operated through the remote dialog: every model
        /// class can, when its target is connected over LAN (the dialog reaches the instrument
        /// at its IP address); a target of no model class cannot.
        /// </summary>
        public virtual bool IsRemoteControlEnable
        {
            get
            {
                return (GetType() != typeof(CCommTarget)) && (m_CommSetting.if_type == "LAN");
            }
        }

        /// <summary>
        /// True when the model has a sync terminal (the VPEAK or WAVEFORM function).
        /// </summary>
        private bool HasSyncFunction
        {
            get
            {
                return ((Func & (FUNCTION.VPEAK | FUNCTION.WAVEFORM)) != 0);
            }
        }

        /// <summary>
        /// Sets the synchronization role of the instrument, opening the target if needed. The
        /// caller closes it again when it was closed. A model without a sync terminal accepts
        /// only OFF, without communication.
        /// </summary>
        /// <param name="state">The new role.</param>
        /// <returns>True on success: the instrument reports the new role.</returns>
        public virtual bool SetSyncState(SYNC_CONT state)
        {
            if (!HasSyncFunction)
            {
                if (state == SYNC_CONT.OFF)
                {
                    m_SyncControl = SYNC_CONT.OFF;
                    return true;
                }
                return false;
            }
            if (!Open())
            {
                return false;
            }
            if (SendCommand(":SYNChronize:CONTrol " + s_SyncTokens[(int)state]) <= 0)
            {
                return false;
            }
            UpdateSyncState();
            return (m_SyncControl == state);
        }

        /// <summary>
        /// Reads the synchronization role from the instrument into m_SyncControl. A model
        /// without a sync terminal is OFF. When the target is not open, or the instrument
        /// does not answer, the role known so far stays.
        /// </summary>
        public virtual void UpdateSyncState()
        {
            if (!HasSyncFunction)
            {
                m_SyncControl = SYNC_CONT.OFF;
                return;
            }
            if (!m_Opened)
            {
                return;
            }
            string answer = ExecQuery(":SYNChronize:CONTrol?").Trim();
            int index = Array.FindIndex(s_SyncTokens, token => string.Equals(token, answer, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
            {
                m_SyncControl = (SYNC_CONT)index;
            }
        }

        /// <summary>
        /// Starts one synchronized cycle: a master holds its values, and through the sync
        /// cable those of its slaves, while the targets are read. Slaves and targets without
        /// a role do nothing.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void SyncStart(int alive_target_num)
        {
            if (IsSyncMaster && m_Opened)
            {
                SendCommand(":SYNChronize:HOLD ON");
            }
        }

        /// <summary>
        /// Prepares the end of a synchronized cycle, after all targets were read. The models
        /// here need nothing before the master releases its hold.
        /// </summary>
        /// <param name="alive_target_num">Number of targets polled.</param>
        public virtual void SyncFin_Preprocess(int alive_target_num)
        {
        }

        /// <summary>
        /// Ends a synchronized cycle: a master releases its hold, and with it its slaves.
        /// Also sent when polling starts and stops, so no hold is left over.
        /// </summary>
        public virtual void SyncFin()
        {
            if (IsSyncMaster && m_Opened)
            {
                SendCommand(":SYNChronize:HOLD OFF");
            }
        }
    }
}
