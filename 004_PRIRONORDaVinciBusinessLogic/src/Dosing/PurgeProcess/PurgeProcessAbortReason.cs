namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess
{
    /// <summary>
    /// Process abort reasons for <see cref="IPurgeProcessFactory.CreatePurgeProcess"/>.
    /// </summary>
    public enum PurgeProcessAbortReason
    {
        /// <summary>
        /// Liquid dosing head couldn't be read successfully.
        /// </summary>
        RfidTagError,

        /// <summary>
        /// A pump error occured.
        /// </summary>
        PumpError,
        None,
    }
}
