namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>This interface describes a strategy for rpc channel assignment, as well as node id management</summary>
    public interface IRpcChannelStrategy
    {
        /// <summary>Returns the node id associated with a channel, or registers a new node id in case the node shall be reconnected</summary>
        /// <returns>The node id assigned by the registration process . 0 if registration is not possible</returns>
        byte RegisterChannelForNode(byte requestedNodeId, IServerSideRpcChannel newChannel);

        /// <summary>Create a channel in accordance with the strategy</summary>
        IRpcChannel CreateChannel(IRpcPort port);
    }
}
