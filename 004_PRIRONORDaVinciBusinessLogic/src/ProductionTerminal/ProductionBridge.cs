/*
 * Builds the device services for the production terminal, either as mocks when no DLC is
 * configured or as RPC-backed devices over the DLC device's dispatcher, and registers them in the
 * IoC container. Initialize then starts every service against one lookup of the DLC's devices.
 * Each failed start is reported through ServiceStartError, and a service whose device type is
 * missing is deactivated. The door service is activated afterwards. Teardown shuts the services
 * down, and Dispose releases them. The volatile _initialized flag makes repeated Initialize or
 * Teardown calls no-ops and drives the "Initialized" change notification.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ComponentModel;
    using PRIRONOR.DaVinci.BusinessLogic.Bridge;
    using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.DeviceState;
    using PRIRONOR.DaVinci.Devices.Door;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.Devices.SmartSens;
    using PRIRONOR.DaVinci.Devices.WeighingDisplay;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using log4net;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Production;
    using PRIRONOR.DaVinci.BusinessLogic.Production;
    using PRIRONOR.DaVinci.Devices.Inclinometer;
    using PRIRONOR.Spectra.MtRpc;

    public class ProductionBridge : IProductionBridge
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ProductionBridge));

        /// <summary>
        /// Set on the first Dispose so that later calls return at once.
        /// </summary>
        private bool _disposed;

        private readonly IProduction _production;

        private readonly ISerialRpcDevice _dlcDevice;

        private readonly ILoadcell _loadcell;

        private readonly ILoadcellSettings _loadcellSettings;

        private readonly IDoor _door;

        private readonly DoorService _doorService;

        private readonly IInclinometer _inclinometer;

        private readonly IWeighingDisplay _weighingDisplay;

        private readonly ISmartSens _smartSens;

        /// <summary>
        /// Volatile so that IsInitialized readers on other threads see the value written by
        /// Initialize or Teardown.
        /// </summary>
        private volatile bool _initialized;

        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Responsible for creation, could be split into a real and a mock bridge.")]
        public ProductionBridge(
          IocContainer iocContainer,
          ISerialRpcDevice dlcDevice,
          IWorker businessWorker,
          ISyncWorker guiWorker,
          IBridgeInfo bridgeInfo,
          ITimerFactory timerFactory,
          IDeviceStateService deviceStateService,
          IDeviceFactory deviceFactory,
          IProductSoftwareInfo softwareInfo)
        {
            ParameterHelper.ThrowIfNull<IocContainer>(iocContainer, "iocContainer");
            _dlcDevice = ParameterHelper.ThrowIfNull<ISerialRpcDevice>(dlcDevice, nameof(dlcDevice));
            ParameterHelper.ThrowIfNull<ITimerFactory>(timerFactory, nameof(timerFactory));
            // Every real device and the inclinometer talk through this single dispatcher taken
            // from the DLC device.
            IRpcDispatcher RpcDispatcher = _dlcDevice.RpcDispatcher;

            // The inclinometer comes from the factory in both branches, so it is never replaced by
            // a mock.
            _inclinometer = deviceFactory.CreateInclinometer(businessWorker, RpcDispatcher);

            // Without a configured DLC the bridge runs on mocks. The settings come from the
            // balance mock, and the loadcell mock is built over those same settings.
            if (!SystemSettings.Devices.DlcConfigured)
            {
                BalanceMock balanceMock = BalanceMock.Create(softwareInfo.DeviceSoftware, new CustomUnitValidator(), MockSettings.General);
                _loadcellSettings = balanceMock.LoadcellSettings;

                DeadLoadMock deadLoadMock = new DeadLoadMock();
                // The mock objects are also registered under their mock interfaces, so other
                // components can resolve and drive them directly.
                iocContainer.RegisterStaticInstance<IDeadLoadMock>(deadLoadMock);

                LoadcellMock loadcellMock = new LoadcellMock(balanceMock.LoadcellSettings, deadLoadMock);
                iocContainer.RegisterStaticInstance<ILoadcellMock>(loadcellMock);
                _loadcell = loadcellMock;

                // In both branches the door is created with an empty identifier list.
                _door = deviceFactory.CreateDoor(RpcDispatcher, new List<DoorIdentifier>());
                _weighingDisplay = new WeighingDisplayMock();
                _production = new ProductionMock();
                _smartSens = new SmartSensMock(bridgeInfo.BridgeType, bridgeInfo.IsXsrBridge);
            }
            else
            {
                // The real loadcell is built over this same settings instance, so both services
                // share one settings object.
                _loadcellSettings = new LoadcellSettings(RpcDispatcher, new WeightUnitConverter(), new CustomUnitValidator());
                _loadcell = new PRIRONOR.DaVinci.Devices.Loadcell.Loadcell(_loadcellSettings, RpcDispatcher, new WeightUnitConverter());

                _door = deviceFactory.CreateDoor(RpcDispatcher, new List<DoorIdentifier>());
                _weighingDisplay = new WeighingDisplay(RpcDispatcher);
                _production = new Production(RpcDispatcher);
                _smartSens = new SmartSens(guiWorker, deviceStateService, RpcDispatcher);
            }

            // These registrations happen in both branches, so consumers resolve the same
            // interfaces whether devices are real or mocked.
            iocContainer.RegisterStaticInstance<ILoadcellSettings>(_loadcellSettings);
            iocContainer.RegisterStaticInstance<ILoadcell>(_loadcell);
            iocContainer.RegisterStaticInstance<IDoor>(_door);
            iocContainer.RegisterStaticInstance<IInclinometer>(_inclinometer);
            iocContainer.RegisterStaticInstance<IWeighingDisplay>(_weighingDisplay);
            iocContainer.RegisterStaticInstance<IProduction>(_production);
            iocContainer.RegisterStaticInstance<ISmartSens>(_smartSens);

            // Gives the door service a function that always yields this bridge's single door.
            Func<IDoor> doorSelectionProvider = () => _door;
            _doorService = new DoorService(doorSelectionProvider);
            iocContainer.RegisterStaticInstance<IDoorService>(_doorService);
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first keeps a concurrent unsubscribe from turning it
            // null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsInitialized
        {
            get { return _initialized; }
        }

        public event EventHandler<ServiceStartErrorEventArgs> ServiceStartError;

        private void FireLookupError(ServiceStartErrorEventArgs args)
        {
            EventHandler<ServiceStartErrorEventArgs> handler = ServiceStartError;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void Initialize()
        {
            // A second call without Teardown in between does nothing and raises no event.
            if (_initialized)
            {
                return;
            }

            Logger.Debug("Bridge initialization");

            InitializeServices();
            // The flag is set only after every service start has been attempted. Failed starts do
            // not prevent it, because they are only reported.
            _initialized = true;

            FirePropertyChanged("Initialized");
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void Stop()
        {
        }

        public void Teardown()
        {
            // Teardown before Initialize, or twice in a row, does nothing.
            if (!_initialized)
            {
                return;
            }

            Logger.Debug("Bridge teardown");

            TeardownServices();
            _initialized = false;

            FirePropertyChanged("Initialized");
        }

        private void InitializeServices()
        {
            IRpcDevice Device = _dlcDevice.Device;
            // The main DLC device is appended after the internal devices when present; if it is
            // null, only the internal devices are searched.
            IEnumerable<IRpcDevice> allInternalDevices = Device != null ? _dlcDevice.InternalDevices.Concat(new[] { Device }) : _dlcDevice.InternalDevices;
            var lookup = new RpcDeviceLookup(allInternalDevices);
            Initialize(_loadcellSettings, lookup, "LoadcellSettings");
            Initialize(_loadcell, lookup, "Loadcell");
            Initialize(_door, lookup, "Door");
            Initialize(_inclinometer, lookup, "Inclinometer");
            Initialize(_weighingDisplay, lookup, "WeighingDisplay");
            Initialize(_production, lookup, "Production");
            Initialize(_smartSens, lookup, "SmartSens");

            // Runs last, after the door service has been started through the lookup.
            ActivateDoorService();
        }

        /// <summary>
        /// Starts one service. Any non-success result is reported with the service name. Only
        /// DeviceTypeNotFound also deactivates the service; other failures leave it as Start left
        /// it.
        /// </summary>
        private void Initialize(IRpcDeviceService deviceService, IRpcDeviceLookup rpcDeviceLookup, string serviceName)
        {
            RpcDeviceServiceStartResult startResult = deviceService.Start(rpcDeviceLookup);
            if (startResult != RpcDeviceServiceStartResult.Success)
            {
                FireLookupError(new ServiceStartErrorEventArgs(serviceName, startResult));
            }
            if (startResult == RpcDeviceServiceStartResult.DeviceTypeNotFound)
            {
                deviceService.Deactivate();
            }
        }

        private void ActivateDoorService()
        {
            _doorService.Activate();

            // Only the doors in this fixed set that the door service reports as available have
            // push-pull activation switched off. Other doors are left untouched.
            foreach (DoorIdentifier doorToHandle in new[] { DoorIdentifier.Left, DoorIdentifier.WindshieldLeft, DoorIdentifier.WindshieldRight })
            {
                if (_doorService.AvailableDoors.Contains(doorToHandle))
                {
                    _doorService.SetPushPullActivation(doorToHandle, false);
                }
            }
        }

        private void TeardownServices()
        {
            // Each device service is shut down. The door service is not, and the services are not
            // disposed here.
            _production.Shutdown();
            _loadcell.Shutdown();
            _door.Shutdown();
            _inclinometer.Shutdown();
            _weighingDisplay.Shutdown();
            _smartSens.Shutdown();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set before releasing anything, so a re-entrant or repeated call returns
            // at once.
            _disposed = true;

            // When disposing is false, only the flag is set and no service is touched.
            if (disposing)
            {
                if (_production != null)
                {
                    _production.Dispose();
                }
                if (_loadcell != null)
                {
                    _loadcell.Dispose();
                }
                if (_loadcellSettings != null)
                {
                    _loadcellSettings.Dispose();
                }
                if (_inclinometer != null)
                {
                    _inclinometer.Dispose();
                }
                // The door service is disposed before the door object it was given.
                if (_doorService != null)
                {
                    _doorService.Dispose();
                }
                if (_door != null)
                {
                    _door.Dispose();
                }
                if (_weighingDisplay != null)
                {
                    _weighingDisplay.Dispose();
                }
                if (_smartSens != null)
                {
                    _smartSens.Dispose();
                }
            }
        }
    }
}
