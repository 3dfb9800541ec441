namespace PRIRONOR.DaVinci.Devices
{
    using PRIRONOR.DaVinci.Devices.DeviceLog;
    using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
    using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;

    /// <summary>
    /// The RPC interface ids by which a device service looks up the node that serves it.
    /// </summary>
    public static class RpcDeviceType
    {
        public const short DeviceLog = DeviceLogProxy.DeviceLogInterfaceId;

        public const short DeviceState = DeviceStateProxy.DeviceStateInterfaceId;

        public const short InternalIonizer = InternalIonizerProxy.InternalIonizerInterfaceId;

        public const short ModulusDosing = DosingModuleProxy.DosingModuleInterfaceId;

        public const short StaticDetectionService = StaticDetectionProxy.StaticDetectionInterfaceId;

        public const short Door = DoorProxy.DoorInterfaceId;

        public const short PositionControl = PositionControlProxy.PositionControlInterfaceId;
    }
}
