namespace HIOKI_PWlink
{
    using System;
    using System.Collections.Generic;
    using Drivers;

    /// <summary>
    /// USB488 interface: one USB488 (USBTMC) device, through the USB488 driver.
    /// </summary>
    [Serializable]
    public class CUsb488If : CMessageDeviceIf
    {
        /// <summary>
        /// One connected USB488 device.
        /// </summary>
        public class Usb488Dev
        {
            /// <summary>Path that opens the device.</summary>
            public string DevicePath { get; set; }

            /// <summary>Id of the device.</summary>
            public string Usb488Id { get; set; }

            /// <summary>Name of the device.</summary>
            public string Name { get; set; }
        }

        private readonly string m_DevicePath;
        private readonly string m_Usb488Id;
        private readonly string m_Name;

        /// <summary>
        /// Creates the interface; nothing is opened yet.
        /// </summary>
        /// <param name="device_path">Path of the device as <see cref="EnumDevice"/> gives it.</param>
        /// <param name="usb488_id">Id of the device.</param>
        /// <param name="name">Name of the device.</param>
        public CUsb488If(string device_path, string usb488_id, string name)
        {
            m_DevicePath = device_path ?? string.Empty;
            m_Usb488Id = (usb488_id ?? string.Empty).Trim();
            m_Name = (name ?? string.Empty).Trim();
        }

        /// <summary>Path of the device.</summary>
        public string DevicePath
        {
            get { return m_DevicePath; }
        }

        /// <summary>Id of the device.</summary>
        public string Usb488Id
        {
            get { return m_Usb488Id; }
        }

        /// <summary>Name of the device.</summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Lists the connected USB488 devices.
        /// </summary>
        public static List<Usb488Dev> EnumDevice()
        {
            List<Usb488Dev> result = new List<Usb488Dev>();
            foreach (Usb488DeviceInfo info in Usb488Device.Enumerate())
            {
                result.Add(new Usb488Dev { DevicePath = info.DevicePath, Usb488Id = info.Id, Name = info.Name });
            }
            return result;
        }

        /// <inheritdoc/>
        public override string GetOptionString(string key)
        {
            return (key == "TYPE") ? "USB488" : string.Empty;
        }

        /// <inheritdoc/>
        public override int KBytePerSec()
        {
            return 1000;
        }

        /// <inheritdoc/>
        protected override MessageDevice OpenDevice(int timeout_ms)
        {
            return Usb488Device.Open(m_DevicePath, timeout_ms);
        }
    }
}
