using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing
{
	/// <summary>
	/// Step machine driven by the UI: each public operation checks the expected step, switches to
	/// an "in progress" step, and sets the resulting step in the facade callback. Most failures and
	/// cancels restore the step the operation started from; a faulted move goes to OperationFailed
	/// instead.
	/// </summary>
	public class SampleChangerAdjustmentWorkflow : ISampleChangerAdjustmentWorkflow
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(SampleChangerAdjustmentWorkflow));
		/// <summary>
		/// Guards the current step, the initiator and the two dosing lift positions. Events are
		/// never raised while it is held.
		/// </summary>
		private readonly object _lockObject = new object();

		private readonly ISampleChangerAdjustmentApplicationFacade _applicationFacade;
		private SampleChangerAdjustmentWorkflowStep _currentStep;
		private SampleChangerAdjustmentInitiator _initiator;
		private decimal? _dosingLiftSafePosition;
		private decimal? _dosingLiftDosingPosition;

		/// <summary>
		/// Occurs when the step of the workflow changes.
		/// </summary>
		public event EventHandler<DataEventArgs<SampleChangerAdjustmentWorkflowStep>> CurrentStepChanged;

		/// <summary>
		/// Occurs when the operation for the current step has failed.
		/// </summary>
		public event EventHandler<StepOperationFailedEventArgs> StepOperationFailed;

		/// <summary>
		/// Occurs when position of the sample changer has changed.
		/// </summary>
		public event EventHandler SampleChangerPositionChanged;

		public SampleChangerAdjustmentWorkflow(ISampleChangerAdjustmentApplicationFacade applicationFacade)
		{
			_applicationFacade = ParameterHelper.ThrowIfNull(applicationFacade, "applicationFacade");
		}

		/// <summary>
		/// Gets the current step of the workflow.
		/// </summary>
		public SampleChangerAdjustmentWorkflowStep CurrentStep
		{
			get
			{
				lock (_lockObject)
				{
					return _currentStep;
				}
			}
			private set
			{
				// The event args are built inside the lock but raised after it, so handlers run
				// unlocked and an unchanged step raises nothing.
				DataEventArgs<SampleChangerAdjustmentWorkflowStep> currentStepChangedEventArgs = null;

				lock (_lockObject)
				{
					if (value != _currentStep)
					{
						_currentStep = value;
						currentStepChangedEventArgs = new DataEventArgs<SampleChangerAdjustmentWorkflowStep>(_currentStep);
					}
				}

				if (currentStepChangedEventArgs != null)
				{
					OnCurrentStepChanged(currentStepChangedEventArgs);
				}
			}
		}

		/// <summary>
		/// Gets which take out position was detected.
		/// </summary>
		public TakeOutSide TakeOutSide
		{
			get { return _applicationFacade.TakeOutSide; }
		}

		/// <summary>
		/// Returns the current sample changer position of the movable lift.
		/// </summary>
		public int GetCurrentSampleChangerPosition()
		{
			return _applicationFacade.GetCurrentSampleChangerPosition();
		}

		/// <summary>
		/// Returns whether it is possible to adjust the position of the sample changer in the passed direction(e.g. up or down).
		/// </summary>
		/// <param name="moveDirection">The direction.</param>
		public bool CanAdjustPosition(MoveDirection moveDirection)
		{
			SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;
			if (currentStep != SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment)
			{
				return false;
			}

			// The adjustment may only move clockwise (the distance grows) while the distance is below
			// 100 and counterclockwise while it is above 20. For example, at 20 only Clockwise is
			// allowed and at 100 only Counterclockwise.
			int adjustmentDistance = _applicationFacade.GetAdjustmentDistance();
			switch (moveDirection)
			{
				case MoveDirection.Clockwise:
					return adjustmentDistance < 100;
				case MoveDirection.Counterclockwise:
					return adjustmentDistance > 20;
				default:
					throw new InvalidOperationException("Unexpected {0}: {1}".FormatInvariant(typeof(MoveDirection), moveDirection));
			}
		}

		/// <summary>
		/// Gets the current instruction for the operator to proceed with the adjustment.
		/// </summary>
		public SampleChangerAdjustmentInstruction Instruction
		{
			get
			{
				lock (_lockObject)
				{
					// CurrentStep takes the same lock again; this works because Monitor locks are
					// re-entrant on the same thread.
					SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;
					switch (currentStep)
					{
						case SampleChangerAdjustmentWorkflowStep.WaitForVialPlacedConfirmation:
							return SampleChangerAdjustmentInstruction.PlaceVialAtPositionOne;
						case SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment:
						case SampleChangerAdjustmentWorkflowStep.ManualAdjustmentInProgress:
							// ManualOperation ends the adjustment with Finish, every other initiator
							// with Next.
							return _initiator == SampleChangerAdjustmentInitiator.ManualOperation ?
								SampleChangerAdjustmentInstruction.AdjustPositionAndConfirmWithFinish :
								SampleChangerAdjustmentInstruction.AdjustPositionAndConfirmWithNext;
						case SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected:
							return SampleChangerAdjustmentInstruction.RemoveServiceHead;
						default:
							return SampleChangerAdjustmentInstruction.None;
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the next step of the workflow is available (useful for triggering of e.g. a 'Next' button.)
		/// </summary>
		public bool IsNextStepAvailable
		{
			get
			{
				lock (_lockObject)
				{
					SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;
					// Throws for any initiator other than ServiceHead or ManualOperation, including
					// the default value before StartAdjustment has set one.
					switch (_initiator)
					{
						case SampleChangerAdjustmentInitiator.ServiceHead:
							return currentStep != SampleChangerAdjustmentWorkflowStep.OperationFailed &&
								currentStep != SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected;
						case SampleChangerAdjustmentInitiator.ManualOperation:
							// For a manual operation, Next is offered only while waiting for the vial
							// placed confirmation. The OperationFailed check cannot change that
							// result.
							return currentStep != SampleChangerAdjustmentWorkflowStep.OperationFailed &&
								currentStep == SampleChangerAdjustmentWorkflowStep.WaitForVialPlacedConfirmation;
						default:
							throw new InvalidOperationException("Unexpected {0}: {1}".FormatInvariant(typeof(SampleChangerAdjustmentInitiator), _initiator));
					}

				}
			}
		}

		/// <summary>
		/// Starts the adjustment and moves the vial at position one to the safe start position above position zero that can be expected by the operator.
		/// </summary>
		/// <param name="initiator">The initiator of the adjustment.</param>
		/// <param name="startedCallback">The callback that is invoked when the method is completed.</param>
		public void StartAdjustment(SampleChangerAdjustmentInitiator initiator, Action<SampleChangerStartAdjustmentResult> startedCallback)
		{
			// The name passed here differs from the parameter name startedCallback.
			ParameterHelper.ThrowIfNull(startedCallback, "isStartedCallback");

			// Only allowed from WaitForStart. Canceled and faulted starts return here, so the
			// start can be retried.
			SampleChangerAdjustmentWorkflowStep initialStep = EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep.WaitForStart);
			CurrentStep = SampleChangerAdjustmentWorkflowStep.StartAdjustmentInProgress;

			lock (_lockObject)
			{
				// Positions from an earlier run are cleared, so AdjustPosition throws until
				// DefineDosingLiftPositions is called again.
				_initiator = initiator;
				_dosingLiftSafePosition = null;
				_dosingLiftDosingPosition = null;
			}

			_applicationFacade.StartAdjustment(onStartFinishedResult =>
			{
				onStartFinishedResult.Handle(
					completed =>
					{
						CurrentStep = SampleChangerAdjustmentWorkflowStep.AdjustmentStarted;
						startedCallback.Invoke(SampleChangerStartAdjustmentResult.Started);
					},
					canceled =>
					{
						CurrentStep = initialStep;
						startedCallback.Invoke(SampleChangerStartAdjustmentResult.CanceledDueToPreconditionViolations);
					},
					faulted =>
					{
						CurrentStep = initialStep;

						try
						{
							// Only SpectraException is caught here. Any other exception leaves the
							// handler with startedCallback never invoked.
							faulted.RethrowException();
						}
						catch (SpectraException ex)
						{
							Log.Warn("StartAdjustment() failed.", ex);
							startedCallback.Invoke(SampleChangerStartAdjustmentResult.Failed);
						}
					});
			});
		}

		/// <summary>
		/// Confirm that all preconditions have been met for this application of the method.
		/// </summary>
		public void ConfirmPreconditions()
		{
			_applicationFacade.ConfirmPreconditions();
		}

		/// <summary>
		/// Moves position one to take out position.
		/// </summary>
		/// <param name="onMoveFinished">The callback that is invoked when the move is finished.</param>
		public void MovePositionOneToTakeOutPosition(Action<SampleChangerMoveAbortReason?> onMoveFinished)
		{
			ParameterHelper.ThrowIfNull(onMoveFinished, "onMoveFinished");

			SampleChangerAdjustmentWorkflowStep initialStep = EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep.AdjustmentStarted);
			CurrentStep = SampleChangerAdjustmentWorkflowStep.MovePositionOneToTakeOutPositionInProgress;

			_applicationFacade.MoveVialOneToPosition(SampleChangerPredefinedPosition.TakeOut, onMoveFinishedResult =>
			{
				onMoveFinishedResult.Handle(
					completed =>
					{
						SampleChangerMoveAbortReason? sampleChangerMoveAbortReason = completed.Result;
						// "No abort reason" (success), UserAborted and TooStrongResistanceError are
						// expected. Any other reason throws before the callback or the position event runs.
						switch (sampleChangerMoveAbortReason)
						{
							case null:
								CurrentStep = SampleChangerAdjustmentWorkflowStep.WaitForVialPlacedConfirmation;
								break;
							case SampleChangerMoveAbortReason.UserAborted:
							case SampleChangerMoveAbortReason.TooStrongResistanceError:
								CurrentStep = initialStep;
								break;
							default:
								throw new InvalidOperationException("Unexpected {0}: {1}".FormatInvariant(typeof(SampleChangerMoveAbortReason), completed.Result));
						}
						onMoveFinished(completed.Result);
						OnSampleChangerPositionChanged();
					},
					canceled =>
					{
						CurrentStep = initialStep;

						// A canceled move reports null, the same value as a completed move, so the
						// caller cannot tell the two apart from the argument.
						onMoveFinished(null);
						OnSampleChangerPositionChanged();
					},
					faulted =>
					{
						// After a fault the step becomes OperationFailed, and the position event
						// is still raised because the changer may have moved.
						HandleFaulted(faulted, onMoveFinished, "MovePositionOneToTakeOutPosition");
						OnSampleChangerPositionChanged();
					});
			});
		}

		/// <summary>
		/// Moves position one to the adjustment position so that the operator can adjust it manually by using the lift controls.
		/// </summary>
		/// <param name="onMoveFinished">The callback that is invoked when the move is finished.</param>
		public void MoveToAdjustmentPosition(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
		{
			// The name passed here differs from the parameter name onMoveFinished.
			ParameterHelper.ThrowIfNull(onMoveFinished, "onFinished");

			MovePositionOneToHomePosition(result =>
			{
				onMoveFinished(result);
			});
		}

		/// <summary>
		/// Stores the lift positions that AdjustPosition passes to the facade. It can be called
		/// again during manual adjustment to replace them. Afterwards the step is always
		/// WaitForManualAdjustment.
		/// </summary>
		public void DefineDosingLiftPositions(decimal safePosition, decimal dosingPosition)
		{
			lock (_lockObject)
			{
				EnsureCurrentStepIsAnyOf(new[]
				{
					SampleChangerAdjustmentWorkflowStep.HomePositionReached,
					SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment
				});

				_dosingLiftSafePosition = safePosition;
				_dosingLiftDosingPosition = dosingPosition;

				// Set while holding the lock, so CurrentStepChanged handlers run on this thread
				// with the lock still held.
				CurrentStep = SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment;
			}
		}

		/// <summary>
		/// Moves position one to its home position.
		/// </summary>
		/// <param name="onMoveFinished">The callback that is invoked when the move is finished.</param>
		private void MovePositionOneToHomePosition(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
		{
			// Only called from MoveToAdjustmentPosition, so the operator must have confirmed the
			// vial placement first.
			SampleChangerAdjustmentWorkflowStep initialStep = EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep.WaitForVialPlacedConfirmation);
			CurrentStep = SampleChangerAdjustmentWorkflowStep.MovePositionOneToHomePositionInProgress;

			_applicationFacade.MoveVialOneToPosition(SampleChangerPredefinedPosition.Home, onMoveFinishedResult =>
			{
				onMoveFinishedResult.Handle(
					completed =>
					{
						SampleChangerMoveAbortReason? sampleChangerMoveAbortReason = completed.Result;
						switch (sampleChangerMoveAbortReason)
						{
							case null:
								CurrentStep = SampleChangerAdjustmentWorkflowStep.HomePositionReached;
								break;
							case SampleChangerMoveAbortReason.UserAborted:
							case SampleChangerMoveAbortReason.TooStrongResistanceError:
								CurrentStep = initialStep;
								break;
							default:
								throw new InvalidOperationException("Unexpected {0}: {1}".FormatInvariant(typeof(SampleChangerMoveAbortReason), completed.Result));
						}
						AsyncResult<SampleChangerMoveAbortReason?>.NotifyCompleted(onMoveFinished, completed.Result);
						OnSampleChangerPositionChanged();
					},
					canceled =>
					{
						CurrentStep = initialStep;
						AsyncResult<SampleChangerMoveAbortReason?>.NotifyCanceled(onMoveFinished);
						OnSampleChangerPositionChanged();
					},
					faulted =>
					{
						// The default result from HandleFaulted is dropped, and the original
						// exception is forwarded as a fault instead.
						HandleFaulted(faulted, result => AsyncResult<SampleChangerMoveAbortReason?>.NotifyFaulted(onMoveFinished, faulted.Exception), "MovePositionOneToHomePosition");
						OnSampleChangerPositionChanged();
					});
			});
		}

		/// <summary>
		/// Adjusts the position of the sample changer after confirmation from the operator.
		/// </summary>
		/// <param name="moveDirection">The move direction.</param>
		/// <param name="moveSize">The distance to move.</param>
		/// <param name="onMoveFinished">The callback that is invoked when the adjustment is finished.</param>
		public void AdjustPosition(MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize, Action<AdjustSampleChangerAbortReason?> onMoveFinished)
		{
			ParameterHelper.ThrowIfNull(onMoveFinished, "onMoveFinished");

			decimal dosingLiftSafePosition;
			decimal dosingLiftDosingPosition;

			lock (_lockObject)
			{
				// The positions are copied under the lock, so a concurrent
				// DefineDosingLiftPositions cannot change them mid-call.
				if (!_dosingLiftSafePosition.HasValue || !_dosingLiftDosingPosition.HasValue)
				{
					throw new InvalidOperationException("DefineDosingLiftPositions() must be called first.");
				}
				dosingLiftSafePosition = _dosingLiftSafePosition.Value;
				dosingLiftDosingPosition = _dosingLiftDosingPosition.Value;
			}

			SampleChangerAdjustmentWorkflowStep initialStep = EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment);
			CurrentStep = SampleChangerAdjustmentWorkflowStep.ManualAdjustmentInProgress;

			_applicationFacade.AdjustPosition(
				dosingLiftSafePosition,
				dosingLiftDosingPosition,
				moveDirection,
				moveSize,
				onMoveFinishedResult =>
				{
					onMoveFinishedResult.Handle(
						completed =>
						{
							AdjustSampleChangerAbortReason? adjustSampleChangerAbortReason = completed.Result;
							switch (adjustSampleChangerAbortReason)
							{
								// Every abort reason returns to WaitForManualAdjustment, which is
								// the same as initialStep, so the operator can keep adjusting.
								case AdjustSampleChangerAbortReason.UserAborted:
								case AdjustSampleChangerAbortReason.SampleChangerEndStopExceeded:
								case AdjustSampleChangerAbortReason.LimitExceeded:
								case AdjustSampleChangerAbortReason.DosingPositionExceeded:
								case AdjustSampleChangerAbortReason.PositionedDueToOverload:
								case AdjustSampleChangerAbortReason.PositionedDueToBlocking:
								case AdjustSampleChangerAbortReason.TooStrongResistanceError:
								case AdjustSampleChangerAbortReason.DosingLiftPositionNotReachable:
									CurrentStep = initialStep;
									break;
								case null:
									CurrentStep = SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment;
									break;
								default:
									throw new InvalidOperationException("Unexpected {0}: {1}".FormatInvariant(typeof(AdjustSampleChangerAbortReason), completed.Result));
							}
							onMoveFinished(completed.Result);
							OnSampleChangerPositionChanged();
						},
						canceled =>
						{
							CurrentStep = initialStep;
							onMoveFinished(null);
							OnSampleChangerPositionChanged();
						},
						faulted =>
						{
							// Unlike the move operations, a faulted adjustment raises no position
							// event.
							HandleFaulted(faulted, onMoveFinished, "AdjustPosition");
						}
					);
				}
			);
		}

		/// <summary>
		/// Cancels the current operation.
		/// </summary>
		/// <param name="onCancelFinished">The callback that is invoked when the cancel operation has been finished.</param>
		public void CancelOperation(Action onCancelFinished)
		{
			AdjustSampleChangerCallId currentCallId;
			lock (_lockObject)
			{
				// Reads the facade's id of the call that is running now, and cancels only that
				// call.
				currentCallId = _applicationFacade.CurrentCallId;
			}
			_applicationFacade.CancelCall(currentCallId, onCancelFinished);
		}

		/// <summary>
		/// Completes the adjustment.
		/// </summary>
		/// <param name="onFinishedCallback">The callback that is invoked when the method is completed.</param>
		public void FinishAdjustment(Action<bool> onFinishedCallback)
		{
			ParameterHelper.ThrowIfNull(onFinishedCallback, "onFinishedCallback");

			// Finishing is allowed from any step. The previous step is kept so that a canceled or
			// failed finish restores it.
			SampleChangerAdjustmentWorkflowStep initialStep = CurrentStep;
			CurrentStep = SampleChangerAdjustmentWorkflowStep.FinishAdjustmentInProgress;

			SampleChangerAdjustmentInitiator initiator;
			lock (_lockObject)
			{
				initiator = _initiator;
			}

			// The facade gets true for a manual operation, or when the start itself is still in progress.
			// A service head finish from any other step gets false.
			bool isCallbackOperation = initiator == SampleChangerAdjustmentInitiator.ManualOperation || initialStep == SampleChangerAdjustmentWorkflowStep.StartAdjustmentInProgress;

			_applicationFacade.FinishAdjustment(isCallbackOperation, onFinishedResult =>
			{
				onFinishedResult.Handle(
					completed =>
					{
						SampleChangerAdjustmentWorkflowStep nextStep = SampleChangerAdjustmentWorkflowStep.AdjustmentFinished;
						// A service head adjustment does not end here; the operator must first remove the
						// service head and call ConfirmServiceHeadDisconnected.
						if (initiator == SampleChangerAdjustmentInitiator.ServiceHead)
						{
							nextStep = SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected;
						}
						CurrentStep = nextStep;
						onFinishedCallback(true);
					},
					canceled =>
					{
						CurrentStep = initialStep;
						onFinishedCallback(false);
					},
					notCompleted =>
					{
						CurrentStep = initialStep;

						try
						{
							notCompleted.RethrowException();
						}
						catch (SpectraException ex)
						{
							Log.Warn("FinishAdjustment() failed.", ex);
							onFinishedCallback(false);
						}
					});
			});
		}

		/// <summary>
		/// Confirms that the service head was disconnected (must happen at the end of a service head adjustment).
		/// </summary>
		public void ConfirmServiceHeadDisconnected()
		{
			EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected);

			// Always passes true. A canceled confirmation still ends the workflow, while a failure
			// keeps the step at WaitForServiceHeadDisconnected.
			_applicationFacade.FinishAdjustment(true, onFinishedResult =>
			{
				onFinishedResult.Handle(
					completed =>
					{
						CurrentStep = SampleChangerAdjustmentWorkflowStep.AdjustmentFinished;
					},
					canceled =>
					{
						CurrentStep = SampleChangerAdjustmentWorkflowStep.AdjustmentFinished;
					},
					notCompleted =>
					{
						try
						{
							notCompleted.RethrowException();
						}
						catch (SpectraException ex)
						{
							Log.Warn("ConfirmServiceHeadDisconnected() failed.", ex);
						}
					});
			});
		}

		private SampleChangerAdjustmentWorkflowStep EnsureCurrentStepIs(SampleChangerAdjustmentWorkflowStep expectedStep)
		{
			// The read and the compare are not atomic with the caller's later step change. Two
			// callers racing on the same step could both pass.
			SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;

			if (currentStep != expectedStep)
			{
				throw new InvalidOperationException("Expecting step {0} to perform operation but current step is {1}.".FormatInvariant(expectedStep, currentStep));
			}

			return currentStep;
		}

		private SampleChangerAdjustmentWorkflowStep EnsureCurrentStepIsAnyOf(params SampleChangerAdjustmentWorkflowStep[] expectedSteps)
		{
			SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;

			if (!expectedSteps.Contains(currentStep))
			{
				throw new InvalidOperationException("Expecting any of steps {0} to perform operation but current step is {1}.".FormatInvariant(
					string.Join(", ", expectedSteps.Select(x => x.ToString()).ToArray()),
					currentStep));
			}

			return currentStep;
		}

		private void HandleFaulted<TResult>(AsyncResult<TResult> faulted, Action<TResult> moveFinishedCallback, string callerName)
		{
			try
			{
				faulted.RethrowException();
			}
			catch (SpectraException ex)
			{
				Log.Warn("{0}() failed.".FormatInvariant(callerName), ex);

				// Captured before switching to OperationFailed, so the event reports the step that
				// was active when the failure happened.
				SampleChangerAdjustmentWorkflowStep currentStep = CurrentStep;

				CurrentStep = SampleChangerAdjustmentWorkflowStep.OperationFailed;

				// The callback receives default(TResult) (null for the nullable abort reasons),
				// which is the same value a successful move reports.
				moveFinishedCallback(default(TResult));

				OnStepOperationFailed(new StepOperationFailedEventArgs(currentStep, ex));
			}
		}

		private void OnCurrentStepChanged(DataEventArgs<SampleChangerAdjustmentWorkflowStep> e)
		{
			// Copying the handler to a local avoids a race with an unsubscribe between the null
			// check and the call.
			var handler = CurrentStepChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void OnStepOperationFailed(StepOperationFailedEventArgs e)
		{
			var handler = StepOperationFailed;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void OnSampleChangerPositionChanged()
		{
			var handler = SampleChangerPositionChanged;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}
	}
}
