namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess
{
    /// <summary>
    /// Defines a standard step identifier enum for all purge default steps.
    /// </summary>
    public enum PurgeProcessStepIdentifier
    {
        /// <summary>
        /// The suspend automatic pressure release step.
        /// </summary>
        SuspendAutomaticPressureReleaseStep,

        /// <summary>
        /// The build pressure step.
        /// </summary>
        BuildPressureStep,

        /// <summary>
        /// The purge liquid head step
        /// </summary>
        PurgeLiquidHeadStep,

        /// <summary>
        /// The resume automatic pressure release step.
        /// </summary>
        ResumeAutomaticPressureReleaseStep,

        /// <summary>
        /// The resume automatic pressure release in abort step.
        /// </summary>
        AbortStepResumeAutomaticPressureRelease,

        /// <summary>
        /// The abort step.
        /// </summary>
        AbortStep,
    }
}
