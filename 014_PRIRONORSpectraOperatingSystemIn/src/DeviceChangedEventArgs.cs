namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Information about a device driver that was loaded (attached) or unloaded (detached).
    /// </summary>
    public class DeviceChangedEventArgs : EventArgs
    {
        private readonly string _name;

        private readonly Guid _deviceClass;

        private readonly bool _attached;

        public DeviceChangedEventArgs(string deviceName, Guid deviceClass, bool deviceAttached)
        {
            _name = deviceName;
            _deviceClass = deviceClass;
            _attached = deviceAttached;
        }

        /// <summary>Gets the device name, for example "COM3:".</summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>Gets the device class (interface GUID) the driver advertised.</summary>
        public Guid DeviceClass
        {
            get { return _deviceClass; }
        }

        /// <summary>Gets a value indicating whether the device was attached (true) or detached.</summary>
        public bool Attached
        {
            get { return _attached; }
        }

        /// <summary>Tells whether the device belongs to the given class.</summary>
        public bool IsDeviceClass(Guid deviceClass)
        {
            return _deviceClass.Equals(deviceClass);
        }
    }
}
