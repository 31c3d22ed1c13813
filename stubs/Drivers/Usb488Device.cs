namespace Drivers
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// One USB488 device as the driver lists it.
    /// </summary>
    public sealed class Usb488DeviceInfo
    {
        /// <summary>Path that opens the device.</summary>
        public string DevicePath;

        /// <summary>Id of the device (its USB serial string).</summary>
        public string Id;

        /// <summary>Name of the device.</summary>
        public string Name;
    }

    /// <summary>
    /// Stand-in for a USB488 (USBTMC) device: the devices are those PWSIM_USB488 lists, each the
    /// simulator on its TCP port (see LoopbackLink.cs).
    /// </summary>
    public sealed class Usb488Device
    {
        private const string PathPrefix = "USBSIM::";
        private const string PathSuffix = "::INSTR";

        private readonly LoopbackLink m_Link;

        private Usb488Device(LoopbackLink link)
        {
            m_Link = link;
        }

        /// <summary>
        /// Lists the connected devices.
        /// </summary>
        public static List<Usb488DeviceInfo> Enumerate()
        {
            List<Usb488DeviceInfo> result = new List<Usb488DeviceInfo>();
            foreach (string[] entry in LoopbackLink.ReadMap("PWSIM_USB488"))
            {
                result.Add(new Usb488DeviceInfo { DevicePath = PathPrefix + entry[0] + PathSuffix, Id = entry[0], Name = entry[1] });
            }
            return result;
        }

        /// <summary>
        /// Opens a device by its path; null when it is not connected or does not answer.
        /// </summary>
        public static Usb488Device Open(string device_path, int timeout_ms)
        {
            foreach (string[] entry in LoopbackLink.ReadMap("PWSIM_USB488"))
            {
                if (PathPrefix + entry[0] + PathSuffix == device_path)
                {
                    LoopbackLink link = LoopbackLink.Connect(int.Parse(entry[2], CultureInfo.InvariantCulture), timeout_ms);
                    return (link != null) ? new Usb488Device(link) : null;
                }
            }
            return null;
        }

        /// <summary>Sends a message; the count sent, or -1 on error.</summary>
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

        /// <summary>Closes the device.</summary>
        public void Close()
        {
            m_Link.Close();
        }
    }
}
