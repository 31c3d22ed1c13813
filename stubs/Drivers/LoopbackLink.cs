// Stand-ins for the GPIB and USB488 drivers (the real ones are Windows-only native libraries).
// They reach the instrument simulator (stubs/InstrumentSimulator) over TCP on 127.0.0.1; which
// TCP port stands for which device is set by two environment variables, read at every call:
//
//   PWSIM_GPIB="board:address:port;..."   e.g. PWSIM_GPIB="0:1:5031;0:2:5032"
//   PWSIM_USB488="id:name:port;..."       e.g. PWSIM_USB488="512334901:PW3335:5041"
//
// A USB488 device's path is "USBSIM::<id>::INSTR". Ids and names hold no ':' or ';'.
// Compiled into the program by PW_Communicator.csproj (<Compile Include="stubs/Drivers/*.cs" />).
namespace Drivers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// The TCP connection to the simulator behind a stand-in device.
    /// </summary>
    internal sealed class LoopbackLink
    {
        private Socket m_Socket;

        /// <summary>
        /// Connects to the simulator; null when nothing answers within the timeout.
        /// </summary>
        public static LoopbackLink Connect(int port, int timeout_ms)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult ar = socket.BeginConnect(new IPEndPoint(IPAddress.Loopback, port), null, null);
                if (!ar.AsyncWaitHandle.WaitOne(timeout_ms))
                {
                    socket.Close();
                    return null;
                }
                socket.EndConnect(ar);
                socket.NoDelay = true;
                return new LoopbackLink { m_Socket = socket };
            }
            catch (SocketException)
            {
                socket.Close();
                return null;
            }
        }

        /// <summary>Sends bytes; the count sent, or -1 when the link is lost.</summary>
        public int Write(byte[] data, int count)
        {
            try
            {
                return m_Socket.Send(data, 0, count, SocketFlags.None);
            }
            catch (SocketException)
            {
                return -1;
            }
            catch (ObjectDisposedException)
            {
                return -1;
            }
        }

        /// <summary>Reads bytes; the count read, 0 when none came within the timeout, -1 when the link is lost.</summary>
        public int Read(byte[] buffer, int offset, int count, int timeout_ms)
        {
            try
            {
                if (!m_Socket.Poll(Math.Max(0, timeout_ms) * 1000, SelectMode.SelectRead))
                {
                    return 0;
                }
                int n = m_Socket.Receive(buffer, offset, count, SocketFlags.None);
                return (n > 0) ? n : -1;
            }
            catch (SocketException)
            {
                return -1;
            }
            catch (ObjectDisposedException)
            {
                return -1;
            }
        }

        /// <summary>Drops the bytes received but not read.</summary>
        public void DiscardInput()
        {
            byte[] buffer = new byte[4096];
            try
            {
                while (m_Socket.Available > 0)
                {
                    m_Socket.Receive(buffer);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Closes the connection.</summary>
        public void Close()
        {
            m_Socket.Close();
        }

        /// <summary>
        /// Connects to the simulator of the first entry of a mapping variable that matches; null
        /// when no entry matches or nothing answers within the timeout.
        /// </summary>
        public static LoopbackLink ConnectFirst(string variable, Predicate<string[]> match, int timeout_ms)
        {
            foreach (string[] entry in ReadMap(variable))
            {
                if (match(entry))
                {
                    return Connect(int.Parse(entry[2], CultureInfo.InvariantCulture), timeout_ms);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the entries of a mapping variable: each entry is fields separated by ':', the
        /// last one the TCP port.
        /// </summary>
        public static List<string[]> ReadMap(string variable)
        {
            List<string[]> result = new List<string[]>();
            string value = Environment.GetEnvironmentVariable(variable) ?? string.Empty;
            foreach (string entry in value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = entry.Split(':');
                int port;
                if (fields.Length == 3
                    && int.TryParse(fields[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        fields[i] = fields[i].Trim();
                    }
                    result.Add(fields);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// A stand-in device that exchanges messages with the simulator over its link: what the GPIB
    /// and the USB488 device have in common.
    /// </summary>
    public abstract class MessageDevice
    {
        private readonly LoopbackLink m_Link;

        internal MessageDevice(LoopbackLink link)
        {
            m_Link = link;
        }

        /// <summary>Sends a message (on GPIB the last byte with EOI); the count sent, or -1 on error.</summary>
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

        /// <summary>Closes the device (a GPIB device is taken offline).</summary>
        public void Close()
        {
            m_Link.Close();
        }
    }
}
