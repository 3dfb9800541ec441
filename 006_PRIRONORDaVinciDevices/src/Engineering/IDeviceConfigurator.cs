using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface for all possible devices supporting parameterization
    /// </summary>
    public interface IDeviceConfigurator
    {
        /// <summary>
        /// Gets configurations for specified properties from IDeviceConfigurator
        /// </summary>
        /// <param name="propertyIds">Id of properties to retrieve data for</param>
        /// <returns>independent configuration data</returns>
        IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds);

        /// <summary>
        /// Gets IDs of properties supported by device
        /// </summary>
        ushort[] GetSupportedConfiguration();

        /// <summary>
        /// Gets information about user defined properties
        /// </summary>
        /// <param name="propertyId">property Id</param>
        /// <returns>Configuration data</returns>
        string GetInformation(ushort propertyId);

        /// <summary>
        /// Sets configurations for specified properties.
        /// </summary>
        /// <param name="configurationData">Configuration data to set configuration for</param>
        void SetConfiguration(DeviceConfigurationData configurationData);

        /// <summary>
        /// Gets the serial number for the device
        /// </summary>
        /// <returns>Serial number</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetSerialNumber();

        /// <summary>
        /// Sets serial number for the device
        /// </summary>
        /// <param name="serialNumber">new serial number</param>
        void SetSerialNumber(string serialNumber);

        /// <summary>
        /// Gets a value indicating whether the device is available
        /// </summary>
        bool IsAvailable
        {
            // This is checked per device. A configurator can stay registered while its hardware is
            // unavailable, so callers should test this flag before reading or writing
            // configuration.
            get;
        }
    }
}
