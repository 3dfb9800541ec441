namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps
{
    using System;
    using Base.Process;
    using Base.Progress;
    using Base.ResourceManagement;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// Internal ionization step.
    /// </summary>
    public class InternalIonizingStep : IStep<StaticChargeAvoidanceAbortReason>
    {
        /// <summary>
        /// Synchronization object.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The antistatic service reservation provider.
        /// </summary>
        private readonly IReservationProvider<PRIRONOR.DaVinci.BusinessLogic.Antistatic.IAntistaticService> _antistaticServiceReservationProvider;

        /// <summary>
        /// The maximum duration of activating the internal ionizer.
        /// </summary>
        private readonly int _maxIonizingDurationInSeconds;

        /// <summary>
        /// Action on execution finished.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;

        /// <summary>
        /// Indicates the step has been canceled.
        /// </summary>
        private bool _stepCanceled;

        /// <summary>
        /// The exception indicating the reason that the step has been finished.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalIonizingStep"/> class.
        /// </summary>
        /// <param name="antistaticServiceReservationProvider">The antistatic service reservation provider.</param>
        /// <param name="maxIonizingDurationInSeconds">The maximum duration of activating the internal ionizer.</param>
        public InternalIonizingStep(IReservationProvider<PRIRONOR.DaVinci.BusinessLogic.Antistatic.IAntistaticService> antistaticServiceReservationProvider,  int maxIonizingDurationInSeconds)
        {
            _antistaticServiceReservationProvider = antistaticServiceReservationProvider.ThrowIfNull("antistaticServiceReservationProvider");
            _maxIonizingDurationInSeconds = maxIonizingDurationInSeconds;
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
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        public void Cancel()
        {
            lock (_lock)
            {
                _stepCanceled = true;
            }
            _antistaticServiceReservationProvider.Reservation.StopDischargingInternal();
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

            try
            {
                _antistaticServiceReservationProvider.Reservation.StartTimedDischargingInternal(_maxIonizingDurationInSeconds, OnTimedDischargingFinished);
            }
            catch (SpectraException e)
            {
                Exception = e;
                CallOnExecutionFinishedAction(ProcessOutcome.Failed);
            }
        }

        /// <summary>
        /// Handler that gets called when internal ionizer finished activating.
        /// </summary>
        private void OnTimedDischargingFinished()
        {
            bool stepCanceled;
            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }
            ProcessOutcome outcome = stepCanceled ? ProcessOutcome.Cancelled : ProcessOutcome.Successful;      
            CallOnExecutionFinishedAction(outcome);
        }

        /// <summary>
        /// Calls on execution finished action and resets the action property.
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
