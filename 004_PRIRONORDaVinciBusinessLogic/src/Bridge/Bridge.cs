namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.AlibiMemory;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.DeviceState;
    using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.Devices.SmartSens;
    using PRIRONOR.DaVinci.Devices.WeighingDisplay;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    /// <summary>
    /// The Bridge represents the business logic and contains all bridge related services (loadcell, smart sens, etc.).
    /// Its lifetime is only limited to the DaVinci Application.
    /// </summary>
    public class Bridge : IBridgeBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Bridge));
        private readonly ISerialRpcDevice _dlcDevice;
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWeighingDisplay _weighingDisplay;
        private readonly ISmartSens _smartSens;
        private readonly IAlibiMemory _alibiMemory;
        private readonly IDeviceStateService _deviceStateService;

        private bool _disposed;
        private bool _initialized;
        private readonly IBridgeInfo _bridgeInfo;

        private readonly IocContainer _iocContainer;

        /// <summary>
        /// Initializes the <see cref="Bridge"/> class.
        /// </summary>
        /// <param name="iocContainer">The Spectra IOC container</param>
        /// <param name="dlcDevice">The serial device service - all vital services run on this serial device.</param>
        /// <param name="guiWorker">The worker in the gui dispatcher thread</param>
        /// <param name="businessWorker">The worker in the business logic thread</param>
        /// <param name="bridgeInfo">The protocol information - is used to determine various thresholds and limits</param>
        /// <param name="timerFactory">The timer factory - is used to create timer instances</param>
        /// <param name="deviceStateService">The device state service - will store any kind of error/warning states which occur within the PRIRONOR.DaVinci.Devices.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public Bridge(IocContainer iocContainer, ISerialRpcDevice dlcDevice, IWorker guiWorker, IWorker businessWorker, IBridgeInfo bridgeInfo, ITimerFactory timerFactory, IDeviceStateService deviceStateService)
        {
            // Null arguments throw here, so these fields are never null later. The timer factory
            // is only checked and handed to the alibi memory.
            _iocContainer = iocContainer.ThrowIfNull("iocContainer");
            _dlcDevice = dlcDevice.ThrowIfNull("dlcDevice");
            _bridgeInfo = bridgeInfo.ThrowIfNull("bridgeInfo");
            timerFactory.ThrowIfNull("timerFactory");
            _deviceStateService = deviceStateService.ThrowIfNull("deviceStateService");

            var rpcDispatcher = _dlcDevice.RpcDispatcher;

            // The settings are created first because the loadcell and the alibi memory both take
            // them. Every service shares the one RPC dispatcher of the serial device.
            _loadcellSettings = new LoadcellSettings(rpcDispatcher, new WeightUnitConverter(), new CustomUnitValidator());
            _loadcell = new Loadcell(_loadcellSettings, rpcDispatcher, new WeightUnitConverter());

            _weighingDisplay = new WeighingDisplay(rpcDispatcher);
            _smartSens = new SmartSens(guiWorker, _deviceStateService, rpcDispatcher);
            _alibiMemory = new AlibiMemory(businessWorker, _loadcell, _loadcellSettings, rpcDispatcher, !TypeDataSettings.IsXsrTerminal, timerFactory);

            // register this instances in the local ioc container
            _iocContainer.RegisterStaticInstance(_loadcellSettings);
            _iocContainer.RegisterStaticInstance(_loadcell);
            _iocContainer.RegisterStaticInstance(_weighingDisplay);
            _iocContainer.RegisterStaticInstance(_smartSens);
            _iocContainer.RegisterStaticInstance(_alibiMemory);
        }

        /// <summary>
        /// Reacts only to Error-level messages, and only once setup has ended
        /// (OperatingMode.SetupEnd). Warnings, and errors raised while still in setup, leave the
        /// application state untouched. The application is resolved when the event fires, so it
        /// need not exist when the bridge is built.
        /// </summary>
        private void OnDeviceStateServiceDeviceStateMessageOccurred(object sender, DeviceStateMessageEventArgs deviceStateMessageEventArgs)
        {
            if (deviceStateMessageEventArgs.DeviceStateMessage.Level == DeviceStateLevel.Error)
            {
                // if the bridge is no longer operational (= disconnected or power supply unstable) then switch the application into the bridge error state
                if (_loadcellSettings.OperatingMode == OperatingMode.SetupEnd)
                {
                    _iocContainer.GetInstance<IDaVinciApplication>().OperationState = OperationState.BridgeError;
                }
            }
        }

        /// <summary>
        /// Initializes all bridge services. Does nothing if the bridge has already been initialized.
        /// </summary>
        public void Initialize()
        {
            if (_initialized) return;

            Logger.Debug("Bridge initialization");
            InitializeServices();
            // The flag is set only after every service has started. If a Start throws, the next
            // Initialize call runs all Start calls again, including those that already succeeded.
            _initialized = true;
        }

        public void Teardown()
        {
            // Does nothing unless Initialize has completed. Afterwards Initialize may run again.
            if (!_initialized) return;

            Logger.Debug("Bridge teardown");
            TeardownServices();
            _initialized = false;
        }

        private void InitializeServices()
        {
            var dlcDevice = _dlcDevice.Device;

            // Internal devices come first and the external device last. If no external device is
            // present, the lookup holds only the internal ones.
            IEnumerable<IRpcDevice> devices = _dlcDevice.InternalDevices;
            if (dlcDevice != null)
            {
                // append the external device after the internal devices
                devices = _dlcDevice.InternalDevices
                    .Concat(new[] { dlcDevice });
            }

            var deviceLookup = new RpcDeviceLookup(devices);

            // Settings start before the loadcell and the alibi memory, which were constructed on
            // top of them.
            _loadcellSettings.Start(deviceLookup);
            _loadcell.Start(deviceLookup);
            _alibiMemory.Start(deviceLookup);

            // start services depending on the actual bridge type

            var bridgeType = _bridgeInfo.BridgeType;

            // Pms and Smd share one branch. Any other bridge type runs neither the display nor
            // SMART-sens, and both are deactivated instead of started.
            switch (bridgeType)
            {
                case BridgeType.Pms:    // Magnus
                case BridgeType.Smd:    // Modulus
                    {
                        // start the display service only if SMART-view is connected and only when the terminal is a MAGNUS terminal
                        if (TypeDataSettings.IsSmartViewConnected && bridgeType == BridgeType.Pms)
                        {
                            // Only reached for Pms. An Smd bridge always deactivates the display,
                            // even with SMART-view connected.
                            _weighingDisplay.Start(deviceLookup);
                        }
                        else
                        {
                            _weighingDisplay.Deactivate();
                        }

                        // do not start the SMART-sens on a MODULUS XSR bridge, because then all pushup bridge methods would fail!
                        if (bridgeType == BridgeType.Smd && _bridgeInfo.IsXsrBridge)
                        {
                            _smartSens.Deactivate();
                        }
                        else
                        {
                            _smartSens.Start(deviceLookup);
                        }
                        
                        break;
                    }
                default:
                    {
                        _weighingDisplay.Deactivate();
                        _smartSens.Deactivate();
                        break;
                    }
            }
            

            // Subscribed after all services have started, so messages raised during their Start
            // calls do not reach the handler.
            _deviceStateService.DeviceStateMessageOccurred += OnDeviceStateServiceDeviceStateMessageOccurred;
        }

        private void TeardownServices()
        {
            // Every service is shut down, including the display and SMART-sens when they were only
            // deactivated.
            _loadcell.Shutdown();
            _loadcellSettings.Shutdown();
            _weighingDisplay.Shutdown();
            _smartSens.Shutdown();
            _alibiMemory.Shutdown();
        }

        #region Dispose

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources, <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Set before disposing the services, so a repeated call does nothing even if one
                // of the Dispose calls below throws.
                _disposed = true;

                if (disposing)
                {
                    // note: service could not be null because it has thrown an exception if passed as null parameter
                    _loadcell.Dispose();
                    _loadcellSettings.Dispose();
                    _weighingDisplay.Dispose();
                    _smartSens.Dispose();
                    _alibiMemory.Dispose();

                    _deviceStateService.DeviceStateMessageOccurred -= OnDeviceStateServiceDeviceStateMessageOccurred;
                }
            }
        }

        #endregion
    }
}
