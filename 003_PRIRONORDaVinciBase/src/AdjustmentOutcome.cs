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
    }
}
