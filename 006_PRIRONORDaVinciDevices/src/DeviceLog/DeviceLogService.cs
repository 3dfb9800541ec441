/*
 * Routes log level requests to per-device-type log objects held in a dictionary. It exposes
 * received device logs by forwarding event subscriptions to the injected callback. The dictionary
 * starts empty and is replaced as a whole by SetDeviceLogs, so until then every log level call
 * throws NotSupportedException and no device types are reported as available. Activate and
 * Deactivate do nothing.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;

    public class DeviceLogService : IDeviceLogService, IActivatableService
    {
        private readonly object _lock = new object();
        private readonly IDeviceLogCallback _deviceLogCallback;

        /// <summary>
        /// Not readonly because SetDeviceLogs swaps the whole instance; readers use whichever
        /// reference is current, without taking the lock.
        /// </summary>
        private IDictionary<DeviceType, IDeviceLog> _deviceLogDictionary;

        public DeviceLogService(IDeviceLogCallback deviceLogCallback)
        {
            _deviceLogCallback = ParameterHelper.ThrowIfNull(deviceLogCallback, "deviceLogCallback");
            _deviceLogDictionary = new Dictionary<DeviceType, IDeviceLog>();
        }

        public void SetDeviceLogs(IDictionary<DeviceType, IDeviceLog> deviceLogs)
        {
            // Copies the entries, so later changes to the caller's dictionary have no effect here;
            // a null argument makes the Dictionary constructor throw ArgumentNullException and
            // keeps the previous dictionary.
            _deviceLogDictionary = new Dictionary<DeviceType, IDeviceLog>(deviceLogs);
        }

        public IEnumerable<DeviceType> AvailableDeviceTypes
        {
            get
            {
                // ToList evaluates IsAvailable at the moment the property is read, so the result
                // is a snapshot. For example, entries A (available) and B (not available) yield
                // only A.
                var result = _deviceLogDictionary.Where(deviceLog => deviceLog.Value.IsAvailable).Select(deviceLog => deviceLog.Key).ToList();

                return result;
            }
        }

        /// <summary>
        /// Handlers are not stored here: each one is added to or removed from the callback's own
        /// event, so it receives whatever that callback raises. The lock serializes subscription
        /// changes made through this service.
        /// </summary>
        public event EventHandler<DeviceLogReceivedEventArgs> DeviceLogReceived
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");

                lock (_lock)
                {
                    _deviceLogCallback.DeviceLogReceived += value;
                }
            }

            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");

                lock (_lock)
                {
                    _deviceLogCallback.DeviceLogReceived -= value;
                }
            }
        }

        public void SetLogLevel(DeviceType deviceType, LogLevel logLevel)
        {
            IDeviceLog deviceLog;
            // An unregistered device type throws instead of being silently ignored, so the caller
            // learns that no log object exists for it.
            if (!_deviceLogDictionary.TryGetValue(deviceType, out deviceLog))
            {
                var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Device type {0} is not supported.", deviceType);
                throw new NotSupportedException(exceptionMessage);
            }

            deviceLog.SetLogLevel(logLevel);
        }

        public LogLevel GetLogLevel(DeviceType deviceType)
        {
            IDeviceLog deviceLog;
            if (!_deviceLogDictionary.TryGetValue(deviceType, out deviceLog))
            {
                var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Device type {0} is not supported.", deviceType);
                throw new NotSupportedException(exceptionMessage);
            }

            var result = deviceLog.GetLogLevel();

            return result;
        }

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }
    }
}
