using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Mirrors the current solution workflow into views and the process-state visualizer; the
	/// counterpart of <see cref="AutomatedDosingWorkflowUiCoordinator"/> for solution tasks. All
	/// workflow and adjustment events are re-posted to the GUI worker before they touch UI state.
	/// </summary>
	public sealed class SolutionWorkflowUiCoordinator : ISampleChangerWorkflowUiCoordinator, INotifyPropertyChanged, IDisposable
	{
		#region Fields

		private volatile bool _disposed;

		private ISolutionWorkflow _workflow;

		private IDosingProcessStateSampleChangerVisualizer _dosingProcessStateVisualizer;

		private readonly IWeighingTaskApplicationFacade _applicationFacade;

		private readonly IWorker _guiWorker;

		private readonly INavigationRoot _navigationRoot;

		private readonly string _scopeKey;

		private readonly string _contextKey;

		private readonly IProcessStateVisualizerFactory _processStateVisualizerFactory;

		private readonly IMessageBoxGuiService _messageBoxGuiService;

		private readonly ILocalization _localization;

		private readonly IAdjustmentGuiService _adjustmentGuiService;

		#endregion

		#region Constructor

		public SolutionWorkflowUiCoordinator(IWeighingTaskApplicationFacade applicationFacade,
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
			_processStateVisualizerFactory = processStateVisualizerFactory.ThrowIfNull("processStateVisualizerFactory");
			_messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
			_localization = localization.ThrowIfNull("localization");
			_adjustmentGuiService = adjustmentGuiService.ThrowIfNull("adjustmentGuiService");

			_applicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;

			// Posted rather than called, so the first workflow pickup runs on the GUI thread.
			_guiWorker.DoTask(UpdateCurrentSolutionWorkflow);
		}

		#endregion

		#region Destructor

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

		#region ISampleChangerWorkflowUiCoordinator Members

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

		private void OnWorkflowStateChanged(object sender,
											StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>> stateChangedEventArgs)
		{
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnWorkflowStateChanged(sender, stateChangedEventArgs));
				return;
			}

			// A round ends when the workflow is back at target data entry with all loaded samples
			// processed.
			var stateChanged = stateChangedEventArgs.NewState.WorkflowState != stateChangedEventArgs.OldState.WorkflowState
							   || stateChangedEventArgs.NewState.AreLoadedSamplesCompletelyProcessed != stateChangedEventArgs.OldState.AreLoadedSamplesCompletelyProcessed;
			var endOfRound = stateChanged
							 && stateChangedEventArgs.NewState.WorkflowState == SolutionWorkflowState.EnteringTargetData
							 && stateChangedEventArgs.NewState.AreLoadedSamplesCompletelyProcessed;

			UpdateProcessStateVisualizer(stateChangedEventArgs.NewState.WorkflowState, endOfRound);

			using (new LockScope(ServiceLock.Instance))
				UpdateTaskViewModel();

			if (endOfRound)
			{
				var displayState = stateChangedEventArgs.NewState.AreAllSamplesCompletelyProcessed
								  ? Screens.Dosing.SampleChangerControllingViewModel.DisplayState.AllSamplesProcessed
								  : Screens.Dosing.SampleChangerControllingViewModel.DisplayState.HalfRunFinished;

				var sampleChangerControlViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Overlay, ContextKeys.SampleChangerControl) as Screens.Dosing.SampleChangerControllingViewModel;
				if (sampleChangerControlViewModel != null)
				{
					sampleChangerControlViewModel.SetDisplayState(displayState);
					_navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.SampleChangerControl);
				}
			}
		}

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
			UpdateCurrentSolutionWorkflow();
		}

		private void OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged(object sender, StateChangedEventArgs<bool> eventArgs)
		{
			if (_disposed)
				return;

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged(sender, eventArgs));
				return;
			}

			if (_dosingProcessStateVisualizer == null || !IsSampleChangerDosingInProgress)
				return;

			if (eventArgs.NewState)
				_dosingProcessStateVisualizer.HandleInternalAdjustmentStarted();
			else
				_dosingProcessStateVisualizer.HandleInternalAdjustmentFinished();
		}

		#endregion

		#region Private Helpers

		private void UpdateTaskViewModel()
		{
			if (_workflow == null)
			{
				IsSampleChangerDosingInProgress = false;
				IsSampleChangerDosingPaused = false;
				OnPropertyChanged(null);
				return;
			}

			switch (_workflow.WorkflowState.WorkflowState)
			{
				case SolutionWorkflowState.Preparing:
				case SolutionWorkflowState.MovingSampleChanger:
				case SolutionWorkflowState.DosingSubstance:
					IsSampleChangerDosingInProgress = true;
					IsSampleChangerDosingPaused = false;
					_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.SampleChangerState, NavigationTicket.EmptyTicket);
					break;
				case SolutionWorkflowState.Pausing:
				case SolutionWorkflowState.Paused:
					IsSampleChangerDosingInProgress = false;
					IsSampleChangerDosingPaused = true;
					_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.SampleChangerState, NavigationTicket.EmptyTicket);
					break;
				default:
					IsSampleChangerDosingInProgress = false;
					IsSampleChangerDosingPaused = false;
					_navigationRoot.ShowView(_scopeKey, _contextKey, ViewKeys.TaskParametersImportantDosing, NavigationTicket.EmptyTicket);
					break;
			}

			OnPropertyChanged(null);
		}

		private void UpdateProcessStateVisualizer(SolutionWorkflowState newState, bool endOfRound)
		{
			if (_workflow == null || _dosingProcessStateVisualizer == null)
				return;

			if (endOfRound)
			{
				_dosingProcessStateVisualizer.DoProcessed();
				return;
			}

			switch (newState)
			{
				case SolutionWorkflowState.Preparing:
				case SolutionWorkflowState.MovingSampleChanger:
				case SolutionWorkflowState.DosingSubstance:
					_dosingProcessStateVisualizer.DoProcess();
					break;
				case SolutionWorkflowState.Pausing:
					_dosingProcessStateVisualizer.DoPause();
					break;
				case SolutionWorkflowState.EnteringTargetData:
				case SolutionWorkflowState.Paused:
					_dosingProcessStateVisualizer.DoPaused();
					break;
				default:
					throw new InvalidOperationException(StringHelper.Format("Value {0} of {1} is not supported.",
																			newState,
																			typeof(SolutionWorkflowState)));
			}
		}

		/// <summary>
		/// The visualizer needs the workflow as dosing process state provider; a workflow that is
		/// none gets no visualizer.
		/// </summary>
		private IDosingProcessStateSampleChangerVisualizer CreateProcessStateVisualizer(ISolutionWorkflow workflow)
		{
			var dosingProcessStateProvider = workflow as IDosingProcessStateProvider;
			if (dosingProcessStateProvider == null)
				return null;

			Action abortAction = () =>
								 {
									 if (_workflow != null)
									 {
										 if (_dosingProcessStateVisualizer != null)
											 _dosingProcessStateVisualizer.DoCancel();
										 using (new LockScope(ServiceLock.Instance))
											 _workflow.Cancel();
									 }
								 };

			return _processStateVisualizerFactory.Create(dosingProcessStateProvider, abortAction, () => { }, () => { }) as IDosingProcessStateSampleChangerVisualizer;
		}

		private void UpdateCurrentSolutionWorkflow()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// Only solution workflows are tracked; any other sample changer workflow leaves the
				// coordinator with no workflow.
				var workflow = _applicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;
				if (workflow != null)
				{
					workflow.WorkflowStateChanged += OnWorkflowStateChanged;

					_dosingProcessStateVisualizer = CreateProcessStateVisualizer(workflow);
					_adjustmentGuiService.IsInternalAdjustmentProcessingUiShownChanged +=
						OnAdjustmentProcessingGuiServiceIsInternalAdjustmentProcessingUiShownChanged;
					_workflow = workflow;
				}

				UpdateTaskViewModel();
			}
		}

		private void ReleaseWorkflowDependentResources()
		{
			if (_workflow != null)
			{
				_workflow.WorkflowStateChanged -= OnWorkflowStateChanged;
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
