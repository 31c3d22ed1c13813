namespace Drivers
{
    using System.Globalization;

    /// <summary>
    /// Stand-in for a device on a GPIB board: the device at (board, address) is the simulator on
    /// the TCP port that PWSIM_GPIB gives it (see LoopbackLink.cs).
    /// </summary>
    public sealed class GpibDevice
    {
        private readonly LoopbackLink m_Link;

        private GpibDevice(LoopbackLink link)
        {
            m_Link = link;
        }

        /// <summary>
        /// Opens the device at a primary address of a board; null when no device answers there.
        /// </summary>
        public static GpibDevice Open(int board, int address, int timeout_ms)
        {
            string b = board.ToString(CultureInfo.InvariantCulture);
            string a = address.ToString(CultureInfo.InvariantCulture);
            foreach (string[] entry in LoopbackLink.ReadMap("PWSIM_GPIB"))
            {
                if (entry[0] == b && entry[1] == a)
                {
                    LoopbackLink link = LoopbackLink.Connect(int.Parse(entry[2], CultureInfo.InvariantCulture), timeout_ms);
                    return (link != null) ? new GpibDevice(link) : null;
                }
            }
            return null;
        }

        /// <summary>Sends a message (the last byte with EOI); the count sent, or -1 on error.</summary>
        public int Write(byte[] data, int count)
        {
            return m_Link.Write(data, count);
        }

        /// <summary>Reads; the count read, 0 when nothing came within the timeout, -1 on error.</summary>
        public int Read(byte[] buffer, int offset, int count, int timeout_ms)
        {
            return m_Link.Read(buffer, offset, count, timeout_ms);
        }

        /// <summary>Drops what the device sent but was not read.</summary>
        public void DiscardInput()
        {
            m_Link.DiscardInput();
        }

        /// <summary>Takes the device offline.</summary>
        public void Close()
        {
            m_Link.Close();
        }
    }
}
