/*
 * Saves the result of a dosing run as a process step and exposes whether saving worked as its own
 * step result. Execute reads the optional static detection result and the dose step's result,
 * passes both to the persist delegate, and finishes in the delegate's callback. A completed save
 * sets Succeeded and reports Success, or Canceled if Cancel was called before completion. A failed
 * save sets Failed and maps a TransactionAbortedException to Abort with PersistingFailed, and a
 * SpectraException to the Exception outcome. Cancel does not stop the save; it only changes the
 * outcome a successful save reports.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Transactions;
    using System;

    public class PersistDosingResultStep : IStep<DosingProcessAbortReason>, IStepResult<PersistDosingResultState>
    {
        private readonly PersistDosingResult _persistDosingResult;
        /// <summary>
        /// Optional: unlike the other two arguments, null is accepted here, and Execute then passes
        /// a null static detection result.
        /// </summary>
        private readonly IStepResult<StaticDetectionResult> _staticChargeDetectionStepResult;
        private readonly IStepResult<DosingProcessResult> _doseStepResult;

        private bool _isCanceled;
        /// <summary>
        /// Keeps its default value until the save finishes. It is read and written only through
        /// Result, under the lock.
        /// </summary>
        private PersistDosingResultState _dosingProcessResult;

        private readonly object _lock = new object();

        public PersistDosingResultStep(PersistDosingResult persistDosingResult, IStepResult<StaticDetectionResult> staticChargeDetectionStepResult, IStepResult<DosingProcessResult> doseStepResult)
        {
            _persistDosingResult = ParameterHelper.ThrowIfNull(persistDosingResult, "persistDosingResult");
            _staticChargeDetectionStepResult = staticChargeDetectionStepResult;
            _doseStepResult = ParameterHelper.ThrowIfNull(doseStepResult, "doseStepResult");
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // Results of earlier steps are read only when Execute runs, so those steps must
            // already have produced them.
            StaticDetectionResult? staticDetectionResult = null;
            if (_staticChargeDetectionStepResult != null)
            {
                staticDetectionResult = _staticChargeDetectionStepResult.Result;
            }

            _persistDosingResult(staticDetectionResult, _doseStepResult.Result, (AsyncResult persistResult) => { OnDosingResultPersisted(persistResult, onExecutionFinished); });
        }

        private void OnDosingResultPersisted(AsyncResult persistResult, Action<ProcessOutcome> onExecutionFinished)
        {
            // The second handler receives any result that did not complete and sends it down the
            // failure path.
            persistResult.HandleWithNotCompleted((AsyncResult completedResult) => { FinishStepSuccessfully(onExecutionFinished); }, (AsyncResult failedResult) => { FinishStepWithFailure(failedResult, onExecutionFinished); });
        }

        private void FinishStepSuccessfully(Action<ProcessOutcome> onExecutionFinished)
        {
            var processOutcome = ProcessOutcome.Success;
            var isCanceled = false;
            // The cancel flag is read once under the lock. A Cancel that arrives after this read
            // no longer affects the outcome.
            lock (_lock)
            {
                isCanceled = _isCanceled;
            }

            if (isCanceled)
            {
                processOutcome = ProcessOutcome.Canceled;
            }

            // Succeeded is recorded even when the outcome is Canceled, because the save itself
            // completed.
            Result = PersistDosingResultState.Succeeded;
            onExecutionFinished(processOutcome);
        }

        private void FinishStepWithFailure(AsyncResult failedResult, Action<ProcessOutcome> onExecutionFinished)
        {
            try
            {
                // Failed is set before rethrowing, so it holds whichever catch runs. An exception
                // of neither caught type escapes without onExecutionFinished being called.
                Result = PersistDosingResultState.Failed;
                failedResult.RethrowException();
            }
            catch (TransactionAbortedException)
            {
                AbortReason = DosingProcessAbortReason.PersistingFailed;
                onExecutionFinished(ProcessOutcome.Abort);
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                onExecutionFinished(ProcessOutcome.Exception);
            }
        }

        public DosingProcessAbortReason? AbortReason { get; private set; }

        public Exception Exception { get; private set; }

        public void Cancel()
        {
            lock (_lock)
            {
                _isCanceled = true;
            }
        }

        public PersistDosingResultState Result
        {
            get
            {
                lock (_lock)
                {
                    return _dosingProcessResult;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _dosingProcessResult = value;
                }
            }
        }

        /// <summary>
        /// Non-generic lookup. Only the PersistDosingResultState type yields a value, returned
        /// boxed; any other type gives null.
        /// </summary>
        public object GetResult(Type resultType)
        {
            if (resultType != typeof(PersistDosingResultState))
            {
                return null;
            }
            return Result;
        }
    }
}
