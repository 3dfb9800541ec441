/*
 * Builds the engineering device access layer for liquid, position, PWM and rotational speed
 * control, plus device configuration, on top of the DLC serial device. Create reads one system
 * setting and, for every control area, builds either RPC-backed controllers or mocks, wraps them
 * in services and registers those services in the IoC container. Activate builds a lookup from the
 * DLC's devices and starts every controller against it. It then creates configurators for the
 * configuration component and passes the ones that started to the configuration service. Create
 * must run first, because Activate, Deactivate and Dispose use fields that only Create sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using DeviceConfigurationProxy = PRIRONOR.DaVinci.Devices.MtRpc.Engineering.DeviceConfigurationProxy;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The Key strings in these attributes are the same literals passed to GetInstance,
    /// RegisterStaticInstance and UnregisterEntry below, so renaming one means changing all of
    /// them.
    /// </summary>
    [CreatorRegistration(typeof(IDeviceConfigurationService))]
    [CreatorRegistration(typeof(ILiquidControlService))]
    [CreatorRegistration(typeof(IPositionControlService))]
    [CreatorRegistration(typeof(IPwmControlService))]
    [CreatorRegistration(typeof(IRotationalSpeedControlService))]
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "EngineeringResourceAccessCreatorAndActivator")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IPeripheralManager))]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class EngineeringResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator, ICreator, IDisposable
    {
        #region Static Fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(EngineeringResourceAccessCreatorAndActivator));

        #endregion

        #region Constants

        /// <summary>
        /// Component id and instance id that Activate passes to the RPC device lookup to find the
        /// devices that get a configurator.
        /// </summary>
        private const short DeviceConfigurationComponentId = 2009;
        private const byte DefaultInstanceId = 0;

        #endregion

        #region Fields

        /// <summary>
        /// Source of every dependency and target of every registration; Dispose removes the entries
        /// added here but leaves the container itself alone.
        /// </summary>
        private readonly IocContainer _container;

        private ILiquidControlService _liquidControlService;
        private ILiquidControllerRpcDevice _liquidController;

        /// <summary>
        /// Maps each configurator to the device type of the RPC device it wraps; null until the
        /// first Activate, rebuilt on each Activate and emptied by Deactivate.
        /// </summary>
        private IDictionary<IDeviceConfiguratorRpcDevice, DeviceType> _deviceAdjustmentConfigurators;

        private IPositionControlService _positionControlService;
        /// <summary>
        /// Set only when the DLC is enabled and shared by all three position controllers; stays
        /// null in mock mode, hence the null check in Dispose.
        /// </summary>
        private IPositionControlCallbackProvider _positionControlCallbackProvider;
        /// <summary>
        /// One controller per device type (Dm, Dlift, Mcp); PositionControlService receives all
        /// three.
        /// </summary>
        private IPositionControllerRpcDevice _dosingModulePositionController;
        private IPositionControllerRpcDevice _dosingLiftPositionController;
        private IPositionControllerRpcDevice _mcpPositionController;

        private IPwmControlService _pwmControlService;
        private IPwmControllerRpcDevice _pwmController;

        private IRotationalSpeedControlService _rotationalSpeedControlService;
        /// <summary>
        /// Set only when the DLC is enabled, like the position callback provider, so Dispose checks
        /// it for null.
        /// </summary>
        private IRotationalSpeedControlCallbackProvider _rotationalSpeedControlCallbackProvider;
        private IRotationalSpeedControllerRpcDevice _rotationalSpeedController;

        /// <summary>
        /// Created empty in Create; it gets its devices only in Activate, once live RPC devices can
        /// be looked up.
        /// </summary>
        private DeviceConfigurationService _deviceConfigurationService;

        #endregion

        #region Constructors

        public EngineeringResourceAccessCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #endregion

        #region ICreatorAndActivator Members

        /// <summary>
        /// Builds every controller and service and registers them; the controllers are not started
        /// here, only in Activate.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating devices");

            // Read once and passed to all four builders, so either all controllers are RPC devices
            // or all are mocks.
            var dlcEnabled = SystemSettings.Devices.DlcConfigured;
            // One dispatcher from the DLC device is shared by every RPC controller, callback
            // provider and proxy built below.
            var rpcDispatcher = _container.GetInstance<ISerialRpcDevice>("DlcDevice").RpcDispatcher;
            var timerFactory = _container.GetInstance<ITimerFactory>();
            var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            var peripheralManager = _container.GetInstance<IPeripheralManager>();

            CreateLiquidControlResourceAccess(dlcEnabled, rpcDispatcher);
            CreatePositionControlResourceAccess(dlcEnabled, rpcDispatcher, peripheralManager, timerFactory, blockableBusinessWorker);
            CreatePwmControlResourceAccess(dlcEnabled, rpcDispatcher);
            CreateRotationalSpeedControlResourceAccess(dlcEnabled, rpcDispatcher, timerFactory, blockableBusinessWorker);
            _deviceConfigurationService = new DeviceConfigurationService();

            // register to container
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "EngineeringResourceAccessCreatorAndActivator");
            // Registration follows construction of every service, so a service is never registered
            // before its own controller is built.
            _container.RegisterStaticInstance<ILiquidControlService>(_liquidControlService);
            _container.RegisterStaticInstance<IPositionControlService>(_positionControlService);
            _container.RegisterStaticInstance<IPwmControlService>(_pwmControlService);
            _container.RegisterStaticInstance<IRotationalSpeedControlService>(_rotationalSpeedControlService);
            _container.RegisterStaticInstance<IDeviceConfigurationService>(_deviceConfigurationService);
        }

        #endregion

        #region Instance Callbacks

        /// <summary>
        /// Picks the real or mock liquid controller and wraps it; the service is built the same way
        /// in both modes.
        /// </summary>
        private void CreateLiquidControlResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher)
        {
            if (dlcEnabled)
            {
                // Receives a proxy factory rather than a proxy; the factory takes a node id, so
                // the proxy is built per node together with the shared dispatcher.
                _liquidController = new LiquidControllerRpcDevice(CreateLiquidControlProxy, rpcDispatcher);
            }
            else
            {
                _liquidController = new LiquidControllerRpcDeviceMock();
            }

            _liquidControlService = new LiquidControlService(_liquidController);
        }

        /// <summary>
        /// The three real controllers differ only in their device type array and share one callback
        /// provider, timer factory and worker.
        /// </summary>
        private void CreatePositionControlResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher, IPeripheralManager peripheralManager, ITimerFactory timerFactory, IWorker blockableBusinessWorker)
        {
            if (dlcEnabled)
            {
                _positionControlCallbackProvider = new PositionControlCallbackProvider(CreatePositionControlCallbackStub, rpcDispatcher);
                _dosingModulePositionController = new PositionControllerRpcDevice(new[] { DeviceType.Dm }, CreatePositionControlProxy, rpcDispatcher, _positionControlCallbackProvider, timerFactory, blockableBusinessWorker);
                _dosingLiftPositionController = new PositionControllerRpcDevice(new[] { DeviceType.Dlift }, CreatePositionControlProxy, rpcDispatcher, _positionControlCallbackProvider, timerFactory, blockableBusinessWorker);
                _mcpPositionController = new PositionControllerRpcDevice(new[] { DeviceType.Mcp }, CreatePositionControlProxy, rpcDispatcher, _positionControlCallbackProvider, timerFactory, blockableBusinessWorker);
            }
            else
            {
                // Mock mode creates no callback provider; each mock receives only the worker.
                _dosingModulePositionController = new PositionControllerRpcDeviceMock(blockableBusinessWorker);
                _dosingLiftPositionController = new PositionControllerRpcDeviceMock(blockableBusinessWorker);
                _mcpPositionController = new PositionControllerRpcDeviceMock(blockableBusinessWorker);
            }

            // The peripheral manager goes only to the service, never to the controllers.
            _positionControlService = new PositionControlService(_dosingModulePositionController, 
                                                                 _dosingLiftPositionController, 
                                                                 _mcpPositionController, 
                                                                 peripheralManager);
        }

        private void CreatePwmControlResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher)
        {
            if (dlcEnabled)
            {
                _pwmController = new PwmControllerRpcDevice(CreatePwmControlProxy, rpcDispatcher);
            }
            else
            {
                _pwmController = new PwmControllerRpcDeviceMock();
            }

            _pwmControlService = new PwmControlService(_pwmController);
        }

        /// <summary>
        /// Same real or mock pattern as position control, with one controller and its own callback
        /// provider.
        /// </summary>
        private void CreateRotationalSpeedControlResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher, ITimerFactory timerFactory, IWorker blockableBusinessWorker)
        {
            if (dlcEnabled)
            {
                _rotationalSpeedControlCallbackProvider = new RotationalSpeedControlCallbackProvider(CreateRotationalSpeedControlCallbackStub, rpcDispatcher);
                _rotationalSpeedController = new RotationalSpeedControllerRpcDevice(CreateRotationalSpeedControlProxyProxy, 
                                                                                    _rotationalSpeedControlCallbackProvider, 
                                                                                    rpcDispatcher,
                                                                                    timerFactory,
                                                                                    blockableBusinessWorker);
            }
            else
            {
                _rotationalSpeedController = new RotationalSpeedControllerRpcDeviceMock(blockableBusinessWorker);
            }

            _rotationalSpeedControlService = new RotationalSpeedControlService(_rotationalSpeedController);
        }

        /// <summary>
        /// Looks up every RPC device matching the configuration component id and instance 0 and
        /// wraps each one in a configurator; no matches give an empty dictionary, and each call
        /// replaces the previous dictionary.
        /// </summary>
        private void CreateDeviceAdjustmentConfiguratorDevices(IRpcDeviceLookup rpcDeviceLookup, IRpcDispatcher rpcDispatcher)
        {
            var rpcDevices = rpcDeviceLookup.Lookup(DeviceConfigurationComponentId, DefaultInstanceId);

            _deviceAdjustmentConfigurators = new Dictionary<IDeviceConfiguratorRpcDevice, DeviceType>();

            foreach (var rpcDevice in rpcDevices)
            {
                var deviceConfigurator = new DeviceConfiguratorRpcDevice(rpcDevice, CreateDeviceConfiguratorProxy, rpcDispatcher);
                // Each key is a newly created configurator, so Add never meets a duplicate key
                // even if two devices report the same DeviceType.
                _deviceAdjustmentConfigurators.Add(deviceConfigurator, rpcDevice.DeviceType);
            }
        }

        /// <summary>
        /// These static factories match the delegate signatures the controllers and callback
        /// providers take; each one only constructs its proxy or stub.
        /// </summary>
        private static ILiquidControlProxy CreateLiquidControlProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new LiquidControlProxy(nodeId, dispatcher);
        }

        private static IPositionControlProxy CreatePositionControlProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new PositionControlProxy(nodeId, dispatcher);
        }

        private static IPositionControlCallbackStub CreatePositionControlCallbackStub(IPositionControlCallbackServer server, IRpcDispatcher dispatcher)
        {
            return new PositionControlCallbackStub(server, dispatcher);
        }

        private static IPwmControlProxy CreatePwmControlProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new PwmControlProxy(nodeId, dispatcher);
        }

        private static IRotationalSpeedControlProxy CreateRotationalSpeedControlProxyProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new RotationalSpeedControlProxy(nodeId, dispatcher);
        }

        /// <summary>
        /// Uses the fully qualified name of the same type the DeviceConfigurationProxy alias at the
        /// top refers to.
        /// </summary>
        private static IDeviceConfigurationProxy CreateDeviceConfiguratorProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new Devices.MtRpc.Engineering.DeviceConfigurationProxy(nodeId, dispatcher);
        }

        private static IRotationalSpeedControlCallbackStub CreateRotationalSpeedControlCallbackStub(IRotationalSpeedControlCallbackServer server, IRpcDispatcher dispatcher)
        {
            return new RotationalSpeedControlCallbackStub(server, dispatcher);
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region ICreatorAndActivator Members

        /// <summary>
        /// Passes the private parameterless Activate and the caller's callback to the base class
        /// helper, which decides how Activate runs and when the callback is used.
        /// </summary>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating engineering resource access");

            var dlc = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // Internal devices are always included; the DLC's own Device is appended only when it
            // is not null, so the lookup never holds a null entry.
            var rpcDevices = dlc.Device != null ? dlc.InternalDevices.Concat(new[] { dlc.Device }) : dlc.InternalDevices;
            var rpcDeviceLookup = new RpcDeviceLookup(rpcDevices);

            // Every controller starts against the same lookup, and their start results are ignored
            // here, unlike the configurators' results below.
            _liquidController.Start(rpcDeviceLookup);

            _dosingModulePositionController.Start(rpcDeviceLookup);
            _dosingLiftPositionController.Start(rpcDeviceLookup);
            _mcpPositionController.Start(rpcDeviceLookup);

            _pwmController.Start(rpcDeviceLookup);
            _rotationalSpeedController.Start(rpcDeviceLookup);

            // Configurators are built only now because they come from devices found in the lookup.
            CreateDeviceAdjustmentConfiguratorDevices(rpcDeviceLookup, _container.GetInstance<ISerialRpcDevice>("DlcDevice").RpcDispatcher);
            var deviceConfigurators = new Dictionary<IDeviceConfigurator, DeviceType>();

            foreach (var deviceAdjustmentConfigurator in _deviceAdjustmentConfigurators)
            {
                // Only configurators whose Start returns Success reach the service. Failed ones
                // stay in _deviceAdjustmentConfigurators, so Deactivate still shuts them down and
                // disposes them. For example, with three found and one failing, the service
                // receives two.
                if (deviceAdjustmentConfigurator.Key.Start(rpcDeviceLookup) == RpcDeviceServiceStartResult.Success)
                {
                    deviceConfigurators.Add(deviceAdjustmentConfigurator.Key, deviceAdjustmentConfigurator.Value);
                }
            }

            // Devices are registered before the service is activated, so it activates with the
            // full set of started configurators.
            _deviceConfigurationService.RegisterDevices(deviceConfigurators);
            _deviceConfigurationService.Activate();
        }

        /// <summary>
        /// Controllers are shut down but kept; they are disposed only in Dispose. The
        /// configurators, by contrast, are shut down, disposed and dropped here.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating engineering resource access");
            _liquidController.Shutdown();

            _dosingModulePositionController.Shutdown();
            _dosingLiftPositionController.Shutdown();
            _mcpPositionController.Shutdown();

            _pwmController.Shutdown();
            _rotationalSpeedController.Shutdown();

            _deviceConfigurationService.Deactivate();

            // Null when Activate never ran, because the dictionary is first created there.
            if (_deviceAdjustmentConfigurators != null)
            {
                foreach (var configurator in _deviceAdjustmentConfigurators)
                {
                    configurator.Key.Shutdown();
                    configurator.Key.Dispose();
                }

                // Leaves the dictionary empty until the next Activate replaces it with newly
                // created configurators.
                _deviceAdjustmentConfigurators.Clear();
            }
        }

        /// <summary>
        /// For each area the service entry is removed from the container before its controller is
        /// disposed, and the fields are set to null. Deactivate is not called from here, and
        /// configurators are released only by Deactivate.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing engineering resource access.");
                _container.UnregisterEntry<ICreatorAndActivator>("EngineeringResourceAccessCreatorAndActivator");

                _container.UnregisterEntries<ILiquidControlService>();
                _liquidControlService = null;
                _liquidController.Dispose();
                _liquidController = null;

                _container.UnregisterEntries<IPositionControlService>();
                _positionControlService = null;
                _dosingModulePositionController.Dispose();
                _dosingModulePositionController = null;
                _dosingLiftPositionController.Dispose();
                _dosingLiftPositionController = null;
                _mcpPositionController.Dispose();
                _mcpPositionController = null;
                // Null in mock mode, since only the RPC branch of
                // CreatePositionControlResourceAccess creates it.
                if (_positionControlCallbackProvider != null)
                {
                    _positionControlCallbackProvider.Dispose();
                    _positionControlCallbackProvider = null;
                }

                _container.UnregisterEntries<IPwmControlService>();
                _pwmControlService = null;
                _pwmController.Dispose();
                _pwmController = null;

                _container.UnregisterEntries<IRotationalSpeedControlService>();
                _rotationalSpeedControlService = null;
                _rotationalSpeedController.Dispose();
                _rotationalSpeedController = null;
                // Null in mock mode for the same reason as the position callback provider.
                if (_rotationalSpeedControlCallbackProvider != null)
                {
                    _rotationalSpeedControlCallbackProvider.Dispose();
                    _rotationalSpeedControlCallbackProvider = null;
                }

                _deviceConfigurationService.Dispose();
                _deviceConfigurationService = null;
            }
        }

        #endregion
    }
}
