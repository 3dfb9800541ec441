using System;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
	/// <summary>
	/// Provides the functionality to adjust the sample changer.
	/// </summary>
	public class SampleChangerAdjustmentApplicationFacade : ISampleChangerAdjustmentApplicationFacade
	{
		private readonly IRfidReaderService _rfidReaderService;
		private readonly ISampleChangerAdjustmentService _adjustmentService;
		private readonly IOperationController _operationController;
		private readonly Factory<ISampleChangerAdjustmentOperation> _sampleChangerAdjustmentOperationFactory;
		private readonly Factory<Guid, IDosingLiftConfigurationService> _dosingLiftConfigurationServiceFactory;

		/// <summary>
		/// Guards _arePreconditionsConfirmed, _onStartFinished and _operation, which are read and
		/// reset from caller threads and from operation callbacks.
		/// </summary>
		private readonly object _lockObject = new object();

		private ISampleChangerAdjustmentOperation _operation;
		/// <summary>
		/// Three-state adjustment phase: null means idle, false means StartAdjustment was called
		/// and confirmation is pending, true means confirmed and the operation was handed to the
		/// controller.
		/// </summary>
		private bool? _arePreconditionsConfirmed;
		/// <summary>
		/// Held only between StartAdjustment and ConfirmPreconditions (or a cancel); whoever takes
		/// it clears it, so the start result is reported at most once.
		/// </summary>
		private AsyncCallback _onStartFinished;

		/// <summary>
		/// Initializes a new instance of <see cref="SampleChangerAdjustmentApplicationFacade"/>.
		/// </summary>
		/// <param name="rfidReaderService">The rfid reader service.</param>
		/// <param name="adjustmentService">The sample changer adjustment service.</param>
		/// <param name="operationController">The operation controller.</param>
		/// <param name="sampleChangerAdjustmentOperationFactory">The factory to get the operation.</param>
		/// <param name="dosingLiftConfigurationServiceFactory">The factory to get the dosing lift configuration service.</param>
		public SampleChangerAdjustmentApplicationFacade(
			IRfidReaderService rfidReaderService,
			ISampleChangerAdjustmentService adjustmentService,
			IOperationController operationController,
			Factory<ISampleChangerAdjustmentOperation> sampleChangerAdjustmentOperationFactory,
			Factory<Guid, IDosingLiftConfigurationService> dosingLiftConfigurationServiceFactory)
		{
			_rfidReaderService = rfidReaderService.ThrowIfNull("rfidReaderService");
			_adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
			_operationController = operationController.ThrowIfNull("operationController");
			_sampleChangerAdjustmentOperationFactory = sampleChangerAdjustmentOperationFactory.ThrowIfNull("sampleChangerAdjustmentOperationFactory");
			_dosingLiftConfigurationServiceFactory = dosingLiftConfigurationServiceFactory.ThrowIfNull("dosingLiftConfigurationServiceFactory");
		}

		#region ISampleChangerAdjustmentApplicationFacade Members

		/// <summary>
		/// Notifies the user interface to ask for starting position adjustment.
		/// </summary>
		/// <param name="initiator">The initiator which requests the start of the adjustment.</param>
		/// <param name="isStartedCallback">The optional callback to signal whether adjustment was started (true) or user disagreed (false).</param>
		public void NotifyPositionAdjustmentStartRequest(SampleChangerAdjustmentInitiator initiator, Action<bool> isStartedCallback)
		{
			bool adjustmentAlreadyInProgress;
			lock (_lockObject)
			{
				// Any non-null state means an adjustment is already running, so the request is
				// answered with false instead of raising the event again.
				adjustmentAlreadyInProgress = _arePreconditionsConfirmed != null;
			}

			if (adjustmentAlreadyInProgress)
			{
				if (isStartedCallback != null)
				{
					isStartedCallback(false);
				}
				return;
			}

			OnPositionAdjustmentStartRequested(new PositionAdjustmentStartRequestedEventArgs(initiator, isStartedCallback));
		}

		/// <summary>
		/// Gets whether the dosing head is connected or not.
		/// </summary>
		/// <returns>True, if the dosing head is connected, false otherwise.</returns>
		public bool IsDosingHeadConnected()
		{
			var tag = _rfidReaderService.GetAttachedTag(RfidReaderType.Dosing);
			return tag != null && tag.TagConnState == Devices.MtRpc.RfidReader.Generated.TagConnState.Connected;
		}

		/// <summary>
		/// Starts the adjustment.
		/// </summary>
		/// <param name="onStartFinished">The callback, notifying the asynchronous result.</param>
		public void StartAdjustment(AsyncCallback onStartFinished)
		{
			onStartFinished.ThrowIfNull("onStartFinished");

			bool isAdjustmentAlreadyInProgress;
			lock (_lockObject)
			{
				isAdjustmentAlreadyInProgress = _arePreconditionsConfirmed != null;
				if (!isAdjustmentAlreadyInProgress)
				{
					_onStartFinished = onStartFinished;
					_arePreconditionsConfirmed = false;
				}
			}

			if (isAdjustmentAlreadyInProgress)
			{
				var exception = new SpectraOperationRefusedException("An adjustment is already in progress.");
				AsyncResult.NotifyFaulted(onStartFinished, exception);
			}
			else
			{
				// Raised outside the lock so that handlers can call ConfirmPreconditions, which
				// takes the same lock, from another thread without waiting on this one.
				OnCheckPreconditions();
			}
		}

		/// <summary>
		/// Confirms the preconditions.
		/// </summary>
		public void ConfirmPreconditions()
		{
			lock (_lockObject)
			{
				if (_arePreconditionsConfirmed == null)
				{
					throw new SpectraOperationRefusedException("StartAdjustment() must be called first.");
				}
				if (_arePreconditionsConfirmed == true)
				{
					throw new SpectraOperationRefusedException("ConfirmPreconditions() must be called only once.");
				}
				_arePreconditionsConfirmed = true;

				// The start callback moves from the field into the closure below; clearing the
				// field keeps NotifyOnStartFinishedCanceledIfPending from also cancelling a start
				// that the controller will report.
				var onStartFinished = _onStartFinished;
				_onStartFinished = null;

				_operation = _sampleChangerAdjustmentOperationFactory();
				// Handlers are attached before the operation is started, so a Finished raised
				// right away by a failed start still resets the facade state.
				RegisterOperationEventHandlers();

				_operationController.Start(_operation, true, requestState =>
				{
					// Queued is only an intermediate state; the callback is reported once the
					// request reaches a final state.
					if (requestState == RequestState.Accepted) return;
					if (requestState == RequestState.Executed)
					{
						AsyncResult.NotifyCompleted(onStartFinished);
					}
					else if (requestState == RequestState.AbortedForcedCancel)
					{
						AsyncResult.NotifyCanceled(onStartFinished);
					}
					else
					{
						// Any final state other than Executed or a forced cancel, such as a
						// non-forced abort, is reported as a refused start.
						var exception = new SpectraOperationRefusedException("Start of sample changer adjustment operation failed (state = {0}).".FormatInvariant(requestState));
						AsyncResult.NotifyFaulted(onStartFinished, exception);
					}
				});
			}
		}

		private void RegisterOperationEventHandlers()
		{
			EventHandler<EventArgs> onFinishAdjustmentHandler = (sender, args) =>
			{
				OnOnFinishAdjustment();
			};

			// Assigned in two steps so the lambda can refer to itself and detach itself.
			EventHandler<EventArgs> operationFinishedHandler = null;
			operationFinishedHandler = (sender, args) =>
			{
				var operation = (ISampleChangerAdjustmentOperation)sender;
				// Both handlers are detached on Finished, so an operation instance never reaches
				// the facade after its adjustment has been reset.
				operation.OnFinishAdjustment -= onFinishAdjustmentHandler;
				operation.Finished -= operationFinishedHandler;
				ResetAdjustmentMembersAndNotifyFinished();
			};

			_operation.OnFinishAdjustment += onFinishAdjustmentHandler;
			_operation.Finished += operationFinishedHandler;
		}

		/// <summary>
		/// Finishes the adjustment.
		/// </summary>
		/// <param name="finishOperation">if set to <c>true</c> the operation is finished. Otherwise the adjustment is terminated while the operation continues.</param>
		/// <param name="onFinished">The callback, notifying the asynchronous result.</param>
		public void FinishAdjustment(bool finishOperation, AsyncCallback onFinished)
		{
			if (finishOperation)
			{
				FinishSampleChangerAdjustmentOperation(onFinished);
			}
			else
			{
				TerminateSampleChangerAdjustment(onFinished);
			}
		}

		/// <summary>
		/// Ends the adjustment on the service and leaves the operation running; the facade state is
		/// only reset once the operation raises Finished.
		/// </summary>
		private void TerminateSampleChangerAdjustment(AsyncCallback onFinished)
		{
			bool isAdjustmentInProgress;
			onFinished.ThrowIfNull("onFinished");
			lock (_lockObject)
			{
				isAdjustmentInProgress = _operation != null;
				if (isAdjustmentInProgress)
				{
					_adjustmentService.TerminateSampleChangerAdjustment(
						terminateFinishedResult => terminateFinishedResult.HandleWithNotCompleted(
							completed =>
							{
								AsyncResult.NotifyCompleted(onFinished);
							},
							notCompleted =>
							{
								try
								{
									notCompleted.RethrowException();
								}
								catch (SpectraException e)
								{
									AsyncResult.NotifyFaulted(onFinished, e);
								}
							}));
				}
			}

			// No adjustment is active, so anything still pending is cleared and the call completes
			// at once instead of failing.
			if (!isAdjustmentInProgress)
			{
				NotifyOnStartFinishedCanceledIfPending();
				ResetAdjustmentMembersAndNotifyFinished();
				AsyncResult.NotifyCompleted(onFinished);
			}
		}

		/// <summary>
		/// Cancels the operation with force; the operation's Finished event then resets the state
		/// through the handler from RegisterOperationEventHandlers.
		/// </summary>
		private void FinishSampleChangerAdjustmentOperation(AsyncCallback onFinished)
		{
			bool operationExists;
			onFinished.ThrowIfNull("onFinished");
			lock (_lockObject)
			{
				operationExists = _operation != null;
				if (operationExists)
				{
					_operation.Cancel(
						(operationCancelled, executionAllowed) =>
						{
							if (operationCancelled)
							{
								AsyncResult.NotifyCompleted(onFinished);
							}
							else
							{
								var exception = new SpectraOperationRefusedException("Failed to cancel sample changer adjustment operation.");
								AsyncResult.NotifyFaulted(onFinished, exception);
							}
						},
						true);
				}
			}

			// If ConfirmPreconditions was never called there is no operation, but StartAdjustment
			// may still be waiting on confirmation, so its callback is cancelled.
			if (!operationExists)
			{
				NotifyOnStartFinishedCanceledIfPending();
				ResetAdjustmentMembersAndNotifyFinished();
				AsyncResult.NotifyCompleted(onFinished);
			}
		}

		/// <summary>
		/// Gets whether the sample changer is available or not.
		/// </summary>
		public bool IsSampleChangerAvailable
		{
			get { return _adjustmentService.IsSampleChangerAvailable; }
		}

		/// <summary>
		/// Gets the state of the sample changer.
		/// </summary>
		public SampleChangerStatus GetSampleChangerStatus()
		{
			return _adjustmentService.GetSampleChangerStatus();
		}

		/// <summary>
		/// Gets the call id if an adjust action of the sample changer is currently performed.
		/// </summary>
		public AdjustSampleChangerCallId CurrentCallId
		{
			get { return _adjustmentService.CurrentCallId; }
		}

		/// <summary>
		/// Gets the take out side the sample changer waits at.
		/// </summary>
		public TakeOutSide TakeOutSide
		{
			get { return _adjustmentService.TakeOutSide; }
		}

		/// <summary>
		/// Gets the adjustment distance in steps.
		/// </summary>
		/// <returns>Distance in steps.</returns>
		public int GetAdjustmentDistance()
		{
			return _adjustmentService.GetAdjustmentDistance();
		}

		/// <summary>
		/// Gets the current position of the sample changer in steps.
		/// </summary>
		/// <returns>Current position in steps.</returns>
		public int GetCurrentSampleChangerPosition()
		{
			return _adjustmentService.GetCurrentSampleChangerPosition();
		}

		/// <summary>
		/// Creates an instance of <see cref="IDosingLiftConfigurationService"/>.
		/// </summary>
		/// <returns>An instance of <see cref="IDosingLiftConfigurationService"/>.</returns>
		public IDosingLiftConfigurationService CreateDosingLiftConfigurationService()
		{
			return _dosingLiftConfigurationServiceFactory(_adjustmentService.DosingLiftReservationId);
		}

		/// <summary>
		/// Gets the dosing lift reservation id.
		/// </summary>
		public Guid DosingLiftReservationId
		{
			get { return _adjustmentService.DosingLiftReservationId; }
		}

		/// <summary>
		/// Moves the vial positioner to the specified position.
		/// </summary>
		/// <param name="dosingLiftSafePosition">
		///		The safe position of the dosing lift.
		///		When starting a move, the lift is moved above this position before the positioner is moved.
		/// </param>
		/// <param name="dosingLiftDosingPosition">
		///		The dosing position of the dosing lift.
		///		When finishing a move, the lift is moved back again to this position after the positioner was moved.
		/// </param>
		/// <param name="moveDirection">Direction of the move.</param>
		/// <param name="moveSize">The size of the move.</param>
		/// <param name="onMoveFinished">Called when the move has finished.</param>
		public void AdjustPosition(
			decimal dosingLiftSafePosition,
			decimal dosingLiftDosingPosition,
			MoveDirection moveDirection,
			SampleChangerAdjustmentMoveSize moveSize,
			AsyncCallback<AdjustSampleChangerAbortReason?> onMoveFinished)
		{
			_adjustmentService.AdjustPosition(dosingLiftSafePosition, dosingLiftDosingPosition, moveDirection, moveSize, onMoveFinished);
		}

		/// <summary>
		/// Moves the vial one of the currently taken out vial to the specified position.
		/// </summary>
		/// <param name="predefinedPosition">The predefined position (over dosing head RFID reader or over main RFID reader).</param>
		/// <param name="onMoveFinished">The optional callback to be executed when the move has finished.</param>
		/// <exception cref="SpectraInvalidOperationException">The adjustment is currently not performed or the sample changer is currently not available.</exception>
		/// <exception cref="SpectraLocalizedException">The sample changer is currently moving.</exception>
		public void MoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
		{
			_adjustmentService.MoveVialOneToPosition(predefinedPosition, onMoveFinished);
		}

		/// <summary>
		/// Cancels the requested call.
		/// </summary>
		/// <param name="callId">The call to cancel.</param>
		/// <param name="onCancelFinished">The optional callback to be executed when the call cancel has finished.</param>
		/// <exception cref="SpectraLocalizedException">The specified call can not be cancelled.</exception>
		public void CancelCall(AdjustSampleChangerCallId callId, Action onCancelFinished)
		{
			_adjustmentService.CancelCall(callId, onCancelFinished);
		}

		#endregion

		/// <summary>
		/// Takes and clears the callback under the lock but invokes it outside, so callback code
		/// never runs while the lock is held.
		/// </summary>
		private void NotifyOnStartFinishedCanceledIfPending()
		{
			AsyncCallback startCallback;
			lock (_lockObject)
			{
				startCallback = _onStartFinished;
				_onStartFinished = null;
			}
			if (startCallback != null)
			{
				AsyncResult.NotifyCanceled(startCallback);
			}
		}

		/// <summary>
		/// Returns the facade to idle (state null) before raising AdjustmentFinished, so handlers
		/// can start a new adjustment at once.
		/// </summary>
		private void ResetAdjustmentMembersAndNotifyFinished()
		{
			lock (_lockObject)
			{
				_arePreconditionsConfirmed = null;
				_onStartFinished = null;
				_operation = null;
			}

			OnAdjustmentFinished();
		}

		#region Events

		/// <summary>
		/// Occurs when position adjustment start is requested.
		/// </summary>
		public event EventHandler<PositionAdjustmentStartRequestedEventArgs> PositionAdjustmentStartRequested;

		private void OnPositionAdjustmentStartRequested(PositionAdjustmentStartRequestedEventArgs eventArgs)
		{
			var eventHandler = PositionAdjustmentStartRequested;
			if (eventHandler != null)
			{
				eventHandler(this, eventArgs);
			}
		}

		/// <summary>
		/// Occurs when preconditions have to be checked.
		/// </summary>
		public event EventHandler CheckPreconditions;

		private void OnCheckPreconditions()
		{
			var eventHandler = CheckPreconditions;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when adjusment is about to be finished (before stopping the operation).
		/// </summary>
		public event EventHandler<EventArgs> OnFinishAdjustment;

		private void OnOnFinishAdjustment()
		{
			var eventHandler = OnFinishAdjustment;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when adjustment is finished.
		/// </summary>
		public event EventHandler AdjustmentFinished;

		private void OnAdjustmentFinished()
		{
			var eventHandler = AdjustmentFinished;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
