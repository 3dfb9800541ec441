/*
 * Reports peripheral plug-and-play activity to LabX. Activate subscribes to peripheral manager and
 * management service events and to ConnectionStateChanged of each listed USB RPC peripheral.
 * Connected and Disconnecting states are reported the same way as DeviceAdded and DeviceRemoved.
 * New supported devices, and devices needing a software update, are recorded in the plugged-device
 * events cache and announced after the GUI state provider confirms no wizard is running. FTDI
 * plugs are cached and announced directly as Unknown, unsupported devices only update the cache,
 * and Dispose also clears the cache.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.LabXContracts.Midl.Error;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Client;
using PeripheralDevice = PRIRONOR.DaVinci.LabXContracts.Midl.PeripheralDevice;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class LabXPeripheralDevicesService : IActivatableService, IDisposable
    {
        #region Constructors

        public LabXPeripheralDevicesService(IPeripheralManager peripheralManager,
            IPeripheralManagementService peripheralManagementService,
            IPluggedDeviceEventsCache deviceEventsCache,
            ILabXPeripheralNotifier peripheralNotifier,
            ILabXGuiStateProvider guiStateProvider)
        {
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _peripheralManagementService = ParameterHelper.ThrowIfNull(peripheralManagementService,
                "peripheralManagementService");
            _deviceEventsCache = ParameterHelper.ThrowIfNull(deviceEventsCache, "deviceEventsCache");
            _peripheralNotifier = ParameterHelper.ThrowIfNull(peripheralNotifier, "peripheralNotifier");
            _guiStateProvider = ParameterHelper.ThrowIfNull(guiStateProvider, "guiStateProvider");

            // No GUI wizard check is pending at start, so the first supported device goes straight
            // to the check.
            _isWizardCheckRunning = false;
        }

        #endregion

        #region Methods

        public void Activate()
        {
            _peripheralManager.ConfiguredDevicePluggedInfo += PeripheralManagerOnConfiguredDevicePluggedInfo;
            _peripheralManager.DeviceAdded += PeripheralManagerOnDeviceAddedRemoved;
            _peripheralManager.DeviceRemoved += PeripheralManagerOnDeviceAddedRemoved;
            _peripheralManagementService.UpdateableDeviceDetected +=
                PeripheralManagementServiceOnUpdateableDeviceDetected;
            _peripheralManagementService.SupportedDeviceInfo += PeripheralManagementServiceOnSupportedDeviceInfo;
            _peripheralManager.UnsupportedDeviceInfo += PeripheralManagerOnUnsupportedDeviceInfo;
            _peripheralManager.FtdiDevicePlugged += PeripheralManagerOnFtdiDevicePlugged;
            // Hooks the peripherals listed now; ones that appear later are hooked when
            // ConfiguredDevicePluggedInfo reports them attached.
            foreach (IPeripheral peripheral in _peripheralManager.Peripherals)
            {
                IUsbRpcPeripheral tempUsbRpcPeripheral = peripheral as IUsbRpcPeripheral;
                if (tempUsbRpcPeripheral != null)
                {
                    // Hook manually there, cause IsAttached is not valid when device is connecting                
                    tempUsbRpcPeripheral.ConnectionStateChanged += UsbDeviceOnConnectionStateChanged;
                }
            }
        }

        public void Deactivate()
        {
            _peripheralManager.ConfiguredDevicePluggedInfo -= PeripheralManagerOnConfiguredDevicePluggedInfo;
            _peripheralManager.DeviceAdded -= PeripheralManagerOnDeviceAddedRemoved;
            _peripheralManager.DeviceRemoved -= PeripheralManagerOnDeviceAddedRemoved;
            _peripheralManagementService.UpdateableDeviceDetected -=
                PeripheralManagementServiceOnUpdateableDeviceDetected;
            _peripheralManagementService.SupportedDeviceInfo -= PeripheralManagementServiceOnSupportedDeviceInfo;
            _peripheralManager.UnsupportedDeviceInfo -= PeripheralManagerOnUnsupportedDeviceInfo;
            _peripheralManager.FtdiDevicePlugged -= PeripheralManagerOnFtdiDevicePlugged;
            // Mirrors the loop in Activate over the peripheral list as it stands now.
            foreach (IPeripheral peripheral in _peripheralManager.Peripherals)
            {
                IUsbRpcPeripheral tempUsbRpcPeripheral = peripheral as IUsbRpcPeripheral;
                if (tempUsbRpcPeripheral != null)
                {
                    tempUsbRpcPeripheral.ConnectionStateChanged -= UsbDeviceOnConnectionStateChanged;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void PeripheralManagerOnConfiguredDevicePluggedInfo(object sender, PluggedDeviceInfoEventArgs args)
        {
            // Only USB RPC peripherals need the extra connection-state hook.
            IUsbRpcPeripheral tempUsbRpcPeripheral = args.Device as IUsbRpcPeripheral;
            if (tempUsbRpcPeripheral == null) return;

            // Subscribes on attach and unsubscribes on detach, so a removed device stops feeding
            // connection changes into this service.
            if (args.IsAttached)
            {
                tempUsbRpcPeripheral.ConnectionStateChanged += UsbDeviceOnConnectionStateChanged;
            }
            else
            {
                tempUsbRpcPeripheral.ConnectionStateChanged -= UsbDeviceOnConnectionStateChanged;
            }
        }

        private void UsbDeviceOnConnectionStateChanged(object sender,
            StateChangedEventArgs<UsbRpcPeripheralConnectionState> stateChangedEventArgs)
        {
            IUsbRpcPeripheral tempUsbRpcPeripheral = sender as IUsbRpcPeripheral;
            if (tempUsbRpcPeripheral == null) return;

            IPeripheral peripheral = sender as IPeripheral;
            // Connected is reported as a connection and Disconnecting as a disconnection; any
            // other state sends nothing. Both cases build PluggedDeviceInfoEventArgs so they reuse
            // the DeviceAdded and DeviceRemoved notification code.
            if (tempUsbRpcPeripheral.ConnectionState == UsbRpcPeripheralConnectionState.Connected)
            {
                PeripheralManagerOnDeviceAddedRemoved(sender, new PluggedDeviceInfoEventArgs(peripheral, true));
            }
            if (tempUsbRpcPeripheral.ConnectionState == UsbRpcPeripheralConnectionState.Disconnecting)
            {
                PeripheralManagerOnDeviceAddedRemoved(sender, new PluggedDeviceInfoEventArgs(peripheral, false));
            }
        }

        private void PeripheralManagerOnDeviceAddedRemoved(object sender, PluggedDeviceInfoEventArgs eventArgs)
        {
            // The connection flag comes straight from IsAttached; the LabX device type is derived
            // from both the peripheral type and the device object, and Name is copied unchanged.
            _peripheralNotifier.SendPeripheralDeviceConnectionChange(
                new PeripheralDeviceConnectionChangeNotification
                {
                    IsConnected = eventArgs.IsAttached,
                    Peripheral = new PeripheralDevice
                    {
                        DeviceType =
                            LabXPeripheralValueConverter.ToPeripheralDeviceType(eventArgs.Device.PeripheralType,
                                eventArgs.Device),
                        Name = eventArgs.Device.Name
                    }
                });
        }

        private void PeripheralManagementServiceOnUpdateableDeviceDetected(object sender,
            AttachDeviceInfoEventArgs deviceInfoEventArgs)
        {
            IPeripheral device = deviceInfoEventArgs.UpdateableDevice as IPeripheral;
            // Updateable devices are announced with isSoftwareUpdateNeeded set to true, but only
            // while attached; anything that is not an IPeripheral is skipped.
            if ((device != null) && device.IsAttached)
            {
                ProcessSupportedPeripheralDevice(device, true);
            }
        }

        private void PeripheralManagementServiceOnSupportedDeviceInfo(object sender,
            SupportedDeviceInfoEventArgs supportedDeviceInfoEventArgs)
        {
            IPeripheral device = supportedDeviceInfoEventArgs.Device;
            // Only new, attached devices are announced here, with no software update requested.
            if ((device != null) && device.IsAttached && device.IsNew)
            {
                ProcessSupportedPeripheralDevice(device, false);
            }
        }

        private void ProcessSupportedPeripheralDevice(IPeripheral attachedPeripheral, bool isSoftwareUpdateNeeded)
        {
            // Devices seen before reuse a stable id: the serial number for pass-through devices
            // and printers, and the name for anything else.
            string tempDeviceId = GetReattachingNotifiedDeviceId(attachedPeripheral);
            // A new device is registered in the events cache, which returns the id sent to LabX;
            // the cache entry is made even if the check below is skipped.
            string tempNotifiedDeviceId = attachedPeripheral.IsNew ?
                                                      _deviceEventsCache.AddDevicePluggedEvent(attachedPeripheral) :
                                                      tempDeviceId;

            // While a wizard check is pending, further devices get neither a check nor a
            // notification of their own.
            if (_isWizardCheckRunning)
            {
                return;
            }
            // Set before the call, so a device event that arrives during the check is turned away
            // by the test above.
            _isWizardCheckRunning = true;
            _guiStateProvider.CheckIsWizardNotRunning(tempNotifiedDeviceId, isSoftwareUpdateNeeded,
                wizardIsNotRunning =>
                    {
                        // Cleared in the callback whatever the answer, so the next supported
                        // device can start a check.
                        _isWizardCheckRunning = false;
                        // LabX is notified only when no wizard is running, using the same id that
                        // was passed to the check.
                        if (wizardIsNotRunning)
                        {
                            var notification = new PnPDeviceReceivedNotification
                                {
                                    DeviceId = tempNotifiedDeviceId,
                                    DeviceType = LabXPeripheralValueConverter.ToPeripheralDeviceType(attachedPeripheral.PeripheralType, attachedPeripheral),
                                    IsSoftwareUpdateNeeded = isSoftwareUpdateNeeded
                                };

                            _peripheralNotifier.SendPnPDeviceReceivedNotification(notification);
                        }
                    }
                );
        }

        private void PeripheralManagerOnUnsupportedDeviceInfo(object sender,
            UnsupportedDeviceInfoEventArgs unsupportedDeviceInfoEventArgs)
        {
            _deviceEventsCache.UpdatePluggedDevices(unsupportedDeviceInfoEventArgs);
        }

        private void PeripheralManagerOnFtdiDevicePlugged(object sender, FtdiDevicePluggedEventArgs eventArgs)
        {
            // Only plug events are handled; an FTDI unplug sends nothing.
            if (eventArgs.UsbDeviceChangedEventArgs.Attached)
            {
                // FTDI devices bypass the wizard check and the pending-check flag. They are
                // announced at once with type Unknown and no update needed, using the id the cache
                // supplies.
                var notification = new PnPDeviceReceivedNotification
                    {
                        DeviceId = _deviceEventsCache.AddDevicePluggedEvent(eventArgs),
                        DeviceType = PeripheralDeviceType.Unknown,
                        IsSoftwareUpdateNeeded = false
                    };

                _peripheralNotifier.SendPnPDeviceReceivedNotification(notification);
            }
        }

        private static string GetReattachingNotifiedDeviceId(IPeripheral device)
        {
            // The casts target the concrete PassThroughDevice and Printer classes; any other
            // peripheral falls back to its Name.
            PassThroughDevice passThroughDevice = device as PassThroughDevice;
            Printer printer = device as Printer;
            if (passThroughDevice != null)
            {
                return passThroughDevice.SerialNumber;
            }
            if (printer != null)
            {
                return printer.SerialNumber;
            }
            return device.Name;
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
                // Unlike Deactivate, Dispose also empties the plugged-device events cache.
                _deviceEventsCache.ClearCache();
            }
        }

        #endregion

        #region Fields

        private readonly IPeripheralManager _peripheralManager;
        private readonly IPeripheralManagementService _peripheralManagementService;
        private readonly IPluggedDeviceEventsCache _deviceEventsCache;
        private readonly ILabXPeripheralNotifier _peripheralNotifier;
        private readonly ILabXGuiStateProvider _guiStateProvider;
        /// <summary>
        /// volatile makes a write from the wizard-check callback visible to the next event handler
        /// without a lock.
        /// </summary>
        private volatile bool _isWizardCheckRunning;

        #endregion
    }
}
