namespace PRIRONOR.DaVinci.Devices.Engineering
{
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Restart control of the device offering the engineering device interface, reached over RPC.
    /// </summary>
    public class DeviceRpcDevice : RpcDeviceServiceBase, IDeviceRpcDevice
    {
        private readonly ProxyFactory<IEngineeringDeviceProxy> _proxyFactory;
        private readonly IRpcDispatcher _dispatcher;
        private readonly ThreadSafeReference<IEngineeringDeviceProxy> _proxy = new ThreadSafeReference<IEngineeringDeviceProxy>();

        public DeviceRpcDevice(ProxyFactory<IEngineeringDeviceProxy> proxyFactory, IRpcDispatcher dispatcher)
        {
            _proxyFactory = proxyFactory.ThrowIfNull("proxyFactory");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
        }

        public uint GetAvailableRestartModes()
        {
            return Execute(_proxy, proxy => proxy.GetAvailableRestartModes(), "GetAvailableRestartModes");
        }

        public void Restart(uint mode)
        {
            Execute(_proxy, proxy => proxy.Restart(mode), "Restart");
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            var device = rpcDeviceLookup.LookupSingle(EngineeringDeviceProxy.EngineeringDeviceInterfaceId, EngineeringDeviceProxy.EngineeringDeviceInterfaceVersion);
            if (device == null)
            {
                return rpcDeviceLookup.LookupSingle(EngineeringDeviceProxy.EngineeringDeviceInterfaceId) != null
                    ? RpcDeviceServiceStartResult.IncompatibleInterfaceVersion
                    : RpcDeviceServiceStartResult.MissingInterface;
            }

            _proxy.Set(_proxyFactory(device.NodeId, _dispatcher));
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
