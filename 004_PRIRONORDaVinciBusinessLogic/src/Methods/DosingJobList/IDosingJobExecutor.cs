/*
 * Performs the steps of a single dosing job through callbacks. Every operation except
 * ValidateDosingHead and Cancel reports success through its first callback and failure through an
 * Action<DosingJobError>. ValidateDosingHead instead checks a job against head info synchronously
 * and returns a DosingJobError. Cancel takes only a completion callback.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

    public interface IDosingJobExecutor : IDisposable
    {
        void EnsureCurrentDosingHeadInfo(Action<DosingHeadInfo> onDosingInfoReceived, Action<DosingJobError> onFailure);

        DosingJobError ValidateDosingHead(IDosingJob dosingJob, DosingHeadInfo dosingHeadInfo);

        void EnsureDoorsOpen(Action onDoorsOpen, Action<DosingJobError> onFailure);

        void EnsureLiftOnHomePosition(Action onHomePositionReached, Action<DosingJobError> onFailure);

        /// <summary>
        /// Takes the same DosingHeadInfo type that EnsureCurrentDosingHeadInfo passes to its
        /// success callback and that ValidateDosingHead checks.
        /// </summary>
        void Dose(IDosingJob dosingJob, DosingHeadInfo dosingHeadInfo, Action<DosingProcessResult> onDosingFinished, Action<DosingJobError> onFailure);

        void ResetBalanceForAdjustment(Action onFinished, Action<DosingJobError> onFailure);

        void ResetBalance(Action onFinished, Action<DosingJobError> onFailure);

        void Cancel(Action onCancellationFinished);
    }
}
