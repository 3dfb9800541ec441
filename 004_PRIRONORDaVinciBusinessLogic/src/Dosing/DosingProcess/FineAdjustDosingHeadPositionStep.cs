/*
 * Moves the dosing lift by one fixed step up or down as a single cancellable process step, and
 * reports how far the lift actually travelled. OnExecute picks the signed distance, remembers the
 * current position and starts an asynchronous move under the lift reservation. The move callback
 * sends completion to HandleCompletedDosingLiftMovement, cancellation to a Canceled outcome and
 * failure to HandleFailed. OnCancel stops the move under the same reservation.
 */
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public class FineAdjustDosingHeadPositionStep : StepBase<FineAdjustDosingHeadPositionAbortReason>
  {
    private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(FineAdjustDosingHeadPositionStep));
    private readonly IDosingLiftService _dosingLiftService;
    private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
    private readonly DosingLiftDirection _direction;
    /// <summary>
    /// Optional; when null, the travelled offset is simply not reported.
    /// </summary>
    private readonly Action<decimal> _onLiftMovedByOffset;

    public FineAdjustDosingHeadPositionStep(
      IDosingLiftService dosingLiftService,
      IReservationProvider<Guid> dosingLiftReservationProvider,
      DosingLiftDirection direction,
      Action<decimal> onLiftMovedByOffset)
      : base(FineAdjustDosingHeadPositionStep.Logger)
    {
      this._dosingLiftService = ParameterHelper.ThrowIfNull<IDosingLiftService>(dosingLiftService, "dosingLiftService");
      this._dosingLiftReservationProvider = ParameterHelper.ThrowIfNull<IReservationProvider<Guid>>(dosingLiftReservationProvider, "dosingLiftReservationProvider");
      this._direction = direction;
      this._onLiftMovedByOffset = onLiftMovedByOffset;
    }

    protected override void OnExecute()
    {
      decimal distance;
      // Up maps to a negative distance and Down to a positive one; any other enum value throws
      // before the lift is touched.
      switch (this._direction)
      {
        case DosingLiftDirection.Up:
          distance = -1M;
          break;
        case DosingLiftDirection.Down:
          distance = 1M;
          break;
        default:
          throw new InvalidOperationException("Unexpected direction:" + this._direction);
      }
      // Read before the move so that the reported offset is the measured travel, not the requested
      // step; for example, a move that starts at 10.0 and ends at 10.8 reports 0.8.
      decimal oldPosition = this._dosingLiftService.GetCurrentPosition();
      this._dosingLiftService.Move(this._dosingLiftReservationProvider.Reservation, distance, (AsyncCallback<DosingLiftResult>) (moveResult => moveResult.Handle((AsyncCallback<DosingLiftResult>) (completedResult => this.HandleCompletedDosingLiftMovement(completedResult, oldPosition)), (AsyncCallback<DosingLiftResult>) (canceledResult => this.CallOnExecutionFinishedAction(ProcessOutcome.Canceled)), new AsyncCallback<DosingLiftResult>(this.HandleFailed))));
    }

    protected override void OnCancel()
    {
      this._dosingLiftService.Cancel(this._dosingLiftReservationProvider.Reservation);
    }

    private void HandleCompletedDosingLiftMovement(AsyncResult<DosingLiftResult> completedResult, decimal oldPosition)
    {
      switch (completedResult.Result)
      {
        // Only a normal positioning reports the offset; blocking and overload stops end the step
        // with their own abort reasons and report no offset.
        case DosingLiftResult.Positioned:
          if (this._onLiftMovedByOffset != null)
          {
            decimal newPostion = this._dosingLiftService.GetCurrentPosition();
            decimal offset = newPostion - oldPosition;
            this._onLiftMovedByOffset(offset);
          }
          this.CallOnExecutionFinishedAction(ProcessOutcome.Success);
          break;
        case DosingLiftResult.Canceled:
          this.CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
          break;
        case DosingLiftResult.PositionedDueToBlocking:
          this.CallOnExecutionFinishedAction(FineAdjustDosingHeadPositionAbortReason.PositionedDueToBlocking);
          break;
        case DosingLiftResult.PositionedDueToOverload:
          this.CallOnExecutionFinishedAction(FineAdjustDosingHeadPositionAbortReason.PositionedDueToOverload);
          break;
        // Any other lift result ends the step with an exception outcome instead of throwing from
        // inside the movement callback.
        default:
          this.CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected movement status:" + completedResult.Result));
          break;
      }
    }
  }
}
