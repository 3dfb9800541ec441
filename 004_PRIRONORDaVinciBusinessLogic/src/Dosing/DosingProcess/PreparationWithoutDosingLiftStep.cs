/*
 * Closes the linear doors when any auto door exists, then optionally runs the antistatic ionizer
 * for a fixed time before reporting how the step ended. When the antistatic kit is available and
 * enabled, Execute starts external discharging and creates a timer; when that timer fires, its
 * callback moves onto the business worker and calls StopDischarging. When the kit is off,
 * StopDischarging runs at once. Cancel also ends in StopDischarging. The callback, cancel flag,
 * timer and exception are shared across threads under _lock, and the callback is taken and cleared
 * on first use, so at most one outcome is reported.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class PreparationWithoutDosingLiftStep : IStep<DosingProcessAbortReason>
    {
        /// <summary>
        /// Ionizing duration passed to the timer factory; StopDischarging runs when it elapses,
        /// unless Cancel has already stopped the ionizer.
        /// </summary>
        private const int IonizingTimeInMs = 3000;
        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IReservationProvider<IAntistaticService> _antistaticServiceReservationProvider;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// When false, no ionizing takes place, but StopDischargingExternal is still called before
        /// the step reports its outcome.
        /// </summary>
        private readonly bool _isAntistaticKitAvailableAndEnabled;
        private readonly object _lock = new object();

        /// <summary>
        /// Set by Execute and cleared by CallOnExecutionFinishedAction, so a second finish path
        /// finds null and reports nothing.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;
        /// <summary>
        /// Set by Cancel and read by the timer callback and StopDischarging, so a canceled run
        /// reports Canceled instead of Success.
        /// </summary>
        private bool _stepCanceled;
        /// <summary>
        /// Non-null only from creation until StopDischarging disposes it.
        /// </summary>
        private ITimer _ionizerDurationTimer;
        private Exception _exception;

        public PreparationWithoutDosingLiftStep(IDoorAutomationService doorAutomationService, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, ITimerFactory timerFactory, IWorker businessWorker, bool isAntistaticKitAvailableAndEnabled)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, "antistaticServiceReservationProvider");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _isAntistaticKitAvailableAndEnabled = isAntistaticKitAvailableAndEnabled;
        }

        #region Implementation of IStep<out DosingProcessAbortReason,out _>

        /// <summary>
        /// Always null: this step ends only with Success, Canceled or Exception and never aborts.
        /// </summary>
        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lock)
                {
                    return null;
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

        /// <summary>
        /// The callback is stored before any work starts, so a failure or the disabled-kit path can
        /// report through it.
        /// </summary>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            CloseDoorsAndStartIonizing();
        }

        private void CloseDoorsAndStartIonizing()
        {
            // Doors are closed in both branches, before the kit flag is checked.
            _doorAutomationService.CloseAllLinearDoorsIfAnyAutoDoor();

            if (_isAntistaticKitAvailableAndEnabled)
            {
                try
                {
                    // Start and timer creation share the lock, so a concurrent StopDischarging
                    // either runs first or sees and disposes the new timer. If Cancel got there
                    // first, the timer callback later sees _stepCanceled and returns.
                    lock (_lock)
                    {
                        _antistaticServiceReservationProvider.Reservation.StartDischargingExternal();
                        _ionizerDurationTimer = _timerFactory.CreateTimer(OnIonizingTimeReached, null, IonizingTimeInMs, -1);
                    }
                }
                catch (SpectraException e)
                {
                    Exception = e;
                    CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                }
            }
            else
            {
                // With the kit disabled, this reports Success at once, or Canceled if Cancel came
                // earlier.
                StopDischarging();
            }
        }

        /// <summary>
        /// Timer callback: if it is not already on the business worker, it queues itself there and
        /// returns, so the stop sequence runs on that worker.
        /// </summary>
        private void OnIonizingTimeReached(object state)
        {
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => { OnIonizingTimeReached(state); });
                return;
            }

            lock (_lock)
            {
                // Cancel has already run StopDischarging and reported, so nothing more is done.
                if (_stepCanceled)
                {
                    return;
                }
            }

            StopDischarging();
        }

        /// <summary>
        /// The flag is set before stopping, so StopDischarging reports Canceled, or Exception if
        /// the stop call fails.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                _stepCanceled = true;
            }

            StopDischarging();
        }

        /// <summary>
        /// The timer is disposed and the cancel flag is read under the lock. The device call and
        /// the callback then run outside it. Example: the timer ends first and reports Success; a
        /// later Cancel calls StopDischargingExternal again but finds no callback to invoke.
        /// </summary>
        private void StopDischarging()
        {
            bool stepCanceled;
            lock (_lock)
            {
                if (_ionizerDurationTimer != null)
                {
                    _ionizerDurationTimer.Dispose();
                    _ionizerDurationTimer = null;
                }

                stepCanceled = _stepCanceled;
            }

            try
            {
                _antistaticServiceReservationProvider.Reservation.StopDischargingExternal();
            }
            catch (SpectraException e)
            {
                Exception = e;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                return;
            }

            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        /// <summary>
        /// The callback is taken and cleared under the lock, then invoked outside it, so a
        /// concurrent second caller gets null.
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

        #endregion
    }
}
