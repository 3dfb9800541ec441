/*
 * Runs an optional tap phase before dosing: it reads the powder algorithm data for the reserved
 * dosing head, and only if TapBeforeDosing is set does it tap, wait, stop and pause. Tapping
 * starts on the reserved dosing module, a one-shot timer stops it, and a second one-shot timer
 * holds a short pause before success is reported. Timer callbacks are moved onto the business
 * worker before they do anything. Cancel, the asynchronous read and both timers share state under
 * one lock. The finish callback is handed out at most once, so only the first outcome reached is
 * reported.
 */
using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using ITimerFactory = PRIRONOR.DaVinci.Base.Threading.ITimerFactory;
using ITimer = PRIRONOR.DaVinci.Base.Threading.ITimer;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class TapStep : IStep<DosingProcessAbortReason>
    {
        /// <summary>
        /// Intensity passed to Tap while tapping; StopTapper sends 0 to switch the tapper off.
        /// </summary>
        private const byte TapperIntensity = 25;
        /// <summary>
        /// Converted to milliseconds for the stop timer, so 6 gives a due time of 6000 ms.
        /// </summary>
        private const int TapBeforeDoseTimeInS = 6;
        /// <summary>
        /// Converted to milliseconds for the pause timer, so 1 gives a due time of 1000 ms.
        /// </summary>
        private const int PauseTimeInS = 1;

        private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _businessWorker;

        private readonly object _lock = new object();

        private Action<ProcessOutcome> _onExecutionFinished;
        /// <summary>
        /// Set only by Cancel; the read, stop and pause paths check it before moving on to their
        /// next phase.
        /// </summary>
        private bool _stepCanceled;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;
        /// <summary>
        /// Non-null only while tapping; Cancel uses it to tell that the tapper must be stopped now.
        /// </summary>
        private ITimer _tapperDurationTimer;
        /// <summary>
        /// Non-null only during the pause after tapping; Cancel uses it to tell that the pause must
        /// end now.
        /// </summary>
        private ITimer _pauseDurationTimer;

        public TapStep(IReservationProvider<Guid> dosingHeadReservationProvider,
            IDosingModuleService dosingModuleService, IReservationProvider<Guid> dosingModuleReservationProvider,
            IPowderDosingHeadDataService powderDosingHeadDataService, ITimerFactory timerFactory,
            IWorker businessWorker)
        {
            _dosingHeadReservationProvider =
                ParameterHelper.ThrowIfNull(dosingHeadReservationProvider, "dosingHeadReservationProvider");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingModuleReservationProvider =
                ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
            _powderDosingHeadDataService =
                ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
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

        /// <summary>
        /// The callback is stored before the read starts, because the read result may arrive and
        /// finish the step at once.
        /// </summary>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            LoadDosingAlgorithmData();
        }

        private void LoadDosingAlgorithmData()
        {
            // The read is asynchronous; its result is routed by outcome to loading, cancellation
            // or an RFID abort.
            _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(_dosingHeadReservationProvider.Reservation,
                powderAlgorithmDataReadResult =>
                {
                    powderAlgorithmDataReadResult.Handle(
                        completed => { OnDosingAlgorithmDataLoaded(completed.Result); },
                        canceled => { CallOnExecutionFinishedAction(ProcessOutcome.Canceled); },
                        faulted =>
                        {
                            try
                            {
                                // Rethrowing inside try lets the catch sort the failure by type; a
                                // SpectraException counts as an RFID tag error.
                                faulted.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                AbortReason = DosingProcessAbortReason.RfidTagError;
                                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                            }
                        });
                });
        }

        private void OnDosingAlgorithmDataLoaded(PowderAlgorithmParameterData powderAlgorithmParameterData)
        {
            bool stepCanceled;
            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }

            // Cancel may arrive while the read is still running; no timer exists yet, so only this
            // flag stops the tapper from starting.
            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            // When no tap is wanted, the step succeeds without touching the dosing module.
            if (powderAlgorithmParameterData.TapBeforeDosing)
            {
                StartTapper();
            }
            else
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
        }

        private void StartTapper()
        {
            try
            {
                // If Tap throws, no timer is created and the step ends with the Exception outcome.
                _dosingModuleService.Tap(_dosingModuleReservationProvider.Reservation, TapperIntensity);
                lock (_lock)
                {
                    // Stored under the lock so that Cancel sees a running tap and stops it at once
                    // instead of waiting the 6 s.
                    _tapperDurationTimer = _timerFactory.CreateTimer(OnStopTapper, null,
                        TapBeforeDoseTimeInS*1000,
                        Timeout.Infinite);
                }
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }
        }

        private void OnStopTapper(object state)
        {
            // The timer may fire on another thread; the call is re-queued onto the business
            // worker, which runs it again and then passes this check.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => OnStopTapper(state));
                return;
            }

            StopTapper();
        }

        /// <summary>
        /// Reached from the stop timer or from Cancel; the timer is disposed and cleared first, so
        /// a later Cancel no longer sees a running tap.
        /// </summary>
        private void StopTapper()
        {
            bool stepCanceled;

            lock (_lock)
            {
                if (_tapperDurationTimer != null)
                {
                    _tapperDurationTimer.Dispose();
                    _tapperDurationTimer = null;
                }
            }

            try
            {
                // Intensity 0 switches the tapper off; a failure here ends the step with Exception
                // and skips the pause.
                _dosingModuleService.Tap(_dosingModuleReservationProvider.Reservation, 0);
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                return;
            }

            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }

            // The tapper is always switched off before a cancel is reported, so a canceled step
            // never leaves it running.
            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            StartPause();
        }

        private void StartPause()
        {
            lock (_lock)
            {
                // Like the tap timer, this field lets Cancel end the 1 s pause early.
                _pauseDurationTimer = _timerFactory.CreateTimer(OnPauseFinished, null, PauseTimeInS*1000,
                    Timeout.Infinite);
            }
        }

        private void OnPauseFinished(object state)
        {
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => OnPauseFinished(state));
                return;
            }

            bool stepCanceled;

            // Clearing the timer and reading the flag in one lock keeps the two consistent with
            // Cancel.
            lock (_lock)
            {
                if (_pauseDurationTimer != null)
                {
                    _pauseDurationTimer.Dispose();
                    _pauseDurationTimer = null;
                }

                stepCanceled = _stepCanceled;
            }

            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        /// <summary>
        /// Before the read completes or before a timer starts, Cancel only sets the flag; the next
        /// callback then reports Canceled.
        /// </summary>
        public void Cancel()
        {
            bool cancelTapperNow;
            bool cancelPauseNow;

            lock (_lock)
            {
                _stepCanceled = true;
                cancelTapperNow = _tapperDurationTimer != null;
                cancelPauseNow = _pauseDurationTimer != null;
            }

            // At most one of the two timers is expected to be set; stopping the tapper takes
            // priority, and the pause is ended by calling its handler directly.
            if (cancelTapperNow)
            {
                StopTapper();
            }
            else if (cancelPauseNow)
            {
                OnPauseFinished(null);
            }
        }

        /// <summary>
        /// The stored delegate is swapped to null under the lock, so if a timer and Cancel both
        /// reach this point, only the first caller reports an outcome.
        /// </summary>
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
