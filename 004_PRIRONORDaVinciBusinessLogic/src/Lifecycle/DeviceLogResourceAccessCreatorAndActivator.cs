/*
 * Builds and runs the device log service, backed either by real remote devices over the DLC serial
 * RPC link or by mocks when the system settings say no DLC is configured. Create picks the
 * callback provider, builds the service on top of it and registers both in the IoC container.
 * Activate then fills a map of device log devices found on the link, hands a copy of it to the
 * service and starts each device. Deactivate shuts down and disposes those devices, so the next
 * Activate builds them afresh. Dispose reverses Create and needs Create to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.DeviceLog;
using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtRpc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The keys here match the strings that Create registers and Dispose unregisters.
    /// </summary>
    [CreatorRegistration(typeof (ICreatorAndActivator), Key = "DeviceLogResourceAccessCreatorAndActivator")]
    [CreatorRegistration(typeof (IDeviceLogService))]
    public class DeviceLogResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private readonly IocContainer _container;
        private IDeviceLogCallbackProvider _deviceLogCallbackProvider;
        private IDeviceLogService _deviceLogService;
        /// <summary>
        /// Holds one device log device per device type; Deactivate and Dispose empty it.
        /// </summary>
        private readonly IDictionary<DeviceType, IDeviceLogRpcDevice> _deviceLogRpcDevices;
        /// <summary>
        /// Set in Create and used again in Activate, so Create must run before Activate.
        /// </summary>
        private ISerialRpcDevice _dlcDevice;
        private static readonly ILog Log = LogManager.GetLogger(typeof (DeviceLogResourceAccessCreatorAndActivator));

        public DeviceLogResourceAccessCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
            _deviceLogRpcDevices = new Dictionary<DeviceType, IDeviceLogRpcDevice>();
        }

        public void Create()
        {
            Log.Debug("Creating device log resource access");
            var dlcEnabled = SystemSettings.Devices.DlcConfigured;
            _dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // The DLC setting is read here and again in Activate, so both steps take the same
            // branch only while the setting stays unchanged.
            CreateDeviceLogResourceAccess(dlcEnabled, _dlcDevice.RpcDispatcher);
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "DeviceLogResourceAccessCreatorAndActivator");
            // The service is built inside the call above, so it is registered only after that call
            // has set the field.
            _container.RegisterStaticInstance(_deviceLogService);
        }

        /// <summary>
        /// With DLC enabled, callback stubs are produced through the static stub factory and bound
        /// to the DLC dispatcher; otherwise a mock provider needs no link at all.
        /// </summary>
        private void CreateDeviceLogResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher)
        {
            if (dlcEnabled)
            {
                _deviceLogCallbackProvider =
                    new DeviceLogCallbackProvider(
                        new StubFactory<IDeviceLogCallbackServer, IDeviceLogCallbackStub>(CreateDeviceLogCallbackStub),
                        rpcDispatcher);
            }
            else
            {
                _deviceLogCallbackProvider = new DeviceLogCallbackProviderMock();
            }
            _deviceLogService = new DeviceLogService(_deviceLogCallbackProvider);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Builds a fresh lookup on every activation, so it reflects the devices the DLC reports at
        /// that moment.
        /// </summary>
        private void Activate()
        {
            Log.Debug("Activating device log resource access");
            var dlcEnabled = SystemSettings.Devices.DlcConfigured;
            var rpcDeviceLookup = GetRpcDeviceLookup();
            if (dlcEnabled)
            {
                // Devices are created only while the map is empty, so a second Activate without a
                // Deactivate in between reuses the existing ones.
                if (_deviceLogRpcDevices.Count == 0)
                {
                    var deviceLogRpcDevices = rpcDeviceLookup.Lookup(43);
                    foreach (var device in deviceLogRpcDevices)
                    {
                        // Each device gets its own type as its only served type, the shared
                        // dispatcher and the callback provider built in Create.
                        _deviceLogRpcDevices.Add(device.DeviceType,
                            new DeviceLogRpcDevice(new[] {device.DeviceType}, CreateDeviceLogProxy,
                                _dlcDevice.RpcDispatcher, _deviceLogCallbackProvider));
                    }
                }
            }
            else
            {
                // Dictionary.Add throws on a duplicate key, so this branch relies on the map being
                // empty, as Deactivate and Dispose leave it.
                var deviceLogRpcDeviceMock = new DeviceLogRpcDeviceMock();
                _deviceLogRpcDevices.Add(deviceLogRpcDeviceMock.DeviceType, deviceLogRpcDeviceMock);
            }

            // ToDictionary hands the service a new dictionary, so a later Clear on the field does
            // not empty the service's map.
            _deviceLogService.SetDeviceLogs(_deviceLogRpcDevices.ToDictionary(item => item.Key, item => (IDeviceLog)item.Value));
            foreach (var deviceLogRpcDevice in _deviceLogRpcDevices)
            {
                deviceLogRpcDevice.Value.Start(rpcDeviceLookup);
            }
        }

        private RpcDeviceLookup GetRpcDeviceLookup()
        {
            // The DLC's own device is added to the lookup only when it exists; otherwise only its
            // internal devices are searched.
            var rpcDevices = _dlcDevice.Device == null ?
                _dlcDevice.InternalDevices : _dlcDevice.InternalDevices.Concat(new[] {_dlcDevice.Device});
            var rpcDeviceLookup = new RpcDeviceLookup(rpcDevices);
            return rpcDeviceLookup;
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating device log resource access");
            foreach (var deviceLogRpcDevice in _deviceLogRpcDevices)
            {
                deviceLogRpcDevice.Value.Shutdown();
            }
            ClearDeviceLogRpcDevices();
        }

        /// <summary>
        /// Passed to each device as its proxy factory, with the node id and dispatcher that the
        /// device supplies.
        /// </summary>
        private static IDeviceLogProxy CreateDeviceLogProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new DeviceLogProxy(nodeId, dispatcher);
        }

        private static IDeviceLogCallbackStub CreateDeviceLogCallbackStub(IDeviceLogCallbackServer server,
            IRpcDispatcher dispatcher)
        {
            return new DeviceLogCallbackStub(server, dispatcher);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing device log resource access.");
                _container.UnregisterEntry<ICreatorAndActivator>("DeviceLogResourceAccessCreatorAndActivator");
                _container.UnregisterEntries<IDeviceLogService>();
                _deviceLogService = null;
                ClearDeviceLogRpcDevices();
                // Disposed last, after the devices built on top of it; this throws if Create never
                // set it.
                _deviceLogCallbackProvider.Dispose();
                _deviceLogCallbackProvider = null;
            }
        }

        /// <summary>
        /// Disposes each device and then empties the map, which lets the next Activate rebuild it.
        /// </summary>
        private void ClearDeviceLogRpcDevices()
        {
            foreach (var devicelogRpcDevice in _deviceLogRpcDevices)
            {
                devicelogRpcDevice.Value.Dispose();
            }
            _deviceLogRpcDevices.Clear();
        }
    }
}
