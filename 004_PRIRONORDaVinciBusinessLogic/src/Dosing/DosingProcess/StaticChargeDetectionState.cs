namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Different states of the static charge detection step.
    /// </summary>
    public enum StaticChargeDetectionState
    {
        /// <summary>
        /// OK.
        /// </summary>
        Ok,

        /// <summary>
        /// Static charge detection failed and waiting for repetition (after reconditioning ionizer for instance) or termination of process (break-off by user).
        /// </summary>
        FailedAndWaitingForContinuation
    }
}
