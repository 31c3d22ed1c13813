namespace InstrumentSimulator
{
    using System;

    /// <summary>
    /// Synchronization: the instrument's role at the sync terminal and the master's hold of one
    /// synchronized cycle. The sync cable itself is not simulated: a slave does not see its
    /// master's hold.
    /// </summary>
    public partial class Simulator
    {
        private string m_SyncRole;
        private bool m_SyncHold;
        private int m_SyncHoldCount;

        /// <summary>
        /// Role at the sync terminal: "OFF", "MASTER", "SLAVE" or "SAMPLE" (sample slave).
        /// </summary>
        public string SyncRole
        {
            get { lock (m_StateLock) { return m_SyncRole; } }
        }

        /// <summary>True while the master holds a synchronized cycle.</summary>
        public bool SyncHold
        {
            get { lock (m_StateLock) { return m_SyncHold; } }
        }

        /// <summary>Number of synchronized cycles the master has started.</summary>
        public int SyncHoldCount
        {
            get { lock (m_StateLock) { return m_SyncHoldCount; } }
        }

        [Reset]
        private void ResetSync()
        {
            m_SyncRole = "OFF";
            m_SyncHold = false;
            m_SyncHoldCount = 0;
        }

        /// <summary>
        /// Roles the model can take: the PW3390 is master or slave, the 3390 master or sample
        /// slave; the other models have no sync terminal.
        /// </summary>
        private string[] SyncRoles
        {
            get
            {
                if (Model.Family == "PW3390")
                {
                    return new string[] { "OFF", "MASTER", "SLAVE" };
                }
                if (Model.Family == "3390")
                {
                    return new string[] { "OFF", "MASTER", "SAMPLE" };
                }
                return new string[] { "OFF" };
            }
        }

        [Command(":SYNChronize:CONTrol")]
        private string CmdSyncControl(Session session, string args)
        {
            string role = Array.Find(SyncRoles, r => string.Equals(r, args, StringComparison.OrdinalIgnoreCase));
            if (role == null)
            {
                throw new ArgumentException("role not available: " + args);
            }
            m_SyncRole = role;
            m_SyncHold = false;
            return null;
        }

        [Command(":SYNChronize:CONTrol?")]
        private string CmdSyncControlQuery(Session session, string args)
        {
            return m_SyncRole;
        }

        [Command(":SYNChronize:HOLD")]
        private string CmdSyncHold(Session session, string args)
        {
            bool on = string.Equals(args, "ON", StringComparison.OrdinalIgnoreCase);
            if (!on && !string.Equals(args, "OFF", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("ON or OFF: " + args);
            }
            if (on && (m_SyncRole != "MASTER"))
            {
                throw new InvalidOperationException("only a master holds a synchronized cycle");
            }
            if (on && !m_SyncHold)
            {
                m_SyncHoldCount++;
            }
            m_SyncHold = on;
            return null;
        }

        [Command(":SYNChronize:HOLD?")]
        private string CmdSyncHoldQuery(Session session, string args)
        {
            return m_SyncHold ? "ON" : "OFF";
        }
    }
}
