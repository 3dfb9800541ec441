using System;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database.GeneralData;
using PRIRONOR.Spectra.MtRpc.ContractsDefinitionGal;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
  /// <summary>
  /// Service to handle the dosing lift device.
  /// </summary>
  public class DosingLiftService : IDosingLiftService
  {
    private readonly IReservationManager<IDosingLift> _reservationManager;
    private readonly IDosingLift _dosingLift;
    /// <summary>
    /// Guards _vialDetectedPosition, which the detection callback writes while callers may be
    /// reading it.
    /// </summary>
    private readonly object _lock = new object();
    /// <summary>
    /// Null means no vial has been detected since the last clear or the last detection start.
    /// </summary>
    private decimal? _vialDetectedPosition;

    public static decimal MoveAboveSafePosDistance
    {
      get { return 25.0m; }
    }

    private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingLiftService));

    //---------------------------------------------------------------------------------------------
    //---------------------------------Constructor/Destructor--------------------------------------
    //---------------------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="DosingLiftService"/> class.
    /// </summary>
    /// <param name="reservationManager">The reservation manager to handle safe access to the dosing lift device.</param>
    /// <param name="dosingLift">The dosing lift.</param>
    /// <exception cref="System.ArgumentNullException">
    /// The <paramref name="reservationManager" /> is <see langword="null" />.
    /// or
    /// The <paramref name="dosingLift" /> is <see langword="null" />.
    /// </exception>
    public DosingLiftService(IReservationManager<IDosingLift> reservationManager, IDosingLift dosingLift)
    {
      // ThrowIfNull returns its argument, so validation and assignment happen in one step.
      _reservationManager = ParameterHelper.ThrowIfNull(reservationManager, "reservationManager");
      _dosingLift = ParameterHelper.ThrowIfNull(dosingLift, "dosingLift");
    }
    //---------------------------------------------------------------------------------------------
    //---------------------------------------Methods-----------------------------------------------
    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Gets the status of the dosing lift.
    /// </summary>
    /// <returns>
    /// The <see cref="DosingLiftStatus"/>.
    /// </returns>
    public DosingLiftStatus GetStatus()
    {
      var status = this._dosingLift.GetStatus();

      return status;
    }

    #region Event Handling

    /// <summary>
    /// Handles the start of the movement.
    /// </summary>
    public event EventHandler MovementStarted;

    /// <summary>
    /// Handles the end of the movement of the dosing lift.
    /// </summary>
    public event EventHandler<MovementFinishedEventArgs> MovementFinished;
    #endregion

    #region IActivatableService implementation

    /// <summary>
    /// Activates this instance.
    /// </summary>
    public void Activate()
    {
      // The lift is registered with the reservation manager before the events are hooked.
      // ReleaseResources undoes both steps in the reverse order.
      _reservationManager.RegisterSubject(_dosingLift);
      _dosingLift.MovementStarted += OnDosingLiftMovementStarted;
      _dosingLift.MovementFinished += OnDosingLiftMovementFinished;
    }
    /// <summary>
    /// Deactivates this instance.
    /// </summary>
    public void Deactivate()
    {
      // Deactivate and Dispose share ReleaseResources, so either one unhooks the lift events and
      // unregisters the lift.
      ReleaseResources();
    }

    /// <summary>
    /// Handles the start of the dosing lift movement.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnDosingLiftMovementStarted(object sender, EventArgs eventArgs)
    {
      // Copying the delegate to a local first means a handler unsubscribing between the null check
      // and the call cannot leave a null to invoke.
      var movementStarted = MovementStarted;
      if (movementStarted != null)
      {
        movementStarted(this, eventArgs);
      }
    }
    /// <summary>
    /// Handles the end of the movement of the dosing lift.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnDosingLiftMovementFinished(object sender, MovementFinishedEventArgs eventArgs)
    {
      // The event is raised again with this service as sender and new args that carry only Result
      // from the lift's args.
      MovementFinished.Raise(this, new MovementFinishedEventArgs(eventArgs.Result));
    }
    #endregion    

    #region IReservableResource

    /// <summary>
    /// Gets a value indicating whether this instance is available.
    /// </summary>
    /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
    public bool IsAvailable
    {
      get
      {
        return this._dosingLift.IsAvailable;
      }
    }

    /// <summary>
    /// Reserves the use of the dosing lift service.
    /// </summary>
    /// <param name="timeout">The maximum time to wait for acquiring the reservation. If the reservation times out before to be acquired, 
    /// the ill call the onResourceReserved callback with the result <see cref="AsyncResultStatus.Cancelled"/>.</param>
    /// <param name="onResourceReserved">The Action that will be called as soon as the reservation is acquired. 
    /// The parameter will contain the reservationId or null (if the timeout occured). If the parameter is null, the result will
    /// be <see cref="AsyncResultStatus.Cancelled"/>.</param>
    public void Reserve(int timeout, AsyncCallback<Guid> onResourceReserved)
    {
      this._reservationManager.Reserve(this._dosingLift, timeout, onResourceReserved);
    }

    /// <summary>
    /// Releases the use of the dosing lift service.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    public void Release(Guid reservationId)
    {
      this._reservationManager.Release(reservationId);
    }
    #endregion

    /// <summary>
    /// Gets the maximum position.
    /// </summary>
    /// <returns></returns>
    public decimal GetMaximumPosition()
    {
      return this._dosingLift.GetMaximumPosition();
    }

    /// <summary>
    /// Gets the position precision.
    /// </summary>
    /// <value>
    /// The position precision.
    /// </value>
    public int PositionPrecision
    {
      // The precision comes from a static value on DosingLift, not from the injected instance.
      get { return DosingLift.DosingLiftPositionPrecision; }
    }

    /// <summary>
    /// Gets the current position.
    /// </summary>
    public decimal GetCurrentPosition()
    {
      return this._dosingLift.GetCurrentPosition();
    }

    /// <summary>
    /// Determines whether the dosing lift is in initial (home) position
    /// </summary>
    public bool IsInHomePosition()
    {
      decimal currentPosition = this._dosingLift.GetCurrentPosition();
      // Home is a tolerance band, not exact zero. For example, 0.8 counts as home and 1.2 does
      // not. Only the upper bound is checked, so any value below zero also counts as home.
      var accepted = currentPosition <= (decimal) 1.0 ;
      return accepted;
    }

    /// <summary>
    /// Detects the vial.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="onVialDetectionFinished">Called when the move command is finished</param>
    public void DetectVial(Guid reservationId, AsyncCallback<VialDetectionResult> onVialDetectionFinished)
    {
      Logger.Debug("Dosing lift service detect vial");
      // The null check runs before the clear, so a call with a null callback throws and keeps the
      // previously stored position.
      ParameterHelper.ThrowIfNull(onVialDetectionFinished, "onVialDetectionFinished");
      // Clearing before the detection starts means a failed or still-running detection never
      // leaves an older position readable. Until a new detection completes,
      // GetVialDetectedPosition throws and HasVialDetectedPosition is false.
      this.ClearVialDetectedPosition();
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      dosingLiftExclusiveAccess.DetectVial(result =>
        {
          // Only a Completed result stores a position. Any other status leaves the field null from
          // the clear above.
          if (result.Status == AsyncResultStatus.Completed)
          {
            // On successful result remember the vial position
            lock (_lock)
            {
              // This runs on whatever thread the lift reports on, so the write goes under the same
              // lock the readers take.
              _vialDetectedPosition = result.Result.VialDetectPosition;
            }
          }
          // The caller's callback runs for every status, and only after the position is stored, so
          // it can already read GetVialDetectedPosition on success.
          onVialDetectionFinished(result);
        });
    }

    /// <summary>
    /// Goes to position.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="positionInMillimeter">The destination position the movement command</param>
    /// <param name="onGoToPositionFinished">Called when the move command is finished</param>
    public void GoToPosition(Guid reservationId, decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionFinished)
    {
      Logger.DebugFormat("Dosing lift service go to position: {0} mm", positionInMillimeter);
      ParameterHelper.ThrowIfNull(onGoToPositionFinished, "onGoToPositionFinished");
      // Commands go to the subject the reservation manager returns for this reservation, never
      // directly to _dosingLift. Exclusive access therefore depends on the caller holding a valid
      // reservation id.
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      // The callback is handed straight to the lift. Unlike DetectVial, this service keeps no
      // result of the move.
      dosingLiftExclusiveAccess.GoToPosition(positionInMillimeter, onGoToPositionFinished);
    }


    /// <summary>
    /// Goes to position.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="positionInMillimeter">The destination position the movement command</param>
    /// <param name="onGoToPositionWithReducedVelocityFinished">Callback when the move command is finished</param>
    public void GoToPositionWithReducedVelocity(Guid reservationId, decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionWithReducedVelocityFinished)
    {
      Logger.DebugFormat("Dosing lift service go to position: {0} mm", positionInMillimeter);
      ParameterHelper.ThrowIfNull(onGoToPositionWithReducedVelocityFinished, "onGoToPositionWithReducedVelocityFinished");
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      dosingLiftExclusiveAccess.GoToPositionWithReducedVelocity(positionInMillimeter, onGoToPositionWithReducedVelocityFinished);
    }

    /// <summary>
    /// Goes to home position.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="onGoToHomePositionFinished">Called when the move command is finished</param>
    public void GoToHomePosition(Guid reservationId, AsyncCallback<DosingLiftResult> onGoToHomePositionFinished)
    {
      Logger.Debug("Dosing lift service go home position");
      ParameterHelper.ThrowIfNull(onGoToHomePositionFinished, "onGoToHomePositionFinished");
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      // Home is the absolute position 0, reached with the normal move rather than the
      // reduced-velocity move.
      dosingLiftExclusiveAccess.GoToPosition(0, onGoToHomePositionFinished);
    }

    /// <summary>
    /// Moves the dosing lift up for the specified distance.
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="distanceInMillimeter">The distance command</param>
    /// <param name="onMoveFinished">Called when the move command is finished</param>
    public void Move(Guid reservationId, decimal distanceInMillimeter, AsyncCallback<DosingLiftResult> onMoveFinished)
    {
      Logger.DebugFormat("Dosing lift service move: {0} mm", distanceInMillimeter);
      ParameterHelper.ThrowIfNull(onMoveFinished, "onMoveFinished");
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      // Unlike GoToPosition, the value here is a distance relative to the current position, not a
      // target.
      dosingLiftExclusiveAccess.Move(distanceInMillimeter, onMoveFinished);
    }

    /// <summary>
    /// Cancels the current command
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    public void Cancel(Guid reservationId)
    {
      Logger.Debug("Dosing lift service go home position");
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      dosingLiftExclusiveAccess.Cancel();
    }

    /// <summary>
    /// Cancels the current command
    /// </summary>
    /// <param name="reservationId">The reservation identifier.</param>
    /// <param name="cancelCallback">Called when the command is cancelled</param>
    public void Cancel(Guid reservationId, AsyncCallback cancelCallback)
    {
      IDosingLift dosingLiftExclusiveAccess = _reservationManager.GetReservationSubject(reservationId);
      dosingLiftExclusiveAccess.Cancel(cancelCallback);
    }

    /// <summary>
    /// Gets the position of the last detection of a vial, if any has been detected.
    /// </summary>
    /// <returns>The position of the last detected vial.</returns>
    /// <exception cref="DosingLiftNoVialDetectedException">
    /// No vial detected since the last detection was started.
    /// </exception>
    public decimal GetVialDetectedPosition()
    {
      // The check and the read happen under one lock, so a concurrent clear cannot slip in between
      // them.
      lock (_lock)
      {
        if (!_vialDetectedPosition.HasValue)
        {
          throw new DosingLiftNoVialDetectedException();
        }

        return _vialDetectedPosition.Value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether a vial has been detected
    /// </summary>
    public bool HasVialDetectedPosition
    {
      get
      {
        lock (_lock)
        {
          return _vialDetectedPosition.HasValue;
        }
      }
    }

    /// <summary>
    /// Clears the last detected vial position.
    /// </summary>
    public void ClearVialDetectedPosition()
    {
      lock (_lock)
      {
        _vialDetectedPosition = null;
      }
    }

    //---------------------------------------------------------------------------------------------
    //---------------------------------------Destructor--------------------------------------------
    //---------------------------------------------------------------------------------------------
    #region Dispose Support

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // With disposing false nothing is done, because everything released here is managed: event
      // subscriptions and the reservation registration.
      if (disposing)
      {
        // Free managed resources

        ReleaseResources();
      }
    }
    private void ReleaseResources()
    {
      // Unhooking first stops lift events from reaching this service's subscribers once the lift
      // is no longer registered.
      _dosingLift.MovementStarted -= OnDosingLiftMovementStarted;
      _dosingLift.MovementFinished -= OnDosingLiftMovementFinished;
      this._reservationManager.UnregisterSubject(this._dosingLift);
    }
    #endregion

  }
}
