/*
 * Keeps the GUI in step with the application facade's current sample changer workflow whenever
 * that workflow is an automated dosing workflow. The constructor subscribes to facade workflow
 * changes and queues an initial attach on the GUI worker. Attaching subscribes to the workflow's
 * state, cancel-request and round-failure events, creates a process state visualizer and listens
 * for adjustment UI changes, and releasing undoes each step and disposes the visualizer. Each
 * event handler re-queues itself on the GUI worker when called from another thread. State changes
 * drive the visualizer, the two progress flags and the task view, and at the end of a round they
 * open the sample changer control overlay.
 */
using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	public sealed class AutomatedDosingWorkflowUiCoordinator : ISampleChangerWorkflowUiCoordinator, INotifyPropertyChanged, IDisposable
	{
		#region Fields

		/// <summary>
		/// Set by Dispose and read by handlers that may run on other threads, so events that arrive
		/// or were queued after disposal are ignored.
		/// </summary>
		private volatile bool _disposed;

		/// <summary>
		/// Null while the facade's current workflow is not an automated dosing workflow, and after
		/// release; attach assigns it only after its subscriptions and visualizer exist.
		/// </summary>
		private IAutomatedDosingWorkflow _workflow;

		/// <summary>
		/// Created per attached workflow and disposed and nulled on release, so it is non-null
		/// whenever _workflow is.
		/// </summary>
		private IDosingProcessStateSampleChangerVisualizer _dosingProcessStateVisualizer;

		private readonly IWeighingTaskApplicationFacade _applicationFacade;

		private readonly IWorker _guiWorker;

		private readonly INavigationRoot _navigationRoot;

		/// <summary>
		/// Together with _contextKey, identifies where UpdateTaskViewModel shows the state or
		/// parameters view.
		/// </summary>
		private readonly string _scopeKey;

		private readonly string _contextKey;

		private readonly IProcessStateVisualizerFactory _processStateVisualizerFactory;

		private readonly IMessageBoxGuiService _messageBoxGuiService;

		private readonly ILocalization _localization;

		private readonly IAdjustmentGuiService _adjustmentGuiService;

		#endregion

		#region Constructor

		/// <summary>
		/// Every dependency is validated up front and a null throws; the initial attach is queued
		/// on the GUI worker rather than run inline, so it runs on the same thread as later
		/// reattachments.
		/// </summary>
		public AutomatedDosingWorkflowUiCoordinator(IWeighingTaskApplicationFacade applicationFacade, 
													IWorker guiWorker, 
													INavigationRoot navigationRoot,
													string scopeKey,
													string contextKey,
													IProcessStateVisualizerFactory processStateVisualizerFactory,
													IMessageBoxGuiService messageBoxGuiService, 
													ILocalization localization,
													IAdjustmentGuiService adjustmentGuiService)
		{
			_applicationFacade = applicationFacade.ThrowIfNull("applicationFacade");
			_guiWorker = guiWorker.ThrowIfNull("guiWorker");
			_navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
			_scopeKey = scopeKey.ThrowIfNull("scopeKey");
			_contextKey = contextKey.ThrowIfNull("contextKey");
			_processStateVisualizerFactory = processStateVisualizerFactory.ThrowIfNull("statusBarService");
			_messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
			_localization = localization.ThrowIfNull("localization");
			_adjustmentGuiService = adjustmentGuiService.ThrowIfNull("adjustmentGuiService");

			_applicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;

			_guiWorker.DoTask(UpdateCurrentAutomatedDosingWorkflow);
		}

		#endregion

		#region Destructor

		/// <summary>
		/// Only the first call unsubscribes and releases; later calls just set the flag again and
		/// suppress finalization.
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				_applicationFacade.CurrentSampleChangerWorkflowChanged -= OnCurrentSampleChangerWorkflowChanged;

				ReleaseWorkflowDependentResources();
			}

			_disposed = true;

			GC.SuppressFinalize(this);
		}

		#endregion

		#region ISampleChangerWorkflowState Members

		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsSampleChangerDosingInProgress
		{
			get;
			set;
		}

		public bool IsSampleChangerDosingPaused
		{
			get;
			set;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Turns a workflow state transition into visualizer, flag and view updates, and decides
		/// whether a round has ended.
		/// </summary>
		private void OnWorkflowStateChanged(object sender, 
											StateChangedEventArgs<SampleChangerWorkflowState<AutomatedDosingWorkflowState>> stateChangedEventArgs)
		{
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnWorkflowStateChanged(sender, stateChangedEventArgs));
				return;
			}

			// Only the workflow state and the loaded-samples flag count here; a change of position
			// alone does not.
			var stateChanged = stateChangedEventArgs.NewState.WorkflowState != stateChangedEventArgs.OldState.WorkflowState
							   || stateChangedEventArgs.NewState.AreLoadedSamplesCompletelyProcessed != stateChangedEventArgs.OldState.AreLoadedSamplesCompletelyProcessed;
			var roundFinished = stateChanged && stateChangedEventArgs.NewState.WorkflowState == AutomatedDosingWorkflowState.Preparing && stateChangedEventArgs.NewState.AreLoadedSamplesCompletelyProcessed;
			var samplePositionChanged = stateChangedEventArgs.NewState.WorkflowState != stateChangedEventArgs.OldState.WorkflowState || stateChangedEventArgs.NewState.SampleChangerPosition != stateChangedEventArgs.OldState.SampleChangerPosition;
            // Position 30 is compared as a literal; the case applies only when the state or
            // position actually changed while Preparing.
            var isManuallyLoadingAvailable = samplePositionChanged && stateChangedEventArgs.NewState.WorkflowState == AutomatedDosingWorkflowState.Preparing &&
                                             stateChangedEventArgs.NewState.SampleChangerPosition == 30;
			// Example: DosingSubstance to Preparing with loaded samples processed gives
			// roundFinished; MovingSampleChanger to Preparing at position 30 gives
			// isManuallyLoadingAvailable; a repeated Preparing event with equal values gives
			// neither, so the overlay is not reopened.
			var endOfRound = roundFinished || isManuallyLoadingAvailable;

			// The visualizer is updated before the flags and view; with endOfRound it shows
			// processed whatever the state.
			UpdateProcessStateVisualizer(stateChangedEventArgs.NewState.WorkflowState, endOfRound);
			// The task view is refreshed under the same service lock used when attaching and
			// cancelling.
			using (new LockScope(ServiceLock.Instance))
				UpdateTaskViewModel();

			if (endOfRound)
			{
				// All samples processed selects the final display; otherwise only a half run is
				// reported.
				var displayState = stateChangedEventArgs.NewState.AreAllSamplesCompletelyProcessed
								  ? Screens.Dosing.SampleChangerControllingViewModel.DisplayState.AllSamplesProcessed
								  : Screens.Dosing.SampleChangerControllingViewModel.DisplayState.HalfRunFinished;

				// The cast requires the overlay context view model to be a
				// SampleChangerControllingViewModel and throws InvalidCastException otherwise.
				var sampleChangerControlViewModel = (Screens.Dosing.SampleChangerControllingViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.Overlay, ContextKeys.SampleChangerControl);
				sampleChangerControlViewModel.SetDisplayState(displayState);

				_navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.SampleChangerControl);
			}
		}

		/// <summary>
		/// Asks the user to confirm cancelling; the answer delegate receives true only for Yes, and
		/// false for No.
		/// </summary>
		private void OnWorkflowCancelProcessingRequested(object sender, 
														 DataEventArgs<CancelProcessingRequestedAnswer> eventArgs)
		{
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnWorkflowCancelProcessingRequested(sender, eventArgs));
				return;
			}

			_messageBoxGuiService.ShowExtraSmallMessageBox(_localization.Translate("{PopupCancelAutomatedDosingProcessTitle}"),
														   MessageBoxIcon.Confirm,
														   Workaction.Yes,
														   new[] { Workaction.No },
														   _localization.Translate("{PopupCancelAutomatedDosingProcessMessage}"),
														   workaction => eventArgs.Data(workaction == Workaction.Yes));
		}

		/// <summary>
		/// Releasing first drops the old workflow's subscriptions and visualizer; if the new
		/// workflow is not automated dosing, _workflow stays null and the flags are cleared.
		/// </summary>
		private void OnCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
		{
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnCurrentSampleChangerWorkflowChanged(sender, e));
				return;
			}

			ReleaseWorkflowDependentResources();
			UpdateCurrentAutomatedDosingWorkflow();
		}

		/// <summary>
		/// Adjustment start and finish reach the visualizer only while a workflow is attached and
		/// dosing is in progress, so they are ignored while paused or idle.
		/// </summary>
		private void OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged(object sender, StateChangedEventArgs<bool> eventArgs)
		{
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged(sender, eventArgs));
				return;
			}

			if (_dosingProcessStateVisualizer == null)
				return;

			if (!IsSampleChangerDosingInProgress)
				return;

			var isAdjustmentOngoing = eventArgs.NewState;
			if (isAdjustmentOngoing)
				_dosingProcessStateVisualizer.HandleInternalAdjustmentStarted();
			else
				_dosingProcessStateVisualizer.HandleInternalAdjustmentFinished();
		}

		#endregion

		#region Private Helpers

		/// <summary>
		/// Maps the workflow state to the two flags and the view shown, then raises a change with a
		/// null name, which signals that all properties changed.
		/// </summary>
		private void UpdateTaskViewModel()
		{
			if (_workflow == null)
			{
				IsSampleChangerDosingInProgress = false;
				IsSampleChangerDosingPaused = false;
				OnPropertyChanged(null);
				return;
			}

			var workflowState = _workflow.WorkflowState.WorkflowState;
			// These states count as running and show the sample changer state view.
			if (workflowState == AutomatedDosingWorkflowState.ProcessingStarted
				|| workflowState == AutomatedDosingWorkflowState.ReadyForManualWeighing
				|| workflowState == AutomatedDosingWorkflowState.ManualWeighingRunning
				|| workflowState == AutomatedDosingWorkflowState.MovingSampleChanger
				|| workflowState == AutomatedDosingWorkflowState.DosingSubstance
				|| workflowState == AutomatedDosingWorkflowState.Pausing)
			{
				IsSampleChangerDosingInProgress = true;
				IsSampleChangerDosingPaused = false;
				_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.SampleChangerState, NavigationTicket.EmptyTicket);
			}
			else if (_workflow.WorkflowState.WorkflowState == AutomatedDosingWorkflowState.Canceling
				|| _workflow.WorkflowState.WorkflowState == AutomatedDosingWorkflowState.Paused)
			{
				IsSampleChangerDosingInProgress = false;
				IsSampleChangerDosingPaused = true;
				_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.SampleChangerState, NavigationTicket.EmptyTicket);
			}
			else
			{
				IsSampleChangerDosingInProgress = false;
				IsSampleChangerDosingPaused = false;
				_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.TaskParametersImportantDosing, NavigationTicket.EmptyTicket);
			}

			OnPropertyChanged(null);
		}

		/// <summary>
		/// Does nothing without an attached workflow; otherwise relies on the visualizer being
		/// non-null.
		/// </summary>
		private void UpdateProcessStateVisualizer(AutomatedDosingWorkflowState newState, bool endOfRound)
		{
			if (_workflow != null)
			{
				if (endOfRound)
					_dosingProcessStateVisualizer.DoProcessed();
				else
				{
					// ManualWeighingRunning and Pausing map to DoPause, but Preparing, Canceling
					// and Paused map to DoPaused; any state not listed throws, so a new enum value
					// needs a case here.
					switch (newState)
					{
						case AutomatedDosingWorkflowState.ProcessingStarted:
						case AutomatedDosingWorkflowState.ReadyForManualWeighing:
						case AutomatedDosingWorkflowState.MovingSampleChanger:
						case AutomatedDosingWorkflowState.DosingSubstance:
							_dosingProcessStateVisualizer.DoProcess();
							break;
						case AutomatedDosingWorkflowState.ManualWeighingRunning:
						case AutomatedDosingWorkflowState.Pausing:
							_dosingProcessStateVisualizer.DoPause();
							break;
						case AutomatedDosingWorkflowState.Preparing:
						case AutomatedDosingWorkflowState.Canceling:
						case AutomatedDosingWorkflowState.Paused:
							_dosingProcessStateVisualizer.DoPaused();
							break;
						default:
							throw new InvalidOperationException(StringHelper.Format("Value {0} of {1} is not supported.",
																					newState,
																					typeof(AutomatedDosingWorkflowState)));
					}
				}
			}
		}

		/// <summary>
		/// The abort action reads _workflow when invoked and does nothing if the workflow has been
		/// released; otherwise it marks the visualizer cancelled and then cancels the workflow
		/// under the service lock.
		/// </summary>
		private IDosingProcessStateSampleChangerVisualizer CreateProcessStateVisualizer(IAutomatedDosingWorkflow workflow)
		{
			Action abortAction = () =>
			                     {
									 if (_workflow != null)
									 {
										_dosingProcessStateVisualizer.DoCancel();
										using (new LockScope(ServiceLock.Instance))
											_workflow.Cancel();
									 }
			                     };

			// The other two actions are no-ops, and the factory result must implement the dosing
			// sample changer visualizer interface or the cast throws.
			return (IDosingProcessStateSampleChangerVisualizer)_processStateVisualizerFactory.Create(workflow, abortAction, () => {}, () => {});
		}

		/// <summary>
		/// Attaches to the facade's current workflow only when it is an automated dosing workflow;
		/// the view model refresh runs in both cases.
		/// </summary>
		private void UpdateCurrentAutomatedDosingWorkflow()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				var workflow = _applicationFacade.CurrentSampleChangerWorkflow as IAutomatedDosingWorkflow;
				if (workflow != null)
				{
					workflow.WorkflowStateChanged += OnWorkflowStateChanged;
					workflow.CancelProcessingRequested += OnWorkflowCancelProcessingRequested;
					workflow.SubstanceProcessorRoundFailed += OnSubstanceProcessorRoundFailed;

					_dosingProcessStateVisualizer = CreateProcessStateVisualizer(workflow);
					_adjustmentGuiService.IsInternalAdjustmentProcessingUiShownChanged +=
						OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged;
					// Assigned last, so UpdateProcessStateVisualizer and the abort action only see
					// a workflow whose visualizer exists.
					_workflow = workflow;
				}

				UpdateTaskViewModel();
			}
		}

	    /// <summary>
	    /// Shows the matching error for the two move-to-home failures; any other failure value
	    /// throws NotSupportedException on the GUI thread.
	    /// </summary>
	    private void OnSubstanceProcessorRoundFailed(object sender, DataEventArgs<SubstanceProcessorRoundFailure> eventArgs)
	    {
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnSubstanceProcessorRoundFailed(sender, eventArgs));
				return;
			}

	        if (_dosingProcessStateVisualizer == null)
	            return;

			switch (eventArgs.Data)
	        {
                case SubstanceProcessorRoundFailure.MoveToHomeFailedWithLiftBlocked:
	                _dosingProcessStateVisualizer.ShowMoveToHomeFailedWithLiftBlockedErrorMessage();
	                break;
                case SubstanceProcessorRoundFailure.MoveToHomeFailedWithDecouplingError:
	                _dosingProcessStateVisualizer.ShowMoveToHomeFailedWithDecouplingErrorErrorMessage();
                    break;
				default:
					throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not supported.",
																		eventArgs.Data,
																		typeof(SubstanceProcessorRoundFailure)));
	        }
	    }

		/// <summary>
		/// Undoes an attach in reverse: it detaches workflow events, clears _workflow, removes the
		/// adjustment handler and disposes the visualizer. It is used both before reattaching and
		/// by Dispose.
		/// </summary>
		private void ReleaseWorkflowDependentResources()
		{
			if (_workflow != null)
			{
				_workflow.WorkflowStateChanged -= OnWorkflowStateChanged;
				_workflow.CancelProcessingRequested -= OnWorkflowCancelProcessingRequested;
				_workflow.SubstanceProcessorRoundFailed -= OnSubstanceProcessorRoundFailed;
				_workflow = null;
			}

			_adjustmentGuiService.IsInternalAdjustmentProcessingUiShownChanged -=
						OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged;

			if (_dosingProcessStateVisualizer != null)
			{
				_dosingProcessStateVisualizer.Dispose();
				_dosingProcessStateVisualizer = null;
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
