/*
 * Stands in for the real bridge by building mock loadcell, alibi memory, weighing display and
 * SMART-sens services and registering them in the shared IoC container. The container is the only
 * reference to these services, so Initialize, Teardown and Dispose each resolve them from it
 * again. The constructor needs IProductSoftwareInfo and DaVinciDatabase already registered.
 * Initialize needs an ISerialRpcDevice registered under the name "DlcDevice". Initialize then
 * starts the services against a device lookup and subscribes to device state errors, Teardown
 * shuts them down, and Dispose unregisters and disposes whatever is still registered.
 */
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Balance;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.DaVinci.Devices.WeighingDisplay;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
    /// <summary>
    /// The faked bridge <seealso cref="IBridgeBase"/> for the release version.
    /// Initializes mock services instead of real PRIRONOR.DaVinci.Devices.
    /// </summary>
    public class BridgeMock : IBridgeBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BridgeMock));

        #region Fields

        private readonly IocContainer _container;
        private readonly IDeviceStateService _deviceStateService;
        private bool _disposed;
        private bool _initialized;
        /// <summary>
        /// Computed once in the constructor. It is then read three times: when creating the alibi
        /// memory mock (negated), when creating the SMART-sens mock, and when Initialize copies it
        /// onto BridgeInfo.
        /// </summary>
        private bool _isXsrBridge;

        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public BridgeMock(IocContainer container, IDeviceStateService deviceStateService)
        {
            _container = container.ThrowIfNull("container");

            _deviceStateService = deviceStateService.ThrowIfNull("deviceStateService");

            // Initialize standard mock services
            var productInfo = _container.GetInstance<IProductSoftwareInfo>();

            // The balance mock's LoadcellSettings is one shared object, registered as
            // ILoadcellSettings and passed to the loadcell, alibi memory and SMART-sens mocks, so
            // changes made through any of them are seen by all.
            BalanceMock balance = BalanceMock.Create(productInfo.DeviceSoftware, new CustomUnitValidator(), MockSettings.General);
            balance.LoadcellSettings.BridgeSerialNumber = MockSettings.General.BalanceSerialNumber;
            Logger.InfoFormat("BridgeMock started with bridge serial number {0}.", MockSettings.General.BalanceSerialNumber);
            var deadLoadMock = new DeadLoadMock();
            var loadcellMock = new LoadcellMock(balance.LoadcellSettings, deadLoadMock);

            _container.RegisterStaticInstance(balance);
            // Each mock is registered under the interface later resolved by Teardown and Dispose.
            _container.RegisterStaticInstance<IDeadLoadMock>(deadLoadMock);
            _container.RegisterStaticInstance<ILoadcellSettings>(balance.LoadcellSettings);
            // The same loadcellMock instance is registered under both ILoadcellMock and ILoadcell,
            // which is why Dispose unregisters both entries before disposing it once.
            _container.RegisterStaticInstance<ILoadcellMock>(loadcellMock);
            _container.RegisterStaticInstance<ILoadcell>(loadcellMock);

            // The BridgeType property supplies the model designation string used by the XSR checks
            // below.
            string modelDesignation = balance.LoadcellSettings.BridgeType;

            if (balance.LoadcellSettings.BalanceType == BridgeType.Smd)
            {
                // XSR balances end with X
                Logger.Debug("Modulus door mock created");
                // For Smd balances the XSR decision is left to
                // BalanceModelDesignationBuilder.IsXsrBridge.
                _isXsrBridge = BalanceModelDesignationBuilder.IsXsrBridge(modelDesignation);
            }
            else if (balance.LoadcellSettings.BalanceType == BridgeType.Pms)
            {
                // without XSR balance, so no mocking is needed
                Logger.Debug("Magnus door mock created");
                _isXsrBridge = false;
            }
            else
            {
                // this IF-block is for OFFLINE creating of FDU
                // in normal operation, the balance.LoadcellSettings.BalanceType is of type SMD or PMS
                Logger.Debug("Default door mock created");
                // Only reached when BalanceType is neither Smd nor Pms. A designation ending in
                // "01" (any case) gives false, any other non-empty designation gives true, and a
                // null or empty one gives false.
                _isXsrBridge = !string.IsNullOrEmpty(modelDesignation) && !modelDesignation.EndsWith("01", StringComparison.OrdinalIgnoreCase);
            }

            // Resolved here, so the database must be registered before this constructor runs.
            var database = _container.GetInstance<DaVinciDatabase>();
            // The last argument is the inverse of the XSR flag: an XSR bridge passes false, any
            // other passes true.
            _container.RegisterStaticInstance<IAlibiMemory>(new AlibiMemoryMock(balance.LoadcellSettings, new AlibiMemorySetting(), database, !_isXsrBridge));
            _container.RegisterStaticInstance<IWeighingDisplay>(new WeighingDisplayMock());
            _container.RegisterStaticInstance<ISmartSens>(new SmartSensMock(balance.LoadcellSettings.BalanceType, _isXsrBridge));
        }

        /// <summary>
        /// Initializes all mock services. Does nothing if the bridge has already been initialized.
        /// </summary>
        public void Initialize()
        {
            // Repeated calls do nothing until Teardown clears the flag.
            if (_initialized) return;

            Logger.Debug("Bridge initialization");
            InitializeServices();
            // fake doorheight for XSR
            var bridgeInfo = _container.GetInstance<IBridgeInfo>() as BridgeInfo;
            if (bridgeInfo != null)
            {
                bridgeInfo.IsXsrBridge = _isXsrBridge;
            }

            _initialized = true;
        }

        public void Teardown()
        {
            if (!_initialized) return;

            Logger.Debug("Bridge teardown");
            // Shuts down the loadcell, settings, display, SMART-sens and alibi memory in that
            // order, resolving each one from the container.
            _container.GetInstance<ILoadcell>().Shutdown();
            _container.GetInstance<ILoadcellSettings>().Shutdown();
            _container.GetInstance<IWeighingDisplay>().Shutdown();
            _container.GetInstance<ISmartSens>().Shutdown();
            _container.GetInstance<IAlibiMemory>().Shutdown();
            _initialized = false;
        }

        private void InitializeServices()
        {
            // Resolved by the registration name "DlcDevice"; the mock uses the same serial device
            // source as the real bridge.
            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");

            IRpcDevice rpcDevice = dlcDevice.Device;

            // The lookup holds the internal devices, with the external device appended last only
            // when it is non-null.
            IEnumerable<IRpcDevice> devices = dlcDevice.InternalDevices;
            if (rpcDevice != null)
            {
                // append the external device after the internal devices
                devices = dlcDevice.InternalDevices
                    .Concat(new[] { rpcDevice });
            }

            var deviceLookup = new RpcDeviceLookup(devices);

            // Settings are started before the loadcell and alibi memory, which were built on the
            // same settings object.
            _container.GetInstance<ILoadcellSettings>().Start(deviceLookup);
            _container.GetInstance<ILoadcell>().Start(deviceLookup);
            _container.GetInstance<IAlibiMemory>().Start(deviceLookup);

            // start services depending on the actual bridge type
            var balanceType = BalanceMock.GetBalanceType(
                _container.GetInstance<IProductSoftwareInfo>().DeviceSoftware,
                new CustomUnitValidator(), MockSettings.General);

            switch (balanceType)
            {
                case BridgeType.Pms:    // Magnus
                case BridgeType.Smd:    // Modulus
                    {
                        // start the display service only if SMART-view is connected
                        if (TypeDataSettings.IsSmartViewConnected)
                        {
                            // Either Pms or Smd starts the display when SMART-view is connected;
                            // there is no Pms-only condition here.
                            _container.GetInstance<IWeighingDisplay>().Start(deviceLookup);
                        }
                        else
                        {
                            _container.GetInstance<IWeighingDisplay>().Deactivate();
                        }
                        // SMART-sens is started for both Pms and Smd, whatever the value of
                        // _isXsrBridge.
                        _container.GetInstance<ISmartSens>().Start(deviceLookup);
                        break;
                    }
                default:
                    {
                        _container.GetInstance<IWeighingDisplay>().Deactivate();
                        // Any other balance type deactivates both the display and SMART-sens
                        // instead of starting them.
                        _container.GetInstance<ISmartSens>().Deactivate();
                        break;
                    }
            }

            // Subscribed only after all services have started. Teardown does not unsubscribe the
            // handler.
            _deviceStateService.DeviceStateMessageOccurred += OnDeviceStateServiceDeviceStateMessageOccurred;
        }

        private void OnDeviceStateServiceDeviceStateMessageOccurred(object sender, DeviceStateMessageEventArgs deviceStateMessageEventArgs)
        {
            // Only Error-level messages are acted on, and only while the settings report
            // OperatingMode.SetupEnd; warnings and errors during setup are ignored.
            if (deviceStateMessageEventArgs.DeviceStateMessage.Level == DeviceStateLevel.Error)
            {
                // if the bridge is no longer operational (= disconnected or power supply unstable) then teardown every display screen AND continue updating the display
                if (_container.GetInstance<ILoadcellSettings>().OperatingMode == OperatingMode.SetupEnd)
                {
                    // Teardown runs before the state change and clears _initialized, so a later
                    // Initialize starts the services again.
                    Teardown();
                    _container.GetInstance<IDaVinciApplication>().OperationState = OperationState.BridgeError;
                }
            }
        }

        #region Dispose

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because the managed services have already been released
            // by Dispose(true).
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The flag is set first, so a second Dispose call returns without touching the
                // container.
                _disposed = true;

                if (disposing)
                {
                    ILoadcellSettings settings;
                    // Each service is disposed only if the container can still resolve it. Its
                    // entry is unregistered before the dispose, so the container stops handing out
                    // the disposed instance.
                    if (_container.TryGetInstance(out settings))
                    {
                        _container.UnregisterEntries<ILoadcellSettings>();
                        settings.Dispose();
                    }

                    ILoadcell loadcell;
                    if (_container.TryGetInstance(out loadcell))
                    {
                        _container.UnregisterEntries<ILoadcell>();
                        // Both registrations of the shared loadcell mock instance are removed,
                        // even though only one dispose call follows.
                        _container.UnregisterEntries<ILoadcellMock>();
                        loadcell.Dispose();
                    }

                    IWeighingDisplay weighingDisplay;
                    if (_container.TryGetInstance(out weighingDisplay))
                    {
                        _container.UnregisterEntries<IWeighingDisplay>();
                        weighingDisplay.Dispose();
                    }

                    ISmartSens smartSens;
                    if (_container.TryGetInstance(out smartSens))
                    {
                        _container.UnregisterEntries<ISmartSens>();
                        smartSens.Dispose();
                    }

                    IAlibiMemory alibiMemory;
                    if (_container.TryGetInstance(out alibiMemory))
                    {
                        _container.UnregisterEntries<IAlibiMemory>();
                        alibiMemory.Dispose();
                    }

                    IDeviceState deviceState;
                    // The device state handler is unsubscribed only inside this branch, that is,
                    // only when an IDeviceState is registered in the container.
                    if (_container.TryGetInstance(out deviceState))
                    {
                        _container.UnregisterEntries<IDeviceState>();
                        _deviceStateService.DeviceStateMessageOccurred -= OnDeviceStateServiceDeviceStateMessageOccurred;
                    }
                }
            }
        }

        #endregion
    }
}
