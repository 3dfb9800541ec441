/*
 * Prepares the dosing lift before dosing and, when the antistatic kit is enabled, runs the ionizer
 * for a fixed time alongside the lift preparation. Execute starts the ionizer and its one-shot
 * timer, then Prepare picks a target: the configured safe position, a safe position from a saved
 * vial-detect position, a short move down followed by vial detection, or vial detection alone.
 * Lift commands finish through callbacks that chain to the next stage and end in
 * OnTargetPositionReached, which reverts or closes doors. With the ionizer on, Success needs both
 * the timer and the lift path to finish. The second of the two to finish reports the outcome.
 * Every path ends in CallOnExecutionFinishedAction, which stops discharging and takes and clears
 * the finish callback, so it is invoked at most once per Execute; shared state is guarded by
 * _lock.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using log4net;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Math = System.Math;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Implements preparation for dosing - optional ionizer start and movement of dosing lift to safe position.
    /// <para />
    /// <para />
    /// <see cref="Execute"/> must be called from business StateMachine worker.
    /// </summary>
    public class PreparationStep : IStep<DosingProcessAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PreparationStep));

        /// <summary>
        /// The ionizer timer fires once after this many milliseconds; its period is
        /// Timeout.Infinite, so it never repeats.
        /// </summary>
        private const int IonizingTimeInMs = 3000;

        /// <summary>
        /// Guards the mutable fields, which are read and written by the business worker, timer
        /// callbacks, lift result callbacks and Cancel.
        /// </summary>
        [NotNull] private readonly object _lock = new object();

        [NotNull] private readonly IDoorAutomationService _doorAutomationService;
        [NotNull] private readonly IDosingLiftService _dosingLiftService;
        [NotNull] private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        [NotNull] private readonly IReservationProvider<IAntistaticService> _antistaticServiceReservationProvider;

        [NotNull] private readonly ITimerFactory _timerFactory;
        [NotNull] private readonly IWorker _businessWorker;

        /// <summary>
        /// When true, Execute starts external discharging, and Success waits for both the timer and
        /// the lift path; when false, reaching the target position reports Success at once.
        /// </summary>
        private readonly bool _isAntistaticKitAvailableAndEnabled;

        [NotNull] private readonly DosingLiftPositionHelper _dosingLiftPositionHelper;
        /// <summary>
        /// Enables two Prepare branches (the saved vial-detect position and the short move below
        /// the current position) and lets a Failure result clear the saved vial-detect position.
        /// </summary>
        private readonly bool _useLastVialDetectPositionIfVialDetectIsEnabled;

        [NotNull]
        private readonly DosingProcessInfo _dosingProcessInfo;

        /// <summary>
        /// Set by Execute and taken and cleared by CallOnExecutionFinishedAction, so a second
        /// outcome arriving later finds null and is dropped.
        /// </summary>
        [CanBeNull] private Action<ProcessOutcome> _onExecutionFinished;
        /// <summary>
        /// Once set, Cancel returns early, and lift completions report Canceled instead of
        /// continuing.
        /// </summary>
        private bool _stepCanceled;
        /// <summary>
        /// Set before each lift command and cleared when its completed result is handled; Cancel
        /// invokes it to stop the running command, or reports Canceled directly when it is null.
        /// </summary>
        [CanBeNull] private Action _cancelAction;

        /// <summary>
        /// Non-null only while the ionizing period runs; the timer handler and Cancel both dispose
        /// it and set it to null, so the handler returns early if Cancel got there first.
        /// </summary>
        [CanBeNull] private ITimer _ionizerDurationTimer;
        /// <summary>
        /// Rendezvous flag for the ionizer and the lift path: the first to finish sets it, and the
        /// second sees it set and reports Success.
        /// </summary>
        private bool _isIonizerSyncConditionDone;

        [CanBeNull] private Exception _exception;
        /// <summary>
        /// Set only on the Abort outcome, from the converted lift result.
        /// </summary>
        [CanBeNull] private DosingProcessAbortReason? _abortReason;

        /// <param name="useLastVialDetectPositionIfVialDetectIsEnabled">If the <see cref="dosingPositionConfiguration"/> has to
        /// use the vial detection and the preparation step has to move the dosing lift to a <see cref="IDosingLiftService.HasVialDetectedPosition"/> at first.
        /// <para />
        /// The reason of this is that e.g. shortly after the docking of a big DosingHead, the comPort connection is not yet fully up and few
        /// commands are refused.</param>
        public PreparationStep([NotNull] IDoorAutomationService doorAutomationService,
            [NotNull] IDosingLiftService dosingLiftService,
            [NotNull] IReservationProvider<Guid> dosingLiftReservationProvider,
            [NotNull] IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            [NotNull] ITimerFactory timerFactory,
            [NotNull] IWorker businessWorker,
            bool isAntistaticKitAvailableAndEnabled,
            [NotNull] DosingPositionConfiguration dosingPositionConfiguration,
            bool useLastVialDetectPositionIfVialDetectIsEnabled,
            [NotNull] DosingProcessInfo dosingProcessInfo)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, nameof(doorAutomationService));
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, nameof(dosingLiftService));
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, nameof(dosingLiftReservationProvider));
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, nameof(antistaticServiceReservationProvider));
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, nameof(timerFactory));
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, nameof(businessWorker));
            _isAntistaticKitAvailableAndEnabled = isAntistaticKitAvailableAndEnabled;

            // The helper decides whether vial detection is enabled and computes every safe
            // position used below.
            _dosingLiftPositionHelper = new DosingLiftPositionHelper(ParameterHelper.ThrowIfNull(dosingPositionConfiguration, nameof(dosingPositionConfiguration)));

            _useLastVialDetectPositionIfVialDetectIsEnabled = useLastVialDetectPositionIfVialDetectIsEnabled;

            _dosingProcessInfo = ParameterHelper.ThrowIfNull(dosingProcessInfo, nameof(dosingProcessInfo));
        }

        #region IStep members

        /// <summary>
        /// Read by the caller after an Abort outcome; locked because it is written from lift result
        /// callbacks.
        /// </summary>
        [CanBeNull]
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

        /// <summary>
        /// Set on every Exception outcome; CallOnExecutionFinishedAction overwrites it if stopping
        /// discharge fails.
        /// </summary>
        [CanBeNull]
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

        /// <remarks>
        /// The <paramref name="onExecutionFinished"/> can be executed from any thread.
        /// </remarks>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                // Stored before any work because the ionizer failure path right below already
                // reports through it.
                _onExecutionFinished = onExecutionFinished;
            }

            Debug.Assert(_businessWorker.CheckAccess());

            try
            {
                // If starting the ionizer fails, the step ends with Exception and Prepare is never
                // called.
                StartIonizerIfAvailableAndEnabled();
            }
            catch (SpectraException e)
            {
                Exception = e;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                return;
            }

            // The ionizer timer is already running here, so the lift preparation and the ionizing
            // period overlap.
            Prepare();
        }

        #endregion

        private void StartIonizerIfAvailableAndEnabled()
        {
            if (_isAntistaticKitAvailableAndEnabled)
            {
                lock (_lock)
                {
                    // Discharging starts and the timer is created under the lock, so Cancel and
                    // the timer handler see a consistent timer field.
                    _antistaticServiceReservationProvider.Reservation.StartDischargingExternal();
                    _ionizerDurationTimer = _timerFactory.CreateTimer(OnIonizingTimeReached, null, IonizingTimeInMs, System.Threading.Timeout.Infinite);
                }
            }
        }

        private void OnIonizingTimeReached(object state)
        {
            // Timer callbacks arrive on a timer thread; the handler re-posts itself so the outcome
            // is decided on the business worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => OnIonizingTimeReached(state));
                return;
            }

            ProcessOutcome? processOutcome = null;
            lock (_lock)
            {
                // Null means Cancel or an earlier tick already disposed the timer, so nothing is
                // left to do.
                if (_ionizerDurationTimer == null)
                {
                    return;
                }

                _ionizerDurationTimer.Dispose();
                _ionizerDurationTimer = null;

                // The outcome is chosen under the lock but the callback is invoked after the lock
                // is released.
                if (_stepCanceled)
                {
                    processOutcome = ProcessOutcome.Canceled;
                }
                else if (_isIonizerSyncConditionDone)
                {
                    processOutcome = ProcessOutcome.Success;
                }
                else
                {
                    // The timer finished first; Success is reported later by
                    // FinishIfSyncConditionIsDone once the lift path completes.
                    _isIonizerSyncConditionDone = true;
                }
            }

            if (processOutcome.HasValue)
            {
                CallOnExecutionFinishedAction(processOutcome.Value);
            }
        }

        private void Prepare()
        {
            // The home position counts as 0 without querying the lift; the value is kept as
            // LastValidPosition until a target is reached.
            decimal currentPosition = _dosingLiftService.IsInHomePosition() ? 0m : _dosingLiftService.GetCurrentPosition();
            _dosingProcessInfo.LastValidPosition = currentPosition;

            // Without vial detection the lift simply goes to the configured safe position; the
            // vial-detect branches below are tried in order.
            if (!_dosingLiftPositionHelper.IsVialDetectEnabled)
            {
                decimal safePosition = _dosingLiftPositionHelper.CalculateSafePosition();
                decimal moveDistance = Math.Abs(currentPosition - safePosition);
                // Doors move for pressure equalization only for travel of at least 2: current 10.5
                // to safe 12 gives 1.5, so no door move; current 5 to safe 12 gives 7, so the
                // doors move.
                bool openDoorsForPressureEqualization = moveDistance >= 2m;

                MoveLiftToSafePosition(safePosition, openDoorsForPressureEqualization);
                return;
            }

            // use of last vialDetect position - possible for all vialDetect controlled scenarios
            if (_useLastVialDetectPositionIfVialDetectIsEnabled && _dosingLiftService.HasVialDetectedPosition)
            {
                // Reuses the saved vial-detect position instead of detecting again, then moves to
                // the safe position derived from it.
                decimal lastSavedVialDetectPosition = _dosingLiftService.GetVialDetectedPosition();

                decimal lastSavedVialDetectSafePosition = _dosingLiftPositionHelper.CalculateSafePositionWithVialDetection(
                        lastSavedVialDetectPosition);

                decimal moveDistance = Math.Abs(currentPosition - lastSavedVialDetectSafePosition);
                bool openDoorsForPressureEqualization = moveDistance >= 2m;

                MoveLiftToSafePosition(lastSavedVialDetectSafePosition, openDoorsForPressureEqualization);
                return;
            }

            // use of last position & vialDetect (movement cancel) - only for vialDetect & notCraylaAndCraylaType scenario
            if (_useLastVialDetectPositionIfVialDetectIsEnabled && currentPosition != 0m)
            {
                // Move slightly below current position (might be above vial detect sensor and we might not detect vialDetect)
                decimal position = currentPosition - DosingLiftService.MoveAboveSafePosDistance;
                // Clamps at 0: when the current position is smaller than MoveAboveSafePosDistance,
                // the difference is negative and the target becomes 0.
                if (position < 0)
                {
                    position = 0;
                }

                // After this move completes normally, vial detection runs; when no branch matches,
                // vial detection starts at once.
                MoveLiftAboveVialDetectSensor(position);
                return;
            }

            // Move dosing lift to wait for vial (above pan holder vial detection sensor).
            DetectVial();
        }

        /// <summary>
        /// Moves to the given position, then chains into DetectVial unless the move was canceled or
        /// aborted.
        /// </summary>
        private void MoveLiftAboveVialDetectSensor(decimal guaranteedAboveVialDetectionSensorPosition)
        {
            lock (_lock)
            {
                // The cancel action is stored before the command starts, so a Cancel during the
                // move stops the lift.
                _cancelAction = () => _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
                _dosingLiftService.GoToPosition(
                    _dosingLiftReservationProvider.Reservation,
                    guaranteedAboveVialDetectionSensorPosition,
                    gotoPositionResult => gotoPositionResult.Handle(
                        completedResult => OnMoveLiftAboveVialDetectSensorFinishedAndDetectVial(completedResult.Result),
                        canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                        faultedResult =>
                        {
                            // Rethrowing filters the fault: only a SpectraException becomes an
                            // Exception outcome, while any other type escapes the handler.
                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                Exception = faultedResult.Exception;
                                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                            }
                        }));
            }
        }

        private void OnMoveLiftAboveVialDetectSensorFinishedAndDetectVial(DosingLiftResult result)
        {
            bool stepCanceled;
            lock (_lock)
            {
                // The command is over, so a later Cancel finds no cancel action and reports
                // Canceled directly.
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }

            if (stepCanceled || result == DosingLiftResult.Canceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            DosingProcessAbortReason? abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(result);
            if (abortReason.HasValue)
            {
                // IsLiftBlocked and AbortReason are set before the callback, so the caller sees
                // them with the Abort outcome.
                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(result);
                AbortReason = abortReason.Value;
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }

            DetectVial();
        }

        private void DetectVial()
        {
            Debug.Assert(_businessWorker.CheckAccess());

            lock (_lock)
            {
                // With no automatic door configured, doors opened for equalization are left open.
                bool leaveOpenDoorsOpen = !_doorAutomationService.IsAnyAutoDoorConfigured;
                Logger.DebugFormat("DetectVial, leaveOpenDoorsOpen [{0}]", leaveOpenDoorsOpen);
                try
                {
                    _doorAutomationService.MoveDoorsForPressureEqualization(leaveOpenDoorsOpen);
                }
                catch (SpectraException e)
                {
                    Logger.Error("DetectVial(): DoorAutomationService call failed.", e);

                    Exception = e;
                    // The finish call is handed to the business worker rather than invoked here
                    // while _lock is held.
                    _businessWorker.DoTask(() => CallOnExecutionFinishedAction(ProcessOutcome.Exception));
                    return;
                }

                // Detection is canceled the same way as a move, through the stored lift cancel
                // action.
                _cancelAction = () => _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
                _dosingLiftService.DetectVial(
                    _dosingLiftReservationProvider.Reservation,
                    detectVialResult => detectVialResult.Handle(
                        completedResult => OnVialDetected(completedResult.Result),
                        canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                        faultedResult =>
                        {
                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                Exception = faultedResult.Exception;
                                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                            }
                        }));
            }
        }

        private void OnVialDetected(VialDetectionResult vialDetectionResult)
        {
            bool stepCanceled;
            lock (_lock)
            {
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }

            if (stepCanceled || vialDetectionResult.DosingLiftResult == DosingLiftResult.Canceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            DosingProcessAbortReason? abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(vialDetectionResult.DosingLiftResult);
            if (abortReason.HasValue)
            {
                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(vialDetectionResult.DosingLiftResult);
                AbortReason = abortReason;
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }

            // Reached only when the result is neither canceled nor an abort; if VialDetectPosition
            // is null, .Value throws InvalidOperationException.
            decimal vialDetectSafePosition = _dosingLiftPositionHelper.CalculateSafePositionWithVialDetection(vialDetectionResult.VialDetectPosition.Value);

            // A move is needed only when the safe position differs from the detected one; false
            // skips doors because DetectVial already moved them.
            if (vialDetectSafePosition != vialDetectionResult.VialDetectPosition.Value)
            {
                MoveLiftToSafePosition(vialDetectSafePosition, false);
                return;
            }

            // The lift is at its target, so no last valid position is kept.
            _dosingProcessInfo.LastValidPosition = null;
            OnTargetPositionReached();

        }

        private void MoveLiftToSafePosition(decimal position, bool openDoorsForPressureEqualization)
        {
            lock (_lock)
            {
                // Doors move before the lift command is issued; a door failure ends the step
                // without moving the lift.
                if (openDoorsForPressureEqualization)
                {
                    bool leaveOpenDoorsOpen = !_doorAutomationService.IsAnyAutoDoorConfigured;
                    Logger.DebugFormat("MoveLiftToSafePosition, leaveOpenDoorsOpen [{0}]", leaveOpenDoorsOpen);
                    try
                    {
                        _doorAutomationService.MoveDoorsForPressureEqualization(leaveOpenDoorsOpen);
                    }
                    catch (SpectraException e)
                    {
                        Logger.Error("MoveLiftToSafePosition(): DoorAutomationService call failed.", e);

                        Exception = e;
                        _businessWorker.DoTask(() => CallOnExecutionFinishedAction(ProcessOutcome.Exception));
                        return;
                    }
                }

                // Same cancel wiring as the other lift commands; the completed result goes to
                // OnMoveLiftToSafePositionFinished.
                _cancelAction = () => _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
                _dosingLiftService.GoToPosition(
                    _dosingLiftReservationProvider.Reservation,
                    position,
                    gotoPositionResult => gotoPositionResult.Handle(
                        completedResult => OnMoveLiftToSafePositionFinished(completedResult.Result),
                        canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                        faultedResult =>
                        {
                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                Exception = faultedResult.Exception;
                                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                            }
                        }));
            }
        }

        private void OnMoveLiftToSafePositionFinished(DosingLiftResult result)
        {
            bool stepCanceled;
            lock (_lock)
            {
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }

            if (stepCanceled || result == DosingLiftResult.Canceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            // Cleared on both success and abort once the move completed.
            _dosingProcessInfo.LastValidPosition = null;
            DosingProcessAbortReason? abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(result);
            if (!abortReason.HasValue)
            {
                OnTargetPositionReached();
            }
            else
            {
                // if the error occurs when there is no last setPosition, but vial detect position instead,
                // and one of these 'noDevice' errors occurs, the then last setPosition has to be cleared and the dosingProcess has to be restarted
                if (_useLastVialDetectPositionIfVialDetectIsEnabled &&
                    _dosingLiftPositionHelper.IsVialDetectEnabled &&
                    result == DosingLiftResult.Failure)
                {
                    // Only a Failure result clears the saved position; other abort results keep
                    // it.
                    _dosingLiftService.ClearVialDetectedPosition();
                }

                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(result);
                AbortReason = abortReason.Value;
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }
        }

        private void OnTargetPositionReached()
        {
            Logger.Debug("OnTargetPositionReached");

            try
            {
                // With automatic doors the linear doors are closed; otherwise the
                // pressure-equalization door moves are undone.
                if (_doorAutomationService.IsAnyAutoDoorConfigured)
                {
                    _doorAutomationService.CloseAllLinearDoorsIfAnyAutoDoor();
                }
                else
                {
                    _doorAutomationService.RevertDoorMovementsForPressureEqualization();
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("OnTargetPositionReached(): DoorAutomationService call failed.", e);

                Exception = e;
                // A door failure reports Exception even though the lift reached its target.
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                return;
            }

            // With the ionizer on, Success may still wait for the timer through the rendezvous
            // flag.
            if (_isAntistaticKitAvailableAndEnabled)
            {
                FinishIfSyncConditionIsDone();
            }
            else
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
        }

        /// <summary>
        /// Lift-side counterpart of the timer handler: the first arrival sets the flag, and the
        /// second reports Success.
        /// </summary>
        private void FinishIfSyncConditionIsDone()
        {
            ProcessOutcome? processOutcome = null;
            lock (_lock)
            {
                if (_isIonizerSyncConditionDone)
                {
                    processOutcome = ProcessOutcome.Success;
                }
                else
                {
                    _isIonizerSyncConditionDone = true;
                }
            }

            if (processOutcome.HasValue)
            {
                CallOnExecutionFinishedAction(processOutcome.Value);
            }
        }

        public void Cancel()
        {
            Action cancelAction;
            lock (_lock)
            {
                // Cancel is idempotent; repeated calls do nothing.
                if (_stepCanceled)
                {
                    return;
                }

                _stepCanceled = true;
                cancelAction = _cancelAction;
                _cancelAction = null;

                // Disposing the timer stops the ionizing period, so the timer handler cannot
                // report later.
                if (_ionizerDurationTimer != null)
                {
                    _ionizerDurationTimer.Dispose();
                    _ionizerDurationTimer = null;
                }

                // With no lift command running, cancelling means reporting Canceled directly.
                cancelAction = cancelAction ?? (() => CallOnExecutionFinishedAction(ProcessOutcome.Canceled));
            }

            // Invoked outside the lock; a lift cancel then reports Canceled through the command's
            // result callback.
            cancelAction();
        }

        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            try
            {
                // Discharging is stopped on every outcome, even when the kit is disabled; a
                // failure turns any outcome into Exception.
                _antistaticServiceReservationProvider.Reservation.StopDischargingExternal();
            }
            catch (SpectraException e)
            {
                Exception = e;
                processOutcome = ProcessOutcome.Exception;
            }

            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                // Take-and-clear under the lock: only the first caller gets the callback, so each
                // outcome after the first is dropped.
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
