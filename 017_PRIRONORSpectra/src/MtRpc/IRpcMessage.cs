using System.IO;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Rpc message interface is used for rpc communication messages</summary>
    public interface IRpcMessage
    {
        /// <summary>User defined id of the interface. Every interface must have a unique id</summary>
        short InterfaceId { get; set; }

        /// <summary>Version of the interface definition</summary>
        byte InterfaceVersion { get; set; }

        /// <summary>Procedure within the interface this frame targets</summary>
        byte ProcedureIndex { get; set; }

        /// <summary>Stream containing the marshalled arguments of an rpc method call</summary>
        Stream Arguments { get; }

        /// <summary>Node id of the source message target. 0 is reserved for broadcast traffic,and is not allowed.</summary>
        byte SourceNodeId { get; set; }

        /// <summary>Node id of the target message node. 0 is reserved for broadcast trafic.</summary>
        byte TargetNodeId { get; }

        /// <summary>
        /// Order number of messages. Every new message shall increase the counter.
        /// </summary>
        byte SequenceNumber { get; set; }

        /// <summary>Type of rpc message</summary>
        RpcMessageType MessageType { get; }
    }
}
