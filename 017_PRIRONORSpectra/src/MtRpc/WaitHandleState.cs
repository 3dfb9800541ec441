namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// State of the call wait handle
    /// </summary>
    public enum WaitHandleState
    {
        /// <summary>
        /// Server result is pending for the wait handle
        /// </summary>
        Waiting,
        /// <summary>
        /// Server result is provided for the wait handle
        /// </summary>
        Finished,
        /// <summary>
        /// Connection failure while waiting for the wait handle
        /// </summary>
        Failed,
        /// <summary>
        /// Time out expiration while waiting for the wait handle
        /// </summary>
        TimedOut,
        /// <summary>
        /// Service disconnection while waiting for the wait handle
        /// </summary>
        Disconnected
    }
}
