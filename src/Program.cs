using System;
using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// Entry point of the program. The -AUTO_START option is read by MainWindow itself.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Runs the main window on a single-threaded apartment thread until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow());
        }
    }
}
