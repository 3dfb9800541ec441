namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Exposes information about current adjustment execution state - trigger, is postponed, due time (when the suggested adjustment should take place), is in progress and how is it started (manually by the user, on startup, after lifting, etc.)
    /// </summary>
    public interface IAdjustmentMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether internal adjustment is in progress or not.
        /// </summary>
        bool InternalAdjustmentInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether internal adjustment is due or not.
        /// </summary>
        bool InternalAdjustmentDue { get; }

        /// <summary>
        /// Internal adjustment was never executed successfully - adjustment was not postponed, everything canceled, aborted, hard stop aor failed as left.
        /// </summary>
        bool InternalAdjustmentNeverExecutedSuccessfully { get; }

        /// <summary>
        /// Gets AdjustmentTrigger - startup, time, temperature, etc.
        /// </summary>
        AdjustmentTrigger CurrentTrigger { get; }

        /// <summary>
        /// Gets due time - when the adjustment should take place.
        /// </summary>
        DateTime DueTime { get; }

        /// <summary>
        /// Gets a value indicating whether the adjustment is postponed or not.
        /// <c>In case of automatic adjustment initiation, the operator may postpone the adjustment for a specified number of weighing. After the postponing number has expired, the pending adjustment will be initiated without inquiry to the operator.</c>
        /// </summary>
        bool IsPostponed { get; }

        /// <summary>
        /// Gets the latest adjustment result data.
        /// </summary>
        AdjustmentData LatestNotCanceledResultData { get; }

        /// <summary>
        /// Gets a value indicating whether last adjustment failed or not.
        /// </summary>
        bool IsLastAdjustmentFailed { get; }

        /// <summary>
        /// Activates the actuators in order to perform an internal adjustment once conditions are met.
        /// </summary>
        /// <param name="adjustmentService">The adjustment service.</param>
        /// <param name="adjustmentTriggerHandler">The adjustment trigger handler.</param>
        void Activate(IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler);

        /// <summary>
        /// Suspends the adjustment system messages triggered by the adjustment logic.
        /// </summary>
        /// <param name="continueWith"> a callback which will be triggered after the system messages are suspended</param>
        void SuspendAdjustmentSystemMessages(Action continueWith);

        /// <summary>
        /// Resumes the adjustment system messages triggered by the adjustment logic.
        ///<param name="continueWith"> a callback which will be triggered after the system messages are resumed</param>
        /// </summary>
        void ResumeAdjustmentSystemMessages(Action continueWith);
    }
}
