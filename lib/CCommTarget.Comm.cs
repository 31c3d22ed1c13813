using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Communication part of a target: its interface, identification and the command I/O.
    /// </summary>
    /// <remarks>
    /// <para>Commands are text lines ended by "\r\n"; replies end with "\r\n" too. Every I/O call
    /// holds the target's lock (<see cref="CommLock"/>), so the UI and the communication thread
    /// may both talk to one target; hold the lock around a command and the reading of its reply
    /// when they are separate calls.</para>
    /// <para>A command on a closed connection opens it first, so a target that a dialog closed
    /// keeps working for the communication thread.</para>
    /// <para><see cref="m_Status"/> follows the communication: ERROR when the connection cannot
    /// be opened, a send fails or an awaited reply does not come; READY again when a reply
    /// comes. Reading it needs no I/O.</para>
    /// </remarks>
    public partial class CCommTarget
    {
        /// <summary>
        /// Command that asks the instrument for its MAC address.
        /// </summary>
        private const string MAC_QUERY = ":SYSTem:MACaddress?";

        /// <summary>
        /// Wait in milliseconds of a receive that should not wait (short_wait = true).
        /// </summary>
        private const int SHORT_WAIT_MS = 100;

        private static readonly Encoding s_Encoding = new UTF8Encoding(false);

        /// <summary>
        /// What the instrument said about itself; empty, never null, until it is identified.
        /// </summary>
        public CIdnData m_IdnData = new CIdnData();

        /// <summary>
        /// Connection settings as stored and shown (see <see cref="CCommSetting"/>).
        /// </summary>
        public CCommSetting m_CommSetting = new CCommSetting();

        /// <summary>
        /// True while the connection to the instrument is open.
        /// </summary>
        [NonSerialized]
        public bool m_Opened;

        /// <summary>
        /// Time in seconds allowed for the instrument to connect and to answer.
        /// </summary>
        public int m_timeout = 1;

        /// <summary>
        /// Name the user gives the target (the list's information column, the window titles and
        /// the CSV file's "SERIAL" header row); "model serial" (e.g. "PW3335 110000001") until
        /// changed.
        /// </summary>
        public string m_InformationString = string.Empty;

        /// <summary>
        /// The interface; null when none is set.
        /// </summary>
        private IComm m_If;

        [NonSerialized]
        private object m_CommLock;

        /// <summary>
        /// Bytes received but not yet taken by a read.
        /// </summary>
        [NonSerialized]
        private List<byte> m_RecieveBuffer;

        /// <summary>
        /// Lock held by every I/O call of this target.
        /// </summary>
        protected object CommLock
        {
            get
            {
                if (m_CommLock == null)
                {
                    Interlocked.CompareExchange(ref m_CommLock, new object(), null);
                }
                return m_CommLock;
            }
        }

        private List<byte> RecieveBuffer
        {
            get
            {
                if (m_RecieveBuffer == null)
                {
                    m_RecieveBuffer = new List<byte>();
                }
                return m_RecieveBuffer;
            }
        }

        private int TimeoutMs
        {
            get { return Math.Max(1, m_timeout) * 1000; }
        }

        #region Interface

        /// <summary>
        /// Sets a LAN interface. May be called again, e.g. to try another port.
        /// </summary>
        /// <param name="ip_address">IP address in dotted form.</param>
        /// <param name="port">TCP port.</param>
        public void SetLanIf(string ip_address, int port)
        {
            CCommSetting setting = new CCommSetting();
            setting.if_type = "LAN";
            setting.inf1 = ip_address ?? string.Empty;
            setting.inf2 = port.ToString(CultureInfo.InvariantCulture);
            SetInterface(new CLanIf(ip_address, port), setting);
        }

        /// <summary>
        /// Sets a GPIB interface.
        /// </summary>
        /// <param name="board_no">Board number as typed; empty means board 0.</param>
        /// <param name="address">Primary address as typed.</param>
        public void SetGpibIf(string board_no, string address)
        {
            CCommSetting setting = new CCommSetting();
            setting.if_type = "GPIB";
            setting.inf1 = (address ?? string.Empty).Trim();
            setting.inf2 = (board_no ?? string.Empty).Trim();
            SetInterface(MakeGpibIf(setting), setting);
        }

        /// <summary>
        /// Sets an RS-232C interface.
        /// </summary>
        /// <param name="port_name">Port name, e.g. "COM3".</param>
        /// <param name="baud_rate">Baud rate.</param>
        /// <param name="parity">Parity.</param>
        /// <param name="data_bits">Data bits.</param>
        /// <param name="stop_bits">Stop bits.</param>
        public void SetSerialPortIf(string port_name, int baud_rate, Parity parity, int data_bits, StopBits stop_bits)
        {
            CSerialPortIf com = new CSerialPortIf(port_name, baud_rate, parity, data_bits, stop_bits);
            CCommSetting setting = new CCommSetting();
            setting.if_type = "COM";
            setting.inf1 = com.PortName;
            setting.inf2 = baud_rate.ToString(CultureInfo.InvariantCulture);
            SetInterface(com, setting);
        }

        /// <summary>
        /// Sets a USB488 interface.
        /// </summary>
        /// <param name="device_path">Device path as <see cref="CUsb488If.EnumDevice"/> gives it.</param>
        /// <param name="usb488_id">Id of the device.</param>
        /// <param name="name">Name of the device.</param>
        public void SetUsb488If(string device_path, string usb488_id, string name)
        {
            CUsb488If usb = new CUsb488If(device_path, usb488_id, name);
            CCommSetting setting = new CCommSetting();
            setting.if_type = "USB488";
            setting.inf1 = usb.Usb488Id;
            setting.inf2 = usb.Name;
            setting.inf3 = usb.DevicePath;
            SetInterface(usb, setting);
        }

        /// <summary>
        /// The interface; null when none is set.
        /// </summary>
        public IComm GetIf()
        {
            return m_If;
        }

        /// <summary>
        /// An option of the interface (see <see cref="IComm.GetOptionString"/>); empty when there is no interface.
        /// </summary>
        public string GetIfOptionString(string key)
        {
            IComm comm = m_If;
            return (comm != null) ? comm.GetOptionString(key) : string.Empty;
        }

        /// <summary>
        /// Takes over a connection setting.
        /// </summary>
        /// <param name="setting">Setting to copy.</param>
        /// <param name="restore_if">True to make the interface anew from the setting.</param>
        public void SetCommSetting(CCommSetting setting, bool restore_if)
        {
            lock (CommLock)
            {
                m_CommSetting = (setting != null) ? new CCommSetting(setting) : new CCommSetting();
                if (restore_if)
                {
                    RestoreCommIf(true);
                }
            }
        }

        /// <summary>
        /// Prepares a target read back from the settings: it starts closed, and its interface is
        /// made from <see cref="m_CommSetting"/> when asked or when it has none.
        /// </summary>
        /// <param name="rebuild">True to make the interface anew from the setting.</param>
        public void RestoreCommIf(bool rebuild)
        {
            lock (CommLock)
            {
                if (m_If != null)
                {
                    m_If.Close();
                }
                m_Opened = false;
                RecieveBuffer.Clear();
                if (m_IdnData == null)
                {
                    m_IdnData = new CIdnData();
                }
                if (m_CommSetting == null)
                {
                    m_CommSetting = new CCommSetting();
                }
                if (rebuild || m_If == null)
                {
                    m_If = MakeIf(m_CommSetting);
                }
            }
        }

        /// <summary>
        /// Copies the communication part of another target: identification, setting, timeout,
        /// name and, when the instrument was identified, an interface of its own to it (closed).
        /// A target whose instrument did not answer gives a copy without an interface, so
        /// registering it leaves the slot empty.
        /// </summary>
        /// <param name="original">Target to copy.</param>
        protected void CopyCommFrom(CCommTarget original)
        {
            m_IdnData = new CIdnData(original.m_IdnData ?? new CIdnData());
            m_CommSetting = new CCommSetting(original.m_CommSetting ?? new CCommSetting());
            m_timeout = original.m_timeout;
            m_InformationString = original.m_InformationString;
            m_Opened = false;
            m_If = original.IsAliveTarget() ? MakeIf(m_CommSetting) : null;
        }

        /// <summary>
        /// Forgets the instrument: closes the connection and drops the interface, identification,
        /// setting and name.
        /// </summary>
        public void Clear()
        {
            lock (CommLock)
            {
                if (m_If != null)
                {
                    m_If.Close();
                }
                m_If = null;
                m_Opened = false;
                m_IdnData = new CIdnData();
                m_CommSetting = new CCommSetting();
                m_InformationString = string.Empty;
                m_Status = STATUS.READY;
                RecieveBuffer.Clear();
            }
        }

        /// <summary>
        /// True when the target has an interface and an identified instrument. No I/O.
        /// </summary>
        public bool IsAliveTarget()
        {
            return (m_If != null) && (m_IdnData != null) && !string.IsNullOrEmpty(m_IdnData.ModelName);
        }

        /// <summary>
        /// True when <paramref name="other"/> is the same instrument (maker, model and serial
        /// number), whatever interface reaches it; false when either is not alive.
        /// </summary>
        public bool IsYourSelf(CCommTarget other)
        {
            if ((other == null) || !IsAliveTarget() || !other.IsAliveTarget())
            {
                return false;
            }
            return (m_IdnData.Maker == other.m_IdnData.Maker)
                && (m_IdnData.ModelName == other.m_IdnData.ModelName)
                && (m_IdnData.SerialNo == other.m_IdnData.SerialNo);
        }

        #endregion

        #region Connection

        /// <summary>
        /// Opens the connection; true when it is open (also when it already was).
        /// </summary>
        public bool Open()
        {
            lock (CommLock)
            {
                return OpenCore();
            }
        }

        /// <summary>
        /// Closes the connection; nothing happens when it is closed.
        /// </summary>
        public void Close()
        {
            lock (CommLock)
            {
                if (m_If != null)
                {
                    m_If.Close();
                }
                m_Opened = false;
                RecieveBuffer.Clear();
            }
        }

        /// <summary>
        /// Asks the instrument who it is (*IDN?, *OPT?, and on LAN its MAC address) and keeps
        /// the answer in <see cref="m_IdnData"/> and <see cref="m_CommSetting"/>. The connection is
        /// left open or closed as it was. On failure the earlier data stay.
        /// </summary>
        /// <returns>True when the instrument answered.</returns>
        public bool ExecIDN()
        {
            lock (CommLock)
            {
                if (m_If == null)
                {
                    return false;
                }
                bool was_open = m_If.IsOpen;
                try
                {
                    string[] idn = ExecQueryCore("*IDN?").Split(',');
                    if ((idn.Length < 4) || (idn[0].Trim().Length == 0) || (idn[1].Trim().Length == 0))
                    {
                        return false;
                    }
                    string options = ExecQueryCore("*OPT?").Trim();
                    CIdnData data = new CIdnData();
                    data.Maker = idn[0].Trim();
                    data.ModelName = idn[1].Trim();
                    data.SerialNo = idn[2].Trim();
                    data.FarmVersion = idn[3].Trim();
                    data.OptionString = (options == "0") ? string.Empty : options;

                    CLanIf lan = m_If as CLanIf;
                    if (lan != null)
                    {
                        lan.MacAddress = ExecQueryCore(MAC_QUERY).Trim();
                    }

                    m_IdnData = data;
                    CCommSetting setting = MakeSetting(m_If);
                    if (setting != null)
                    {
                        m_CommSetting = setting;
                    }
                    if (string.IsNullOrEmpty(m_InformationString))
                    {
                        m_InformationString = (data.ModelName + " " + data.SerialNo).Trim();
                    }
                    return true;
                }
                finally
                {
                    if (!was_open)
                    {
                        m_If.Close();
                        m_Opened = false;
                        RecieveBuffer.Clear();
                    }
                }
            }
        }

        #endregion

        #region Command I/O

        /// <summary>
        /// Sends a command; "\r\n" is added.
        /// </summary>
        /// <param name="command">Command text.</param>
        /// <returns>Bytes sent, above 0 when sent; 0 or less when it failed.</returns>
        public int SendCommand(string command)
        {
            lock (CommLock)
            {
                return SendCore(command);
            }
        }

        /// <summary>
        /// Sends a query and reads its reply.
        /// </summary>
        /// <param name="query">Query text.</param>
        /// <returns>The reply without its terminator; "" when none came. Never null.</returns>
        public string ExecQuery(string query)
        {
            lock (CommLock)
            {
                return ExecQueryCore(query);
            }
        }

        /// <summary>
        /// Reads one reply line.
        /// </summary>
        /// <param name="short_wait">True to wait only briefly (to take what is already there);
        /// false to wait up to <see cref="m_timeout"/>.</param>
        /// <returns>The reply without its terminator; "" when none came.</returns>
        public string RecieveResponse(bool short_wait)
        {
            lock (CommLock)
            {
                string line = RecieveLine(short_wait ? SHORT_WAIT_MS : TimeoutMs);
                if (line != null)
                {
                    m_Status = STATUS.READY;
                }
                else if (!short_wait)
                {
                    m_Status = STATUS.ERROR;
                }
                return line ?? string.Empty;
            }
        }

        /// <summary>
        /// Reads raw bytes, e.g. a file the instrument sends.
        /// </summary>
        /// <param name="size">Bytes wanted.</param>
        /// <param name="short_wait">True to wait only briefly for each part; false to wait up to
        /// <see cref="m_timeout"/>.</param>
        /// <returns>The bytes read; fewer than <paramref name="size"/> when the instrument fell
        /// silent. Never null.</returns>
        public byte[] RecieveData(int size, bool short_wait)
        {
            lock (CommLock)
            {
                int wait_ms = short_wait ? SHORT_WAIT_MS : TimeoutMs;
                List<byte> buffer = RecieveBuffer;
                byte[] chunk = new byte[65536];
                while (buffer.Count < size)
                {
                    int n = (m_If != null) ? m_If.Receive(chunk, 0, Math.Min(chunk.Length, size - buffer.Count), wait_ms) : -1;
                    if (n <= 0)
                    {
                        m_Opened = (m_If != null) && m_If.IsOpen;
                        break;
                    }
                    for (int i = 0; i < n; i++)
                    {
                        buffer.Add(chunk[i]);
                    }
                }
                int count = Math.Min(size, buffer.Count);
                if (count == size)
                {
                    m_Status = STATUS.READY;
                }
                else if (!short_wait)
                {
                    m_Status = STATUS.ERROR;
                }
                byte[] result = buffer.GetRange(0, count).ToArray();
                buffer.RemoveRange(0, count);
                return result;
            }
        }

        #endregion

        #region Helpers (the caller holds CommLock)

        private bool OpenCore()
        {
            if (m_If == null)
            {
                m_Opened = false;
                return false;
            }
            if (!m_If.IsOpen)
            {
                RecieveBuffer.Clear();
            }
            m_Opened = m_If.Open(TimeoutMs);
            if (!m_Opened)
            {
                m_Status = STATUS.ERROR;
            }
            return m_Opened;
        }

        private int SendCore(string command)
        {
            if (!OpenCore())
            {
                return -1;
            }
            int n = m_If.Send(s_Encoding.GetBytes(command + "\r\n"));
            if (n <= 0)
            {
                m_Opened = false;
                m_Status = STATUS.ERROR;
            }
            return n;
        }

        private string ExecQueryCore(string query)
        {
            if (!OpenCore())
            {
                return string.Empty;
            }
            // A reply that came after an earlier query gave up would be taken for this one's.
            RecieveBuffer.Clear();
            m_If.DiscardInput();
            if (SendCore(query) <= 0)
            {
                return string.Empty;
            }
            string line = RecieveLine(TimeoutMs);
            m_Status = (line != null) ? STATUS.READY : STATUS.ERROR;
            return line ?? string.Empty;
        }

        /// <summary>
        /// Reads up to the next "\n"; the line without "\r\n", or null when the instrument fell
        /// silent for <paramref name="wait_ms"/> before the line ended (what came stays buffered).
        /// </summary>
        private string RecieveLine(int wait_ms)
        {
            List<byte> buffer = RecieveBuffer;
            byte[] chunk = new byte[4096];
            int searched = 0;
            while (true)
            {
                int end = buffer.IndexOf((byte)'\n', searched);
                if (end >= 0)
                {
                    byte[] line = buffer.GetRange(0, end).ToArray();
                    buffer.RemoveRange(0, end + 1);
                    return s_Encoding.GetString(line).TrimEnd('\r');
                }
                searched = buffer.Count;
                int n = (m_If != null) ? m_If.Receive(chunk, 0, chunk.Length, wait_ms) : -1;
                if (n <= 0)
                {
                    m_Opened = (m_If != null) && m_If.IsOpen;
                    return null;
                }
                for (int i = 0; i < n; i++)
                {
                    buffer.Add(chunk[i]);
                }
            }
        }

        private void SetInterface(IComm comm, CCommSetting setting)
        {
            lock (CommLock)
            {
                if (m_If != null)
                {
                    m_If.Close();
                }
                m_If = comm;
                m_CommSetting = setting;
                m_Opened = false;
                RecieveBuffer.Clear();
            }
        }

        /// <summary>
        /// Makes an interface from a stored setting; null when the setting names none.
        /// </summary>
        private static IComm MakeIf(CCommSetting setting)
        {
            int number;
            switch (setting.if_type)
            {
                case "LAN":
                    int.TryParse(setting.inf2, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                    CLanIf lan = new CLanIf(setting.inf1, number);
                    lan.MacAddress = setting.inf3;
                    return lan;
                case "GPIB":
                    return MakeGpibIf(setting);
                case "COM":
                    int.TryParse(setting.inf2, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                    return new CSerialPortIf(setting.inf1, number, Parity.None, 8, StopBits.One);
                case "USB488":
                    return new CUsb488If(setting.inf3, setting.inf1, setting.inf2);
                default:
                    return null;
            }
        }

        private static IComm MakeGpibIf(CCommSetting setting)
        {
            int address;
            int board;
            if (!int.TryParse(setting.inf1, NumberStyles.Integer, CultureInfo.InvariantCulture, out address))
            {
                address = -1;
            }
            if (!int.TryParse(setting.inf2, NumberStyles.Integer, CultureInfo.InvariantCulture, out board))
            {
                board = 0;
            }
            return new CGpibIf(board, address);
        }

        /// <summary>
        /// The setting that describes an interface after identification; null for an unknown kind.
        /// </summary>
        private static CCommSetting MakeSetting(IComm comm)
        {
            CCommSetting setting = new CCommSetting();
            setting.if_type = comm.GetOptionString("TYPE");
            CLanIf lan = comm as CLanIf;
            CGpibIf gpib = comm as CGpibIf;
            CSerialPortIf com = comm as CSerialPortIf;
            CUsb488If usb = comm as CUsb488If;
            if (lan != null)
            {
                setting.inf1 = lan.IpAddress;
                setting.inf2 = lan.Port.ToString(CultureInfo.InvariantCulture);
                setting.inf3 = lan.MacAddress;
            }
            else if (gpib != null)
            {
                setting.inf1 = gpib.Address.ToString(CultureInfo.InvariantCulture);
                setting.inf2 = gpib.BoardNo.ToString(CultureInfo.InvariantCulture);
            }
            else if (com != null)
            {
                setting.inf1 = com.PortName;
                setting.inf2 = com.BaudRate.ToString(CultureInfo.InvariantCulture);
            }
            else if (usb != null)
            {
                setting.inf1 = usb.Usb488Id;
                setting.inf2 = usb.Name;
                setting.inf3 = usb.DevicePath;
            }
            else
            {
                return null;
            }
            return setting;
        }

        #endregion
    }
}
