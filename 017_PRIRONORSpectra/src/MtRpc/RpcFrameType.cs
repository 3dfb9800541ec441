using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Describes the type of rpc frame
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="byte is the actual rpc data type")]
    public enum RpcFrameType: byte
    {
        /// <summary>
        /// This command is the standard command type for all kind of RPC calls and shall completely delivered.
        /// </summary>
        RoutablePackage = 0,

        /// <summary>
        /// This command type is used to assign a node id to the rpc process.
        /// </summary>
        RegisterNodeRequest = 1,

        /// <summary>
        /// This command type is used to deliver the assigned node id to the rpc process.
        /// </summary>
        RegisterNodeReply = 2,

        /// <summary>
        /// Framework communication error has happened and is reported
        /// </summary>
        RpcError = 3,

        /// <summary>
        /// Heartbeat request frame
        /// </summary>
        HeartbeatRequest = 4,

        /// <summary>
        /// Heartbat reply frame
        /// </summary>
        HeartbeatReply = 5,

        /// <summary>
        /// Heartbeat setting frame
        /// </summary>
        HeartbeatSetting = 6
    }
}
