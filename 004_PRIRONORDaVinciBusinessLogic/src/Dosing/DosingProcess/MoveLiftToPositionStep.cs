/*
 * Moves the dosing lift to a target position as a StepBase step; completion and fault reporting
 * live in the base class. OnExecute reads the target from a delegate and rejects targets above the
 * lift's maximum position. Otherwise it issues a relative move, whose result is mapped to success,
 * cancel, one of two abort reasons or an exception. On success the optional callback receives the
 * lift's position as read after the move.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class MoveLiftToPositionStep : StepBase<MoveLiftToPositionAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveLiftToPositionStep));
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        /// <summary>
        /// Evaluated in OnExecute rather than in the constructor, so the target is taken when the
        /// step runs.
        /// </summary>
        private readonly Func<decimal> _funcTargetPositionInMillimeter;
        private readonly Action<decimal> _onLiftPositioned;

        public MoveLiftToPositionStep(IDosingLiftService dosingLiftService, IReservationProvider<Guid> dosingLiftReservationProvider, Func<decimal> funcTargetPositionInMillimeter,
             Action<decimal> onLiftPositioned)
            : base(Logger)
        {
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, "dosingLiftReservationProvider");
            _funcTargetPositionInMillimeter = ParameterHelper.ThrowIfNull(funcTargetPositionInMillimeter, "funcTargetPositionInMillimeter");
            // Optional; when null, the position is not read back after the move.
            _onLiftPositioned = onLiftPositioned;
        }

        protected override void OnExecute()
        {
            var maxPositionSoftLimit = _dosingLiftService.GetMaximumPosition();
            var currentPosition = _dosingLiftService.GetCurrentPosition();
            var targetPositionInMillimeter = _funcTargetPositionInMillimeter();

            // The target is compared only with the lift's maximum position; above it the step
            // aborts without moving the lift.
            if (targetPositionInMillimeter > maxPositionSoftLimit)
            {
                CallOnExecutionFinishedAction(MoveLiftToPositionAbortReason.DosingPositionNotReachable);
                return;
            }

            // Move takes a relative distance: a current position of 12.5 with a target of 20 gives
            // +7.5, and a target of 10 gives -2.5.
            decimal movementInMillimeter = targetPositionInMillimeter - currentPosition;

            _dosingLiftService.Move(_dosingLiftReservationProvider.Reservation, movementInMillimeter, HandleDosingLiftMoveResult);
        }

        protected override void OnCancel()
        {
            // Either a Canceled lift result or a canceled AsyncResult later ends the step as
            // Canceled.
            _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
        }

        private void HandleCompletedDosingLiftMovement(AsyncResult<DosingLiftResult> completedResult)
        {
            switch (completedResult.Result)
            {
                case DosingLiftResult.Positioned:
                    if (_onLiftPositioned != null)
                    {
                        // The position is read back from the lift rather than taken from the
                        // requested target, so the callback gets where the lift actually stopped.
                        decimal position = _dosingLiftService.GetCurrentPosition();
                        _onLiftPositioned(position);
                    }

                    CallOnExecutionFinishedAction(ProcessOutcome.Success);
                    return;
                case DosingLiftResult.Canceled:
                    CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                    return;
                // Both PositionedDueTo results end the step as aborts, not as successes, and the
                // position callback is not invoked for them.
                case DosingLiftResult.PositionedDueToBlocking:
                    CallOnExecutionFinishedAction(MoveLiftToPositionAbortReason.PositionedDueToBlocking);
                    return;
                case DosingLiftResult.PositionedDueToOverload:
                    CallOnExecutionFinishedAction(MoveLiftToPositionAbortReason.PositionedDueToOverload);
                    return;
                default:
                    // Any other result ends the step with an InvalidOperationException naming the
                    // result.
                    CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected movement status:" + completedResult.Result));
                    return;
            }
        }
        private void HandleDosingLiftMoveResult(AsyncResult<DosingLiftResult> moveResult)
        {
            // Faulted results go to the base class's HandleFailed.
            moveResult.Handle(
                HandleCompletedDosingLiftMovement,
                canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                HandleFailed);
        }
    }
}
