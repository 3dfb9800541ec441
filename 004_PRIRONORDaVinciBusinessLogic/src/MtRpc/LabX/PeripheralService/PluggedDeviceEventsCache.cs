using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
using PRIRONOR.DaVinci.Devices.MtRpc.UsbDevices;
using PRIRONOR.DaVinci.Devices.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    /// Implements a simple cache to hold the information for the connected devices.
    /// </summary>
    public class PluggedDeviceEventsCache : IPluggedDeviceEventsCache
    {
        /// <summary>
        /// Keyed by the unique device name (device name or FTDI serial number); one entry per key,
        /// later adds with the same key are ignored.
        /// </summary>
        private readonly Dictionary<string, PluggedDeviceInfo> _pluggedDevices = new Dictionary<string, PluggedDeviceInfo>();

        private readonly object _lock = new object();

        /// <summary>
        /// Returns the pluggedDevices info.
        /// </summary>
        /// <param name="deviceId">The device unique Id</param>
        /// <returns>the plugged device info</returns>
        public PluggedDeviceInfo GetPluggedDeviceInfo(string deviceId)
        {
            lock (_lock)
            {
                // Throws KeyNotFoundException when the id is not cached; callers must only ask for
                // ids that a plug event has reported.
                return _pluggedDevices[deviceId];
            }
        }

        /// <summary>
        /// Adds the plugged device to the cache. The method relies in the peripherals manager to notify the cache about
        /// a new plugged device. 
        /// </summary>
        /// <param name="device">Information about the device pluggedEvent</param>
        /// <returns>The device unique name</returns>
        public string AddDevicePluggedEvent(IPeripheral device)
        {
            string uniqueName = device.Name;
            // This early check takes the lock; AddToPluggedDevices repeats it under the lock, so
            // a concurrent add of the same name still yields a single entry and a single event.
            lock (_lock)
            {
                if (_pluggedDevices.ContainsKey(uniqueName))
                {
                    return uniqueName;
                }
            }

            var usbPeripheral = device as IUsbPeripheral;
            // Already cached devices returned above, so the exception only hits peripherals that
            // are not USB or are not flagged as new.
            if (usbPeripheral == null || device.IsNew == false)
            {
                throw new InvalidOperationException("A new USB peripheral is expected");
            }

            var scanner = usbPeripheral as BarcodeScanner;
            // Only these scanner models are reported as Scanner; any other USB peripheral,
            // including other scanner models, is reported as a general device.
            if (scanner != null && (scanner.Model == BarcodeScannerModel.MarS_4130 || scanner.Model == BarcodeScannerModel.MarS_4230 
                || scanner.Model == BarcodeScannerModel.Quintix_4100))
            {
                return AddToPluggedDevices(uniqueName,
                    () => new PluggedDeviceInfo(uniqueName, device.FriendlyName, UsbDeviceType.Scanner)
                    {
                        SupportedDevice = scanner,
                    });
            }

            return AddToPluggedDevices(uniqueName,
                () => new PluggedDeviceInfo(uniqueName, device.FriendlyName, UsbDeviceType.GeneralDevice)
                {
                    SupportedDevice = usbPeripheral,
                });
        }

        /// <summary>
        /// Adds the specified plugged device to the cache.
        /// </summary>
        /// <param name="eventArgs">Ftdi event args holding the device data.</param>
        /// <returns>The device unique name</returns>
        public string AddDevicePluggedEvent(FtdiDevicePluggedEventArgs eventArgs)
        {
            lock (_lock)
            {
                string uniqueName = eventArgs.UsbDeviceChangedEventArgs.SerialNumber;
                return AddToPluggedDevices(
                    uniqueName,
                    () => new PluggedDeviceInfo(uniqueName, eventArgs.UsbDeviceChangedEventArgs.FriendlyName, UsbDeviceType.FtdiDevice)
                    {
                        FtdiDevice = eventArgs,
                    });
            }
        }

        /// <summary>
        /// The factory runs only when the name is not cached yet, so no info object is built for
        /// duplicates and the plugged event fires once per name.
        /// </summary>
        private string AddToPluggedDevices(string uniqueName, Func<PluggedDeviceInfo> createPluggedDeviceInfo)
        {
            lock (_lock)
            {
                if (!_pluggedDevices.ContainsKey(uniqueName))
                {
                    _pluggedDevices.Add(uniqueName, createPluggedDeviceInfo());
                    // The event is raised while the lock is held; a handler that blocks or calls
                    // back into another thread that needs this cache can stall it.
                    FirePluggedDeviceEvent(uniqueName, true);
                }

                return uniqueName;
            }
        }

        /// <summary>
        /// Updates the plugged devices.
        /// </summary>
        public void UpdatePluggedDevices(UnsupportedDeviceInfoEventArgs changedEventArgs)
        {
            lock (_lock)
            {
                // Plug notifications are ignored here; devices enter the cache only through
                // AddDevicePluggedEvent.
                if (changedEventArgs.Plugged == false)
                {
                    string portName = changedEventArgs.UsbDeviceChangedEventArgs.Name;
                    // Unplugging is matched by port name, not by device id, because the unplug
                    // args carry the port.
                    string deviceId = GetDeviceIdOnPort(portName);
                    if (string.IsNullOrEmpty(deviceId))
                    {
                        // An unplug for a port with no cached device raises no event.
                        return;
                    }

                    // Removal happens before the unplugged event, so handlers already see the
                    // device gone from the cache.
                    RemoveDeviceOnPort(portName);
                    FirePluggedDeviceEvent(deviceId, false);
                }
            }
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public void ClearCache()
        {
            lock (_lock)
            {
                // Clears entries without raising unplugged events.
                _pluggedDevices.Clear();
            }
        }

        private string GetDeviceIdOnPort(string portName)
        {
            // Needs PortName to be non-null on every cached entry, otherwise Equals throws.
            var pluggedDevice = _pluggedDevices.Values.FirstOrDefault(device => device.PortName.Equals(portName));
            return pluggedDevice == null ? string.Empty : pluggedDevice.DeviceId;
        }

        public event EventHandler<DeviceInfoEventArgs> PluggedDevice;

        private void FirePluggedDeviceEvent(string deviceId, bool isPlugged)
        {
            EventHandler<DeviceInfoEventArgs> handler = PluggedDevice;
            if (handler != null)
            {
                handler(this, new DeviceInfoEventArgs(deviceId, isPlugged));
            }
        }

        private void RemoveDeviceOnPort(string portName)
        {
            var devicesToRemove = _pluggedDevices.Where(deviceInfo => deviceInfo.Value.PortName.Equals(portName)).ToList();
            if (devicesToRemove.Any())
            {
                // If several entries share the port, only the first is removed per unplug.
                _pluggedDevices.Remove(devicesToRemove.First().Key);
            }
        }
    }
}
