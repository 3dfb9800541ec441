using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface to control engineering device configuration service
    /// </summary>
    public interface IDeviceConfigurationService
    {
        /// <summary>
        /// Gets the available properties one can read out and / or change configuration for.
        /// </summary>
        /// <returns> Array containing identifiers of supported properties</returns>
        IEnumerable<ushort> AvailablePropertyIds
        {
            // The ids listed here are the ones GetConfiguration and SetConfiguration can address.
            // Asking for an id outside this set is not covered by this contract.
            get;
        }

        /// <summary>
        /// Gets configurations for specified properties from engineering device configuration service
        /// </summary>
        /// <param name="propertyIds">Id of properties to retrieve data for</param>
        /// <param name="includeDescription">Indicates if description has to be included in configuration data retrieved</param>
        /// <returns>configuration data</returns>
        IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds, bool includeDescription);

        /// <summary>
        /// Gets information about user defined properties from engineering device configuration service
        /// </summary>
        /// <param name="propertyId">property Id</param>
        /// <returns>Configuration data</returns>
        string GetInformation(ushort propertyId);

        /// <summary>
        /// Sets configurations for specified properties from engineering device configuration service.
        /// </summary>
        /// <param name="configurationData">Configuration data to set configuration for</param>
        void SetConfiguration(DeviceConfigurationData configurationData);

        /// <summary>
        /// Gets all available devices.
        /// </summary>
        IEnumerable<SerialRpcDevice.DeviceType> AvailableDevices
        {
            // These are the device types that GetSerialNumber and SetSerialNumber accept.
            // RegisterDevices and AddPeripheral map each type to an IDeviceConfigurator, so this
            // set follows those calls and RemovePeripheral.
            get;
        }

        /// <summary>
        /// Gets the serial number for specified device
        /// </summary>
        /// <param name="device">Device to query</param>
        /// <returns>Serial number</returns>
        string GetSerialNumber(SerialRpcDevice.DeviceType device);

        /// <summary>
        /// Sets serial number for specified device
        /// </summary>
        /// <param name="device">Device to set serial number for</param>
        /// <param name="serialNumber">new serial number</param>
        void SetSerialNumber(SerialRpcDevice.DeviceType device, string serialNumber);

        /// <summary>
        /// Registers devices with IDeviceConfigurationService.
        /// </summary>
        /// <param name="devices">Devices to register</param>
        void RegisterDevices(IDictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType> devices);

        /// <summary>
        /// Adds a peripheral to the service.
        /// </summary>
        /// <param name="type">Type to add.</param>
        /// <param name="device">IDeviceConfigurator to add.</param>
        void AddPeripheral(SerialRpcDevice.DeviceType type, IDeviceConfigurator device);

        /// <summary>
        /// Calls the Activate methods of the registered IDeviceConfigurator-objects.
        /// This should do the initialization of the devices.
        /// </summary>
        void Activate();

        /// <summary>
        /// Calls the Deactivate methods of the registered IDeviceConfigurator-objects.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Remove a device from the sevice.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        void RemovePeripheral(IDeviceConfigurator device);
    }
}
