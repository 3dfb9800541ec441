namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Describes a component for managing rpc contexts
    /// </summary>
    public interface IRpcContextManager
    {
        /// <summary>
        /// Register a new context for a channel. The number of contexts that can be registered is only limited by available memory, although a client might have a different maximum.
        /// </summary>
        /// <remarks>As soon as a context is released, exceptions on any pending calls will be generated, and proxies that have been aquired via this context will no longer work. It's the responsibility of the caller that releases a context to terminate any associated calls and to inform remote service implementations about the imminent disconnection by <i>other means</i>.</remarks>
        /// <param name="channel">Channel to create a new context for</param>
        RpcContext CreateNewContext(IRpcChannel channel);

        /// <summary>
        /// Retrieves an existing context associated with the given node id
        /// </summary>
        /// <param name="nodeId">Node ID to retrieve the context for</param>
        RpcContext GetContext(byte nodeId);

        /// <summary>
        /// Indicates that the given context shall be destroyed. This will destroy all proxies that communicated via this context.
        /// </summary>
        /// <param name="context">Context to be released</param>
        void ReleaseContext(RpcContext context);

        /// <summary>
        /// Indicates that all contexts shall be destroyed. This will destroy all proxies that communicated via contexts in this context manager.
        /// </summary>
        void ReleaseAllContexts();
    }
}
