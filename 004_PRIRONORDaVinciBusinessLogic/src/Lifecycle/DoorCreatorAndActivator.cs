/*
 * Supplies the door service the rest of the program uses, together with the door device behind it.
 * Create registers a DoorService that reads its door through a delegate, so the service exists
 * before any door does. Activate picks a door type from the sample changer, MCP device and dosing
 * module, then registers it. It starts the door on supported bridges and deactivates it on the
 * others, then activates the service. Dispose unregisters and disposes the service, then disposes
 * the door, while Deactivate only logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Log4Net = log4net;
using PRIRONOR.DaVinci.Devices.Bridge;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Initialization and creation of <see cref="IDoorService"/>.
    /// </summary>
    [CreatorRegistration(typeof(IDoorService))]
    [CreatorDependency(typeof(IDosingModule))]
    [CreatorDependency(typeof(IMcpDeviceService))]
    public class DoorCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly Log4Net.ILog Log = Log4Net.LogManager.GetLogger(typeof(DoorCreatorAndActivator));

        private readonly IocContainer _container;
        /// <summary>
        /// Null until Activate creates the device; Dispose touches it only when set.
        /// </summary>
        private IDoor _door;
        private DoorService _doorService;

        public DoorCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        /// <summary>
        /// Create instances of door and door service.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating door service.");
            // The lambda reads _door on each call, so the service sees the door created later in
            // Activate.
            _doorService = new DoorService(() => _door);
            _container.RegisterStaticInstance<IDoorService>(_doorService);
        }

        /// <summary>
        /// Activate the door and the door service.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Deactivate the door.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating door and door service.");
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Activate()
        {
            Log.Debug("Activating door and door service.");
            // The device under the DlcDevice key provides both the RPC dispatcher for the door and
            // the devices used to start it.
            ISerialRpcDevice androidDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            ISampleChangerService sampleChangerService = _container.GetInstance<ISampleChangerService>();
            IMcpDeviceService mcpDeviceService = _container.GetInstance<IMcpDeviceService>();
            IDeviceFactory deviceFactory = _container.GetInstance<IDeviceFactory>();
            IDosingModule dosingModule = _container.GetInstance<IDosingModule>();

            // Priority order: a sample changer wins over an available MCP device, which wins over
            // the plain door.
            if (sampleChangerService.IsSampleChangerAvailable)
            {
                _door = deviceFactory.CreateSuspendedClosableAnalyticalDoor(androidDevice.RpcDispatcher, DoorInitializationStrategy.CloseDoorsAndShowNoErrors);
            }
            else if (mcpDeviceService.State.IsAvailable)
            {
                // Differs from the sample changer case in strategy: doors are opened and errors
                // shown, rather than closed silently.
                _door = deviceFactory.CreateSuspendedAnalyticalDoor(androidDevice.RpcDispatcher, DoorInitializationStrategy.OpenDoorsAndShowErrors);
            }
            else
            {
                // The plain door gets a subset list that holds Top only when the dosing module is
                // of type Cha; otherwise the list stays empty.
                List<DoorIdentifier> doorSubset = new List<DoorIdentifier>();
                if (dosingModule.ModuleType == DosingModuleType.Cha)
                {
                    doorSubset.Add(DoorIdentifier.Top);
                }
                _door = deviceFactory.CreateDoor(androidDevice.RpcDispatcher, doorSubset);
            }
            _container.RegisterStaticInstance<IDoor>(_door);

            IBridgeInfo bridgeInfo = _container.GetInstance<IBridgeInfo>();
            // The lookup spans the internal devices plus the main device when one is present.
            IEnumerable<IRpcDevice> rpcDevices = androidDevice.Device != null
                ? androidDevice.InternalDevices.Concat(new[] { androidDevice.Device })
                : androidDevice.InternalDevices;
            RpcDeviceLookup rpcDeviceLookup = new RpcDeviceLookup(rpcDevices);

            // Only these two bridge types start the door; any other type, such as None, leaves it
            // deactivated.
            if (bridgeInfo.BridgeType == BridgeType.OneRadialDoor ||
                bridgeInfo.BridgeType == BridgeType.ThreeLinearDoors)
            {
                RpcDeviceServiceStartResult rpcDeviceServiceStartResult = _door.Start(rpcDeviceLookup);
                if (rpcDeviceServiceStartResult != RpcDeviceServiceStartResult.Success)
                {
                    // A failed start is only logged; activation continues.
                    Log.WarnFormat("Starting the door failed with the return code: {0}", rpcDeviceServiceStartResult);
                }
            }
            else
            {
                _door.Deactivate();
            }

            // Reached on every branch, including after a failed start.
            _doorService.Activate();
        }

        private void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing door and door service.");
                // Null checks make Dispose harmless when Create or Activate never ran; clearing
                // the field makes a second Dispose skip the service.
                if (_doorService != null)
                {
                    _container.UnregisterEntries<IDoorService>();
                    _doorService.Dispose();
                    _doorService = null;
                }
                if (_door != null)
                {
                    _door.Dispose();
                }
            }
        }
        #endregion
    }
}
