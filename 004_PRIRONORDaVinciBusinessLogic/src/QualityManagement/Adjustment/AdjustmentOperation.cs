using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// The operation an adjustment runs as under the operation controller: it holds the weighing task for the time of the adjustment.
    /// </summary>
    public class AdjustmentOperation : IAdjustmentOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AdjustmentOperation));

        private readonly CancelAdjustmentHandler _onAdjustmentCancel;
        private readonly Action<AdjustmentStopAction> _onAdjustmentStop;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private Guid _suspendId;

        public AdjustmentOperation(AdjustmentTrigger trigger, CancelAdjustmentHandler onAdjustmentCancel, Action<AdjustmentStopAction> onAdjustmentStop,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            Trigger = trigger;
            _onAdjustmentCancel = onAdjustmentCancel.ThrowIfNull("onAdjustmentCancel");
            _onAdjustmentStop = onAdjustmentStop.ThrowIfNull("onAdjustmentStop");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
        }

        public event EventHandler<EventArgs> Finished;

        public AdjustmentTrigger Trigger { get; private set; }

        /// <summary>
        /// The running weighing task is suspended for the time of the adjustment; if it cannot be
        /// suspended the operation does not start and ends at once.
        /// </summary>
        public void Start(OperationStartCallback startCallback)
        {
            Logger.Debug("Start operation.");
            startCallback.ThrowIfNull("startCallback");

            if (!SuspendTaskExecution())
            {
                OnFinished();
                startCallback(false);
                return;
            }

            startCallback(true);
        }

        /// <summary>
        /// The adjustment decides through the cancel handler how to stop; no stop action means it
        /// refuses to be cancelled and keeps running.
        /// </summary>
        public void Cancel(OperationCancelCallback cancelCallback, bool forceCancel)
        {
            Logger.Debug("Cancel operation.");
            _onAdjustmentCancel(forceCancel, stopAction =>
            {
                if (stopAction.HasValue)
                {
                    Stop(stopAction.Value);
                    if (cancelCallback != null)
                    {
                        cancelCallback(true, true);
                    }
                }
                else if (cancelCallback != null)
                {
                    cancelCallback(false, false);
                }
            });
        }

        /// <summary>
        /// Stops the adjustment with <paramref name="action"/>, resumes the weighing task and ends
        /// the operation.
        /// </summary>
        public void Stop(AdjustmentStopAction action)
        {
            Logger.Debug("Stop operation.");
            _onAdjustmentStop(action);
            ResumeTaskExecution();
            OnFinished();
        }

        private bool SuspendTaskExecution()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (!_weighingTaskApplicationFacade.TrySuspendExecution(out _suspendId))
                {
                    Logger.Warn("Could not suspend task execution.");
                    return false;
                }

                return true;
            }
        }

        private void ResumeTaskExecution()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_suspendId != Guid.Empty)
                {
                    _weighingTaskApplicationFacade.ResumeExecution(_suspendId);
                    _suspendId = Guid.Empty;
                }
            }
        }

        private void OnFinished()
        {
            var handler = Finished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
