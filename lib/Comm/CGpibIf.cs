namespace HIOKI_PWlink
{
    using System;
    using Drivers;

    /// <summary>
    /// GPIB interface: one device on a GPIB board, through the board's driver.
    /// </summary>
    [Serializable]
    public class CGpibIf : IComm
    {
        private readonly int m_BoardNo;
        private readonly int m_Address;

        [NonSerialized]
        private GpibDevice m_Device;

        /// <summary>
        /// Creates the interface; nothing is opened yet.
        /// </summary>
        /// <param name="board_no">Board number (0 for the first board).</param>
        /// <param name="address">Primary address of the instrument.</param>
        public CGpibIf(int board_no, int address)
        {
            m_BoardNo = board_no;
            m_Address = address;
        }

        /// <summary>Board number.</summary>
        public int BoardNo
        {
            get { return m_BoardNo; }
        }

        /// <summary>Primary address.</summary>
        public int Address
        {
            get { return m_Address; }
        }

        /// <inheritdoc/>
        public bool IsOpen
        {
            get { return m_Device != null; }
        }

        /// <inheritdoc/>
        public string GetOptionString(string key)
        {
            return (key == "TYPE") ? "GPIB" : string.Empty;
        }

        /// <inheritdoc/>
        public int KBytePerSec()
        {
            return 300;
        }

        /// <inheritdoc/>
        public bool Open(int timeout_ms)
        {
            if (m_Device == null)
            {
                m_Device = GpibDevice.Open(m_BoardNo, m_Address, timeout_ms);
            }
            return m_Device != null;
        }

        /// <inheritdoc/>
        public void Close()
        {
            if (m_Device != null)
            {
                m_Device.Close();
                m_Device = null;
            }
        }

        /// <inheritdoc/>
        public int Send(byte[] data)
        {
            int n = (m_Device != null) ? m_Device.Write(data, data.Length) : -1;
            if (n < 0)
            {
                Close();
            }
            return n;
        }

        /// <inheritdoc/>
        public int Receive(byte[] buffer, int offset, int count, int timeout_ms)
        {
            int n = (m_Device != null) ? m_Device.Read(buffer, offset, count, timeout_ms) : -1;
            if (n < 0)
            {
                Close();
            }
            return n;
        }

        /// <inheritdoc/>
        public void DiscardInput()
        {
            if (m_Device != null)
            {
                m_Device.DiscardInput();
            }
        }
    }
}
