namespace Drivers
{
    using System.Globalization;

    /// <summary>
    /// Stand-in for a device on a GPIB board: the device at (board, address) is the simulator on
    /// the TCP port that PWSIM_GPIB gives it (see LoopbackLink.cs).
    /// </summary>
    public sealed class GpibDevice : MessageDevice
    {
        private GpibDevice(LoopbackLink link) : base(link)
        {
        }

        /// <summary>
        /// Opens the device at a primary address of a board; null when no device answers there.
        /// </summary>
        public static GpibDevice Open(int board, int address, int timeout_ms)
        {
            string b = board.ToString(CultureInfo.InvariantCulture);
            string a = address.ToString(CultureInfo.InvariantCulture);
            LoopbackLink link = LoopbackLink.ConnectFirst("PWSIM_GPIB", entry => entry[0] == b && entry[1] == a, timeout_ms);
            return (link != null) ? new GpibDevice(link) : null;
        }
    }
}
