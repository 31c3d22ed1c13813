/*
 * Lets the user run an instrument over LAN by hand: connect to an address, then send typed
 * commands or queries and read the answers in a log. btnConnect_Click tries the ports of
 * s_LanPorts in order. It keeps in m_Target the first target that answers its identification query
 * and then opens, and enables the command box and Send button only when that works. btnSend_Click
 * sends through m_Target: text with a '?' goes as a query and its reply is logged, any other text
 * goes as a plain command. Disconnect runs before each connect and when the window closes, so no
 * earlier target stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Modeless window for operating an instrument remotely over LAN: it connects to the
    /// instrument at an IP address, shows who answered, sends the commands typed in and shows
    /// the replies of queries.
    /// </summary>
    public class RemoteDialog : Form
    {
        /// <summary>
        /// LAN ports tried in turn, as the registration tries them.
        /// </summary>
        private static readonly int[] s_LanPorts = { 3300, 23, 3390, 3100 };

        /// <summary>
        /// The instrument operated; null while not connected.
        /// </summary>
        private CCommTarget m_Target;

        private Label lblAddress;
        private TextBox txtbxAddress;
        private Button btnConnect;
        private Label lblInstrument;
        private TextBox txtbxCommand;
        private Button btnSend;
        private TextBox txtbxLog;

        /// <summary>
        /// Opens the window without an address; the user types one and connects.
        /// </summary>
        public RemoteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the remote operation of the instrument at address (its first connection
        /// setting, such as the IP address on LAN) and connects when shown.
        /// </summary>
        public RemoteDialog(string address)
            : this()
        {
            txtbxAddress.Text = address;
            // Connecting on Shown reuses the button's handler, so the window is already visible
            // while the wait cursor shows during the port trials.
            this.Shown += new EventHandler(this.btnConnect_Click);
        }

        private void InitializeComponent()
        {
            this.lblAddress = new Label();
            this.txtbxAddress = new TextBox();
            this.btnConnect = new Button();
            this.lblInstrument = new Label();
            this.txtbxCommand = new TextBox();
            this.btnSend = new Button();
            this.txtbxLog = new TextBox();
            this.SuspendLayout();
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new Point(12, 15);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(70, 20);
            this.lblAddress.Text = PW_Communicator.Properties.Resources.IDS_IP_ADDRESS;
            // 
            // txtbxAddress
            // 
            this.txtbxAddress.Location = new Point(88, 12);
            this.txtbxAddress.Name = "txtbxAddress";
            this.txtbxAddress.Size = new Size(200, 20);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new Point(297, 10);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new Size(95, 24);
            this.btnConnect.Text = PW_Communicator.Properties.Resources.IDS_CONNECT;
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            // 
            // lblInstrument
            // 
            this.lblInstrument.Location = new Point(12, 42);
            this.lblInstrument.Name = "lblInstrument";
            this.lblInstrument.Size = new Size(380, 20);
            this.lblInstrument.Text = PW_Communicator.Properties.Resources.IDS_NOT_CONNECTED;
            // 
            // txtbxCommand
            // 
            this.txtbxCommand.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtbxCommand.Enabled = false;
            this.txtbxCommand.Location = new Point(12, 68);
            this.txtbxCommand.Name = "txtbxCommand";
            this.txtbxCommand.Size = new Size(276, 20);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSend.Enabled = false;
            this.btnSend.Location = new Point(297, 66);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(95, 24);
            this.btnSend.Text = PW_Communicator.Properties.Resources.IDS_SEND;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            // 
            // txtbxLog
            // 
            this.txtbxLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtbxLog.Location = new Point(12, 98);
            this.txtbxLog.Multiline = true;
            this.txtbxLog.Name = "txtbxLog";
            this.txtbxLog.ReadOnly = true;
            this.txtbxLog.ScrollBars = ScrollBars.Vertical;
            this.txtbxLog.Size = new Size(380, 200);
            // 
            // RemoteDialog
            // 
            this.AcceptButton = this.btnSend;
            this.ClientSize = new Size(404, 310);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtbxAddress);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblInstrument);
            this.Controls.Add(this.txtbxCommand);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.txtbxLog);
            this.MinimumSize = new Size(360, 240);
            this.Name = "RemoteDialog";
            this.Text = PW_Communicator.Properties.Resources.IDS_REMOTE;
            this.FormClosed += new FormClosedEventHandler(this.RemoteDialog_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Connects to the instrument at the typed address, trying the instruments' LAN ports,
        /// and shows its identification.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Closing any earlier target first also leaves m_Target null, which is how a failed
            // round of port trials is detected below.
            Disconnect();
            string address = txtbxAddress.Text.Trim();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (int port in s_LanPorts)
                {
                    // A fresh target is made for each port, so each trial starts from its own LAN
                    // setting.
                    CCommTarget target = new CCommTarget();
                    target.SetLanIf(address, port);
                    // The && means Open is tried only after the instrument has answered the
                    // identification query on this port.
                    if (target.ExecIDN() && target.Open())
                    {
                        m_Target = target;
                        break;
                    }
                }
            }
            finally
            {
                // The cursor is reset in finally, so an exception from a connection attempt does
                // not leave the wait cursor showing; the exception itself still propagates.
                Cursor.Current = Cursors.Default;
            }

            bool connected = (m_Target != null);
            if (connected)
            {
                CIdnData idn = m_Target.m_IdnData;
                lblInstrument.Text = idn.Maker + " " + idn.ModelName + "  " + idn.SerialNo + "  " + idn.FarmVersion;
                this.Text = PW_Communicator.Properties.Resources.IDS_REMOTE + " - " + idn.ModelName + " (" + address + ")";
            }
            else
            {
                // The address typed fills the {0} of the resource text, so the message names the
                // address that gave no answer.
                lblInstrument.Text = string.Format(PW_Communicator.Properties.Resources.IDS_NO_ANSWER, address);
            }
            // The controls are set both ways, so a failed reconnect also disables the controls
            // left enabled by an earlier connection.
            txtbxCommand.Enabled = connected;
            btnSend.Enabled = connected;
            if (connected)
            {
                txtbxCommand.Focus();
            }
        }

        /// <summary>
        /// Sends the typed command; a query's reply is shown below it.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            string command = txtbxCommand.Text.Trim();
            // Trim makes whitespace-only input count as empty, and nothing is sent before a
            // connection exists.
            if ((m_Target == null) || (command.Length == 0))
            {
                return;
            }
            txtbxLog.AppendText("> " + command + Environment.NewLine);
            // A '?' anywhere in the text picks the query path: "*IDN?" is sent as a query, while
            // "X 1" is sent as a plain command with no reply read.
            if (command.Contains("?"))
            {
                string reply = m_Target.ExecQuery(command);
                txtbxLog.AppendText((reply.Length > 0 ? reply : PW_Communicator.Properties.Resources.IDS_NO_REPLY) + Environment.NewLine);
            }
            else if (m_Target.SendCommand(command) <= 0)
            {
                txtbxLog.AppendText(PW_Communicator.Properties.Resources.IDS_NOT_SENT + Environment.NewLine);
            }
            // The box is cleared and refocused so the next command can be typed at once;
            // AcceptButton is btnSend, so Enter sends it.
            txtbxCommand.Clear();
            txtbxCommand.Focus();
        }

        private void RemoteDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Disconnect();
        }

        private void Disconnect()
        {
            if (m_Target != null)
            {
                m_Target.Close();
                m_Target = null;
            }
        }
    }
}
