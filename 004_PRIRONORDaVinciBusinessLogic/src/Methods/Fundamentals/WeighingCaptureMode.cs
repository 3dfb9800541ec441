namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Determines how results for weighing tasks will be captured.
    /// </summary>
    public enum WeighingCaptureMode
    {
        /// <summary>
        /// The result gets captured, when the balance detects a stable weight.
        /// </summary>
        StableWeight = 0,

        /// <summary>
        /// The result gets captured immediately.
        /// </summary>
        Immediate,

        /// <summary>
        /// The result gets captured at a fixed time interval.
        /// </summary>
        TimeInterval,
        Cast = TimeInterval,
        Settling = StableWeight,
    }
}
