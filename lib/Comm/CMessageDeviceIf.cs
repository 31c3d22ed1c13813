namespace HIOKI_PWlink
{
    using System;
    using Drivers;

    /// <summary>
    /// What the GPIB and the USB488 interface share: one device opened through its driver, with
    /// which messages are exchanged. A failed transfer closes the device.
    /// </summary>
    [Serializable]
    public abstract class CMessageDeviceIf : IComm
    {
        [NonSerialized]
        private MessageDevice m_Device;

        /// <inheritdoc/>
        public bool IsOpen
        {
            get { return m_Device != null; }
        }

        /// <inheritdoc/>
        public abstract string GetOptionString(string key);

        /// <inheritdoc/>
        public abstract int KBytePerSec();

        /// <summary>
        /// Opens the device through its driver; null when it does not answer.
        /// </summary>
        /// <param name="timeout_ms">Time allowed for the device to answer.</param>
        protected abstract MessageDevice OpenDevice(int timeout_ms);

        /// <inheritdoc/>
        public bool Open(int timeout_ms)
        {
            if (m_Device == null)
            {
                m_Device = OpenDevice(timeout_ms);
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
