/*
 * Answers identification and status queries from simulator properties; the MAC address hashes the
 * serial, and *ESR? clears the register it returns.
 */
namespace InstrumentSimulator
{
    using System.Globalization;

    /// <summary>
    /// Identification and status commands: what registering an instrument needs.
    /// </summary>
    public partial class Simulator
    {
        [Command("*IDN?")]
        private string CmdIdn(Session session, string args)
        {
            return string.Join(",", Maker, ModelName, Serial, Firmware);
        }

        [Command("*OPT?")]
        private string CmdOpt(Session session, string args)
        {
            return string.IsNullOrEmpty(Options) ? "0" : Options;
        }

        [Command(":SYSTem:MACaddress?")]
        private string CmdMac(Session session, string args)
        {
            // Derived from the serial number: fixed for one instrument, different between them.
            int n = 0;
            foreach (char c in Serial)
            {
                n = unchecked(n * 31 + c);
            }
            return string.Format("00-1B-7A-{0:X2}-{1:X2}-{2:X2}", (n >> 16) & 0xFF, (n >> 8) & 0xFF, n & 0xFF);
        }

        [Command("*CLS")]
        private string CmdCls(Session session, string args)
        {
            m_Esr = 0;
            return null;
        }

        [Command("*RST")]
        private string CmdRst(Session session, string args)
        {
            RunResetMethods();
            return null;
        }

        [Command("*ESR?")]
        private string CmdEsr(Session session, string args)
        {
            int esr = m_Esr;
            m_Esr = 0;
            return esr.ToString(CultureInfo.InvariantCulture);
        }
    }
}
