namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>This interface describes a rpc channel that understands its associated context during communication</summary>
    public interface IContextAwareRpcChannel : IRpcChannel
    {
        /// <summary>Id of the node that is associated with the context using this rpc channel</summary>
        byte AssignedNodeId { get; }
    }
}
