/*
 * Performs vial detection with the dosing lift and turns the lift's result into a step outcome.
 * OnExecute starts DetectVial on the reserved lift, and OnVialDetectionFinished splits the
 * asynchronous result into completed, canceled and faulted handling. OnCancel forwards a cancel to
 * the same lift reservation. On a positioned result the detected height goes to an optional
 * callback before Success is reported. Lift results that name a specific problem become
 * DetectVialAbortReason values instead of failures.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class DetectVialStep : StepBase<DetectVialAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DetectVialStep));

        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        /// <summary>
        /// Optional: it is not checked in the constructor and is skipped when null.
        /// </summary>
        private readonly Action<decimal> _onVialDetected;

        public DetectVialStep(IDosingLiftService dosingLiftService, 
            IReservationProvider<Guid> dosingLiftReservationProvider,
            Action<decimal> onVialDetected)
            : base(Logger)
        {
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, nameof(dosingLiftService));
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, nameof(dosingLiftReservationProvider));
            _onVialDetected = onVialDetected;
        }

        /// <summary>
        /// The reservation is read at call time, so the lift reserved at that moment is used.
        /// </summary>
        protected override void OnExecute()
        {
            _dosingLiftService.DetectVial(
                _dosingLiftReservationProvider.Reservation,
                OnVialDetectionFinished);
        }

        /// <summary>
        /// Forwards the cancel to the lift service for the same reservation that OnExecute used.
        /// </summary>
        protected override void OnCancel()
        {
            _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
        }

        private void HandleCompletedVialDetection(AsyncResult<VialDetectionResult> completedResult)
        {
            switch (completedResult.Result.DosingLiftResult)
            {
                case DosingLiftResult.Positioned:
	                if (_onVialDetected != null)
	                {
                        // The height is read only on a Positioned result and only when a listener
                        // was supplied, and it is passed on before Success is reported.
                        var detectedHeight = completedResult.Result.VialDetectPosition.Value;
		                _onVialDetected(detectedHeight);
	                }

                    CallOnExecutionFinishedAction(ProcessOutcome.Success);
                    break;
                // A canceled move ended without reaching the vial target, so it is treated as
                // aborted.
                case DosingLiftResult.Canceled:
                    CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                    break;
                // These three lift results map one-to-one to abort reasons rather than to a
                // generic failure.
                case DosingLiftResult.NoVialDetected:
                    CallOnExecutionFinishedAction(DetectVialAbortReason.NoVialDetected);
                    break;
                case DosingLiftResult.PositionedDueToBlocking:
                    CallOnExecutionFinishedAction(DetectVialAbortReason.PositionedDueToBlocking);
                    break;
                case DosingLiftResult.PositionedDueToOverload:
                    CallOnExecutionFinishedAction(DetectVialAbortReason.PositionedDueToOverload);
                    break;
                // Any other lift result ends the step with an InvalidOperationException whose
                // message includes the result.
                default:
                    CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected movement status:" + completedResult.Result));
                    break;
            }
        }

        private void OnVialDetectionFinished(AsyncResult<VialDetectionResult> vialDetectedResult)
        {
            // Faulted results go to the base class's HandleFailed.
            vialDetectedResult.Handle(
                        HandleCompletedVialDetection,
                        HandleCanceledVialDetection,
                        this.HandleFailed);
        }

        /// <summary>
        /// A canceled asynchronous operation ends the same way as a Canceled lift result: as Abort.
        /// </summary>
        private void HandleCanceledVialDetection(AsyncResult<VialDetectionResult> canceledResult)
        {
            CallOnExecutionFinishedAction(ProcessOutcome.Abort);
        }
    }
}
