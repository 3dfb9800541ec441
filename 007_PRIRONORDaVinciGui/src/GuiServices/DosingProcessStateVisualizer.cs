/*
 * Turns dosing process state changes into GUI visualizations. The constructor subscribes to the
 * provider's state-changed event. Each notification is moved onto the GUI worker, stored as the
 * current state, and mapped by its step to a call on the step visualizer. When the cartridge is
 * being removed, the abort reason is also mapped to a failure message. Derived classes can filter
 * or swap the state through a virtual hook before the mapping, and Dispose removes the
 * subscription.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices
{
	using System;
	using Base.Events;
	using Base.Helpers;
	using BusinessLogic.Dosing.DosingProcess;
	using BusinessLogic.DosingWorkflow;
	using Spectra.BaseFramework;
	using Spectra.BaseFramework.Threading;

	/// <summary>
	/// Instances stay subscribed to the provider from construction until Dispose, so the provider's
	/// event keeps a reference to this object until then.
	/// </summary>
	public class DosingProcessStateVisualizer : IDisposable
	{
		private readonly IDosingProcessStateProvider _dosingProcessStateProvider;

		private readonly IWorker _guiWorker;

		/// <summary>
		/// Last state received from the provider, assigned only inside the event handler's
		/// GUI-worker action and read when the state is processed.
		/// </summary>
		private DosingProcessState _currentProcessState;

		public DosingProcessStateVisualizer(
			IDosingProcessStateProvider dosingProcessStateProvider,
			IWorker guiWorker,
			IDosingProcessStepVisualizer dosingProcessStepVisualizer,
			IDosingProcessFailureVisualizer dosingProcessFailureVisualizer)
		{
			_dosingProcessStateProvider = dosingProcessStateProvider.ThrowIfNull("dosingProcessStateProvider");
			_guiWorker = guiWorker.ThrowIfNull("guiWorker");

			DosingProcessStepVisualizer = dosingProcessStepVisualizer.ThrowIfNull("dosingProcessStepVisualizer");
			DosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");

			// This subscription is paired with the removal in Dispose(bool), which is the only
			// place it is undone.
			_dosingProcessStateProvider.DosingProcessStateChanged += OnDosingProcessStateChanged;
		}

		protected IDosingProcessStepVisualizer DosingProcessStepVisualizer
		{
			get;
			private set;
		}

		protected IDosingProcessFailureVisualizer DosingProcessFailureVisualizer
		{
			get;
			private set;
		}

		/// <summary>
		/// The base implementation passes the state through unchanged and returns true, so every
		/// received state is visualized; an override can return false to skip visualization or hand
		/// back a different state through nextState.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]

		protected virtual bool ExecuteProcessStateChanged(
			DosingProcessState currentState,
			out DosingProcessState nextState)
		{
			nextState = currentState;
			return true;
		}

		/// <summary>
		/// If the calling thread has no access to the GUI worker, the action is handed to DoTask
		/// and this method returns without running it itself; otherwise it runs inline, so a call
		/// already on the GUI thread takes no extra hop.
		/// </summary>
		protected void ExecuteOnGuiWorker(Action doActionOnGuiWorker)
		{
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(doActionOnGuiWorker);
				return;
			}

			doActionOnGuiWorker();
		}

		private void OnDosingProcessStateChanged(
			object sender,
			StateChangedEventArgs<DosingProcessState> stateChangeEventArgs)
		{
			ExecuteOnGuiWorker(
				() =>
				{
					// Storing the state and processing it in the same action keeps both steps on
					// the GUI worker, so processing reads the state that was just stored;
					// event-driven updates always pass true so abort messages are shown.
					_currentProcessState = stateChangeEventArgs.NewState;
					ProcessDosingProcessState(visualizeAbortReasons: true);
				});
		}

		/// <summary>
		/// Callers outside the event path can pass false to refresh the step display without
		/// showing an abort message again.
		/// </summary>
		protected void ProcessDosingProcessState(bool visualizeAbortReasons)
		{
			Type dosingProcessStepType = typeof(DosingProcessStep);

			DosingProcessState nextProcessState;
			// The step comes from nextProcessState, but the abort reason used below is read from
			// _currentProcessState, so an override that swaps the state changes the visualized
			// step but not which failure message appears.
			bool processStateChanged = ExecuteProcessStateChanged(_currentProcessState, out nextProcessState);
			if (!processStateChanged)
			{
				return;
			}

			// Several steps share one visualization; for example Dosing, PositionReaching and
			// Sieving all call VisualizeDosing. Any step without a case reaches the default and
			// throws, so a new enum member needs a case here.
			switch (nextProcessState.DosingProcessStep)
			{
				case DosingProcessStep.NotRunning:
					DosingProcessStepVisualizer.VisualizeProcessNotRunning();
					break;
				case DosingProcessStep.StaticChargeDetection:
				case DosingProcessStep.Handling:
				case DosingProcessStep.TareHandling:
					DosingProcessStepVisualizer.VisualizePreparing();
					break;
				case DosingProcessStep.DetectingStaticCharge:
					DosingProcessStepVisualizer.VisualizeDetectingStaticCharge();
					break;
				case DosingProcessStep.WaitingForStaticChargeDetectedHandling:
					// The interruption reason must be set for this step, because Nullable.Value
					// throws InvalidOperationException when it is null.
					DosingProcessStepVisualizer.VisualizeWaitingForStaticChargeDetectionHandling(nextProcessState.DosingProcessInterruptionReason.Value);
					break;
				case DosingProcessStep.Taring:
					DosingProcessStepVisualizer.VisualizeTaring();
					break;
				case DosingProcessStep.Dosing:
				case DosingProcessStep.PositionReaching:
				case DosingProcessStep.Sieving:
					DosingProcessStepVisualizer.VisualizeDosing();
					break;
				case DosingProcessStep.CapturingWeight:
					DosingProcessStepVisualizer.VisualizeCapturingWeight();
					break;
				case DosingProcessStep.DosingLayerCycle:
				case DosingProcessStep.ValveCleaning:
				case DosingProcessStep.PositionRetracting:
					DosingProcessStepVisualizer.VisualizeFinishingDosing();
					break;
				// Removing the cartridge is shown like NotRunning, and then, only when requested,
				// the reason the process ended is reported.
				case DosingProcessStep.RemovingCartridge:
					DosingProcessStepVisualizer.VisualizeProcessNotRunning();
					if (visualizeAbortReasons)
					{
						VisualizeProcessFinished(_currentProcessState.DosingProcessAbortReason);
					}

					break;
				case DosingProcessStep.PreparationMessage:
					// no step visualizer actions are performed
					break;
				default:
					throw new NotSupportedException("Value '{0}' of '{1}' is not known.".FormatInvariant(nextProcessState.DosingProcessStep, dosingProcessStepType));
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void VisualizeProcessFinished(
			DosingProcessAbortReason? dosingProcessAbortReason)
		{
			// No abort reason means the process ended without a reported failure, so no message is
			// shown.
			if (!dosingProcessAbortReason.HasValue)
			{
				return;
			}

			// Each reason maps to exactly one failure-visualizer call, passing the fixed arguments
			// shown. Unlisted reasons fall to the default and throw.
			switch (dosingProcessAbortReason.Value)
			{
				case DosingProcessAbortReason.DosingLiftHighPowerError:
					DosingProcessFailureVisualizer.ShowDosingLiftOverloadCriticalMessage(null);
					break;
				case DosingProcessAbortReason.NoCartridgeDetected:
					DosingProcessFailureVisualizer.ShowNoVialDetectedCriticalMessage(false, null);
					break;
				case DosingProcessAbortReason.DosingPositionNotReachable:
					DosingProcessFailureVisualizer.ShowPositionNotReachableCriticalMessage(null);
					break;
				case DosingProcessAbortReason.RfidTagIdMissed:
					DosingProcessFailureVisualizer.ShowRfidTagErrorWarningMessage();
					break;
				case DosingProcessAbortReason.PowderTooHard:
					DosingProcessFailureVisualizer.ShowPowderTooHardCriticalMessage();
					break;
				case DosingProcessAbortReason.PowderFlowTooLow:
					DosingProcessFailureVisualizer.ShowPowderFlowTooLowCriticalMessage();
					break;
				case DosingProcessAbortReason.LiquidFlowTooLow:
					DosingProcessFailureVisualizer.ShowLiquidFlowTooLowCriticalMessage();
					break;
				case DosingProcessAbortReason.TargetWeightReachedWithUnderload:
					DosingProcessFailureVisualizer.ShowDosingUnderloadWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedTargetWeightOverload:
					DosingProcessFailureVisualizer.ShowDosingOverloadWarningMessage();
					break;
				case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
					DosingProcessFailureVisualizer.ShowTargetWeightPlusTareWeightExceedsBalanceCapacityWarningMessage();
					break;
				case DosingProcessAbortReason.CaptureWeightFailed:
					DosingProcessFailureVisualizer.ShowCaptureWeightFailedWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedWeighCellUnstable:
					DosingProcessFailureVisualizer.ShowCaptureWeightNotStableWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedWeighCellOverload:
					DosingProcessFailureVisualizer.ShowCaptureWeightOverloadWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedWeighCellUnderload:
					DosingProcessFailureVisualizer.ShowCaptureWeightUnderloadWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedAlibiBusy:
					DosingProcessFailureVisualizer.ShowCaptureWeightAlibiBusyWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedAlibiError:
					DosingProcessFailureVisualizer.ShowCaptureWeightAlibiErrorWarningMessage();
					break;
				case DosingProcessAbortReason.TareNegativeGrossWeight:
					DosingProcessFailureVisualizer.ShowTareNegativeGrossWeightWarningMessage();
					break;
				case DosingProcessAbortReason.TareUnderload:
					DosingProcessFailureVisualizer.ShowTareUnderloadWarningMessage();
					break;
				case DosingProcessAbortReason.TareOverload:
					DosingProcessFailureVisualizer.ShowTareOverloadWarningMessage();
					break;
				case DosingProcessAbortReason.AbortedTareTimeout:
					DosingProcessFailureVisualizer.ShowTareTimeoutWarningMessage();
					break;
				case DosingProcessAbortReason.DosingLiftLowPowerError:
					DosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(null);
					break;
				case DosingProcessAbortReason.CartridgeAttachDetach:
					DosingProcessFailureVisualizer.ShowHeadCouplingOperationWarningMessage();
					break;
				case DosingProcessAbortReason.MethodPersistenceProblem:
					DosingProcessFailureVisualizer.ShowPersistenceWarning();
					break;
				// These reasons end the process without showing any message (a pump error is
				// shown by the pump's own system message).
				case DosingProcessAbortReason.CancelledByUser:
				case DosingProcessAbortReason.ApplicationStartup:
				case DosingProcessAbortReason.BalanceTypeNotValid:
				case DosingProcessAbortReason.PumpError:
					break;
				default:
					// The message is built with the invariant culture from the reason value and
					// its enum type, so an enum member added without a case here fails at the
					// first occurrence.
					throw new NotSupportedException("Value '{0}' of '{1}' is not known.".FormatInvariant(dosingProcessAbortReason, typeof(DosingProcessAbortReason)));
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose(bool) is private and is called only from Dispose() with true; with no finalizer
		/// declared, the false branch never runs.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				_dosingProcessStateProvider.DosingProcessStateChanged -= OnDosingProcessStateChanged;
			}
		}
	}
}
