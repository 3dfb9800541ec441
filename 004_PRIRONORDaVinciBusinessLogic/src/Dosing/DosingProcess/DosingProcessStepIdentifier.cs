namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Enum with identifiers for steps of the dosing process.
    /// </summary>
    public enum DosingProcessStepIdentifier
    {
        /// <summary>
        /// Suspend automatic pressure release step
        /// </summary>
        SuspendAutomaticPressureReleaseStep,

        /// <summary>
        /// Creates pressure, if needed
        /// </summary>
        CreateBuildPressureStep,

        /// <summary>
        /// Preparation step
        /// </summary>
        PreparationStep,

        /// <summary>
        /// Opens door and ionizer
        /// </summary>
        StaticChargeDetectionStep,

        /// <summary>
        /// Sets balance to zero or takes the tare
        /// </summary>
        TareStep,

        /// <summary>
        /// Moves the dosing lift to the dosing position
        /// </summary>
        MoveLiftToDosingPositionStep,

        /// <summary>
        /// Taps out the remaining powder
        /// </summary>
        TapStep,

        /// <summary>
        /// Doses the powder, waits until balance is stable and captures the weight
        /// </summary>
        PowderDoseStep,

        /// <summary>
        /// Doses the liquid, waits until balance is stable and captures the weight
        /// </summary>
        LiquidDoseStep,

        /// <summary>
        /// Stores the dosing result (dosing measurement) in the table
        /// </summary>
        PersistDosingResultStep,

        /// <summary>
        /// Moves the dosing lift to a safe calculated position
        /// </summary>
        CompletionStep,

        /// <summary>
        /// Opens ionizer and auto-doors (until a configurable timeout has passed).
        /// </summary>
        OpenAutoDoorsStep,

        /// <summary>
        /// Doses again with same parameters or continues?
        /// </summary>
        CleanupDoseStepDecision,

        /// <summary>
        /// Cleanup step for DoseStep (store an invalid DosingMeasurement)
        /// </summary>
        DoseStepCleanupStep,

        /// <summary>
        /// Decision between resuming or aborting after DoseStep has been cleaned up due to a break-off reason
        /// </summary>
        CleanupPersistDosingResultStepDecision,

        /// <summary>
        /// Cleanup step for PersistDosingResultStep (store an invalid DosingMeasurement)
        /// </summary>
        PersistDosingResultStepCleanupStep,

        /// <summary>
        /// Resume pressure releasing after a failed liquid dispensing was resumed.
        /// </summary>
        ResumeAutomaticPressureReleaseStep,

        /// <summary>
        /// Cleanup decision after tare cannot be detected because of later break-off -> insert evidence if required
        /// </summary>
        CleanupTareStepDecision,

        /// <summary>
        /// Cleanup step for TareStep (store an invalid DosingMeasurement because tare was not successful)
        /// </summary>
        TareStepCleanupStep,

        /// <summary>
        /// Resume pressure release in abort step after something went wrong (esp. step was stopped by hand) or if the procedure runs into abort.
        /// </summary>
        AbortStepResumeAutomaticPressureRelease,

        /// <summary>
        /// Abort step
        /// </summary>
        AbortStep,
    }
}
