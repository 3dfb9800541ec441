/*
 * Holds an RPC interface id and version pair, fixed after construction because both setters are
 * private.
 */
namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    public class RpcInterface
    {
        public RpcInterface(short id, byte version)
        {
            Id = id;
            Version = version;
        }

        public short Id { get; private set; }

        public byte Version { get; private set; }
    }
}
