namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.DaVinci.Devices.Engineering;
    using PRIRONOR.DaVinci.Devices.Feeder;
    using PRIRONOR.DaVinci.Devices.Pump;
    using PRIRONOR.DaVinci.Devices.SampleChanger;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// The devices that have no mock: they are created as in <see cref="DeviceFactory"/> and reached
    /// over MtRpc on the dispatcher they are given.
    /// </summary>
    public partial class DeviceMockFactory
    {
        private DeviceFactory rpcDeviceFactory;

        private DeviceFactory RpcDeviceFactory
        {
            get
            {
                return this.rpcDeviceFactory ?? (this.rpcDeviceFactory = new DeviceFactory(this.timerFactory, this.businessWorker, this.blockableBusinessWorker));
            }
        }

        public IPumpDeviceService CreatePumpDeviceService(IRpcDispatcher dispatcher)
        {
            return this.RpcDeviceFactory.CreatePumpDeviceService(dispatcher);
        }

        public IFeederDeviceService CreateFeederDeviceService(IRpcDispatcher dispatcher)
        {
            return this.RpcDeviceFactory.CreateFeederDeviceService(dispatcher);
        }

        public SampleChangerRpcDevice CreateSampleChangerDevice(IRpcDispatcher dispatcher)
        {
            return this.RpcDeviceFactory.CreateSampleChangerDevice(dispatcher);
        }

        public PositionControllerRpcDevice CreatePositionControllerDevice(ISerialRpcDevice serialRpcDevice)
        {
            return this.RpcDeviceFactory.CreatePositionControllerDevice(serialRpcDevice);
        }

        public DeviceConfiguratorRpcDevice CreateDeviceConfigurator(ISerialRpcDevice serialRpcDevice)
        {
            return this.RpcDeviceFactory.CreateDeviceConfigurator(serialRpcDevice);
        }
    }
}
