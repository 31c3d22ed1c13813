using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Synchronization and remote operation of the PW3335.
    /// </summary>
    public partial class CPw3335
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PW3336.
    /// </summary>
    public partial class CPw3336
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PW3336S001.
    /// </summary>
    public partial class CPw3336S001
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PW3337.
    /// </summary>
    public partial class CPw3337
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PW6001.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the 3332.
    /// </summary>
    public partial class C3332
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the 3333.
    /// </summary>
    public partial class C3333
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PQ3100.
    /// </summary>
    public partial class CPq3100
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the PW3390.
    /// </summary>
    public partial class CPw3390
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }
    }

    /// <summary>
    /// Synchronization and remote operation of the 3390.
    /// </summary>
    public partial class C3390
    {
        /// <summary>
        /// True when the target is connected over LAN: the remote dialog reaches the
        /// instrument at its IP address.
        /// </summary>
        public override bool IsRemoteControlEnable
        {
            get
            {
                return (m_CommSetting.if_type == "LAN");
            }
        }

        /// <summary>
        /// Sets the synchronization role. The 3390 follows a master as a sample slave
        /// (sampling on the master's clock), so SLAVE is set as SAMPLE_SLAVE.
        /// </summary>
        /// <param name="state">The new role.</param>
        /// <returns>True on success.</returns>
        public override bool SetSyncState(SYNC_CONT state)
        {
            if (state == SYNC_CONT.SYNC_SLAVE)
            {
                state = SYNC_CONT.SAMPLE_SLAVE;
            }
            return base.SetSyncState(state);
        }
    }
}
