namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Lists abort reasons for <see cref="IDosingProcessBuilder{TProcessAbortReason,TStepIdentifier}.AddSampleChangerMoveStep"/>.
    /// </summary>
    public enum SampleChangerMoveAbortReason
    {
        /// <summary>
        /// Sample changer was blocked by an extern object.
        /// </summary>
        TooStrongResistanceError,
        UserAborted,
        ResistanceMonitoring = TooStrongResistanceError,
    }
}
