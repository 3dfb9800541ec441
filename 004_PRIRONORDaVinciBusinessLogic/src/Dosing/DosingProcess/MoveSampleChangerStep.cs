/*
 * Moves the sample changer by a given number of positions in a given direction as a StepBase step.
 * OnExecute starts the asynchronous move, and HandleSampleChangerMoveResult routes its result. A
 * completed move is mapped to Success, Canceled, a TooStrongResistanceError abort or an
 * InvalidOperationException; a canceled result becomes Canceled, and a fault goes to the base
 * class's HandleFailed. Cancelling calls CancelAndPosition on the reserved sample changer.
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
    public class MoveSampleChangerStep : StepBase<SampleChangerMoveAbortReason>
    {
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IReservationProvider<Guid> _sampleChangerReservationProvider;
        private readonly MoveDirection _moveDirection;
        /// <summary>
        /// Passed to the service unchanged; no range check is made in this step.
        /// </summary>
        private readonly int _numberOfPositions;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveSampleChangerStep));

        public MoveSampleChangerStep(ISampleChangerService sampleChangerService, IReservationProvider<Guid> sampleChangerReservationProvider, MoveDirection moveDirection,
            int numberOfPositions)
            : base(Logger)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _sampleChangerReservationProvider = ParameterHelper.ThrowIfNull(sampleChangerReservationProvider, "sampleChangerReservationProvider");
            _moveDirection = moveDirection;
            _numberOfPositions = numberOfPositions;
        }

        protected override void OnExecute()
        {
            Logger.Debug("Start sample changer movement.");

            // The move is relative to the current position, and its result arrives in
            // HandleSampleChangerMoveResult.
            _sampleChangerService.Move(_sampleChangerReservationProvider.Reservation, _moveDirection, _numberOfPositions, HandleSampleChangerMoveResult);
        }

        protected override void OnCancel()
        {
            Logger.Debug("Cancel sample changer movement.");
            // No outcome is reported here; a Canceled move result or a canceled AsyncResult maps
            // to ProcessOutcome.Canceled in the handlers below.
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
