namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Enumeration that describes the result of an adjustment.
    /// </summary>
    #pragma warning disable SA1602 // Enumeration items must be documented
    public enum AdjustmentOutcome
    {
        /// <summary>
        /// The values have gaps (10, 20), so they can be stored or passed on as numbers and must
        /// not be renumbered.
        /// </summary>
        Unknown = 0,
        Passed = 1,
        PassedWithWarning = 2,
        Failed = 3,
        Canceled = 4,
        CanceledUnstable = 5,
        CanceledSecondZeroDrift = 6,
        CanceledInvalidPreload = 10,
        FailedOutOfTolerance = 20,

        // Detailed results (AdjustmentData.Result2 keeps them, Result their coarse value).
        NotPerformed = 7,
        Aborted = 8,
        Timeout = 9,
        Voided = 11,
        LockedTolerance = 12,
        AsFoundInTol = 13,
        AsFoundInTolLeftWarning = 14,
        AsFoundInTolLeftError = 15,
        AdjustmentError = 16,
        NoLimitationsDefined = 17,
        InconclusiveLimits = 18,

        // Outcomes of starting an internal adjustment (IAdjustmentLauncher).
        SuccessWithException = 31,
        Suppressed = 32,
        AdjustmentPreparationFailed = 33,
        CanceledBecauseOfCurrentFullAdjustmentBeingArranged = 34,
        AbortedBecauseOfFullAdjustmentPrecondtionsNotCompatibleWithParallelExecutionOfAdjustments = 35,
        FullAdjustmentStartConditionsNotFullfilled = 36,
        AbortedBecauseOfPreviousAdjustmentAbort = 37,

        // An executed internal adjustment has passed. Last, so that Mono names the value Passed.
        Executed = Passed,
    }
}
