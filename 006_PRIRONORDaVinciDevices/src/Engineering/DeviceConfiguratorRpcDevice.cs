namespace PRIRONOR.DaVinci.Devices.Engineering
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// RPC-backed configuration of one given device: the proxy is bound to that device's node when
    /// the service starts and released on shutdown.
    /// </summary>
    public class DeviceConfiguratorRpcDevice : RpcDeviceServiceBase, IDeviceConfiguratorRpcDevice
    {
        private readonly IRpcDevice _device;
        private readonly ProxyFactory<IDeviceConfigurationProxy> _proxyFactory;
        private readonly IRpcDispatcher _dispatcher;
        private readonly ThreadSafeReference<IDeviceConfigurationProxy> _proxy = new ThreadSafeReference<IDeviceConfigurationProxy>();

        public DeviceConfiguratorRpcDevice(IRpcDevice device, ProxyFactory<IDeviceConfigurationProxy> proxyFactory, IRpcDispatcher dispatcher)
        {
            _device = device.ThrowIfNull("device");
            _proxyFactory = proxyFactory.ThrowIfNull("proxyFactory");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
        }

        public IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds)
        {
            var ids = propertyIds.ThrowIfNull("propertyIds").ToArray();
            var values = Execute(_proxy, proxy => proxy.GetConfiguration(ids), "GetConfiguration");
            return ids.Select((id, i) => new DeviceConfigurationData(id, (decimal)values[i], string.Empty)).ToList();
        }

        public ushort[] GetSupportedConfiguration()
        {
            return Execute(_proxy, proxy => proxy.GetSupportedConfiguration(), "GetSupportedConfiguration");
        }

        public string GetInformation(ushort propertyId)
        {
            return Execute(_proxy, proxy => proxy.GetInformation(propertyId), "GetInformation");
        }

        public void SetConfiguration(DeviceConfigurationData configurationData)
        {
            configurationData.ThrowIfNull("configurationData");
            Execute(_proxy, proxy => proxy.SetConfiguration(configurationData.PropertyId, (float)configurationData.Value), "SetConfiguration");
        }

        public string GetSerialNumber()
        {
            return Execute(_proxy, proxy => proxy.GetSerialNumber(), "GetSerialNumber");
        }

        public void SetSerialNumber(string serialNumber)
        {
            Execute(_proxy, proxy => proxy.SetSerialNumber(serialNumber), "SetSerialNumber");
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            var supported = _device.QueryRpcInterfaces().Any(i => i.Id == DeviceConfigurationProxy.DeviceConfigurationInterfaceId);
            if (!supported)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }

            _proxy.Set(_proxyFactory(_device.NodeId, _dispatcher));
            return RpcDeviceServiceStartResult.Success;
        }

        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            _proxy.Release();
        }
    }
}
