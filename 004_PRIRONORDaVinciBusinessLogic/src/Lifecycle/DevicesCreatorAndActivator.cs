/*
 * Creates, starts, stops and disposes the devices reached through the DLC serial RPC link: the
 * inclinometer, two RFID readers, static detection, the internal ionizer and the dosing stream and
 * module. Create builds each device through the device factory from the container and registers
 * it. Activate builds a lookup of the devices the DLC reports and starts the devices with it. The
 * ionizer starts only on an extended bridge, and the dosing devices start only when the dosing
 * feature is available; otherwise they are deactivated. Deactivate shuts down every device without
 * checking which ones were started. Dispose unregisters each device from the container and then
 * disposes it.
 */
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.InternalIonizer;
using PRIRONOR.DaVinci.Devices.Inclinometer;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.StaticDetection;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The types and keys listed here match those that Create registers and Dispose removes. The
    /// dependency entries name the instances that Create and Activate fetch from the container.
    /// </summary>
    [CreatorRegistration(typeof (IDosingModule))]
    [CreatorRegistration(typeof (IInclinometer))]
    [CreatorRegistration(typeof (IRfidReaderDevice), Key = "DosingRfidReader")]
    [CreatorRegistration(typeof (IRfidReaderDevice), Key = "SmartScanRfidReader")]
    [CreatorRegistration(typeof(IInternalIonizerRpcDevice))]
    [CreatorDependency(typeof (IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof (IStaticDetection))]
    [CreatorRegistration(typeof (IDosingStream))]
    [CreatorRegistration(typeof (ICreatorAndActivator), Key = "DevicesCreator")]
    [CreatorDependency(typeof (IDeviceFactory))]
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    public class DevicesCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DevicesCreatorAndActivator));
        private readonly IocContainer _container;
        private IInclinometer _inclinometer;
        private IDosingStream _dosingStream;
        private IDosingModule _dosingModule;
        private IRfidReaderCallbackProvider _rfidReaderCallbackProvider;
        private IRfidReaderRpcService _dosingRfidReader;
        private IRfidReaderRpcService _smartScanRfidReader;
        private IStaticDetection _staticDetection;
        private IInternalIonizerRpcDevice _internalIonizer;

        public DevicesCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating devices");
            // The variable holds the serial RPC device itself; every factory call passes on its
            // RpcDispatcher property.
            var rpcDispatcher = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            var businessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            var deviceFactory = _container.GetInstance<IDeviceFactory>();

            _inclinometer = deviceFactory.CreateInclinometer(businessWorker, rpcDispatcher.RpcDispatcher);
            // One callback provider is shared by both RFID readers built below, so it must outlive
            // both of them.
            _rfidReaderCallbackProvider = deviceFactory.CreateRfidReaderCallbackProvider(rpcDispatcher.RpcDispatcher);
            // This reader serves only the smart sample type, and the dosing reader further down
            // serves the powder and liquid dosing types.
            _smartScanRfidReader = deviceFactory.CreateRfidReaderRpcService(rpcDispatcher.RpcDispatcher, new[] {DeviceType.ModulusRfidSmartSample}, _rfidReaderCallbackProvider);
            _staticDetection = deviceFactory.CreateStaticDetection(rpcDispatcher.RpcDispatcher);
            _internalIonizer = deviceFactory.CreateInternalIonizer(rpcDispatcher.RpcDispatcher);
            _container.RegisterStaticInstance(_inclinometer);
            _container.RegisterStaticInstance<IRfidReaderDevice>(_smartScanRfidReader, "SmartScanRfidReader");
            _container.RegisterStaticInstance(_staticDetection);
            _container.RegisterStaticInstance(_internalIonizer);

            _dosingStream = deviceFactory.CreateDosingStream(rpcDispatcher.RpcDispatcher);
            _dosingRfidReader = deviceFactory.CreateRfidReaderRpcService(rpcDispatcher.RpcDispatcher, new[] { DeviceType.ModulusPowderDosing, DeviceType.ModulusLiquidDosing}, _rfidReaderCallbackProvider);
            // The module is given the stream created just above, so the stream has to exist first.
            _dosingModule = deviceFactory.CreateDosingModule(_dosingStream, rpcDispatcher.RpcDispatcher);

            _container.RegisterStaticInstance(_dosingStream);
            _container.RegisterStaticInstance<IRfidReaderDevice>(_dosingRfidReader, "DosingRfidReader");
            _container.RegisterStaticInstance(_dosingModule);
            // The creator registers itself last, once every device it owns is in the container.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "DevicesCreator");
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating devices");
            var dlc = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            var bridgeInfo = _container.GetInstance<IBridgeInfo>();
            // The DLC's own device joins the lookup only when it is non-null; otherwise only its
            // internal devices are searched.
            var rpcDevices = dlc.Device == null ?
                dlc.InternalDevices : dlc.InternalDevices.Concat(new[] { dlc.Device });
            var rpcDeviceLookup = new RpcDeviceLookup(rpcDevices);
            // The inclinometer always starts, whatever the feature flags or bridge type.
            _inclinometer.Start(rpcDeviceLookup);
            StartOptionalDevices(rpcDeviceLookup);
            // On any other bridge type the ionizer is never started, but Deactivate still calls
            // Shutdown on it.
            if (bridgeInfo.BridgeType == BridgeType.Extended)
            {
                _internalIonizer.Start(rpcDeviceLookup);
            }
        }

        /// <summary>
        /// Shuts down the devices in roughly the reverse of the order Create built them, ending
        /// with the inclinometer.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating devices");
            _internalIonizer.Shutdown();
            _staticDetection.Shutdown();
            _smartScanRfidReader.Shutdown();
            _dosingRfidReader.Shutdown();
            _dosingModule.Shutdown();
            _dosingStream.Shutdown();
            _inclinometer.Shutdown();
        }

        private void StartOptionalDevices(RpcDeviceLookup rpcDeviceLookup)
        {
            _smartScanRfidReader.Start(rpcDeviceLookup);
            _staticDetection.Start(rpcDeviceLookup);
            // When dosing is available, the stream starts before the module that was built on top
            // of it.
            if (FeatureFlags.IsDosingAvailable)
            {
                _dosingStream.Start(rpcDeviceLookup);
                _dosingModule.Start(rpcDeviceLookup);
                _dosingRfidReader.Start(rpcDeviceLookup);
            }
            else
            {
                // Without dosing, each of the three dosing devices is deactivated instead of
                // started.
                _dosingStream.Deactivate();
                _dosingModule.Deactivate();
                _dosingRfidReader.Deactivate();
            }
        }

        /// <summary>
        /// Each device is unregistered before it is disposed, so nothing looks up a disposed
        /// instance from the container.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing devices");

                _container.UnregisterEntry<ICreatorAndActivator>("DevicesCreator");

                IInternalIonizerRpcDevice internalIonizer;
                // The ionizer, static detection, dosing devices and inclinometer are disposed only
                // while the container still returns an instance for them. The container's instance
                // is the one that gets disposed, not the field.
                if (_container.TryGetInstance(out internalIonizer))
                {
                    _container.UnregisterEntries<IInternalIonizerRpcDevice>();
                    internalIonizer.Dispose();
                }

                IStaticDetection staticDetection;
                if (_container.TryGetInstance(out staticDetection))
                {
                    _container.UnregisterEntries<IStaticDetection>();
                    staticDetection.Dispose();
                }

                // Both RFID readers are disposed with no container check, and this requires Create
                // to have set them.
                _container.UnregisterEntry<IRfidReaderDevice>("SmartScanRfidReader");
                _smartScanRfidReader.Dispose();

                _container.UnregisterEntry<IRfidReaderDevice>("DosingRfidReader");
                _dosingRfidReader.Dispose();

                // The shared callback provider is disposed only after both readers that use it.
                _rfidReaderCallbackProvider.Dispose();

                // The module is disposed before the stream it was built from.
                IDosingModule dosingModule;
                if (_container.TryGetInstance(out dosingModule))
                {
                    _container.UnregisterEntries<IDosingModule>();
                    dosingModule.Dispose();
                }

                IDosingStream dosingStream;
                if (_container.TryGetInstance(out dosingStream))
                {
                    _container.UnregisterEntries<IDosingStream>();
                    dosingStream.Dispose();
                }

                IInclinometer inclinometer;
                if (_container.TryGetInstance(out inclinometer))
                {
                    _container.UnregisterEntries<IInclinometer>();
                    inclinometer.Dispose();
                }

            }
        }
    }
}
