/*
 * Runs as an asynchronous step. Execute stores the completion callback. For a powder head with
 * RFID access it then pauses the dosing stream and reads the head's production data before moving;
 * in every other supported case it moves straight away. MoveLiftToDosingPosition computes a target
 * through DosingLiftPositionHelper and checks it against the lift's maximum position. It records
 * the last valid position in the shared DosingProcessInfo and starts a reduced-velocity move, or
 * it finishes at once when no move is needed or the target is out of range. Results from the read
 * and the move all go through CallOnExecutionFinishedAction, which hands out the stored callback
 * at most once.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Moves the dosing lift to its dosing position. In case of a dosing head with a RFID tag the lift movement is retarded, due to the reading of the production data.
    /// </summary>
    public class MoveLiftToDosingPositionStep : IStep<DosingProcessAbortReason>
    {
        /// <summary>
        /// The position helper is created once here from the configuration and does every position
        /// calculation in this step.
        /// </summary>
        public MoveLiftToDosingPositionStep(IReservationProvider<Guid> dosingHeadReservationProvider, IPowderDosingHeadDataService powderDosingHeadDataService, IDosingLiftService dosingLiftService,
            IReservationProvider<Guid> dosingLiftReservationProvider, DosingPositionConfiguration dosingPositionConfiguration,
            bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingProcessInfo dosingProcessInfo, bool withoutRfidAccess, AlgorithmType algorithmType, IDosingStreamHelper dosingStreamHelper)
        {
            _dosingHeadReservationProvider = ParameterHelper.ThrowIfNull(dosingHeadReservationProvider, "dosingHeadReservationProvider");
            _powderDosingHeadDataService = powderDosingHeadDataService;
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, "dosingLiftReservationProvider");
            _dosingLiftPositionHelper = new DosingLiftPositionHelper(ParameterHelper.ThrowIfNull(dosingPositionConfiguration, "dosingPositionConfiguration"));
            _useLastVialDetectPositionIfVialDetectIsEnabled = useLastVialDetectPositionIfVialDetectIsEnabled;
            _dosingProcessInfo = ParameterHelper.ThrowIfNull(dosingProcessInfo, "dosingProcessInfo");
            _withoutRfidAccess = withoutRfidAccess;
            _algorithmType = algorithmType;
            _dosingStreamHelper = ParameterHelper.ThrowIfNull(dosingStreamHelper, "dosingStreamHelper");
        }

        /// <summary>
        /// This is the AbortReason note in the BusinessLogic e.g.: <see cref="DosingProcessAbortReason.DosingPositionNotReachable"/> or even a few more. For detailed information see <see cref="DosingProcessAbortReason"/>.
        /// </summary>
        public DosingProcessAbortReason? AbortReason
        {
            // Assigned just before the Abort outcome is reported, so a callback receiving
            // ProcessOutcome.Abort can read it; no path resets it.
            get { lock (_lock) { return _abortReason; } }
            private set { lock (_lock) { _abortReason = value; } }
        }

        public Exception Exception
        {
            // Holds the fault of the lift move and is assigned just before
            // ProcessOutcome.Exception is reported; a fault of the RFID read becomes an abort
            // reason instead.
            get { lock (_lock) { return _exception; } }
            private set { lock (_lock) { _exception = value; } }
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // The callback is stored before any work starts, because the read or the move may
            // complete on another thread, and the no-move path reports synchronously;
            // CallOnExecutionFinishedAction must find it in both cases.
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            // Powder reads the head's production data over RFID unless RFID access is disabled, and
            // uses it to pick the Pinocchio offset. Liquid skips the read and always moves as for a
            // liquid head. Any other value throws before anything is started.
            switch (_algorithmType)
            {
                case AlgorithmType.Powder:
                    if (_withoutRfidAccess)
                    {
                        MoveLiftToDosingPosition(false, false);
                    }
                    else
                    {
                        LoadProductionData();
                    }
                    break;
                case AlgorithmType.Liquid:
                    MoveLiftToDosingPosition(false, true);
                    break;
                default:
                    string message = string.Format(CultureInfo.InvariantCulture, "AlgorithmType {0} is not supported.", _algorithmType);
                    throw new NotSupportedException(message);
            }
        }

        private void LoadProductionData()
        {
            // The dosing stream is paused for the RFID read and restarted only in
            // OnProductionDataLoaded after a read that completed and was not canceled, not on the
            // canceled or faulted paths.
            _dosingStreamHelper.StopDosingStreamIfNecessary();

            // The read is asynchronous: a completed read continues in OnProductionDataLoaded, a
            // canceled one ends the step as Canceled, and a faulted one is rethrown so its type
            // can be checked.
            _powderDosingHeadDataService.ReadProductionData(_dosingHeadReservationProvider.Reservation,
                readDataResult =>
                    readDataResult.Handle(
                        completedResult => OnProductionDataLoaded(completedResult.Result),
                        canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                        faultedResult =>
                        {
                            try
                            {
                                // Rethrowing lets the catch select only SpectraException, which
                                // becomes an RfidTagError abort; any other exception type is not
                                // caught here and leaves the callback.
                                faultedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                AbortReason = DosingProcessAbortReason.RfidTagError;
                                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                            }
                        }));
        }

        private void OnProductionDataLoaded(DosingHeadProductionData productionData)
        {
            bool stepCanceled;
            // No cancel action is set during the RFID read, so Cancel cannot stop the read itself;
            // the flag it sets is checked here before the lift is moved.
            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }

            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            _dosingStreamHelper.StartDosingStreamIfNecessary();

            // The Pinocchio flag read from the tag feeds the position calculation; isLiquidHead is
            // false because only the powder path reads the tag.
            MoveLiftToDosingPosition(productionData.IsPinocchioHead, false);
        }

        private void MoveLiftToDosingPosition(bool isPinocchioHead, bool isLiquidHead)
        {
            // Outcomes decided without a move are held here and reported after the lock is
            // released, so for them the caller's callback does not run under _lock.
            ProcessOutcome? processOutcomeAfterMove = null;
            lock (_lock)
            {
                decimal? calculatedPosition;

                bool isInSoftlimit;

                if (_dosingLiftPositionHelper.IsVialDetectEnabled)
                {
                    // With vial detection the target is derived from the lift position where a
                    // vial was detected, and is then limited by the lift's maximum position.
                    var vialDetectedLift = _dosingLiftService.GetVialDetectedPosition();
                    decimal maximumPosition = _dosingLiftService.GetMaximumPosition();

                    calculatedPosition = _dosingLiftPositionHelper.CalculateDosingPositionWithVialDetectionIfSafePosNotIdentical(vialDetectedLift, isPinocchioHead, isLiquidHead);

                    // A null position means no move is needed and counts as reachable. Example:
                    // with a maximum of 50, a calculated 48 passes, while 52 fails and leads to
                    // DosingPositionNotReachable.
                    isInSoftlimit = !calculatedPosition.HasValue || calculatedPosition.Value <= maximumPosition;
                    if (isInSoftlimit)
                    {
                        //if the new position is reachable, we remember this as last valid position
                        _dosingProcessInfo.LastValidPosition = vialDetectedLift;
                    }
                }
                else
                {
                    // Without vial detection no soft-limit check is made, so this branch can never
                    // abort.
                    isInSoftlimit = true;
                    calculatedPosition = _dosingLiftPositionHelper.CalculateDosingPositionIfSafePosNotIdentical();
                    if (calculatedPosition.HasValue)
                    {
                        // lift needed to change position do we remember this as last one for next add
                        _dosingProcessInfo.LastValidPosition = _dosingLiftPositionHelper.CalculateSafePosition();
                    }
                }

                // Three ends: an out-of-range target aborts, a calculated position starts the
                // move, and null finishes at once as Success without moving the lift.
                if (isInSoftlimit == false)
                {
                    AbortReason = DosingProcessAbortReason.DosingPositionNotReachable;
                    processOutcomeAfterMove = ProcessOutcome.Abort;
                }
                else if (calculatedPosition.HasValue)
                {
                    // The cancel action is stored before the move starts so that a Cancel arriving
                    // during the move stops the lift; OnMoveLiftToDosingPositionFinished clears it
                    // again.
                    _cancelAction =
                        () => _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);

                    _dosingLiftService.GoToPositionWithReducedVelocity(_dosingLiftReservationProvider.Reservation, calculatedPosition.Value,
                        gotoPositionResult =>
                            gotoPositionResult.Handle(
                                completedResult => OnMoveLiftToDosingPositionFinished(completedResult.Result),
                                canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                                faultedResult =>
                                {
                                    try
                                    {
                                        // Only a SpectraException is stored in Exception and
                                        // reported as ProcessOutcome.Exception; a move fault is
                                        // never mapped to an abort reason.
                                        faultedResult.RethrowException();
                                    }
                                    catch (SpectraException)
                                    {
                                        Exception = faultedResult.Exception;
                                        CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                                    }
                                }));
                }
                else
                {
                    processOutcomeAfterMove = ProcessOutcome.Success;
                }
            }

            if (processOutcomeAfterMove != null)
            {
                CallOnExecutionFinishedAction(processOutcomeAfterMove.Value);
            }
        }

        private void OnMoveLiftToDosingPositionFinished(DosingLiftResult result)
        {
            bool stepCanceled;
            lock (_lock)
            {
                // Clearing the cancel action stops a later Cancel from cancelling a lift that has
                // already finished; the flag is read under the same lock so both stay consistent.
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }

            // A Cancel that came in during the move takes precedence over any lift result, even a
            // successful positioning.
            if (stepCanceled || result == DosingLiftResult.Canceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            // The converter decides which lift results count as failures; a null reason means the
            // lift reached its position and the step succeeds.
            DosingProcessAbortReason? abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(result);
            if (abortReason != null)
            {
                // After an overload stop, with vial detection in use and the option enabled, the
                // lift service's stored vial-detected position is cleared.
                if (_useLastVialDetectPositionIfVialDetectIsEnabled
                    && _dosingLiftPositionHelper.IsVialDetectEnabled
                    && result == DosingLiftResult.PositionedDueToOverload)
                {
                    _dosingLiftService.ClearVialDetectedPosition();
                }

                // The blocked flag is written to the shared DosingProcessInfo before the abort is
                // reported, so the callback can already read it.
                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(result);

                AbortReason = abortReason.Value;
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        public void Cancel()
        {
            Action cancelAction;
            lock (_lock)
            {
                // The flag is set even when no move is running, because OnProductionDataLoaded and
                // OnMoveLiftToDosingPositionFinished check it later; the cancel action is invoked
                // after the lock is released.
                _stepCanceled = true;
                cancelAction = _cancelAction;
            }

            if (cancelAction != null)
            {
                cancelAction();
            }
        }

        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                // Swapping the callback out under the lock lets only the first caller report;
                // later calls, such as a cancel racing a completion, find null and do nothing.
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }

            if (onExecutionFinished != null)
            {
                onExecutionFinished(processOutcome);
            }
        }

        /// <summary>
        /// Guards the callback, cancel flag, cancel action, exception and abort reason, which
        /// Execute, Cancel and the asynchronous completion callbacks all touch.
        /// </summary>
        private readonly object _lock = new object();
        private readonly AlgorithmType _algorithmType;
        private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        private readonly DosingLiftPositionHelper _dosingLiftPositionHelper;
        private readonly bool _useLastVialDetectPositionIfVialDetectIsEnabled;
        private readonly DosingProcessInfo _dosingProcessInfo;
        private readonly bool _withoutRfidAccess;
        private readonly IDosingStreamHelper _dosingStreamHelper;
        /// <summary>
        /// Null before Execute and again once an outcome has been reported.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;
        private bool _stepCanceled;
        /// <summary>
        /// Non-null only while a lift move started by this step is running.
        /// </summary>
        private Action _cancelAction;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;
    }
}
