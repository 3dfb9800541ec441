namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Starts, stops, cancels, restarts adjustments, waits for user interactions, notifies about execution state
    /// </summary>
    public interface IAdjustmentLauncher : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised when adjustment cancellation was requested.
        /// </summary>
        event EventHandler<AdjustmentCancelEventArgs> AdjustmentCancelRequested;

        /// <summary>
        /// Raised when start adjustment was requested.
        /// </summary>
        event EventHandler<AdjustmentStartResultEventArgs> AdjustmentStartRequested;

        /// <summary>
        /// Gets a value indicating whether adjustment is currently in execution.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Interactive users might touch the balance, so block balance input handling until an explicit interaction occurs. This way,
        /// the automatic service mode won't get switched off due to blocked balance. See DACCB-12813 for additional information.
        /// </summary>
        void Activate();

        /// <summary>
        /// Raise <see cref="AdjustmentCancelRequested"/> event to ask for a cancellation validation (e.g. user confirmation if the adjustment is executed interactively (<paramref name="cancel"/> = true) or DACC is closing and force cancel is not set.
        /// <param name="cancel">Answer to a cancelation request</param>
        /// </summary>
        void AnswerCancelRequest(bool cancel);

        /// <summary>
        /// Start adjustment.
        /// </summary>
        /// <param name="trigger"><see cref="AdjustmentTrigger"/></param>
        /// <param name="startResultCallback"><see cref="AdjustmentStartResult"/></param>
        /// <param name="isStartedByUser">Adjustment was started interactively by a user or not</param>
        /// <param name="enforceAdjustment">Adjustment should be executed without any precondition check.</param>
        /// <param name="suppressUserInteractions">Suppression of any user interactions (e.g. confirmation dialogs)</param>
        void StartAdjustment(AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, bool isStartedByUser, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions);

        /// <summary>
        /// Start a specific adjustment.
        /// </summary>
        /// <param name="adjustmentConfiguration">Configuration of adjustment.</param>
        /// <param name="trigger"><see cref="AdjustmentTrigger"/></param>
        /// <param name="startResultCallback"><see cref="AdjustmentStartResult"/></param>
        /// <param name="isStartedByUser">Adjustment was started interactively by a user or not</param>
        /// <param name="enforceAdjustment">Adjustment should be executed without any precondition check.</param>
        /// <param name="suppressUserInteractions">Suppression of any user interactions (e.g. confirmation dialogs)</param>
        void StartAdjustment(BaseAdjustmentConfiguration adjustmentConfiguration, AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, bool isStartedByUser, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions);

        /// <summary>
        /// Start an adjustment externally without any preconditions checks and mass output.
        /// </summary>
        /// <param name="trigger">The trigger for the external adjustment</param>
        /// <param name="startResultCallback"><see cref="AdjustmentStartResult"/></param>
        /// <param name="startedCallback">Adjustment was started successfully</param>
        /// <requirementLink href="DOORS">ReqIF4E2DF43600C64A1A9C914EDCE82D9A6C</requirementLink>
        void StartExternalAdjustment(AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, Action<bool> startedCallback);

        /// <summary>
        /// Continue an adjustment externally - move adjustment weights in mass transport adjustment cycle.
        /// </summary>
        /// <param name="continuedCallback">Adjustment weight was moved successfully</param>
        /// <requirementLink href="DOORS">ReqIF4E2DF43600C64A1A9C914EDCE82D9A6C</requirementLink>
        void ContinueExternalAdjustment(Action<bool> continuedCallback);

        /// <summary>
        /// Stop adjustment.
        /// </summary>
        /// <param name="stoppedCallback">Adjustment stopped callback</param>
        void StopAdjustment(Action stoppedCallback);

        /// <summary>
        /// Cancel adjustment.
        /// </summary>
        /// <param name="canceledCallback">Adjustment canceled callback</param>
        /// <requirementLink href="DOORS">ReqIF40CD96A3E8E34E7694D10292A11F5030</requirementLink>
        void CancelAdjustment(Action canceledCallback);

        /// <summary>
        /// Restart adjustment.
        /// </summary>
        /// <param name="enforced">Restart is enforced, meaning that the new adjustment is started even if no preconditions are given (example - adjustment fails, we try to restart. In this case we can't check weight presence)</param>
        /// <param name="startResultCallback"><see cref="AdjustmentStartResult"/></param>
        void RestartAdjustment(bool enforced, Action<AdjustmentStartResult> startResultCallback);

        /// <summary>
        /// Block balance.
        /// </summary>
        void BlockBalance();

        /// <summary>
        /// Postpone current requested suggested adjustment.
        /// </summary>
        void PostponeAdjustment();

        /// <summary>
        /// Start Startup, timer or temperature change adjustment with limited precondition check (refer to <see href="DOORS">ReqIFEB12E5594CA844979748B8A1D890BB71</see>).
        /// </summary>
        /// <param name="adjustmentTrigger">Startup, timer or temperature change</param>
        /// <param name="suppressUserInteractions">Suppressed user interactions</param>
        /// <param name="adjustmentFinishedAction">Action which is executed when the adjustment is finished.</param>
        void StartInternalAdjustmentWithLimitedPreconditionCheck(AdjustmentTrigger adjustmentTrigger, SuppressUserInteractions suppressUserInteractions, Action<AdjustmentOutcome> adjustmentFinishedAction);
    }
}
