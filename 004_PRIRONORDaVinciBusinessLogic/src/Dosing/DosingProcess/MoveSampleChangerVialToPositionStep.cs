/*
 * Runs one sample changer move as a process step. Executing asks the sample changer service to
 * move the vial at one position to a target position under the current reservation, and the
 * service's asynchronous callback turns the move result into a step outcome. A completed result
 * becomes success, cancel, a typed abort reason or an exception, a canceled result becomes
 * Canceled, and a failed result goes to the base class's HandleFailed. OnCancel asks the service
 * to cancel and position but reports no outcome itself; the step finishes only through the move
 * callback.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using log4net;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.Devices.SampleChanger;
    using PRIRONOR.Spectra.BaseFramework;
    using System;

    public class MoveSampleChangerVialToPositionStep : StepBase<SampleChangerMoveAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveSampleChangerVialToPositionStep));

        private readonly ISampleChangerService _sampleChangerService;
        /// <summary>
        /// Supplies the sample changer reservation id. It is read at each call rather than stored
        /// in the constructor, so execute and cancel both use the reservation that is current at
        /// that moment.
        /// </summary>
        private readonly IReservationProvider<Guid> _sampleChangerReservationProvider;
        /// <summary>
        /// Position of the vial to move. Both this and the target position go to the service
        /// without any range check.
        /// </summary>
        private readonly int _vialPosition;
        private readonly int _targetPosition;

        public MoveSampleChangerVialToPositionStep(ISampleChangerService sampleChangerService, IReservationProvider<Guid> sampleChangerReservationProvider, int vialPosition, int targetPosition)
            : base(Logger)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _sampleChangerReservationProvider = ParameterHelper.ThrowIfNull(sampleChangerReservationProvider, "sampleChangerReservationProvider");
            _vialPosition = vialPosition;
            _targetPosition = targetPosition;
        }

        protected override void OnExecute()
        {
            Logger.Debug("Start sample changer movement.");
            _sampleChangerService.MoveVialToPosition(_sampleChangerReservationProvider.Reservation, _vialPosition, _targetPosition, HandleSampleChangerMoveResult);
        }

        protected override void OnCancel()
        {
            Logger.Debug("Cancel sample changer movement.");
            _sampleChangerService.CancelAndPosition(_sampleChangerReservationProvider.Reservation);
        }

        private void HandleSampleChangerMoveResult(Base.Threading.AsyncResult<SampleChangerMoveResult> moveResult)
        {
            // Handle dispatches on the async result's state. A completed result goes on to the
            // switch below, a canceled one ends the step as Canceled, and a failed one is passed
            // to HandleFailed.
            moveResult.Handle(HandleCompletedSampleChangerMovement, (canceledResult) =>
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
            }, HandleFailed);
        }

        private void HandleCompletedSampleChangerMovement(Base.Threading.AsyncResult<SampleChangerMoveResult> completedResult)
        {
            // A completed move can still carry Canceled as its value, so a cancel ends the step as
            // Canceled whether the service reports it as a result state or as a move result.
            switch (completedResult.Result)
            {
                case SampleChangerMoveResult.Positioned:
                    CallOnExecutionFinishedAction(ProcessOutcome.Success);
                    break;
                case SampleChangerMoveResult.Canceled:
                    CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                    break;
                // Too strong resistance is the only device result that becomes a typed abort
                // reason rather than an exception.
                case SampleChangerMoveResult.TooStrongResistanceError:
                    CallOnExecutionFinishedAction(SampleChangerMoveAbortReason.TooStrongResistanceError);
                    break;
                // Any other value ends the step with an InvalidOperationException whose message
                // names that value.
                default:
                    CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected movement status:" + completedResult.Result));
                    break;
            }
        }
    }
}
