namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Describes the current connection state between server and client
    /// </summary>
    public enum RpcContextConnectionState
    {
        /// <summary>
        /// The context state is disconnected
        /// </summary>
        Disconnected = 0,

        /// <summary>
        /// The context state is reconnecting
        /// </summary>
        Reconnecting = 1,

        /// <summary>
        /// The context state is connected
        /// </summary>
        Connected = 2
    }
}
