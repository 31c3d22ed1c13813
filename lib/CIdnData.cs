namespace HIOKI_PWlink
{
    using System;

    /// <summary>
    /// What an instrument says about itself in reply to *IDN? and *OPT?.
    /// </summary>
    [Serializable]
    public class CIdnData
    {
        /// <summary>Maker, e.g. "BRILAVEL"; empty while the instrument is not identified.</summary>
        public string Maker = string.Empty;

        /// <summary>Model name, e.g. "PW3335".</summary>
        public string ModelName = string.Empty;

        /// <summary>Installed options joined by ','; empty when there is none.</summary>
        public string OptionString = string.Empty;

        /// <summary>Serial number.</summary>
        public string SerialNo = string.Empty;

        /// <summary>Firmware version.</summary>
        public string FarmVersion = string.Empty;

        /// <summary>
        /// Creates empty identification data.
        /// </summary>
        public CIdnData()
        {
        }

        /// <summary>
        /// Creates a copy of <paramref name="original"/>.
        /// </summary>
        /// <param name="original">Data to copy.</param>
        public CIdnData(CIdnData original)
        {
            Maker = original.Maker;
            ModelName = original.ModelName;
            OptionString = original.OptionString;
            SerialNo = original.SerialNo;
            FarmVersion = original.FarmVersion;
        }
    }

    /// <summary>
    /// Connection settings of a target as they are stored and shown.
    /// </summary>
    /// <remarks>
    /// <para>LAN: inf1 = IP address, inf2 = TCP port that answered, inf3 = MAC address.</para>
    /// <para>GPIB: inf1 = primary address, inf2 = board number.</para>
    /// <para>COM: inf1 = port name ("COM3"), inf2 = baud rate (8 data bits, no parity, 1 stop bit).</para>
    /// <para>USB488: inf1 = device id, inf2 = device name, inf3 = device path.</para>
    /// </remarks>
    [Serializable]
    public class CCommSetting
    {
        /// <summary>Interface type: "LAN", "GPIB", "COM", "USB488", or empty when none.</summary>
        public string if_type = string.Empty;

        /// <summary>First item, see the remarks.</summary>
        public string inf1 = string.Empty;

        /// <summary>Second item, see the remarks.</summary>
        public string inf2 = string.Empty;

        /// <summary>Third item, see the remarks.</summary>
        public string inf3 = string.Empty;

        /// <summary>
        /// Creates an empty setting.
        /// </summary>
        public CCommSetting()
        {
        }

        /// <summary>
        /// Creates a copy of <paramref name="original"/>.
        /// </summary>
        /// <param name="original">Setting to copy.</param>
        public CCommSetting(CCommSetting original)
        {
            if_type = original.if_type;
            inf1 = original.inf1;
            inf2 = original.inf2;
            inf3 = original.inf3;
        }
    }
}
