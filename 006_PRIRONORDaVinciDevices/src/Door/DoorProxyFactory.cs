/*
 * Creates a door RPC proxy for a node id, a dispatcher and a device type.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public delegate IDoorProxy DoorProxyFactory(byte nodeId, IRpcDispatcher dispatcher, DeviceType type);
}
