/*
 * Brings the sample changer to an absolute vial position as a StepBase step, and skips the move
 * when it already stands there with a vial detected. Otherwise it starts an asynchronous
 * MoveToVialPosition. The result is mapped to Success, Canceled, a TooStrongResistanceError abort
 * or an InvalidOperationException, and faults go to the base class's HandleFailed. Cancelling
 * calls CancelAndPosition on the reserved sample changer.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class MoveSampleChangerToVialPositionStep : StepBase<SampleChangerMoveAbortReason>
    {
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IReservationProvider<Guid> _sampleChangerReservationProvider;
        private readonly int _vialPosition;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveSampleChangerToVialPositionStep));

        public MoveSampleChangerToVialPositionStep(ISampleChangerService sampleChangerService, IReservationProvider<Guid> sampleChangerReservationProvider, int vialPosition)
            : base(Logger)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _sampleChangerReservationProvider = ParameterHelper.ThrowIfNull(sampleChangerReservationProvider, "sampleChangerReservationProvider");
            _vialPosition = vialPosition;
        }

        protected override void OnExecute()
        {
            Logger.Debug("Start sample changer movement.");

            // The current position is read without the reservation, only to decide whether a move
            // is needed.
            SampleChangerPositionAndStatus currentPositionAndStatus = _sampleChangerService.GetCurrentPosition();

            // Both conditions must hold: standing at position 3 with no vial detected, or at
            // position 2 with a vial when 3 is requested, still starts a move.
            if (_vialPosition == currentPositionAndStatus.Position && currentPositionAndStatus.Status == SampleChangerVialPositionStatus.VialDetected)
            {
                // Reported synchronously from OnExecute without starting any movement.
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
                return;
            }

            // Unlike MoveSampleChangerStep, the target here is an absolute vial position, not a
            // number of steps in a direction.
            _sampleChangerService.MoveToVialPosition(_sampleChangerReservationProvider.Reservation, _vialPosition, HandleSampleChangerMoveResult);
        }

        protected override void OnCancel()
        {
            Logger.Debug("Cancel sample changer movement.");
            // No outcome is reported here; the pending move's Canceled result or canceled
            // AsyncResult ends the step as Canceled.
            _sampleChangerService.CancelAndPosition(_sampleChangerReservationProvider.Reservation);
        }

        private void HandleCompletedSampleChangerMovement(AsyncResult<SampleChangerMoveResult> completedResult)
        {
            switch (completedResult.Result)
            {
                case SampleChangerMoveResult.Positioned:
                    CallOnExecutionFinishedAction(ProcessOutcome.Success);
                    return;
                case SampleChangerMoveResult.Canceled:
                    CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                    return;
                case SampleChangerMoveResult.TooStrongResistanceError:
                    CallOnExecutionFinishedAction(SampleChangerMoveAbortReason.TooStrongResistanceError);
                    return;
                default:
                    // Any result not listed above ends the step with an InvalidOperationException
                    // naming that result.
                    CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected movement status:" + completedResult.Result));
                    return;
            }
        }
        private void HandleSampleChangerMoveResult(AsyncResult<SampleChangerMoveResult> moveResult)
        {
            moveResult.Handle(
                HandleCompletedSampleChangerMovement,
                canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                HandleFailed);
        }
    }
}
