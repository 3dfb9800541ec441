namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps
{
    using System;
    using Base.Process;
    using Base.Progress;
    using Base.ResourceManagement;
    using BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// ECA process step for stopping all ionizers.
    /// </summary>
    public class StoppingAllIonizersStep : IStep<StaticChargeAvoidanceAbortReason>
    {
        /// <summary>
        /// synchronization lock.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The antistatic service reservation provider.
        /// </summary>
        private readonly IReservationProvider<PRIRONOR.DaVinci.BusinessLogic.Antistatic.IAntistaticService> _antistaticServiceReservationProvider;

        /// <summary>
        /// The static detect mode.
        /// </summary>
        private readonly StaticDetectMode? _staticDetectMode;

        /// <summary>
        /// Action on execution finished.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;
        
        /// <summary>
        /// Is the step execution have been canceled.
        /// </summary>
        private bool _isStepCanceled;

        /// <summary>
        /// Is the step execution indicator for external ionizer stopping is finished.
        /// </summary>
        private bool _isStopDischargingExternalFinished;

        /// <summary>
        /// Is the step execution indicator for internal ionizer stopping is finished.
        /// </summary>
        private bool _isStopDischargingInternalFinished;

        /// <summary>
        /// The exception indicating the reason that the step has been finished.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoppingAllIonizersStep"/> class.
        /// </summary>
        /// <param name="antistaticServiceReservationProvider">The antistatic service reservation provider.</param>
        /// <param name="staticDetectMode">The static detect mode.</param>
        public StoppingAllIonizersStep(
            IReservationProvider<PRIRONOR.DaVinci.BusinessLogic.Antistatic.IAntistaticService> antistaticServiceReservationProvider,
            StaticDetectMode? staticDetectMode)
        {
            _antistaticServiceReservationProvider = antistaticServiceReservationProvider.ThrowIfNull("antistaticServiceReservationProvider");
            _staticDetectMode = staticDetectMode;
        }

        /// <summary>
        /// Gets the abort reason (optional).
        /// </summary>
        /// <value>
        /// The abort reason.
        /// </value>
        public StaticChargeAvoidanceAbortReason? AbortReason
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the exception indicating the reason that the step has been finished.
        /// </summary>
        /// <value>
        /// The exception. <c>null</c> if not available.
        /// </value>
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

        /// <summary>
        /// Cancels this step.
        /// </summary>
        /// <exception cref="Exception">Any exception that stops cancellation of the step.</exception>
        public void Cancel()
        {
            lock (_lock)
            {
                _isStepCanceled = true;
            }
        }

        /// <summary>
        /// Executes this step.
        /// </summary>
        /// <param name="onExecutionFinished">An action that needs to be called when the step execution is finished.</param>
        /// <exception cref="Exception">Any exception that stops execution of the step.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }
            
            _antistaticServiceReservationProvider.Reservation.StopDischargingExternal(OnStopDischargingExternalFinished);

            if (_staticDetectMode != null && _staticDetectMode.Value == StaticDetectMode.Enabled)
            {
                try
                {
                    _antistaticServiceReservationProvider.Reservation.StopDischargingInternal(OnStopDischargingInternalFinished);
                }
                catch (SpectraException e)
                {
                    Exception = e;                        
                    CallOnExecutionFinishedAction(ProcessOutcome.Failed);
                }
            }
            else
            {
                lock (_lock)
                {
                    _isStopDischargingInternalFinished = true;
                }
            }
            FinishExecutionIfDone();
        }

        /// <summary>
        /// Callback function called on stopping external ionizer is finished.
        /// </summary>
        private void OnStopDischargingExternalFinished()
        {
            lock (_lock)
            {
                _isStopDischargingExternalFinished = true;
            }
            FinishExecutionIfDone();
        }

        /// <summary>
        /// Callback function called on stopping internal ionizer is finished.
        /// </summary>
        private void OnStopDischargingInternalFinished()
        {
            lock (_lock)
            {
                _isStopDischargingInternalFinished = true;
            }
            FinishExecutionIfDone();
        }

        /// <summary>
        /// Checks if execution is finished and making the appropriate calls to step execution finished action.
        /// </summary>
        private void FinishExecutionIfDone()
        {
            bool isStopDischargingExternalFinished;
            bool isStopDischargingInternalFinished;
            bool isStepCanceled;
            lock (_lock)
            {
                isStopDischargingExternalFinished = _isStopDischargingExternalFinished;
                isStopDischargingInternalFinished = _isStopDischargingInternalFinished;
                isStepCanceled = _isStepCanceled;
            }
           
            // Step has not finished execution yet.
            if (!isStopDischargingExternalFinished || !isStopDischargingInternalFinished)
            {
                return;    
            }
            
            // Step execution was canceled.
            ProcessOutcome processOutcome = isStepCanceled ? ProcessOutcome.Cancelled : ProcessOutcome.Successful;
            CallOnExecutionFinishedAction(processOutcome);
        }

        /// <summary>
        /// Calls on execution finished action.
        /// </summary>
        /// <param name="processOutcome">Process outcome.</param>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }
            if (onExecutionFinished != null)
            {
                onExecutionFinished(processOutcome);
            }
        }
    }
}
