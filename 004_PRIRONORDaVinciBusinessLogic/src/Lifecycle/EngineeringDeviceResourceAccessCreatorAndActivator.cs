/*
 * Provides the engineering device service. It is backed by a real RPC device on the DLC dispatcher
 * when the DlcConfigured setting is on, and by a mock otherwise. Create builds the device and
 * service, then registers both the service and this object under a fixed key. Activate runs
 * synchronously through the base helper, building a device lookup and starting the device.
 * Deactivate shuts the device down, and Dispose removes both registrations and disposes the
 * device; all of these need Create to have set _device first.
 */
using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtRpc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// This class creates and activates all instances of the EngineeringDeviceService.
    /// </summary>
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "EngineeringDeviceResourceAccessCreatorAndActivator")]
    [CreatorRegistration(typeof(IDeviceService))]
    public class EngineeringDeviceResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(EngineeringDeviceResourceAccessCreatorAndActivator));

        private readonly IocContainer _container;
        /// <summary>
        /// Only dropped in Dispose, while _device is disposed there as well.
        /// </summary>
        private IDeviceService _deviceService;
        private IDeviceRpcDevice _device;

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringDeviceResourceAccessCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public EngineeringDeviceResourceAccessCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        /// <summary>
        /// Create all available measuring device services.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating devices");

            // The setting is read once here, so changing it later does not switch between the real
            // device and the mock.
            var dlcEnabled = SystemSettings.Devices.DlcConfigured;
            // The dispatcher is fetched even when DLC is off; the mock path does not use it.
            var dlcRpcDispatcher = _container.GetInstance<ISerialRpcDevice>("DlcDevice").RpcDispatcher;
            CreateDeviceResourceAccess(dlcEnabled, dlcRpcDispatcher);

            // Dispose removes the entry under this same key, so the two strings must stay equal.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "EngineeringDeviceResourceAccessCreatorAndActivator");
            _container.RegisterStaticInstance(_deviceService);
        }

        private void CreateDeviceResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher)
        {
            if (dlcEnabled)
            {
                // The method group becomes the factory that DeviceRpcDevice receives, turning a
                // node id and dispatcher into an EngineeringDeviceProxy.
                ProxyFactory<IEngineeringDeviceProxy> proxyFactory = CreateDeviceProxy;
                IDeviceRpcDevice device = new DeviceRpcDevice(proxyFactory, rpcDispatcher);
                _device = device;
            }
            else
            {
                _device = new DeviceRpcDeviceMock();
            }
            // The service wraps whichever device was chosen above, so callers see the same service
            // type either way.
            _deviceService = new DeviceService(this._device);
        }

        private static IEngineeringDeviceProxy CreateDeviceProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new EngineeringDeviceProxy(nodeId, dispatcher);
        }

        /// <summary>
        /// Dispose all devices.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activate all device services.
        /// </summary>
        /// <param name="callback">The result callback.</param>
        public void Activate(AsyncCallback callback)
        {
            // The private parameterless overload does the work; the callback goes to the
            // base-class ExecuteSyncActivate with it.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating engineering device resource access");
            var dlcRpcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // The same device set as in the dosing creator: internal devices, plus the main Device
            // when it is non-null.
            var allDevices = dlcRpcDevice.Device != null ? Enumerable.Concat(dlcRpcDevice.InternalDevices, new[] { dlcRpcDevice.Device }) : dlcRpcDevice.InternalDevices;
            var deviceLookup = new RpcDeviceLookup(allDevices);
            // Start is called on the mock as well when DLC is not configured.
            _device.Start(deviceLookup);
        }

        /// <summary>
        /// Deactivate all devices.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating engineering device resource access");
            _device.Shutdown();
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing engineering device resource access.");

                _container.UnregisterEntry<ICreatorAndActivator>("EngineeringDeviceResourceAccessCreatorAndActivator");
                _container.UnregisterEntries<IDeviceService>();
                _deviceService = null;
                // This line has no null check, so it relies on Create having assigned _device
                // before Dispose runs.
                _device.Dispose();
                _device = null;
            }
        }
    }
}
