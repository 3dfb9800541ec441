namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Defines all states for adjustment execution
    /// </summary>
    public enum AdjustmentExecutionState
    {
        /// <summary>
        /// No adjustment is started
        /// </summary>
        NotExecuting,

        /// <summary>
        /// Adjustment was started, process is running
        /// </summary>
        Executing,

        /// <summary>
        /// Adjustment is completed
        /// </summary>
        Completed,

        /// <summary>
        /// Adjustment was cancelled
        /// </summary>
        Canceled,
        Finishing,
        Failed,
    }
}
