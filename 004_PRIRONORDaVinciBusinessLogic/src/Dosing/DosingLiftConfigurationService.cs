/*
 * Drives the dosing lift through configuration moves: fixed up or down steps, moves to dosing,
 * purge and safe positions, and vial detection followed by a dosing position computed for the kind
 * of head that is attached. Each public move first calls CancelMovement and only continues once
 * that cancel completes. It then reserves the lift, issues the move and releases the reservation
 * from the move's completion callback. Results travel back through chained AsyncCallback handlers,
 * with lift results mapped to DosingLiftConfigurationResult and SpectraException faults passed to
 * the caller's callback. The active reservation id and the home-move cancel action are shared
 * state guarded by _lock. Doors are moved for pressure equalization before dosing and
 * vial-detection moves and reverted when those moves end.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
	public partial class DosingLiftConfigurationService : IDosingLiftConfigurationService
	{
		/// <summary>
		/// Passed to every lift reservation request made by ReserveDosingLift.
		/// </summary>
		private const int ReservationTimeout = 5000;
		/// <summary>
		/// Divisor for coarse steps: one coarse step is the lift's maximum position divided by this
		/// value.
		/// </summary>
		private const int CourseStepFactor = 10;
		private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingLiftConfigurationService));

		/// <summary>
		/// Guards _dosingLiftReservationId and _cancelMoveHomeAction. Only field reads and writes
		/// happen under it; service calls are made after the lock is released.
		/// </summary>
		private readonly object _lock = new object();
		private readonly IReservableResource<Guid> _dosingLiftReservableResource;
		private readonly IDosingLiftService _dosingLiftService;
		private readonly IDoorAutomationService _doorAutomationService;
		private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
		private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
		private readonly IServiceHeadDataService _serviceHeadDataService;
		private readonly IGoToHomeProcessFactory _moveHomeProcessFactory;
		private readonly ISystemMessageService _systemMessageService;

		/// <summary>
		/// Id of the reservation currently held, or Guid.Empty when none is held. CancelMovement
		/// reads it to stop a running move, and ReleaseDosingLift resets it.
		/// </summary>
		private Guid _dosingLiftReservationId;
		/// <summary>
		/// Cancels a running go-to-home process when it is non-null. OnGoToHomeFinished sets it
		/// back to null, and CancelMovement invokes it.
		/// </summary>
		private Action<AsyncCallback, Action> _cancelMoveHomeAction;


		/// <summary>
		/// This enum is used in GoToDosingPositionWithVialDetection to know what type of head is attached before trying the move.
		/// </summary>
		private enum HeadType
		{
			/// <summary>
			/// Assigned when the head check fails. No dosing position is computed for it, so the
			/// lift stays wherever vial detection left it.
			/// </summary>
			UnknownHead,
			LiquidHead,
			PowderHead,
			PinocchioHead
		}

		/// <summary>
		/// A non-empty reservation id makes every reservation go through that existing reservation.
		/// Guid.Empty makes the lift service reserve the lift itself.
		/// </summary>
		public DosingLiftConfigurationService(Guid dosingLiftReservationId, IDosingLiftService dosingLiftService, IDoorAutomationService doorAutomationService, IPowderDosingHeadDataService powderDosingHeadDataService, ILiquidDosingHeadDataService liquidDosingHeadDataService, IServiceHeadDataService serviceHeadDataService, IGoToHomeProcessFactory moveHomeProcessFactory, ISystemMessageService systemMessageService)
		{
			_dosingLiftReservableResource = (dosingLiftReservationId == Guid.Empty) ? dosingLiftService : new ExistingReservationReservableResource<Guid>(dosingLiftReservationId, "DosingLift");
			_systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");
			_moveHomeProcessFactory = moveHomeProcessFactory.ThrowIfNull("moveHomeProcessFactory");
			_dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
			_doorAutomationService = doorAutomationService.ThrowIfNull("doorAutomationService");
			_powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
			_liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
			_serviceHeadDataService = serviceHeadDataService.ThrowIfNull("serviceHeadDataService");
		}
		
		#region IDosingLiftConfigurationService Members

		public decimal GetCurrentPosition()
		{
			return _dosingLiftService.GetCurrentPosition();
		}

		/// <summary>
		/// Signed distance of the current position from the rim that DosingLiftPositionHelper
		/// derives from the last vial-detected position; the result is current minus rim.
		/// </summary>
		public decimal GetOffsetFromVialRim()
		{
			decimal vialDetectedPosition = _dosingLiftService.GetVialDetectedPosition();
			decimal vialRimPosition = DosingLiftPositionHelper.CalculateVialRimPosition(vialDetectedPosition);
			decimal currentPosition = GetCurrentPosition();

			decimal offsetFromVialRim = currentPosition - vialRimPosition;
			return offsetFromVialRim;
		}

		/// <summary>
		/// Moves the lift up by a negative step of maximum / CourseStepFactor; for example, a
		/// maximum of 200 gives a step of 20. A failed read of the maximum is reported as a fault
		/// through the callback.
		/// </summary>
		public void MoveCoarseStepUp(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					decimal maximumPosition;
					try
					{
						maximumPosition = _dosingLiftService.GetMaximumPosition();
					}
					catch (SpectraException ex)
					{
						DispatchNotifyFaultedDosingLiftConfigurationResult(onMoveFinished, ex, "DosingLiftConfigurationService.MoveCoarseStepUp");
						return;
					}

					decimal distance = maximumPosition / CourseStepFactor;
					MoveDosingLift(-distance, onMoveFinished);
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Same as MoveCoarseStepUp but with a positive distance, so a maximum of 200 moves the
		/// lift 20 units down.
		/// </summary>
		public void MoveCoarseStepDown(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					decimal maximumPosition;
					try
					{
						maximumPosition = _dosingLiftService.GetMaximumPosition();
					}
					catch (SpectraException ex)
					{
						DispatchNotifyFaultedDosingLiftConfigurationResult(onMoveFinished, ex, "DosingLiftConfigurationService.MoveCoarseStepDown");
						return;
					}

					decimal distance = maximumPosition / CourseStepFactor;
					MoveDosingLift(distance, onMoveFinished);
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Moves the lift one position unit up, after any running movement has been canceled.
		/// </summary>
		public void MoveFineStepUp(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult => MoveDosingLift(-1, onMoveFinished),
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Moves the lift one position unit down, after any running movement has been canceled.
		/// </summary>
		public void MoveFineStepDown(AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult => MoveDosingLift(1, onMoveFinished),
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}
		
		/// <summary>
		/// Adds the signed distance to the current position and clamps the target to the range 0 to
		/// maximum. For example, current 5 plus distance -20 gives -15, which is clamped to 0;
		/// current 195 plus 20 with a maximum of 200 is clamped to 200.
		/// </summary>
		private void MoveDosingLift(decimal distance, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			decimal maximumPosition;
			decimal currentPosition;

			try
			{
				maximumPosition = _dosingLiftService.GetMaximumPosition();
				currentPosition = _dosingLiftService.GetCurrentPosition();
			}
			catch (SpectraException ex)
			{
				DispatchNotifyFaultedDosingLiftConfigurationResult(onMoveFinished, ex, "DosingLiftConfigurationService.MoveDosingLift");
				return;
			}

			decimal position = currentPosition + distance;
			position = position < 0 ? 0 : position;
			position = position > maximumPosition ? maximumPosition : position;
			GoToPosition(position, onMoveFinished);
		}

		/// <summary>
		/// Completion handler for the go-to-home process. It clears the stored cancel action first,
		/// so a later CancelMovement does not try to cancel a finished process, and then maps the
		/// process outcome onto the callback.
		/// </summary>
		private void OnGoToHomeFinished(IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> process, ProcessOutcome outcome, AsyncCallback<GoToHomePositionResult> onMoveFinished)
		{
			lock (_lock)
			{
				_cancelMoveHomeAction = null;
			}

			switch (outcome)
			{
				case ProcessOutcome.Success:
					AsyncResult<GoToHomePositionResult>.NotifyCompleted(onMoveFinished, GoToHomePositionResult.Positioned);
					break;

				case ProcessOutcome.Canceled:
					AsyncResult<GoToHomePositionResult>.NotifyCanceled(onMoveFinished);
					break;

				case ProcessOutcome.Abort:
					// An abort always carries a reason here. DecouplingError becomes
					// PinUpDownMotorError, and LiftMovementError becomes PositionedDueToBlocking.
					var homeSearchResult = ConvertToGoToHomePositionResult(process.AbortReason.Value);
					AsyncResult<GoToHomePositionResult>.NotifyCompleted(onMoveFinished, homeSearchResult);
					break;

				case ProcessOutcome.Exception:
					AsyncResult<GoToHomePositionResult>.NotifyFaulted(onMoveFinished, process.Exception);
					Logger.Warn("Go to home process failed with exception.", process.Exception);

					// The info message is added only for SpectraException failures, and only when
					// no MoveDosingHeadToHomeFailed message is already listed, so repeated
					// failures do not stack duplicates.
					if ((process.Exception is SpectraException)
					    && !_systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Any(m => m.InfoSystemMessageType == InfoSystemMessageType.MoveDosingHeadToHomeFailed))
					{
						var moveDosingHeadToHomeFailedMessage = new InfoSystemMessage(InfoSystemMessageType.MoveDosingHeadToHomeFailed);
						_systemMessageService.Add(moveDosingHeadToHomeFailedMessage);
					}
					break;

				default:
					throw new ArgumentOutOfRangeException("Unknown process outcome: " + outcome);
			}
		}

		/// <summary>
		/// Computes the dosing position without vial detection. A null position, meaning none can
		/// be computed from the configuration, is reported as canceled and the lift does not move.
		/// </summary>
		public void GoToDosingPosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);
					decimal? dosingPosition = dosingLiftPositionHelper.CalculateDosingPosition();
					if (dosingPosition != null)
					{
						_doorAutomationService.MoveDoorsForPressureEqualization(leaveOpenDoorsOpen: true);

						decimal value = dosingPosition.Value;
						// The door reversion runs in the wrapped callback, so it happens after the
						// move whether it succeeds, faults or fails to reserve the lift.
						GoToPosition(value, goToPositionResult =>
						{
							_doorAutomationService.RevertDoorMovementsForPressureEqualization();
							onMoveFinished(goToPositionResult);
						});
					}
					else
					{
						AsyncResult<DosingLiftConfigurationResult>.NotifyCanceled(onMoveFinished);
					}
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Uses stayIfCanceled true, so a canceled vial detection leaves the lift where it stopped
		/// instead of returning it.
		/// </summary>
		public void GoToDosingPositionWithVialDetection(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			GoToDosingPositionWithVialDetection(configuration, stayIfCanceled: true, onMoveFinished: onMoveFinished);
		}

		/// <summary>
		/// Cancels any movement, then determines the attached head type before detecting the vial.
		/// A SpectraException from the head check, including a cancellation, does not abort the
		/// move: it continues with UnknownHead and logs every failure except a cancellation.
		/// </summary>
		private void GoToDosingPositionWithVialDetection(DosingPositionConfiguration configuration, bool stayIfCanceled, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(cancelAsyncResult => cancelAsyncResult.HandleWithNotCompleted(
				cancelCompletedResult => CheckAttachedHeadType(attachedHeadTypeCheckResult => attachedHeadTypeCheckResult.HandleWithNotCompleted(
					completedResult => GoToDosingPositionWithVialDetection(configuration, stayIfCanceled, onMoveFinished, completedResult.Result),
					notCompletedResult =>
					{
						try
						{
							// Rethrowing lets the catch filter by exception type. Exceptions other
							// than SpectraException propagate out of this callback.
							notCompletedResult.RethrowException();
						}
						catch (SpectraException)
						{
							if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
							{
								Logger.Warn("CheckAttachedHeadType failed.", notCompletedResult.Exception);
							}

							GoToDosingPositionWithVialDetection(configuration, stayIfCanceled, onMoveFinished, HeadType.UnknownHead);
						}
					})),
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Same flow as GoToDosingPositionWithVialDetection, but with stayIfCanceled false. A
		/// canceled detection therefore still returns the lift to where it started before
		/// reporting.
		/// </summary>
		public void GoToPurgePosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			GoToDosingPositionWithVialDetection(configuration, stayIfCanceled: false, onMoveFinished: onMoveFinished);
		}

		/// <summary>
		/// Passes a canceled or faulted cancel result on to the typed move callback, with the
		/// exception unchanged.
		/// </summary>
		private static void HandleCancelDosingLiftMovementFailed(AsyncResult cancelDosingLiftNotCompletedResult, AsyncCallback<DosingLiftConfigurationResult> onMovementFinished)
		{
			cancelDosingLiftNotCompletedResult.NotifyInheritNotCompleted(onMovementFinished, exception => exception);
		}

		/// <summary>
		/// Starts the pressure-equalization door movement before reserving the lift. If the
		/// reservation fails, this method reverts the doors itself. On success, each later branch
		/// reverts the doors when it releases the lift.
		/// </summary>
		private void GoToDosingPositionWithVialDetection(DosingPositionConfiguration configuration, bool stayIfCanceled, AsyncCallback<DosingLiftConfigurationResult> onMovementFinished, HeadType headType)
		{
			_doorAutomationService.MoveDoorsForPressureEqualization(leaveOpenDoorsOpen: true);

			ReserveDosingLift<DosingLiftConfigurationResult>(
				reservationId => PrepareAndExecuteVialDetection(reservationId, headType, configuration, stayIfCanceled, onMovementFinished),
				reservationResult =>
				{
					_doorAutomationService.RevertDoorMovementsForPressureEqualization();
					onMovementFinished(reservationResult);
				});
		}

		/// <summary>
		/// Takes the starting position as both the return point and the reference for the
		/// pre-detection lift. From position 0 detection starts at once. From any other position
		/// the lift first moves up by DosingLiftService.MoveAboveSafePosDistance, clamped at 0, so
		/// the detect sensor starts above the vial rim.
		/// </summary>
		private void PrepareAndExecuteVialDetection(Guid reservationId, HeadType headType, DosingPositionConfiguration configuration, bool stayIfCanceled, AsyncCallback<DosingLiftConfigurationResult> movementFinishedCallback)
		{
			decimal currentPosition;
			try
			{
				currentPosition = _dosingLiftService.GetCurrentPosition();
			}
			catch (SpectraException ex)
			{
				// The lift is already reserved and the doors already moved here, so both are
				// undone before the fault is reported.
				ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();

				DispatchNotifyFaultedDosingLiftConfigurationResult(movementFinishedCallback, ex, "DosingLiftConfigurationService.PrepareAndExecuteVialDetection");
				return;
			}

			if (currentPosition != 0.0M)
			{
				decimal positionGuaranteedAboveVialRim = currentPosition - DosingLiftService.MoveAboveSafePosDistance;
				if (positionGuaranteedAboveVialRim < 0.0M)
				{
					positionGuaranteedAboveVialRim = 0.0M;
				}

				MoveVialDetectSensorAboveVialRim(reservationId, positionGuaranteedAboveVialRim, headType, configuration, currentPosition, stayIfCanceled, movementFinishedCallback);
			}
			else
			{
				DetectVial(reservationId, headType, configuration, currentPosition, stayIfCanceled, movementFinishedCallback);
			}
		}

		/// <summary>
		/// After the lift reaches the point above the rim, it runs detection.
		/// positionBeforeVialDetection still carries the original position, not this intermediate
		/// one.
		/// </summary>
		private void MoveVialDetectSensorAboveVialRim(Guid reservationId, decimal positionGuaranteedAboveVialRim, HeadType headType, DosingPositionConfiguration configuration, decimal positionBeforeVialDetection, bool stayIfCanceled, AsyncCallback<DosingLiftConfigurationResult> movementFinishedCallback)
		{
			_dosingLiftService.GoToPosition(reservationId, positionGuaranteedAboveVialRim, GoToPositionResult => GoToPositionResult.HandleWithNotCompleted(
				completedResult => DetectVial(reservationId, headType, configuration, positionBeforeVialDetection, stayIfCanceled, movementFinishedCallback),
				notCompletedResult =>
				{
					ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();
					notCompletedResult.NotifyInheritNotCompleted(movementFinishedCallback, exception => exception);
				}));
		}

		/// <summary>
		/// A completed detection hands its result on for evaluation. A faulted or canceled
		/// detection releases the lift and reverts the doors before passing the failure on.
		/// </summary>
		private void DetectVial(Guid reservationId, HeadType headType, DosingPositionConfiguration configuration, decimal positionBeforeVialDetection, bool stayIfCanceled, AsyncCallback<DosingLiftConfigurationResult> movementFinishedCallback)
		{
			_dosingLiftService.DetectVial(reservationId, vialDetectionResult => vialDetectionResult.HandleWithNotCompleted(
				completedResult => OnDetectionFinishedGoToDosingPosition(reservationId, completedResult.Result, headType, configuration, stayIfCanceled, positionBeforeVialDetection, movementFinishedCallback),
				notCompletedResult =>
				{
					ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();
					notCompletedResult.NotifyInheritNotCompleted(movementFinishedCallback, exception => exception);
				}));
		}

		/// <summary>
		/// Moves to a safe position derived from the last vial-detected position. It requires vial
		/// detection to be enabled; the InvalidOperationException is thrown from inside the cancel
		/// callback, not from this call.
		/// </summary>
		public void GoToSafePositionWithVialDetection(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);

					if (!configuration.IsVialDetectEnabled)
					{
						throw new InvalidOperationException("Only use this method with vial detect enabled!");
					}

					decimal vialDetectedPosition;
					try
					{
						vialDetectedPosition = _dosingLiftService.GetVialDetectedPosition();
					}
					catch (SpectraException ex)
					{
						ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();

						DispatchNotifyFaultedDosingLiftConfigurationResult(onMoveFinished, ex, "DosingLiftConfigurationService.GoToSafePositionWithVialDetection");
						return;
					}

					var position = dosingLiftPositionHelper.CalculateSafePositionWithVialDetection(vialDetectedPosition);
					GoToPosition(position, onMoveFinished);
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Counterpart of GoToSafePositionWithVialDetection for configurations without vial
		/// detection; it throws from the cancel callback if detection is enabled.
		/// </summary>
		public void GoToSafePosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);

					if (configuration.IsVialDetectEnabled)
					{
						throw new InvalidOperationException("Only use this method with vial detect disabled!");
					}

					var position = dosingLiftPositionHelper.CalculateSafePosition();
					GoToPosition(position, onMoveFinished);
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Targets one unit past the smallest valid dosing position; for example, a smallest valid
		/// position of 120 gives a target of 121.
		/// </summary>
		public void GoToValidDosingPosition(DosingPositionConfiguration configuration, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);
					decimal smallestValidDosingPosition = dosingLiftPositionHelper.CalculateSmallestValidDosingPosition();
					GoToPosition(smallestValidDosingPosition + 1, onMoveFinished);
				},
				cancelNotCompletedResult => HandleCancelDosingLiftMovementFailed(cancelNotCompletedResult, onMoveFinished)));
		}

		/// <summary>
		/// Reserves the lift, moves it and releases the reservation before notifying the caller, so
		/// the lift is free by the time the callback runs. A reservation failure goes straight to
		/// onMoveFinished.
		/// </summary>
		private void GoToPosition(decimal position, AsyncCallback<DosingLiftConfigurationResult> onMoveFinished)
		{
			ReserveDosingLift(
				reservationId => _dosingLiftService.GoToPosition(reservationId, position,
				                                                 goToPositionResult =>
				                                                 {
					                                                 ReleaseDosingLift();
					                                                 goToPositionResult.NotifyInherit(onMoveFinished, ConvertToDosingLiftConfigurationResult);
				                                                 }),
				onMoveFinished);
		}

		/// <summary>
		/// Stops both kinds of movement this service starts: a lift move under the stored
		/// reservation, and a go-to-home process through the stored cancel action. Each field is
		/// read under the lock, and the calls are made after the lock is released.
		/// </summary>
		public void CancelMovement(AsyncCallback onCancelMovementFinished)
		{
			try
			{
				Guid reservationId;
				Action<AsyncCallback, Action> cancelMoveHomeAction;

				lock (_lock)
				{
					reservationId = _dosingLiftReservationId;
				}

				if (reservationId != Guid.Empty)
				{
					_dosingLiftService.Cancel(reservationId);
				}

				lock (_lock)
				{
					cancelMoveHomeAction = _cancelMoveHomeAction;
				}

				if (cancelMoveHomeAction != null)
				{
					AsyncResult cancelStartedResult = null;
					// The first callback captures the inherited cancel-started result. The second
					// callback passes that same result to the caller and disposes it, so it relies
					// on the first callback having run before it.
					cancelMoveHomeAction(
						cancelStarted => cancelStartedResult = cancelStarted.Inherit(),
						() =>
						{
							using (cancelStartedResult)
							{
								onCancelMovementFinished(cancelStartedResult);
							}
						});
				}
				else
				{
					// With nothing to cancel, completion is reported at once, and only when a
					// callback was given.
					onCancelMovementFinished.WhenNotNull(AsyncResult.NotifyCompleted);
				}
			}
			catch (SpectraException ex)
			{
				// Without a callback there is nowhere to report the fault, so the exception
				// propagates to the caller.
				if (onCancelMovementFinished == null)
				{
					throw;
				}

				AsyncResult.NotifyFaulted(onCancelMovementFinished, ex);
			}
		}

		public bool IsDosingPositionDefined(DosingPositionConfiguration configuration)
		{
			var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);
			bool isDosingPositionDefined = dosingLiftPositionHelper.IsDosingPositionDefined;
			return isDosingPositionDefined;
		}

		/// <summary>
		/// Reads the lift's current position and asks the helper whether it lies in the valid
		/// dosing range for this configuration.
		/// </summary>
		public bool IsCurrentPositionValidDosingPosition(DosingPositionConfiguration configuration)
		{
			var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);
			decimal currentPosition = GetCurrentPosition();
			bool isCurrentPositionValidDosingPosition = dosingLiftPositionHelper.IsValidDosingPosition(currentPosition);
			return isCurrentPositionValidDosingPosition;
		}

		/// <summary>
		/// Evaluates a finished vial detection while the reservation is still held. Every path ends
		/// by releasing the lift and reverting the doors before it notifies the callback.
		/// </summary>
		private void OnDetectionFinishedGoToDosingPosition(Guid reservationId, VialDetectionResult vialDetectionResult, HeadType headType, DosingPositionConfiguration configuration, bool stayIfCanceled, decimal positionBeforeVialDetect, AsyncCallback<DosingLiftConfigurationResult> movementFinishedCallback)
		{
			// With stayIfCanceled set, a canceled detection is reported as Canceled, and the lift
			// is left where detection stopped.
			if (stayIfCanceled && vialDetectionResult.DosingLiftResult == DosingLiftResult.Canceled)
			{
				ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();
				var dosingLiftConfigurationResult = ConvertToDosingLiftConfigurationResult(vialDetectionResult.DosingLiftResult);
				AsyncResult<DosingLiftConfigurationResult>.NotifyCompleted(movementFinishedCallback, dosingLiftConfigurationResult);
				return;
			}

			// Any other non-Positioned result (no vial, blocking, overload, or a cancel when
			// stayIfCanceled is false) returns the lift to its starting position. The value
			// reported is the detection result, not the result of the return move.
			if (vialDetectionResult.DosingLiftResult != DosingLiftResult.Positioned)
			{
				_dosingLiftService.GoToPosition(
					reservationId, positionBeforeVialDetect,goToPositionResult =>
					{
						ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();
						goToPositionResult.NotifyInherit(movementFinishedCallback,
						                                 result => ConvertToDosingLiftConfigurationResult(vialDetectionResult.DosingLiftResult));
					});
				return;
			}

			decimal maximumPosition;
			try
			{
				maximumPosition = _dosingLiftService.GetMaximumPosition();
			}
			catch (SpectraException ex)
			{
				ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();

				DispatchNotifyFaultedDosingLiftConfigurationResult(movementFinishedCallback, ex, "DosingLiftConfigurationService.OnDetectionFinishedGoToDosingPosition");
				return;
			}

			var dosingLiftPositionHelper = new DosingLiftPositionHelper(configuration);
			decimal? dosingPosition = null;

			// Liquid heads use their own calculation, while powder and Pinocchio heads share one
			// calculation that takes a flag. VialDetectPosition is read only here, after the
			// result has been checked as Positioned. UnknownHead matches no case and leaves the
			// position null.
			switch (headType)
			{
				case HeadType.LiquidHead:
					dosingPosition = dosingLiftPositionHelper.CalculateDosingPositionWithVialDetectionForLiquidDosing(vialDetectionResult.VialDetectPosition.Value);
					break;
				case HeadType.PowderHead:
				case HeadType.PinocchioHead:
					bool isPinocchioHead = headType == HeadType.PinocchioHead;
					dosingPosition = dosingLiftPositionHelper.CalculateDosingPositionWithVialDetection(vialDetectionResult.VialDetectPosition.Value, isPinocchioHead);
					break;
			}

			if (dosingPosition.HasValue)
			{
				// An unreachable target is replaced by the maximum position and reported as
				// PositionedDueToBlocking. For example, a dosing position of 210 with a maximum of
				// 200 moves the lift to 200.
				bool isDosingPositionReachable = dosingPosition.Value <= maximumPosition;

				_dosingLiftService.GoToPosition(reservationId, isDosingPositionReachable ? dosingPosition.Value : maximumPosition, goToPositionResult =>
				{
					ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();

					var dosingLiftConfigurationResult = isDosingPositionReachable
						? ConvertToDosingLiftConfigurationResult(vialDetectionResult.DosingLiftResult)
						: DosingLiftConfigurationResult.PositionedDueToBlocking;

					goToPositionResult.NotifyInherit(movementFinishedCallback, result => dosingLiftConfigurationResult);
				});
			}
			else
			{
				// No head-specific position means the lift stays at the detection position, and
				// the detection result is reported.
				ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization();
				var dosingLiftConfigurationResult = ConvertToDosingLiftConfigurationResult(vialDetectionResult.DosingLiftResult);
				AsyncResult<DosingLiftConfigurationResult>.NotifyCompleted(movementFinishedCallback, dosingLiftConfigurationResult);
			}
		}

		/// <summary>
		/// Checks the head types in a fixed order: liquid first, then service, then powder or
		/// Pinocchio. The first two checks complete synchronously. A service head is reported as
		/// PowderHead, so it uses the powder dosing calculation.
		/// </summary>
		private void CheckAttachedHeadType(AsyncCallback<HeadType> onHeadTypeChecked)
		{
			bool isLiquidHeadAttached = CheckIsLiquidHeadAttached();
			if (isLiquidHeadAttached)
			{
				AsyncResult<HeadType>.NotifyCompleted(onHeadTypeChecked, HeadType.LiquidHead);
				return;
			}

			bool isServiceHeadAttached = CheckIsServiceHeadAttached();
			if (isServiceHeadAttached)
			{
				AsyncResult<HeadType>.NotifyCompleted(onHeadTypeChecked, HeadType.PowderHead);
				return;
			}

			CheckIsPowderOrPinocchioHeadAttached(onHeadTypeChecked);
		}

		private bool CheckIsLiquidHeadAttached()
		{
			Guid attachedDosingHeadId = _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
			return attachedDosingHeadId != Guid.Empty;
		}

		private bool CheckIsServiceHeadAttached()
		{
			Guid attachedDosingHeadId = _serviceHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
			return attachedDosingHeadId != Guid.Empty;
		}

		/// <summary>
		/// When no powder head is attached, the check faults with SpectraOperationFailedException.
		/// The caller then falls back to UnknownHead. Otherwise it reserves the head's data source
		/// before reading its production data.
		/// </summary>
		private void CheckIsPowderOrPinocchioHeadAttached(AsyncCallback<HeadType> onHeadTypeChecked)
		{
			Guid attachedDosingHeadId = _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
			if (attachedDosingHeadId == Guid.Empty)
			{
				AsyncResult<HeadType>.NotifyFaulted(onHeadTypeChecked, new SpectraOperationFailedException("No dosing head attached to dosing module."));
				return;
			}

			_powderDosingHeadDataService.ReserveDosingHeadDataSource(
				attachedDosingHeadId,
				-1,
				reservationResult => reservationResult.HandleWithNotCompleted(
					completedResult => CheckIsPowderOrPinocchioHeadAttached(completedResult.Result, onHeadTypeChecked),
					notCompletedResult => notCompletedResult.NotifyInheritNotCompleted(onHeadTypeChecked, exception => exception)));
		}

		/// <summary>
		/// Releases the data source reservation before looking at the read result, so the
		/// reservation is freed whether the read succeeds or fails. The production data flag
		/// decides between PinocchioHead and PowderHead.
		/// </summary>
		private void CheckIsPowderOrPinocchioHeadAttached(Guid powderHeadReservationGuid, AsyncCallback<HeadType> onAttachedHeadTypeChecked)
		{
			_powderDosingHeadDataService.ReadProductionData(
				powderHeadReservationGuid,
				dataResult =>
				{
					_powderDosingHeadDataService.ReleaseDosingHeadDataSource(powderHeadReservationGuid);
					dataResult.HandleWithNotCompleted(
						completedResult =>
						{
							var headType = completedResult.Result.IsPinocchioHead ? HeadType.PinocchioHead : HeadType.PowderHead;
							AsyncResult<HeadType>.NotifyCompleted(onAttachedHeadTypeChecked, headType);
						},
						notCompletedResult => notCompletedResult.NotifyInheritNotCompleted(onAttachedHeadTypeChecked, exception => exception));
				});
		}
		
		/// <summary>
		/// Stores the new reservation id under the lock before continuing. CancelMovement and
		/// ReleaseDosingLift can only find the reservation through that stored id. Only one id is
		/// held at a time, so a second reservation overwrites the first.
		/// </summary>
		private void ReserveDosingLift<TResult>(Action<Guid> onDosingLiftReserved, AsyncCallback<TResult> onReservationFailed)
		{
			_dosingLiftReservableResource.Reserve(ReservationTimeout, reservationResult => reservationResult.HandleWithNotCompleted(
				completedResult =>
				{
					Guid reservationId = completedResult.Result;
					lock (_lock)
					{
						_dosingLiftReservationId = reservationId;
					}

					onDosingLiftReserved(reservationId);
				},
				notCompletedResult => notCompletedResult.NotifyInheritNotCompleted(onReservationFailed, exception => exception)));
		}

		private void ReleaseDosingLiftAndRevertDoorMovementsForPressureEqualization()
		{
			ReleaseDosingLift();
			_doorAutomationService.RevertDoorMovementsForPressureEqualization();
		}

		/// <summary>
		/// Swaps the stored id for Guid.Empty under the lock. A later release or cancel therefore
		/// sees no reservation. The release call itself runs after the lock is released.
		/// </summary>
		private void ReleaseDosingLift()
		{
			Guid reservationId;
			lock (_lock)
			{
				reservationId = _dosingLiftReservationId;
				_dosingLiftReservationId = Guid.Empty;
			}

			_dosingLiftReservableResource.Release(reservationId);
		}

		private static GoToHomePositionResult ConvertToGoToHomePositionResult(GoToHomeProcessAbortReason abortReason)
		{
			switch (abortReason)
			{
				case GoToHomeProcessAbortReason.DecouplingError:
					return GoToHomePositionResult.PinUpDownMotorError;

				case GoToHomeProcessAbortReason.LiftMovementError:
					return GoToHomePositionResult.PositionedDueToBlocking;

				default:
					throw new ArgumentOutOfRangeException("Unknown abort reason: " + abortReason);
			}
		}

		/// <summary>
		/// Maps each lift result to the configuration result of the same name; an unmapped value
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private static DosingLiftConfigurationResult ConvertToDosingLiftConfigurationResult(DosingLiftResult result)
		{
			switch (result)
			{
				case DosingLiftResult.Canceled:
					return DosingLiftConfigurationResult.Canceled;
				case DosingLiftResult.NoVialDetected:
					return DosingLiftConfigurationResult.NoVialDetected;
				case DosingLiftResult.PositionedDueToBlocking:
					return DosingLiftConfigurationResult.PositionedDueToBlocking;
				case DosingLiftResult.PositionedDueToOverload:
					return DosingLiftConfigurationResult.PositionedDueToOverload;
				case DosingLiftResult.Positioned:
					return DosingLiftConfigurationResult.Positioned;
				default:
					throw new ArgumentOutOfRangeException("Unknown dosing lift result: " + result);
			}
		}

		/// <summary>
		/// Hands the fault notification to BlUtilities.Task.QueueBusinessTask, tagged with
		/// callerInfo, instead of invoking the callback on the current call stack.
		/// </summary>
		private static void DispatchNotifyFaultedDosingLiftConfigurationResult(AsyncCallback<DosingLiftConfigurationResult> callback,
																			   SpectraException spectraException, string callerInfo)
		{
			BlUtilities.Task.QueueBusinessTask(
				() => AsyncResult<DosingLiftConfigurationResult>.NotifyFaulted(callback, spectraException),
				callerInfo);
		}

		#endregion
	}
}
