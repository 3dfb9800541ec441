namespace PRIRONOR.DaVinci.Devices
{
    #region Using directives


    #endregion

    /// <summary>
    /// Optional module info
    /// </summary>
    public class OptionalModuleInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="moduleName">The module name</param>
        /// <param name="hasOwnDevice">True to show if the module use its own device</param>
        /// <param name="deviceSoftwareVersion">The module software version</param>
        /// <param name="deviceHardwareId">The module hardware version</param>
        public OptionalModuleInfo(string moduleName, bool hasOwnDevice, string deviceSoftwareVersion, string deviceHardwareId)
        {
            // Values are stored as given, with no null or format checks; a null version or id
            // string is kept as null.
            ModuleName = moduleName;
            HasOwnDevice = hasOwnDevice;
            DeviceSoftwareVersion = deviceSoftwareVersion;
            DeviceHardwareId = deviceHardwareId;
        }

        /// <summary>
        /// Gets the module name
        /// </summary>
        public string ModuleName { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the module use its own device
        /// </summary>
        public bool HasOwnDevice { get; private set; }

        /// <summary>
        /// Gets the module software version
        /// </summary>
        public string DeviceSoftwareVersion { get; private set; }

        /// <summary>
        /// Gets the module hardware version
        /// </summary>
        public string DeviceHardwareId { get; private set; }
    }
}
