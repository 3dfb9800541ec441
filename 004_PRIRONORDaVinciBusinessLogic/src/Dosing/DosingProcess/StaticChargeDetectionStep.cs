/*
 * Runs a static-charge detection against a weight threshold on the reserved detection service and
 * turns its result into a step outcome. Execute first checks for a wrong drip tray. In that case
 * it records an Unknown result and goes straight to FailedAndWaitingForContinuation without
 * detecting. Otherwise detection starts asynchronously. OnHandleStaticDetectionFinished stores the
 * result and finishes with Success for BelowThreshold. Any other status either ends the step with
 * StaticDetectionFailed recorded or enters the waiting state, depending on abortStepIfFailed.
 * While the step waits, Continue reports Success and Cancel reports Canceled. All state sits under
 * _lock, and the stored callback is cleared on first use, so one outcome is reported.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class StaticChargeDetectionStep : IStep<DosingProcessAbortReason>, IStepResult<StaticDetectionResult>, IStepResult, IStepState<StaticChargeDetectionState>, IStepState, IStaticChargeDetectionStep
    {
        public StaticChargeDetectionStep(
            IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider,
            Weight staticDetectionThreshold,
            bool abortStepIfFailed)
        {
            _staticDetectionServiceReservationProvider =
                ParameterHelper.ThrowIfNull(staticDetectionServiceReservationProvider, "staticDetectionServiceReservationProvider");

            _staticDetectionThreshold = ParameterHelper.ThrowIfNull(staticDetectionThreshold, "staticDetectionThreshold");
            _abortStepIfFailed = abortStepIfFailed;
        }

        /// <summary>
        /// Returns null for any type other than StaticDetectionResult, unlike GetState, which
        /// throws. Result itself stays null until detection finishes or a wrong drip tray is found.
        /// </summary>
        public object GetResult(Type resultType)
        {
            if (resultType != typeof (StaticDetectionResult))
            {
                return null;
            }

            return Result;
        }

        public StaticDetectionResult Result
        {
            get
            {
                lock (_lock)
                {
                    return _result;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _result = value;
                }
            }
        }

        public event EventHandler StateChanged;

        /// <summary>
        /// Only StaticChargeDetectionState is supported; any other type throws
        /// InvalidOperationException.
        /// </summary>
        public object GetState(Type stateType)
        {
            if (stateType != typeof(StaticChargeDetectionState))
            {
                throw new InvalidOperationException("Invalid type.");
            }

            return State;
        }

        public StaticChargeDetectionState State
        {
            get
            {
                lock (_lock)
                {
                    return _state;
                }
            }
            // StateChanged is raised after the lock is released, so handlers reading State from
            // another thread are not blocked.
            private set
            {
                lock (_lock)
                {
                    _state = value;
                }
                FireStateChanged();
            }
        }

        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lock)
                {
                    return _abortReason;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _abortReason = value;
                }
            }
        }

        public Exception Exception
        {
            get
            {
                lock (_lock)
                {
                    return _exception;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _exception = value;
                }
            }
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            // Checked before detection starts. With a wrong tray the step does not finish by
            // itself and waits for Continue or Cancel.
            if (_staticDetectionServiceReservationProvider.Reservation.IsWrongDripTrayMounted)
            {
                HandleWrongDripTrayMounted();
                return;
            }

            StartDetection();
        }

        private void HandleWrongDripTrayMounted()
        {
            Result = new StaticDetectionResult(DetectionStatus.Unknown, true);
            State = StaticChargeDetectionState.FailedAndWaitingForContinuation;
        }

        private void StartDetection()
        {
            ProcessOutcome? stepOutcome = null;
            lock (_lock)
            {
                try
                {
                    // The lock is held across StartDetection, so Cancel and the finish handler
                    // wait until the start returns and always see _cancelAction.
                    _cancelAction = () => _staticDetectionServiceReservationProvider.Reservation.CancelDetection();
                    _staticDetectionServiceReservationProvider.Reservation.StartDetection(_staticDetectionThreshold, OnHandleStaticDetectionFinished);
                }
                catch (SpectraException e)
                {
                    Exception = e;
                    stepOutcome = ProcessOutcome.Exception;
                }
            }

            // The callback runs outside the lock, after the failed start has been recorded.
            if (stepOutcome != null)
            {
                CallOnExecutionFinishedAction(stepOutcome.Value);
            }
        }

        /// <summary>
        /// Called by the detection service. Clearing _cancelAction first means a later Cancel no
        /// longer calls CancelDetection for a finished run.
        /// </summary>
        private void OnHandleStaticDetectionFinished(DetectionStatus detectionStatus, Weight weighingError)
        {
            bool stepCanceled;
            lock (_lock)
            {
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }

            ProcessOutcome? stepOutcome = null;

            // A canceled run stores no result; only Canceled is reported.
            if (stepCanceled)
            {
                stepOutcome = ProcessOutcome.Canceled;
            }
            else
            {
                Result = new StaticDetectionResult(detectionStatus, weighingError);
                // Example: a BelowThreshold result gives Success, while any other status takes the
                // failure branch chosen by _abortStepIfFailed.
                if (detectionStatus == DetectionStatus.BelowThreshold)
                {
                    stepOutcome = ProcessOutcome.Success;
                }
                else
                {
                    if (_abortStepIfFailed == true)
                    {
                        AbortReason = DosingProcessAbortReason.StaticDetectionFailed;
                        stepOutcome = ProcessOutcome.Exception;
                    }
                    else
                    {
                        // No outcome is reported here; the callback stays stored until Continue or
                        // Cancel uses it.
                        State = StaticChargeDetectionState.FailedAndWaitingForContinuation;
                    }
                }
            }

            if (stepOutcome != null)
            {
                CallOnExecutionFinishedAction(stepOutcome.Value);
            }
        }

        /// <summary>
        /// Allowed only in FailedAndWaitingForContinuation, otherwise it throws. State is not
        /// reset, so a repeated Continue finds the callback already cleared and does nothing.
        /// </summary>
        public void Continue()
        {
            bool currentlyWaitingForContinuation;
            lock (_lock)
            {
                currentlyWaitingForContinuation = _state == StaticChargeDetectionState.FailedAndWaitingForContinuation;
            }

            if (!currentlyWaitingForContinuation)
            {
                throw new InvalidOperationException("Cannot continue if not waiting for continuation");
            }

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        /// <summary>
        /// If the step is waiting, no detection is running, so Canceled is reported at once.
        /// Otherwise CancelDetection is requested, and the finish handler reports Canceled because
        /// _stepCanceled is set. Before Execute, or after detection has finished, only the flag
        /// changes.
        /// </summary>
        public void Cancel()
        {
            Action cancelAction;
            bool waitingForContinuation;
            lock (_lock)
            {
                _stepCanceled = true;
                cancelAction = _cancelAction;
                waitingForContinuation = _state == StaticChargeDetectionState.FailedAndWaitingForContinuation;
            }
            if (waitingForContinuation)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }
            if (cancelAction != null)
            {
                cancelAction();
            }
        }

        /// <summary>
        /// Take-and-clear under the lock ensures that, of Continue, Cancel and the finish handler,
        /// only the first invokes the callback.
        /// </summary>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> action;

            lock (_lock)
            {
                action = _onExecutionFinished;
                _onExecutionFinished = null;
            }

            if (action != null)
            {
                action(processOutcome);
            }
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a null call.
        /// </summary>
        private void FireStateChanged()
        {
            var h = StateChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        private readonly IReservationProvider<IStaticDetectionService> _staticDetectionServiceReservationProvider;
        private readonly Weight _staticDetectionThreshold;
        private readonly bool _abortStepIfFailed;
        private bool _stepCanceled;
        /// <summary>
        /// Non-null only while a started detection has not yet reported back.
        /// </summary>
        private Action _cancelAction;
        private Action<ProcessOutcome> _onExecutionFinished;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;
        private StaticChargeDetectionState _state;
        private StaticDetectionResult _result;
        private readonly object _lock = new object();
    }
}
