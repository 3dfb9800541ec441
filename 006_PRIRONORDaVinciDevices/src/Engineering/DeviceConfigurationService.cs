/*
 * Routes configuration reads and writes, information lookups and serial-number calls to the
 * configurator that owns each property id or device type. Fixed devices are registered before
 * Activate, which builds a property-id map from every configurator's supported ids. Peripherals
 * can be added or removed at any time and join the map at once while the service is active. One
 * lock guards the dictionaries and the activation flag. Deactivate, also run by Dispose, drops the
 * map and the registered devices but keeps dynamic peripherals, so RegisterDevices must be called
 * again before the next Activate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    public class DeviceConfigurationService : IDeviceConfigurationService, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DeviceConfigurationService));

        private readonly object _lock = new object();
        /// <summary>
        /// Peripherals added through AddPeripheral; they survive Deactivate and are merged into the
        /// map on every Activate.
        /// </summary>
        private readonly IDictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType> _dynamicPeripherals = new Dictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType>();

        private bool _isActivated;
        /// <summary>
        /// Each property id maps to exactly one configurator; null before Activate and after
        /// Deactivate.
        /// </summary>
        private IDictionary<ushort, IDeviceConfigurator> _propertyIdToDeviceMap;
        private IDictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType> _devices;

        public void RegisterDevices(IDictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType> devices)
        {
            lock (_lock)
            {
                if (!_isActivated)
                {
                    ParameterHelper.ThrowIfNull(devices, "devices");
                    // Copied so later changes to the caller's dictionary don't alter the
                    // registered set.
                    _devices = new Dictionary<IDeviceConfigurator, SerialRpcDevice.DeviceType>(devices);
                }
                else
                {
                    // Refused while active because the property map built from the old set would
                    // no longer match.
                    throw new InvalidOperationException("Register devices is not possible while service is activated.");
                }
            }
        }

        /// <summary>
        /// Adding the same configurator twice throws from Dictionary.Add; an id overlap while
        /// active undoes the addition before rethrowing.
        /// </summary>
        public void AddPeripheral(SerialRpcDevice.DeviceType type, IDeviceConfigurator device)
        {
            AddSpecificDeviceConfigurationToPropertyMap(type, device);
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_devices == null)
                {
                    throw new InvalidOperationException("Must call RegisterDevices before Activate.");
                }

                _isActivated = true;
                // The map is rebuilt from scratch, registered devices first and then dynamic
                // peripherals, so an overlap anywhere throws InvalidDataException from
                // UpdatePropertyMap.
                _propertyIdToDeviceMap = new Dictionary<ushort, IDeviceConfigurator>();

                foreach (KeyValuePair<IDeviceConfigurator, SerialRpcDevice.DeviceType> entry in _devices)
                {
                    UpdatePropertyMap(entry.Key);
                }

                foreach (KeyValuePair<IDeviceConfigurator, SerialRpcDevice.DeviceType> entry in _dynamicPeripherals)
                {
                    UpdatePropertyMap(entry.Key);
                }
            }
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                _isActivated = false;
                _propertyIdToDeviceMap = null;
                _devices = null;
            }
        }

        public void RemovePeripheral(IDeviceConfigurator device)
        {
            lock (_lock)
            {
                _dynamicPeripherals.Remove(device);
                if (_propertyIdToDeviceMap != null)
                {
                    // ToList snapshots the matching entries so keys can be removed without
                    // changing the dictionary during enumeration.
                    foreach (var entry in _propertyIdToDeviceMap.Where(entry => entry.Value == device).ToList())
                    {
                        _propertyIdToDeviceMap.Remove(entry.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every id the configurator reports. An id already owned by the same configurator is
        /// skipped, so repeating a device is harmless. An id owned by another configurator throws,
        /// leaving ids added before it in place. The lock is re-entrant, so callers already holding
        /// it are fine.
        /// </summary>
        private void UpdatePropertyMap(IDeviceConfigurator device)
        {
            lock (_lock)
            {
                foreach (ushort propertyId in device.GetSupportedConfiguration())
                {
                    if (_propertyIdToDeviceMap.ContainsKey(propertyId))
                    {
                        if (_propertyIdToDeviceMap[propertyId] != device)
                        {
                            throw new InvalidDataException("Property id ranges for the devices overlap.");
                        }
                        continue;
                    }

                    _propertyIdToDeviceMap.Add(propertyId, device);
                }
            }
        }

        /// <summary>
        /// A lazy iterator: each id is resolved only when enumerated, so an unknown id throws at
        /// that point, after earlier items were already yielded. Only the first result for each
        /// single-id request is used, and the description stays empty unless requested.
        /// </summary>
        public IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds, bool includeDescription)
        {
            foreach (ushort id in propertyIds)
            {
                IDeviceConfigurator device = GetDeviceConfigurator(id);
                DeviceConfigurationData configuration = device.GetConfiguration(new[] { id }).First();
                string description = includeDescription ? device.GetInformation(id) : string.Empty;
                yield return new DeviceConfigurationData(configuration.PropertyId, configuration.Value, description);
            }
        }

        public void SetConfiguration(DeviceConfigurationData configurationData)
        {
            IDeviceConfigurator device = GetDeviceConfigurator(configurationData.PropertyId);
            device.SetConfiguration(configurationData);
        }

        public IEnumerable<ushort> AvailablePropertyIds
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy so callers can enumerate outside the lock.
                    return _isActivated ? _propertyIdToDeviceMap.Keys.ToArray() : new ushort[0];
                }
            }
        }

        public string GetInformation(ushort propertyId)
        {
            IDeviceConfigurator device = GetDeviceConfigurator(propertyId);
            return device.GetInformation(propertyId);
        }

        public string GetSerialNumber(SerialRpcDevice.DeviceType device)
        {
            IDeviceConfigurator configurator = GetDeviceConfigurator(device);

            // The type lookup returns null when no registered device or peripheral has that type.
            if (configurator is null)
            {
                throw new InvalidOperationException($"Device not found: {device}");
            }

            try
            {
                return configurator.GetSerialNumber();
            }
            catch (DeviceConfigurationCommandNotSupportedException)
            {
                // Rethrown so callers can tell an unsupported command apart from other failures.
                throw;
            }
            // Any other SpectraException will not interrupt the process to nevertheless make it possible to update the device
            catch (SpectraException e)
            {
                Log.WarnFormat("GetSerialNumber() of device type '{0}' failed. {1}", device, e.GetFullMessage());
                return string.Empty;
            }
        }

        public void SetSerialNumber(SerialRpcDevice.DeviceType device, string serialNumber)
        {
            IDeviceConfigurator configurator = GetDeviceConfigurator(device);

            if (configurator is null)
            {
                throw new InvalidOperationException($"Device not found: {device}");
            }

            configurator.SetSerialNumber(serialNumber);
        }

        public IEnumerable<SerialRpcDevice.DeviceType> AvailableDevices
        {
            get
            {
                lock (_lock)
                {
                    // Registered devices come first, then peripherals; a type shared by several
                    // configurators appears more than once.
                    return _isActivated ? _devices.Values.Concat(_dynamicPeripherals.Values).ToList() : new SerialRpcDevice.DeviceType[0];
                }
            }
        }

        private IDeviceConfigurator GetDeviceConfigurator(ushort propertyId)
        {
            lock (_lock)
            {
                if (_propertyIdToDeviceMap.ContainsKey(propertyId))
                {
                    return _propertyIdToDeviceMap[propertyId];
                }

                // Property ids that are not in the map end here.
                throw new DeviceConfigurationIndexOutOfRangeException();
            }
        }

        private IDeviceConfigurator GetDeviceConfigurator(SerialRpcDevice.DeviceType deviceType)
        {
            lock (_lock)
            {
                // Registered devices are searched before peripherals, and within each the first
                // entry in enumeration order wins when several share a type.
                return _devices.Where(entry => entry.Value == deviceType).Select((entry, index) => entry.Key).FirstOrDefault()
                    ?? _dynamicPeripherals.Where(entry => entry.Value == deviceType).Select((entry, index) => entry.Key).FirstOrDefault();
            }
        }

        private void AddSpecificDeviceConfigurationToPropertyMap(SerialRpcDevice.DeviceType deviceType, IDeviceConfigurator deviceConfiguration)
        {
            lock (_lock)
            {
                _dynamicPeripherals.Add(new KeyValuePair<IDeviceConfigurator, SerialRpcDevice.DeviceType>(deviceConfiguration, deviceType));

                if (_isActivated)
                {
                    // Snapshot of the ids mapped before the update, so a failure removes only ids
                    // this peripheral added. Example: map holds 1–5, the peripheral reports 6, 7,
                    // 3 with 3 owned elsewhere; 6 and 7 are added, 3 throws, then 6 and 7 and the
                    // peripheral are removed and the exception is rethrown.
                    var mappedIds = new HashSet<ushort>(_propertyIdToDeviceMap.Keys);
                    try
                    {
                        UpdatePropertyMap(deviceConfiguration);
                    }
                    catch
                    {
                        foreach (ushort id in _propertyIdToDeviceMap.Keys.Where(id => !mappedIds.Contains(id)).ToList())
                        {
                            _propertyIdToDeviceMap.Remove(id);
                        }
                        _dynamicPeripherals.Remove(deviceConfiguration);
                        throw;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With no finalizer, only the disposing path does work: it deactivates the service.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
            }
        }
    }
}
