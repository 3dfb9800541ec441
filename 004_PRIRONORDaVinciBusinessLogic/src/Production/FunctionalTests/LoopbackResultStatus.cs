namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Describes the status of a loopback result.
    /// </summary>
    public enum LoopbackResultStatus
    {
        /// <summary>
        /// The result is pending.
        /// </summary>
        Pending = 0,

        /// <summary>
        /// The loopback succeeded.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The loopback timed out.
        /// </summary>
        Timeout = 2,

        /// <summary>
        /// The loopback failed with an error.
        /// </summary>
        Error = 3
    }
}
