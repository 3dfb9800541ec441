/*
 * Carries out a LabX rack move request on the sample changer. Execute reserves the changer, then
 * routes the request by move target to a home, absolute, relative or next-sample move. Each
 * completion handler releases the reservation, sends one move-rack-completed notification and runs
 * the caller's completed callback. Cancel can run concurrently with these asynchronous callbacks,
 * so it shares the cancel flag and the current reservation id with them under one lock. Once the
 * flag is set, SendNotification drops further notifications for the request, while the completed
 * callback still runs.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public class LabXDosingMoveRackExecutor : ILabXDosingMoveRackExecutor
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(LabXDosingMoveRackExecutor));
        /// <summary>
        /// Passed to Reserve as its timeout argument; when the reservation does not complete, the
        /// not-completed branch in Execute reports Error.
        /// </summary>
        private const int ReservationTimeout = 5000;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly ILabXDosingNotifier _notifier;
        /// <summary>
        /// Guards _isCanceledByLabX and _reservationId, which Cancel touches concurrently with the
        /// reservation and move callbacks.
        /// </summary>
        private readonly object _lock = new object();
        private bool _isCanceledByLabX;
        /// <summary>
        /// Reservation held by the running request; Guid.Empty means none is held, so Cancel has
        /// nothing to cancel and position. It is set when the reservation completes and cleared
        /// before each release.
        /// </summary>
        private Guid _reservationId = Guid.Empty;

        public LabXDosingMoveRackExecutor(ISampleChangerService sampleChangerService, ILabXDosingNotifier notifier)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _notifier = ParameterHelper.ThrowIfNull(notifier, "notifier");
        }

        public void Execute(MoveRackRequest parameters, Action completedCallback)
        {
            ParameterHelper.ThrowIfNull(parameters, "parameters");
            ParameterHelper.ThrowIfNull(completedCallback, "completedCallback");

            lock (_lock)
            {
                // Reset before reserving so that a Cancel from an earlier request neither aborts
                // nor silences this one.
                _isCanceledByLabX = false;
            }

            _sampleChangerService.Reserve(ReservationTimeout, asyncResult => asyncResult.HandleWithNotCompleted(result =>
            {
                bool isCanceledByLabX;

                lock (_lock)
                {
                    // Reading the flag and storing the id in one locked step means a Cancel either
                    // sees the new id and cancels the hardware, or has already set the flag, in
                    // which case the move is skipped here.
                    isCanceledByLabX = _isCanceledByLabX;
                    _reservationId = result.Result;
                }

                if (isCanceledByLabX)
                {
                    InvokeWithCompletedCallback(completedCallback, () =>
                    {
                        ReleaseSampleChangerReservation(result.Result);
                        Log.Info("Execute() was canceled by LabX CancelAll().");
                    });
                }
                else
                {
                    MoveRack(result.Result, parameters, completedCallback);
                }
            }, notCompletedResult => InvokeWithCompletedCallback(completedCallback, () =>
            {
                // A failed or timed-out reservation reports Error at position -1. The exception is
                // rethrown only to classify it, and a cancellation is not logged.
                SendNotification(MoveRackResultState.Error, -1, false);

                try
                {
                    notCompletedResult.RethrowException();
                }
                catch (SpectraException exception)
                {
                    if (!(exception is PRIRONOR.DaVinci.Base.Exceptions.SpectraOperationCanceledException))
                    {
                        Log.LogSpectraException(log4net.Core.Level.Warn, "Sample changer reservation failed", exception);
                    }
                }
            })));
        }

        /// <summary>
        /// Sets the flag that suppresses later notifications and, if a reservation is held, cancels
        /// and positions under it. The service call stays inside the lock so that the id cannot be
        /// cleared by a release in between.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                _isCanceledByLabX = true;

                if (_reservationId != Guid.Empty)
                {
                    _sampleChangerService.CancelAndPosition(_reservationId);
                }
            }
        }

        public void SendNotification(MoveRackResultState resultState, int absolutePosition, bool isVialAvailable)
        {
            // The lock covers only the flag check and the notifier call runs outside it, so a
            // Cancel arriving just after the check does not stop a notification that already
            // passed it.
            lock (_lock)
            {
                if (_isCanceledByLabX)
                {
                    Log.Info("SendNotification() was canceled by LabX CancelAll().");
                    return;
                }
            }

            var notification = new MoveRackCompletedNotification
            {
                AbsolutePosition = absolutePosition,
                ResultState = resultState,
                IsSampleAvailable = isVialAvailable
            };

            _notifier.SendOnMoveRackCompletedNotification(notification);
        }

        /// <summary>
        /// Runs inside the reservation callback with the reservation held; each known target leads
        /// to a path that releases it and calls completedCallback.
        /// </summary>
        private void MoveRack(Guid reservationId, MoveRackRequest parameters, Action completedCallback)
        {
            switch (parameters.MoveTarget)
            {
                case MoveTarget.Home:
                    MoveToHome(reservationId, completedCallback);
                    break;
                case MoveTarget.Absolute:
                    // Absolute positions must be 0 to 30 inclusive; for example, 31 or -1 releases
                    // the reservation and reports Error without moving.
                    if (parameters.Position < 0 || parameters.Position > 30)
                    {
                        InvokeWithCompletedCallback(completedCallback, () =>
                        {
                            ReleaseSampleChangerReservation(reservationId);
                            SendNotification(MoveRackResultState.Error, -1, false);
                        });
                    }
                    else
                    {
                        MoveAbsolute(reservationId, parameters.Position, completedCallback);
                    }
                    break;
                case MoveTarget.Relative:
                    MoveRelative(reservationId, parameters.Position, completedCallback);
                    break;
                case MoveTarget.NextSample:
                    var currentPosition = GetCurrentSampleChangerPosition();
                    var numberOfPositions = _sampleChangerService.GetNumberOfSampleChangerPositions();
                    // At the last position (current equals the count), a forward search would have
                    // nothing left, so it starts at 0. Otherwise it searches from the current
                    // position up to the count: count 30 and current 12 searches 12 to 30, while
                    // current 30 searches 0 to 30.
                    var startPosition = currentPosition == numberOfPositions ? 0 : currentPosition;
                    DetectSampleRecursive(reservationId, currentPosition, startPosition, numberOfPositions, completedCallback);
                    break;
                default:
                    throw new InstrumentNotSupportedException();
            }
        }

        private void MoveToHome(Guid reservationId, Action completedCallback)
        {
            _sampleChangerService.MoveToVialPosition(reservationId, 0, HandleMoveToHome(reservationId, completedCallback));
        }

        private void MoveAbsolute(Guid reservationId, int position, Action completedCallback)
        {
            _sampleChangerService.MoveToVialPositionWithVialDetection(reservationId, position, HandleMoveAbsoluteOrRelativeWithVialDetectionResult(reservationId, completedCallback));
        }

        private void MoveRelative(Guid reservationId, int numberOfPositions, Action completedCallback)
        {
            // Positive counts move counterclockwise, and negative ones move clockwise by their
            // magnitude.
            var moveDirection = MoveDirection.Counterclockwise;

            if (numberOfPositions < 0)
            {
                // checked makes int.MinValue throw OverflowException instead of staying negative
                // after negation.
                numberOfPositions = checked(numberOfPositions * -1);
                moveDirection = MoveDirection.Clockwise;
            }

            // Reduced modulo 31: -33 becomes 33 clockwise, then 2, and 31 becomes 0.
            numberOfPositions %= 31;
            _sampleChangerService.MoveWithVialDetection(reservationId, moveDirection, numberOfPositions, HandleMoveAbsoluteOrRelativeWithVialDetectionResult(reservationId, completedCallback));
        }

        /// <summary>
        /// Searches for a vial from startPosition toward exitPosition. If none is found and the
        /// rack did not end at initialPosition, it searches again from 0 up to initialPosition,
        /// covering the wrap past the last position; for example, start 12 with no vial searches 12
        /// to 30, then 0 to 12.
        /// </summary>
        private void DetectSampleRecursive(Guid reservationId, int initialPosition, int startPosition, int exitPosition, Action completedCallback)
        {
            _sampleChangerService.FindNextVial(reservationId, startPosition, exitPosition, result =>
                result.HandleWithNotCompleted(
                    completedResult =>
                    {
                        var currentPosition = GetCurrentSampleChangerPosition();

                        if (completedResult.Result == VialDetectionResult.NoVialDetected && currentPosition != initialPosition)
                        {
                            DetectSampleRecursive(reservationId, initialPosition, 0, initialPosition, completedCallback);
                        }
                        else
                        {
                            InvokeWithCompletedCallback(completedCallback, () =>
                            {
                                ReleaseSampleChangerReservation(reservationId);
                                var moveRackResultState = ConvertToMoveRackResultState(completedResult.Result);
                                var position = -1;
                                var vialAvailable = false;

                                // NoVialDetected maps to Cancelled and is reported as Cancelled
                                // here, with the position and no vial, whereas the absolute and
                                // relative handler turns it into Success.
                                if (moveRackResultState == MoveRackResultState.Success || moveRackResultState == MoveRackResultState.Cancelled)
                                {
                                    position = currentPosition;
                                    vialAvailable = completedResult.Result == VialDetectionResult.VialDetected;
                                }

                                SendNotification(moveRackResultState, position, vialAvailable);
                            });
                        }
                    },
                    notCompletedResult => InvokeWithCompletedCallback(completedCallback, () =>
                    {
                        ReleaseSampleChangerReservation(reservationId);

                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException exception)
                        {
                            HandleThrownSpectraException(exception);
                        }
                    })));
        }

        /// <summary>
        /// Home moves report Success with the current position for both a finished and a canceled
        /// move, and vial availability is always false; FindHomeFailed reports Error at -1.
        /// </summary>
        private AsyncCallback<SampleChangerMoveResult> HandleMoveToHome(Guid reservationId, Action completedCallback)
        {
            return result => result.HandleWithNotCompleted(
                completedResult => InvokeWithCompletedCallback(completedCallback, () =>
                {
                    ReleaseSampleChangerReservation(reservationId);
                    var moveRackResultState = ConvertToMoveRackResultState(completedResult.Result);
                    var position = -1;

                    if (moveRackResultState == MoveRackResultState.Success || moveRackResultState == MoveRackResultState.Cancelled)
                    {
                        position = GetCurrentSampleChangerPosition();
                        moveRackResultState = MoveRackResultState.Success;
                    }

                    SendNotification(moveRackResultState, position, false);
                }),
                notCompletedResult => InvokeWithCompletedCallback(completedCallback, () =>
                {
                    ReleaseSampleChangerReservation(reservationId);

                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException exception)
                    {
                        HandleThrownSpectraException(exception);
                    }
                }));
        }

        /// <summary>
        /// Shared by absolute and relative moves. A detected vial, a canceled move and no vial all
        /// become Success with the current position, differing only in the vial flag, while
        /// TooStrongResistance reports Error at -1.
        /// </summary>
        private AsyncCallback<VialDetectionResult> HandleMoveAbsoluteOrRelativeWithVialDetectionResult(Guid reservationId, Action completedCallback)
        {
            return result => result.HandleWithNotCompleted(
                completedResult => InvokeWithCompletedCallback(completedCallback, () =>
                {
                    ReleaseSampleChangerReservation(reservationId);
                    var moveRackResultState = ConvertToMoveRackResultState(completedResult.Result);
                    var position = -1;
                    var vialAvailable = false;

                    if (moveRackResultState == MoveRackResultState.Success || moveRackResultState == MoveRackResultState.Cancelled)
                    {
                        position = GetCurrentSampleChangerPosition();
                        vialAvailable = completedResult.Result == VialDetectionResult.VialDetected;
                        moveRackResultState = MoveRackResultState.Success;
                    }

                    SendNotification(moveRackResultState, position, vialAvailable);
                }),
                notCompletedResult => InvokeWithCompletedCallback(completedCallback, () =>
                {
                    ReleaseSampleChangerReservation(reservationId);

                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException exception)
                    {
                        HandleThrownSpectraException(exception);
                    }
                }));
        }

        /// <summary>
        /// Clears the stored id before releasing so that a concurrent Cancel no longer targets this
        /// reservation. InvalidOperationException and SpectraOperationFailedException from Release
        /// are logged and swallowed, so the notification and completed callback still run.
        /// </summary>
        private void ReleaseSampleChangerReservation(Guid reservationId)
        {
            lock (_lock)
            {
                _reservationId = Guid.Empty;
            }

            try
            {
                _sampleChangerService.Release(reservationId);
            }
            catch (InvalidOperationException exception)
            {
                Log.Warn("ReleaseSampleChangerReservation() " + exception.GetFullMessage());
            }
            catch (SpectraOperationFailedException exception)
            {
                Log.Warn("ReleaseSampleChangerReservation() " + exception.GetFullMessage());
            }
        }

        /// <summary>
        /// Canceled maps to Success and NoVialDetected to Cancelled; the handlers use this pairing
        /// to decide whether to report a position.
        /// </summary>
        private static MoveRackResultState ConvertToMoveRackResultState(VialDetectionResult result)
        {
            switch (result)
            {
                case VialDetectionResult.VialDetected:
                case VialDetectionResult.Canceled:
                    return MoveRackResultState.Success;
                case VialDetectionResult.NoVialDetected:
                    return MoveRackResultState.Cancelled;
                case VialDetectionResult.TooStrongResistance:
                    return MoveRackResultState.Error;
                default:
                    throw new ArgumentOutOfRangeException("Unknown sample changer vial detection result: " + result);
            }
        }

        private static MoveRackResultState ConvertToMoveRackResultState(SampleChangerMoveResult result)
        {
            switch (result)
            {
                case SampleChangerMoveResult.Success:
                case SampleChangerMoveResult.Cancelled:
                    return MoveRackResultState.Success;
                case SampleChangerMoveResult.FindHomeFailed:
                    return MoveRackResultState.Error;
                default:
                    throw new ArgumentOutOfRangeException("Unknown sample changer move rack result: " + result);
            }
        }

        /// <summary>
        /// Returns -1 when the position cannot be read, the same value that notifications use for
        /// no position.
        /// </summary>
        private int GetCurrentSampleChangerPosition()
        {
            try
            {
                return _sampleChangerService.GetCurrentPosition().Position;
            }
            catch (SpectraException exception)
            {
                Log.LogSpectraException(log4net.Core.Level.Warn, "Get current position failed", exception);
                return -1;
            }
        }

        /// <summary>
        /// Invalid-operation and operation-failed errors report InstrumentNotSupported, a
        /// cancellation reports Error without logging, and any other exception is logged and then
        /// reports Error.
        /// </summary>
        private void HandleThrownSpectraException(SpectraException exception)
        {
            if (exception is SpectraInvalidOperationException || exception is SpectraOperationFailedException)
            {
                SendNotification(MoveRackResultState.InstrumentNotSupported, -1, false);
                return;
            }

            if (exception is PRIRONOR.DaVinci.Base.Exceptions.SpectraOperationCanceledException)
            {
                SendNotification(MoveRackResultState.Error, -1, false);
                return;
            }

            Log.LogSpectraException(log4net.Core.Level.Warn, "Move rack failed", exception);
            SendNotification(MoveRackResultState.Error, -1, false);
        }

        /// <summary>
        /// completedCallback runs in finally, so the caller is signaled even when the action
        /// throws; the exception still propagates afterwards.
        /// </summary>
        private static void InvokeWithCompletedCallback(Action completedCallback, Action action)
        {
            try
            {
                action();
            }
            finally
            {
                completedCallback();
            }
        }
    }
}
