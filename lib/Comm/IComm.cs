namespace HIOKI_PWlink
{
    /// <summary>
    /// One communication interface to an instrument (LAN, GPIB, RS-232C or USB488).
    /// </summary>
    /// <remarks>
    /// Implementations are serializable with their target: they keep the connection parameters,
    /// while the open connection is not serialized and is opened again by <see cref="Open"/>.
    /// They are not thread-safe; CCommTarget serializes the calls.
    /// </remarks>
    public interface IComm
    {
        /// <summary>"TYPE" gives "LAN", "GPIB", "COM" or "USB488"; "MAC" the instrument's MAC address.</summary>
        string GetOptionString(string key);

        /// <summary>Transfer speed of the interface in kilobytes per second.</summary>
        int KBytePerSec();

        /// <summary>True while the connection is open.</summary>
        bool IsOpen { get; }

        /// <summary>
        /// Opens the connection; true when it is open (also when it already was).
        /// </summary>
        /// <param name="timeout_ms">Time allowed for the instrument to answer the connection.</param>
        bool Open(int timeout_ms);

        /// <summary>Closes the connection; nothing happens when it is closed.</summary>
        void Close();

        /// <summary>
        /// Sends bytes; the count sent, or -1 when the connection failed (it is then closed).
        /// </summary>
        int Send(byte[] data);

        /// <summary>
        /// Receives what has arrived, waiting up to <paramref name="timeout_ms"/> for the first
        /// byte; the count received, 0 when nothing came, -1 when the connection failed (it is
        /// then closed).
        /// </summary>
        int Receive(byte[] buffer, int offset, int count, int timeout_ms);

        /// <summary>Drops what has arrived but was not received.</summary>
        void DiscardInput();
    }
}
