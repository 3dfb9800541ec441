namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Describes internal state of the channel</summary>
    public enum RpcChannelState
    {
        /// <summary>
        /// The channel is closed and no data can be sent or received
        /// </summary>
        Closed = 0,

        /// <summary>
        /// The channel has been successfully established and traffic can be sent and received it.
        /// </summary>
        Open = 1,

        /// <summary>
        /// The channel is trying to reconnect after a port failure. Traffic can neither be sent nor be received in this state.
        /// </summary>
        Reconnecting = 2,

        /// <summary>
        /// The channel is out of order and traffic can neither be sent nor be received in this state. It cannot reconnect.
        /// </summary>
        Error = 3
    }
}
