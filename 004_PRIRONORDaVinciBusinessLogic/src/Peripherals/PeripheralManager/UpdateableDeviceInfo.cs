namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Provides firmware update information about some device.
    /// </summary>
    public class UpdateableDeviceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateableDeviceInfo"/> class.
        /// </summary>
        /// <param name="deviceTypeName">The device type name (i.e. bridge, terminal, dosing unit...).</param>
        /// <param name="deviceVersion">The upgradable device's version.</param>
        /// <param name="isSoftwareUpdateOptional">A value indicating whether the software update is optional or not.</param>
        /// <exception cref="System.ArgumentNullException">If deviceTypeName is null.</exception>
        /// <exception cref="System.ArgumentException">If deviceTypeName is empty or whitespace only.</exception>
        public UpdateableDeviceInfo(string deviceTypeName, string deviceVersion, bool isSoftwareUpdateOptional)
        {
            // The type name is validated and stored; a null, empty or whitespace-only name throws
            // here, so an instance always carries a usable type name.
            this.DeviceTypeName = ParameterHelper.ThrowIfNullOrWhiteSpace(deviceTypeName, "deviceTypeName");
            // The version is stored as given with no check, so it may be null or empty and readers
            // must allow for that.
            this.DeviceVersion = deviceVersion;
            // Stored as passed; the flag is fixed for the life of the instance because every
            // setter is private.
            this.IsSoftwareUpdateOptional = isSoftwareUpdateOptional;
        }

        /// <summary>
        /// Gets the device name type (i.e. bridge, terminal, dosing unit...).
        /// </summary>
        public string DeviceTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the upgradable device's version.
        /// </summary>
        public string DeviceVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the software update is optional or not.
        /// </summary>
        public bool IsSoftwareUpdateOptional
        {
            get;
            private set;
        }
    }
}
