/*
 * Runs after a tare step and, if that step aborted because tare plus target weight exceeded the
 * balance capacity, persists the failed taring through a delegate with a fixed comment key. In
 * every other case it succeeds at once without persisting. The persist result picks the outcome:
 * success, or canceled if Cancel was called meanwhile, an abort when the transaction was aborted,
 * or Exception for other SpectraExceptions.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class TareStepCleanupStep : IStep<DosingProcessAbortReason>
    {
        private readonly PersistFailedTaring _persistFailedTaring;
        private readonly IStep<DosingProcessAbortReason> _tareStep;
        private readonly object _lock = new object();

        /// <summary>
        /// Resource key passed to the persist delegate as the comment for the excluded weighing
        /// item.
        /// </summary>
        private const string TargetWeightExceedsCapacityResourceKey =
            "{WeighingItemExclusionCommentTargetExceedsBalanceCapacity}";

        /// <summary>
        /// Read only after persisting completes; Cancel does not stop the persist call itself.
        /// </summary>
        private bool _isCanceled;
        public TareStepCleanupStep(PersistFailedTaring persistFailedTaring, IStep<DosingProcessAbortReason> tareStep)
        {
            _persistFailedTaring = ParameterHelper.ThrowIfNull(persistFailedTaring, "persistFailedTaring");
            _tareStep = ParameterHelper.ThrowIfNull(tareStep, "tareStep");
        }

        public DosingProcessAbortReason? AbortReason { get; private set; }

        public Exception Exception { get; private set; }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // Reads the abort reason of the tare step passed in, so that step must have finished
            // before this one runs.
            if (_tareStep.AbortReason == DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity)
            {
                // The finish callback is captured in the lambda rather than stored in a field, and
                // is called once persisting completes.
                _persistFailedTaring(TargetWeightExceedsCapacityResourceKey,
                    persistResult => { OnTaringFailurePersisted(persistResult, onExecutionFinished); });

                return;
            }

            // No persisting is needed, so the step succeeds at once, even if Cancel was called.
            onExecutionFinished(ProcessOutcome.Success);
        }

        private void OnTaringFailurePersisted(AsyncResult persistResult, Action<ProcessOutcome> onExecutionFinished)
        {
            // The first handler gets a completed result and the second a failed one; each ends the
            // step by calling the finish callback.
            persistResult.HandleWithNotCompleted(completedResult => { FinishStepSuccessfully(onExecutionFinished); },
                failedResult => { FinishStepWithFailure(failedResult, onExecutionFinished); });
        }
        private void FinishStepSuccessfully(Action<ProcessOutcome> onExecutionFinished)
        {
            var processOutcome = ProcessOutcome.Success;
            bool isCanceled;
            lock (_lock)
            {
                isCanceled = _isCanceled;
            }
            // A cancel that came in while persisting turns a successful persist into Canceled,
            // because the comment is already stored.
            if (isCanceled)
            {
                processOutcome = ProcessOutcome.Canceled;
            }
            onExecutionFinished(processOutcome);
        }

        private void FinishStepWithFailure(AsyncResult failedResult, Action<ProcessOutcome> onExecutionFinished)
        {
            try
            {
                // Rethrowing lets the catch clauses below sort the failure by exception type.
                failedResult.RethrowException();
            }
            catch (TransactionAbortedException)
            {
                // An aborted transaction is expected and ends the step as an abort with a reason
                // instead of as an exception.
                AbortReason = DosingProcessAbortReason.PersistingFailed;
                onExecutionFinished(ProcessOutcome.Abort);
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                onExecutionFinished(ProcessOutcome.Exception);
            }
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _isCanceled = true;
            }
        }
    }
}
