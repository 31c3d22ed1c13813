// Stand-in for the instruments (a test device, not the real firmware).
//
// One Simulator answers as ONE instrument of a chosen model on a TCP port of 127.0.0.1. Several may
// run at once on different ports; each connection is served on its own thread. The program reaches
// it over LAN directly, over GPIB and USB488 through the driver stand-ins in stubs/Drivers, and
// over RS-232C through socat (a pseudo terminal joined to the TCP port).
//
// Protocol: text lines. A message ends with "\r\n" (a lone "\n" is accepted too); every reply ends
// with "\r\n". A message may hold several commands separated by ';' (outside double quotes); the
// replies of its queries are joined by ';' into one reply line. A header matches in its long or
// its short form (the upper-case part of each node), in any letter case; the leading ':' may be
// left out. A command without a reply answers nothing. An unknown header sets the command error
// bit (32) of the event status register; a command that fails sets the execution error bit (16);
// neither answers anything.
//
// Command set (add to it with [Command] methods in a partial file):
//   *IDN?                 "BRILAVEL,<model>,<serial>,<firmware>"   e.g. "BRILAVEL,PW3335,512334901,V1.00"
//   *OPT?                 installed options joined by ',' or "0" when there is none
//   :SYSTem:MACaddress?   MAC address of the LAN port, "00-1B-7A-xx-xx-xx"
//   *CLS                  clears the event status register
//   *RST                  returns the state to its defaults (every [Reset] method runs)
//   *ESR?                 event status register as a decimal integer, cleared by the read
//   :SYNChronize:CONTrol R  role at the sync terminal, R = OFF|MASTER|SLAVE|SAMPLE (sample slave);
//                         PW3390: OFF, MASTER, SLAVE; 3390: OFF, MASTER, SAMPLE; others: OFF only
//   :SYNChronize:CONTrol? the role
//   :SYNChronize:HOLD ON|OFF  a master holds (ON) and releases (OFF) one synchronized cycle
//   :SYNChronize:HOLD?    "ON" or "OFF" (Simulator.Sync.cs; the sync cable is not simulated)
//   Storage media (Simulator.Media.cs; PW6001, PW3390, 3390 have "USB" and "CF"): --media DIR holds one
//   subfolder per medium (DIR/USB, DIR/CF); a medium without its subfolder is not inserted. A PATH names
//   the medium first, then folders, joined by '/' or '\' ("USB/DATA/SUB"); without a medium name it is on
//   USB ("" = the top of USB, "DATA" = USB/DATA); it never leads outside the medium's folder. A path that
//   is not there is an execution error (no answer).
//   :FILE:MEDIa? M        "1" when medium M is inserted, else "0"
//   :FILE:FOLDer? PATH    names of the folders in PATH joined by ',' (empty when none)
//   :FILE:FILE? PATH      "name,size,name,size,..." of the files in PATH (size in bytes; empty when none)
//   :FILE:SIZE? PATH/NAME size of the file in bytes
//   :FILE:PICK? NAME,OFFSET,LENGTH,PATH  raw bytes of PATH/NAME from OFFSET (LENGTH, fewer at its end),
//                         then "\r\n"
//   :FILE:DELete? PATH[/NAME]  deletes the file or the empty folder: "1"; else "0" and execution error
//   Measured values (Simulator.Measure.cs), computed from the signal model at the moment of the query
//   (they move with time; held while :HOLD is ON). A NAME is a base, for peaks a sign, then the input
//   channels it covers: "U1" CH1, "P123" sum of CH1..CH3. Bases: U (rms), UFND (fundamental), UPK+ UPK-
//   (peaks), UTHD (%), UUNB (% unbalance, three channels), the same with I; P, S, Q, PF, DEG (phase
//   angle, + lagging), FREQ. Sums give the mean of U/UFND/I/IFND, the sum of P/S/Q, and PF/DEG from them;
//   peaks, THD and FREQ exist for one channel only. An unknown NAME is an execution error (no answer).
//   :MEASure? NAME,NAME,...  the values in the same order joined by ',', each as "+1.23456E+02"
//   :MEASure:CHANnel?     valid input channels as a decimal bit mask (bit 0 = CH1)
//   Integrated values (Simulator.Integ.cs), also read by :MEASure?: IH + channels (Ah), WP + channels (Wh;
//   a sum adds the channels), ITIME (seconds integrated). They grow from the signal model while the
//   integration state is START, are kept by STOP and cleared by RESET (see Settings below).
//   Waveforms (Simulator.Wave.cs; PW6001: 10000 points at 100000/s, PW3390: 5000 at 50000/s), a record of
//   the signal model frozen at the capture (kept while :HOLD is ON). CH names: U1.., I1.. and, with option
//   OPT243, the motor inputs CHA, CHB (analog, V) and CHC, CHD (pulses). Values are integer counts, 10000
//   counts = the channel's range (the smallest 1-2-5 step holding the record; 1 for pulses).
//   :WAVEform:CAPTure     freezes a new record
//   :WAVEform:POINts?     points of a record          :WAVEform:SAMPling?  points per second
//   :WAVEform:STORage SAMPle|PEAK  one sample per point, or the maximum and minimum within each point
//   :WAVEform:STORage?    "SAMPLE" or "PEAK"
//   :WAVEform:RANGe? CH   value of 10000 counts of CH
//   :WAVEform:DATA? CH    counts of CH joined by ','; PEAK: the maxima of all points, then their minima
//   :WAVEform:SAVE        captures a record and starts saving it to USB as WAVEnnnn.CSV (time, every channel)
//   :WAVEform:SAVE?       "NONE", "BUSY,percent" while writing, "DONE,WAVEnnnn.CSV" or "ERROR,NO MEDIA"
//   Settings (Simulator.Settings.cs; the settings and values of each model: SettingSpecs there). A
//   per-channel setting takes "CH,VALUE" and is asked with "? CH" (CH from 1). A change is refused
//   (execution error) for a value the model does not allow, while integration is not RESET, and while
//   :HOLD is ON.
//   :WIRing W / :WIRing?               wiring, e.g. 1P2W, 3P4W
//   :VOLTage:RANGe CH,R / ? CH         voltage range: AUTO or the range in V
//   :CURRent:RANGe CH,R / ? CH         current range: AUTO or the range in A
//   :SYNChronize:SOURce CH,S / ? CH    sync source: U1.., I1.., EXT, DC
//   :AVERage N / :AVERage?             averaging: OFF, 2, 5, 10, 20, 50, 100
//   :RATE MS / :RATE?                  data update rate in ms (PQ3100: recording interval)
//   :FREQuency F / :FREQuency?         nominal frequency in Hz (PQ3100)
//   :CSV:ITEM "LIST" / :CSV:ITEM?      items the PW6001 saves in its CSV files, answered in double
//                                      quotes; LIST is "label:ch:type" items joined by ','
//   :INTEGrate:STARt                   starts integrating (state START)
//   :INTEGrate:STOP                    stops a started integration (state STOP, values kept)
//   :INTEGrate:RESet                   back to RESET; an execution error while started
//   :INTEGrate:STATe?                  "RESET", "START" or "STOP"
//   :HOLD ON|OFF / :HOLD?              holds the measured values (and the waveform record); "ON"/"OFF"
//   Harmonics (Simulator.Harm.cs), from the signal model's harmonic content like the measured values. A
//   NAME is "H", U|I|P, then "" (level: V, A, W), "C" (content, % of the fundamental) or "PH" (phase angle,
//   -180..180 degrees; for P the lag of the current harmonic behind the voltage one), then ONE input
//   channel: "HU1", "HIC2", "HPPH3". Frequency, THD and PF are the :MEASure? names FREQ, UTHD, ITHD, PF.
//   :HARMonic? NAME,NAME,...  orders 0..50 of each NAME in turn, all joined by ',' (51 values per NAME)
//   :MEASure:RANGe? CH    voltage and current range of input channel CH in V and A, "150,5"; a range set to
//                         AUTO answers the smallest of the model's ranges holding the present RMS value
//
// Start: mono InstrumentSimulator.exe MODEL [PORT] [--serial S] [--options A,B] [--fw V] [--media DIR]
// [--address 127.0.0.x] [--verbose] (see Program.cs), or in-process: new Simulator(...).Start().
//
// Files: Simulator.cs (core, dispatch), Simulator.Identity.cs (*IDN? to *ESR?),
// ModelInfo.cs (what differs per model), SignalModel.cs (the signals the answers are computed
// from), Program.cs (command line).
namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Marks a method of <see cref="Simulator"/> as the handler of a command header. The method has
    /// the signature <c>string Handler(Session session, string args)</c> and returns the reply, or
    /// null for none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        /// <param name="header">Header in long form with the short form in upper case, e.g. ":SYSTem:MACaddress?".</param>
        public CommandAttribute(string header)
        {
            Header = header;
        }

        /// <summary>Header pattern.</summary>
        public string Header { get; private set; }
    }

    /// <summary>
    /// Marks a parameterless method of <see cref="Simulator"/> that sets its area's state to the
    /// defaults. It runs when the simulator is made and on *RST.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ResetAttribute : Attribute
    {
    }

    /// <summary>
    /// One client connection.
    /// </summary>
    public sealed class Session
    {
        private readonly Socket m_Socket;

        internal Session(Socket socket, int id)
        {
            m_Socket = socket;
            Id = id;
        }

        /// <summary>Number of the connection, counted from 1.</summary>
        public int Id { get; private set; }

        /// <summary>
        /// Writes raw bytes to the client, e.g. a binary reply; the handler then returns null.
        /// </summary>
        public void Write(byte[] data)
        {
            lock (m_Socket)
            {
                m_Socket.Send(data);
            }
        }

        internal void Close()
        {
            try
            {
                m_Socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            m_Socket.Close();
        }
    }

    /// <summary>
    /// The simulated instrument: listener, connections and command dispatch.
    /// </summary>
    public partial class Simulator
    {
        /// <summary>Maker string of *IDN?.</summary>
        public const string Maker = "BRILAVEL";

        /// <summary>Event status register bit: execution error.</summary>
        public const int ESR_EXECUTION_ERROR = 16;

        /// <summary>Event status register bit: command error.</summary>
        public const int ESR_COMMAND_ERROR = 32;

        private static readonly Encoding s_Encoding = new UTF8Encoding(false);

        private readonly object m_StateLock = new object();
        private readonly List<KeyValuePair<string, MethodInfo>> m_Commands = new List<KeyValuePair<string, MethodInfo>>();
        private readonly List<MethodInfo> m_ResetMethods = new List<MethodInfo>();
        private readonly List<Session> m_Sessions = new List<Session>();
        private readonly List<Thread> m_Threads = new List<Thread>();
        private TcpListener m_Listener;
        private Thread m_AcceptThread;
        private int m_SessionCount;
        private int m_Esr;
        private string m_Serial;

        /// <summary>
        /// Creates a simulator; <see cref="Start"/> opens the port.
        /// </summary>
        /// <param name="model">Model name as *IDN? gives it, e.g. "PW3335", "PW3336S001", "3390".</param>
        /// <param name="port">TCP port; 0 picks a free one (see <see cref="Port"/>).</param>
        /// <param name="serial">Serial number; null derives one from model and port.</param>
        /// <param name="options">Options joined by ','; null for the model's defaults, "" for none.</param>
        /// <param name="mediaFolder">Folder that stands for the instrument's storage media; may be null.</param>
        public Simulator(string model, int port = 0, string serial = null, string options = null, string mediaFolder = null)
        {
            Model = ModelInfo.Find(model);
            ModelName = model;
            Port = port;
            Address = IPAddress.Loopback;
            m_Serial = serial;
            Options = (options != null) ? options : Model.DefaultOptions;
            Firmware = Model.Firmware;
            MediaFolder = mediaFolder;
            Signals = new SignalModel[Model.Channels];
            for (int ch = 1; ch <= Model.Channels; ch++)
            {
                Signals[ch - 1] = SignalModel.Default(ch);
            }
            FindHandlers();
            lock (m_StateLock)
            {
                RunResetMethods();
            }
        }

        /// <summary>What differs for this model.</summary>
        public ModelInfo Model { get; private set; }

        /// <summary>Model name as *IDN? gives it.</summary>
        public string ModelName { get; private set; }

        /// <summary>Serial number.</summary>
        public string Serial
        {
            get
            {
                if (m_Serial == null)
                {
                    // Stable for a model and port, different between simulators.
                    long n = 0;
                    foreach (char c in ModelName)
                    {
                        n = (n * 31 + c) % 1000000007;
                    }
                    n = (n + (long)Port * 7919) % 1000000000;
                    m_Serial = n.ToString("D9");
                }
                return m_Serial;
            }
            set
            {
                m_Serial = value;
            }
        }

        /// <summary>Installed options joined by ','.</summary>
        public string Options { get; set; }

        /// <summary>Firmware version string.</summary>
        public string Firmware { get; set; }

        /// <summary>Folder standing for the storage media, or null.</summary>
        public string MediaFolder { get; set; }

        /// <summary>
        /// Signals at the inputs, one per channel (index 0 is channel 1). They are the world
        /// outside the instrument, so *RST leaves them alone; change them under <see cref="StateLock"/>.
        /// </summary>
        public SignalModel[] Signals { get; private set; }

        /// <summary>Address listened on (127.0.0.1 unless set before <see cref="Start"/>).</summary>
        public IPAddress Address { get; set; }

        /// <summary>TCP port; after <see cref="Start"/> the port actually listened on.</summary>
        public int Port { get; private set; }

        /// <summary>Writes every command and reply to the console.</summary>
        public bool Verbose { get; set; }

        /// <summary>Lock held while a command runs; hold it to read or change state from outside.</summary>
        public object StateLock
        {
            get { return m_StateLock; }
        }

        /// <summary>
        /// Starts listening. Returns at once; connections are served on their own threads.
        /// </summary>
        public void Start()
        {
            m_Listener = new TcpListener(Address, Port);
            m_Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            // A derived serial number is fixed now, from the port actually listened on.
            m_Serial = Serial;
            m_AcceptThread = new Thread(AcceptLoop);
            m_AcceptThread.IsBackground = true;
            m_AcceptThread.Name = "Simulator accept " + Port;
            m_AcceptThread.Start();
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Stop()
        {
            if (m_Listener == null)
            {
                return;
            }
            m_Listener.Stop();
            m_AcceptThread.Join();
            Thread[] threads;
            lock (m_Sessions)
            {
                foreach (Session s in m_Sessions)
                {
                    s.Close();
                }
                threads = m_Threads.ToArray();
            }
            foreach (Thread t in threads)
            {
                t.Join();
            }
            m_Listener = null;
        }

        /// <summary>
        /// Runs one message as a client would send it and returns the reply line without its
        /// terminator, or null when there is none. Meant for tests.
        /// </summary>
        public string Execute(string message)
        {
            return Execute(null, message);
        }

        private void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = m_Listener.AcceptSocket();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                socket.NoDelay = true;
                Session session = new Session(socket, Interlocked.Increment(ref m_SessionCount));
                Thread t = new Thread(() => Serve(session, socket));
                t.IsBackground = true;
                t.Name = "Simulator session " + session.Id;
                lock (m_Sessions)
                {
                    m_Sessions.Add(session);
                    m_Threads.Add(t);
                }
                t.Start();
            }
        }

        private void Serve(Session session, Socket socket)
        {
            List<byte> line = new List<byte>();
            byte[] buffer = new byte[4096];
            try
            {
                while (true)
                {
                    int n = socket.Receive(buffer);
                    if (n <= 0)
                    {
                        break;
                    }
                    for (int i = 0; i < n; i++)
                    {
                        if (buffer[i] != (byte)'\n')
                        {
                            line.Add(buffer[i]);
                            continue;
                        }
                        string message = s_Encoding.GetString(line.ToArray()).TrimEnd('\r');
                        line.Clear();
                        string reply = Execute(session, message);
                        if (reply != null)
                        {
                            session.Write(s_Encoding.GetBytes(reply + "\r\n"));
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                session.Close();
                lock (m_Sessions)
                {
                    m_Sessions.Remove(session);
                    m_Threads.Remove(Thread.CurrentThread);
                }
            }
        }

        private string Execute(Session session, string message)
        {
            List<string> replies = new List<string>();
            foreach (string command in SplitCommands(message))
            {
                string text = command.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                int sp = text.IndexOfAny(new char[] { ' ', '\t' });
                string header = (sp < 0) ? text : text.Substring(0, sp);
                string args = (sp < 0) ? string.Empty : text.Substring(sp + 1).Trim();
                string reply = null;
                string outcome;
                lock (m_StateLock)
                {
                    MethodInfo handler = FindHandler(header);
                    if (handler == null)
                    {
                        m_Esr |= ESR_COMMAND_ERROR;
                        outcome = "(unknown)";
                    }
                    else
                    {
                        try
                        {
                            reply = (string)handler.Invoke(this, new object[] { session, args });
                            outcome = reply ?? "(none)";
                        }
                        catch (TargetInvocationException ex)
                        {
                            m_Esr |= ESR_EXECUTION_ERROR;
                            outcome = "(error: " + ex.InnerException.Message + ")";
                        }
                    }
                }
                if (Verbose)
                {
                    Console.WriteLine("[{0}] {1} -> {2}", Port, text, outcome);
                }
                if (reply != null)
                {
                    replies.Add(reply);
                }
            }
            return (replies.Count > 0) ? string.Join(";", replies) : null;
        }

        private static List<string> SplitCommands(string message)
        {
            List<string> result = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in message)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ';' && !quoted)
                {
                    result.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }
            result.Add(sb.ToString());
            return result;
        }

        private void FindHandlers()
        {
            foreach (MethodInfo m in typeof(Simulator).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (CommandAttribute a in m.GetCustomAttributes(typeof(CommandAttribute), false))
                {
                    m_Commands.Add(new KeyValuePair<string, MethodInfo>(a.Header, m));
                }
                if (m.GetCustomAttributes(typeof(ResetAttribute), false).Length > 0)
                {
                    m_ResetMethods.Add(m);
                }
            }
        }

        private MethodInfo FindHandler(string header)
        {
            foreach (KeyValuePair<string, MethodInfo> c in m_Commands)
            {
                if (HeaderMatches(c.Key, header))
                {
                    return c.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares a received header with a pattern such as ":SYSTem:MACaddress?".
        /// </summary>
        public static bool HeaderMatches(string pattern, string header)
        {
            bool pattern_query = pattern.EndsWith("?");
            bool header_query = header.EndsWith("?");
            if (pattern_query != header_query)
            {
                return false;
            }
            string[] p = pattern.TrimEnd('?').TrimStart(':').Split(':');
            string[] h = header.TrimEnd('?').TrimStart(':').Split(':');
            if (p.Length != h.Length)
            {
                return false;
            }
            for (int i = 0; i < p.Length; i++)
            {
                string shortForm = string.Empty;
                foreach (char c in p[i])
                {
                    if (!char.IsLower(c))
                    {
                        shortForm += c;
                    }
                }
                if (!string.Equals(p[i], h[i], StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(shortForm, h[i], StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private void RunResetMethods()
        {
            foreach (MethodInfo m in m_ResetMethods)
            {
                m.Invoke(this, null);
            }
        }
    }
}
