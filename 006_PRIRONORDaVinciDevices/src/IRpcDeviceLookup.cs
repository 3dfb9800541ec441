/*
 * Finds RPC devices by interface id, optionally narrowed to one interface version, and returns
 * either a list or a single device.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public interface IRpcDeviceLookup
    {
        IList<IRpcDevice> Lookup(short interfaceId);

        IList<IRpcDevice> Lookup(short interfaceId, byte interfaceVersion);

        IRpcDevice LookupSingle(short interfaceId);

        IRpcDevice LookupSingle(short interfaceId, byte interfaceVersion);
    }
}
