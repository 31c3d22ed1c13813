namespace HIOKI_PWlink
{
    using System;
    using Drivers;

    /// <summary>
    /// GPIB interface: one device on a GPIB board, through the board's driver.
    /// </summary>
    [Serializable]
    public class CGpibIf : CMessageDeviceIf
    {
        private readonly int m_BoardNo;
        private readonly int m_Address;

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
        public override string GetOptionString(string key)
        {
            return (key == "TYPE") ? "GPIB" : string.Empty;
        }

        /// <inheritdoc/>
        public override int KBytePerSec()
        {
            return 300;
        }

        /// <inheritdoc/>
        protected override MessageDevice OpenDevice(int timeout_ms)
        {
            return GpibDevice.Open(m_BoardNo, m_Address, timeout_ms);
        }
    }
}
