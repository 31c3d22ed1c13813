namespace HIOKI_PWlink
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;

    /// <summary>
    /// RS-232C interface: a serial port, no handshake.
    /// </summary>
    /// <remarks>
    /// Under Mono on Linux, <see cref="SerialPort"/> opens its port name as a file path, and
    /// <see cref="SerialPort.GetPortNames"/> lists the devices /dev/ttyS*, /dev/ttyUSB* and
    /// /dev/ttyACM*. The dialog puts "COM" before a listed name that lacks it ("COM/dev/ttyUSB0"),
    /// so a "COM" before a path is dropped here. To reach an instrument simulator, join a pseudo
    /// terminal under such a name to its TCP port:
    /// <code>socat PTY,link=/dev/ttyUSB9,raw,echo=0,ignoreeof TCP:127.0.0.1:5025</code>
    /// (ignoreeof keeps socat and its terminal alive when the port is closed, so it can be opened
    /// again). Mono's Open() also sets DTR and RTS, which a pseudo terminal refuses; run the
    /// program with the stand-in stubs/ptyserial preloaded
    /// (<c>LD_PRELOAD=libptyserial.so mono PW_Communicator.exe</c>).
    /// </remarks>
    [Serializable]
    public class CSerialPortIf : IComm
    {
        private readonly string m_PortName;
        private readonly int m_BaudRate;
        private readonly Parity m_Parity;
        private readonly int m_DataBits;
        private readonly StopBits m_StopBits;

        [NonSerialized]
        private SerialPort m_Port;

        /// <summary>
        /// Creates the interface; the port is not opened yet.
        /// </summary>
        /// <param name="port_name">Port name, e.g. "COM3" or "/dev/ttyUSB0" (also "COM/dev/ttyUSB0").</param>
        /// <param name="baud_rate">Baud rate.</param>
        /// <param name="parity">Parity.</param>
        /// <param name="data_bits">Data bits.</param>
        /// <param name="stop_bits">Stop bits.</param>
        public CSerialPortIf(string port_name, int baud_rate, Parity parity, int data_bits, StopBits stop_bits)
        {
            m_PortName = port_name ?? string.Empty;
            if (m_PortName.StartsWith("COM/", StringComparison.Ordinal))
            {
                m_PortName = m_PortName.Substring(3);
            }
            m_BaudRate = baud_rate;
            m_Parity = parity;
            m_DataBits = data_bits;
            m_StopBits = stop_bits;
        }

        /// <summary>Port name.</summary>
        public string PortName
        {
            get { return m_PortName; }
        }

        /// <summary>Baud rate.</summary>
        public int BaudRate
        {
            get { return m_BaudRate; }
        }

        /// <inheritdoc/>
        public bool IsOpen
        {
            get { return m_Port != null; }
        }

        /// <inheritdoc/>
        public string GetOptionString(string key)
        {
            switch (key)
            {
                case "TYPE":
                    return "COM";
                case "PORT":
                    return m_PortName;
                case "BAUD":
                    return m_BaudRate.ToString(CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }

        /// <inheritdoc/>
        public int KBytePerSec()
        {
            // A character is 10 bits on the line (start, 8 data, stop).
            return m_BaudRate / 10 / 1024;
        }

        /// <inheritdoc/>
        public bool Open(int timeout_ms)
        {
            if (m_Port != null)
            {
                return true;
            }
            SerialPort port = null;
            try
            {
                port = new SerialPort(m_PortName, m_BaudRate, m_Parity, m_DataBits, m_StopBits);
                port.Handshake = Handshake.None;
                port.WriteTimeout = Math.Max(1, timeout_ms);
                port.Open();
                m_Port = port;
                return true;
            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is InvalidOperationException)
                {
                    if (port != null)
                    {
                        port.Dispose();
                    }
                    return false;
                }
                throw;
            }
        }

        /// <inheritdoc/>
        public void Close()
        {
            if (m_Port != null)
            {
                try
                {
                    m_Port.Close();
                }
                catch (IOException)
                {
                }
                m_Port = null;
            }
        }

        /// <inheritdoc/>
        public int Send(byte[] data)
        {
            if (m_Port == null)
            {
                return -1;
            }
            try
            {
                m_Port.Write(data, 0, data.Length);
                return data.Length;
            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is TimeoutException || ex is InvalidOperationException)
                {
                    Close();
                    return -1;
                }
                throw;
            }
        }

        /// <inheritdoc/>
        public int Receive(byte[] buffer, int offset, int count, int timeout_ms)
        {
            if (m_Port == null)
            {
                return -1;
            }
            try
            {
                m_Port.ReadTimeout = Math.Max(1, timeout_ms);
                return m_Port.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is InvalidOperationException)
                {
                    Close();
                    return -1;
                }
                throw;
            }
        }

        /// <inheritdoc/>
        public void DiscardInput()
        {
            if (m_Port == null)
            {
                return;
            }
            try
            {
                m_Port.DiscardInBuffer();
            }
            catch (IOException)
            {
                Close();
            }
        }
    }
}
