namespace HIOKI_PWlink
{
    /// <summary>
    /// Synchronization of the 3390 (remote operation: see CCommTarget.IsRemoteControlEnable).
    /// </summary>
    public partial class C3390
    {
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
