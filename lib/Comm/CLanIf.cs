/*
 * Keeps the address, port and MAC of one instrument and talks to it over a TCP socket. Open makes
 * a connect bounded by a timeout, and Send, Receive and DiscardInput then use that socket. A
 * socket failure in any of them closes the socket, so IsOpen turns false and later calls return -1
 * until Open succeeds again.
 */
namespace HIOKI_PWlink
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// LAN interface: a TCP connection to the instrument's command port.
    /// </summary>
    [Serializable]
    public class CLanIf : IComm
    {
        private readonly string m_IpAddress;
        private readonly int m_Port;
        private string m_MacAddress = string.Empty;

        /// <summary>
        /// Not serialized, so a deserialized copy starts closed and needs Open.
        /// </summary>
        [NonSerialized]
        private Socket m_Socket;

        /// <summary>
        /// Creates the interface; nothing is connected yet.
        /// </summary>
        /// <param name="ip_address">IP address in dotted form.</param>
        /// <param name="port">TCP port.</param>
        public CLanIf(string ip_address, int port)
        {
            // A null address becomes empty, which TryParse rejects, so Open then returns false.
            m_IpAddress = ip_address ?? string.Empty;
            m_Port = port;
        }

        /// <summary>IP address in dotted form.</summary>
        public string IpAddress
        {
            get { return m_IpAddress; }
        }

        /// <summary>TCP port.</summary>
        public int Port
        {
            get { return m_Port; }
        }

        /// <summary>MAC address the instrument gave; empty until it is identified.</summary>
        public string MacAddress
        {
            get { return m_MacAddress; }
            set { m_MacAddress = value ?? string.Empty; }
        }

        /// <inheritdoc/>
        public bool IsOpen
        {
            get { return m_Socket != null; }
        }

        /// <inheritdoc/>
        public string GetOptionString(string key)
        {
            switch (key)
            {
                case "TYPE":
                    return "LAN";
                case "MAC":
                    return m_MacAddress;
                case "IP":
                    return m_IpAddress;
                case "PORT":
                    // Invariant culture keeps the port as plain digits whatever the user's locale.
                    return m_Port.ToString(CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }

        /// <inheritdoc/>
        public int KBytePerSec()
        {
            return 1000;
        }

        /// <inheritdoc/>
        public bool Open(int timeout_ms)
        {
            // An open socket is kept as it is, without reconnecting.
            if (m_Socket != null)
            {
                return true;
            }
            IPAddress address;
            // Only a literal address is accepted; host names are not resolved.
            if (!IPAddress.TryParse(m_IpAddress, out address))
            {
                return false;
            }
            // The family comes from the parsed address, so IPv4 and IPv6 literals both work.
            Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult ar = socket.BeginConnect(new IPEndPoint(address, m_Port), null, null);
                // WaitOne returns false when the timeout passes first; closing the socket drops
                // the pending connect.
                if (!ar.AsyncWaitHandle.WaitOne(timeout_ms))
                {
                    socket.Close();
                    return false;
                }
                // A refused or failed connect throws SocketException here and is caught below.
                socket.EndConnect(ar);
                // Turning off Nagle's delay sends short commands at once.
                socket.NoDelay = true;
                m_Socket = socket;
                return true;
            }
            catch (SocketException)
            {
                socket.Close();
                return false;
            }
        }

        /// <inheritdoc/>
        public void Close()
        {
            if (m_Socket != null)
            {
                m_Socket.Close();
                m_Socket = null;
            }
        }

        /// <inheritdoc/>
        public int Send(byte[] data)
        {
            if (m_Socket == null)
            {
                return -1;
            }
            try
            {
                return m_Socket.Send(data);
            }
            catch (SocketException)
            {
                Close();
                return -1;
            }
        }

        /// <inheritdoc/>
        public int Receive(byte[] buffer, int offset, int count, int timeout_ms)
        {
            if (m_Socket == null)
            {
                return -1;
            }
            try
            {
                // Poll takes microseconds, so 500 ms becomes 500000; a negative timeout becomes 0,
                // a check that does not wait.
                if (!m_Socket.Poll(Math.Max(0, timeout_ms) * 1000, SelectMode.SelectRead))
                {
                    // Nothing arrived in time; the connection stays open.
                    return 0;
                }
                // Readable with nothing to read means the instrument closed the connection.
                int n = m_Socket.Receive(buffer, offset, count, SocketFlags.None);
                // Zero bytes falls through to the close below.
                if (n > 0)
                {
                    return n;
                }
            }
            catch (SocketException)
            {
            }
            // Reached after a zero-byte read or a SocketException.
            Close();
            return -1;
        }

        /// <inheritdoc/>
        public void DiscardInput()
        {
            if (m_Socket == null)
            {
                return;
            }
            byte[] buffer = new byte[4096];
            try
            {
                // Available counts only bytes already arrived, so bytes that arrive after the loop
                // stay unread.
                while (m_Socket.Available > 0)
                {
                    m_Socket.Receive(buffer);
                }
            }
            catch (SocketException)
            {
                Close();
            }
        }
    }
}
