/*
 * Sets up device-state access either over the DLC serial RPC link or with mocks, chosen by
 * SystemSettings.Devices.DlcConfigured, which Create and Activate each read. Create takes the
 * "DlcDevice" serial RPC device from the container and builds a callback provider, wraps it in a
 * DeviceStateService, and registers both itself and that service. Activate fills a byte-keyed
 * dictionary of device-state RPC devices, hands a copy to the service, activates the service and
 * starts each device. Deactivate shuts down, disposes and clears those devices, so the next
 * Activate builds them again; Dispose unregisters entries and disposes the callback provider.
 */
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtRpc;
using System;
using System.Collections.Generic;
using System.Linq;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "DeviceStateResourceAccessCreatorAndActivator")]
    [CreatorRegistration(typeof(IDeviceStateService))]
    public class DeviceStateResourceAccessCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DeviceStateResourceAccessCreatorAndActivator));
        private readonly IocContainer _container;
        private ISerialRpcDevice _dlcDevice;
        private IDeviceStateService _deviceStateService;
        private IDeviceStateCallbackProvider _deviceStateCallbackProvider;
        /// <summary>
        /// Maps node id to device-state RPC device. It is emptied by both Deactivate and Dispose,
        /// and Activate only fills it while it is empty.
        /// </summary>
        private readonly IDictionary<byte, IDeviceStateRpcDevice> _deviceStateDictionary;

        public DeviceStateResourceAccessCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
            _deviceStateDictionary = new Dictionary<byte, IDeviceStateRpcDevice>();
        }

        public void Create()
        {
            Log.Debug("Creating device state resource access");

            bool dlcEnabled = SystemSettings.Devices.DlcConfigured;
            // This entry is registered by DlcDeviceCreatorAndActivator, so that creator must have
            // run first. Its RpcDispatcher is shared by the callback provider and every device
            // proxy.
            _dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");

            CreateDeviceStateResourceAccess(dlcEnabled, _dlcDevice.RpcDispatcher);

            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "DeviceStateResourceAccessCreatorAndActivator");
            _container.RegisterStaticInstance(_deviceStateService);
        }

        private void CreateDeviceStateResourceAccess(bool dlcEnabled, IRpcDispatcher rpcDispatcher)
        {
            if (dlcEnabled)
            {
                // The stub factory is passed as a method group, and the provider calls it with its
                // own server and the dispatcher.
                _deviceStateCallbackProvider = new DeviceStateCallbackProvider(CreateDeviceStateCallbackStub, rpcDispatcher);
            }
            else
            {
                var deviceStateCallbackProviderMock = new DeviceStateCallbackProviderMock();
                _deviceStateCallbackProvider = deviceStateCallbackProviderMock;
                // Only the mock branch registers the provider under
                // IDeviceStateCallbackProviderMock as well.
                _container.RegisterStaticInstance<IDeviceStateCallbackProviderMock>(deviceStateCallbackProviderMock);
            }

            _deviceStateService = new DeviceStateService(_deviceStateCallbackProvider);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating device state resource access");

            bool dlcEnabled = SystemSettings.Devices.DlcConfigured;
            // A fresh lookup is built on each activation from the DLC device's current device
            // list.
            RpcDeviceLookup rpcDeviceLookup = GetRpcDeviceLookup();

            if (dlcEnabled)
            {
                // Dictionary.Add throws on a repeated key, so two looked-up devices with the same
                // NodeId would make activation fail here.
                if (_deviceStateDictionary.Count == 0)
                {
                    IList<IRpcDevice> rpcDevices = rpcDeviceLookup.Lookup(DeviceTypes.DeviceState);

                    foreach (IRpcDevice rpcDevice in rpcDevices)
                    {
                        _deviceStateDictionary.Add(rpcDevice.NodeId, new DeviceStateRpcDevice(rpcDevice.DeviceType, CreateDeviceStateProxy, _dlcDevice.RpcDispatcher, _deviceStateCallbackProvider));
                    }
                }
            }
            else
            {
                if (_deviceStateDictionary.Count == 0)
                {
                    // With no DLC there is exactly one mock device, stored at node id 0.
                    _deviceStateDictionary.Add(0, new DeviceStateRpcDeviceMock());
                }
            }

            // ToDictionary builds a new dictionary, so the service keeps its own copy. Clearing
            // _deviceStateDictionary later does not empty the service's copy.
            _deviceStateService.SetDeviceStates(_deviceStateDictionary.ToDictionary(item => item.Key, item => (IDeviceState) item.Value));
            _deviceStateService.Activate();

            foreach (KeyValuePair<byte, IDeviceStateRpcDevice> item in _deviceStateDictionary)
            {
                // Devices are started only after the service is active, and each one receives the
                // same lookup.
                item.Value.Start(rpcDeviceLookup);
            }
        }

        private RpcDeviceLookup GetRpcDeviceLookup()
        {
            // When Device is null the lookup holds only InternalDevices. Otherwise Device is
            // appended after them, so two internal devices plus Device give three entries.
            IEnumerable<IRpcDevice> devices = _dlcDevice.Device != null ? _dlcDevice.InternalDevices.Concat(new[] {_dlcDevice.Device}) : _dlcDevice.InternalDevices;
            RpcDeviceLookup rpcDeviceLookup = new RpcDeviceLookup(devices);
            return rpcDeviceLookup;
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating device state resource access");

            foreach (KeyValuePair<byte, IDeviceStateRpcDevice> item in _deviceStateDictionary)
            {
                // Each device is shut down here and then disposed in ClearDeviceStateRpcDevices,
                // before the service itself is deactivated.
                item.Value.Shutdown();
            }

            ClearDeviceStateRpcDevices();

            _deviceStateService.Deactivate();
        }

        private static IDeviceStateProxy CreateDeviceStateProxy(byte nodeId, IRpcDispatcher dispatcher)
        {
            return new DeviceStateProxy(nodeId, dispatcher);
        }

        private static IDeviceStateCallbackStub CreateDeviceStateCallbackStub(IDeviceStateCallbackServer server, IRpcDispatcher dispatcher)
        {
            return new DeviceStateCallbackStub(server, dispatcher);
        }

        #region Dispose
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing device state resource access.");

                _container.UnregisterEntry<ICreatorAndActivator>("DeviceStateResourceAccessCreatorAndActivator");
                _container.UnregisterEntries<IDeviceStateService>();

                _deviceStateService = null;

                // If Deactivate already ran, the dictionary is empty and nothing more is disposed
                // here.
                ClearDeviceStateRpcDevices();

                _deviceStateCallbackProvider.Dispose();
                _deviceStateCallbackProvider = null;
            }
        }

        private void ClearDeviceStateRpcDevices()
        {
            foreach (KeyValuePair<byte, IDeviceStateRpcDevice> item in _deviceStateDictionary)
            {
                item.Value.Dispose();
            }

            // Clearing after disposal makes the next Activate see a count of zero and create new
            // device objects.
            _deviceStateDictionary.Clear();
        }

        #endregion
    }
}
