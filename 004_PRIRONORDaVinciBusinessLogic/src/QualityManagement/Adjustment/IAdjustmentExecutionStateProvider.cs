namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;

    /// <summary>
    /// Provides the execution state of the adjustment.
    /// </summary>
    public interface IAdjustmentExecutionStateProvider : IDisposable
    {
        /// <summary>
        /// Raised when the adjustment execution state changed.
        /// </summary>
        event EventHandler AdjustmentInExecutionStateChanged;

        /// <summary>
        /// Gets the adjustment execution state.
        /// </summary>
        AdjustmentExecutionState AdjustmentInExecutionState { get; }

        /// <summary>
        /// Gets a value indicating whether an adjustment is executing.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Gets a value indicating whether an adjustment is executing and completed.
        /// </summary>
        bool IsExecutingAndCompleted { get; }
    }
}
