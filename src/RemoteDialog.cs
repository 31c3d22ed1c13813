using System;
using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// Modeless window for operating an instrument remotely.
    /// </summary>
    public class RemoteDialog : Form
    {
        public RemoteDialog()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the remote operation of the instrument at address (its first connection
        /// setting, such as the IP address on LAN).
        /// </summary>
        public RemoteDialog(string address)
        {
            throw new NotImplementedException();
        }
    }
}
