namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// The header fields of an inbound request that a stub hands to its server method.
    /// </summary>
    public sealed class RpcRequestHeader : IRpcRequestHeader
    {
        private RpcRequestHeader(byte sourceNodeId)
        {
            SourceNodeId = sourceNodeId;
        }

        public byte SourceNodeId { get; private set; }

        public static RpcRequestHeader CreateFromMessage(IRpcMessage message)
        {
            return new RpcRequestHeader(message.SourceNodeId);
        }
    }
}
