namespace Drivers
{
    using System.Collections.Generic;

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
    public sealed class Usb488Device : MessageDevice
    {
        private const string PathPrefix = "USBSIM::";
        private const string PathSuffix = "::INSTR";

        private Usb488Device(LoopbackLink link) : base(link)
        {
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
            LoopbackLink link = LoopbackLink.ConnectFirst("PWSIM_USB488", entry => PathPrefix + entry[0] + PathSuffix == device_path, timeout_ms);
            return (link != null) ? new Usb488Device(link) : null;
        }
    }
}
