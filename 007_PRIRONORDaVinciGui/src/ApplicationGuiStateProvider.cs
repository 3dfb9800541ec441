using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.XamlBridge.Framework.View;


namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Monitors Business Logic and determines the contents we want to show in
	/// our standalone GUI.
	/// </summary>
	internal class ApplicationGuiStateProvider : IApplicationGuiStateProvider, IGuiContentSetter
	{
		/// <summary>
		/// Starts at the enum's default value until Start computes the first state.
		/// </summary>
		private StandaloneContentState _standaloneContentState;

		// Services which interest us.
		private IDaVinciApplication _daVinciApplication;
		private IAdjustmentService _adjustmentService;
		private ILevelingMonitor _levelingMonitor;
		private IQualityStateService _qualityStateService;
		private IServiceModeController _serviceModeController;
		private IRoutineTestService _routineTestService;
		private ILicenseService _licenseService;

		//Busy Indicator Service which show and hide the busy indicator.
		private readonly IBusyIndicatorService _busyIndicatorService;

		//Flag if change Listeners are attached.
		private bool _propertyChangeListenersAttached;

		/// <summary>
		/// Queue of AsyncActions for service interfaces which are intended to become non operational during
		/// the service transition screens.
		/// </summary>
		private readonly List<AsyncAction> _serviceTransitionHandlers = new List<AsyncAction>();

		/// <summary>
		/// Standard construction.
		/// </summary>
		public ApplicationGuiStateProvider(IBusyIndicatorService busyIndicatorService)
		{
			// Only the busy indicator service is injected here; the monitored services are
			// resolved in Start, so they stay null until Start runs.
			_busyIndicatorService = busyIndicatorService;
		}

		/// <summary>
		/// Used to notify WPF about property value change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called to notify others about the value of a property being
		/// set.
		/// </summary>
		/// <param name="propertyName"></param>
		private void OnPropertyChanged(string propertyName)
		{
			// Copying the event to a local means a handler unsubscribing on another thread between
			// the null check and the call cannot cause a null reference.
			var temp = PropertyChanged;
			if (temp != null)
			{
				temp(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Registers a service interface for supporting service transitions.
		/// </summary>
		public void RegisterServiceTransitionHandler(AsyncAction handler)
		{
			CheckUiThread();
			// Duplicates are rejected so that a handler is never invoked twice for one transition.
			// With a duplicate, the pending list would need two callbacks from the same handler.
			if (_serviceTransitionHandlers.Contains(handler))
			{
				throw new ArgumentException("Service transition handler is already registered: " + handler);
			}
			_serviceTransitionHandlers.Add(handler);
		}

		/// <summary>
		/// Unregisters a service interface for supporting service transitions.
		/// </summary>
		public bool UnregisterServiceTransitionHandler(AsyncAction handler)
		{
			CheckUiThread();
			// Returns false if the handler was not registered; it does not throw.
			return _serviceTransitionHandlers.Remove(handler);
		}

		/// <summary>
		/// Gets which standalone screen is to be shown.
		/// </summary>
		public StandaloneContentState StandaloneContentState
		{
			get
			{
				CheckUiThread();
				return _standaloneContentState;
			}

			private set
			{
				// Listeners get PropertyChanged only when the value really changes.
				if (_standaloneContentState == value)
				{
					return;
				}

				_standaloneContentState = value;
				OnPropertyChanged("StandaloneContentState");
			}
		}

		/// <summary>
		/// Is LabX Gui navigated?
		/// </summary>
		public bool IsLabXViewNavigated
		{
			get { return _isLabXViewNavigated; }
			private set
			{
				if (value == _isLabXViewNavigated)
				{
					return;
				}
				_isLabXViewNavigated = value;
				OnPropertyChanged("IsLabXViewNavigated");
			}
		}

		/// <summary>
		/// Get or sets the displayed LabX Content on the right side.
		/// </summary>
		public NavigatedLabXView NavigatedLabXView
		{
			get { return _navigatedLabXView; }
			private set
			{
				if (value == _navigatedLabXView)
				{
					return;
				}
				_navigatedLabXView = value;
				OnPropertyChanged("NavigatedLabXView");
			}
		}

		private bool _isLabXViewNavigated;

		/// <summary>
		/// Currently shown LabX view on the right side.
		/// </summary>
		private NavigatedLabXView _navigatedLabXView;

		/// <summary>
		/// Starts the monitoring.
		/// </summary>
		public void Start()
		{
			// Start must run on the UI thread; the property and registration methods check the
			// same thread.
			CheckUiThread();

			var ioc = ServiceLocator.Default;

			_daVinciApplication = ioc.GetInstance<IDaVinciApplication>();
			_adjustmentService = ioc.GetInstance<IAdjustmentService>();
			_levelingMonitor = ioc.GetInstance<ILevelingMonitor>();
			_serviceModeController = ioc.GetInstance<IServiceModeController>();
			_qualityStateService = ioc.GetInstance<IQualityStateService>();
			// The routine test service is optional, so it may stay null. Every later use checks it
			// first.
			ioc.TryGetInstance(out _routineTestService);
			_licenseService = ioc.GetInstance<ILicenseService>();

			// Listeners are attached before the first computation, so a change after that point is
			// still picked up by a later update.
			AttachPropertyChangeListeners();
			UpdateApplicationGuiState();
			// The field is written directly, so no NavigatedLabXView change notification is raised
			// here. IsLabXViewNavigated is left as it is.
			_navigatedLabXView = NavigatedLabXView.None;
		}

		/// <summary>
		/// Hide LabX content on right side.
		/// </summary>
		public void HideLabXContent()
		{
			CheckUiThread();
			IsLabXViewNavigated = false;
			NavigatedLabXView = NavigatedLabXView.None;
		}

		/// <summary>
		/// Find specified view and display in on right side.
		/// </summary>
		/// <param name="view">The new displayed view.</param>
		public void ShowLabXContent(NavigatedLabXView view)
		{
			CheckUiThread();
			IsLabXViewNavigated = true;
			NavigatedLabXView = view;
		}

		#region dispose pattern

		/// <summary>
		/// Implementation of the dispose pattern.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// The non-disposing path does nothing; subscriptions are only removed by an explicit
			// Dispose.
			if (!disposing)
			{
				return;
			}
			DetachPropertyChangeListeners();
		}

		/// <summary>
		/// Dispose of object.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "False Positive")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion //dispose pattern

		/// <summary>
		/// Attaches property change listeners.
		/// </summary>
		private void AttachPropertyChangeListeners()
		{
			// This flag lets Dispose skip detaching when Start never ran and the service fields
			// are still null.
			_propertyChangeListenersAttached = true;

			_daVinciApplication.OperationStateChanged += DaVinciApplicationStateChanged;
			_daVinciApplication.GuiUserChanged += DaVinciApplicationStateChanged;
			_daVinciApplication.BlockStateChanged += DaVinciApplicationStateChanged;
			// This is a plain assignment, not an event subscription, so it replaces any handler
			// set before.
			_daVinciApplication.StopDlcCommunicationHandler = DaVinciApplicationOnStopDlcCommunication;

			_adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
			_levelingMonitor.PropertyChanged += OnLevelingMonitorPropertyChanged;
			_serviceModeController.IsLarsConnectedChanged += OnIsLarsConnectedChanged;
			_qualityStateService.PropertyChanged += OnQualityStateServicePropertyChanged;

			if (_routineTestService != null)
			{
				_routineTestService.PropertyChanged += OnRoutineTestServicePropertyChanged;
			}
			_licenseService.PropertyChanged += OnLicenseServicePropertyChanged;
		}

		/// <summary>
		/// Detaches property change listeners.
		/// </summary>
		private void DetachPropertyChangeListeners()
		{
			if (!_propertyChangeListenersAttached)
			{
				return;
			}

			_daVinciApplication.OperationStateChanged -= DaVinciApplicationStateChanged;
			_daVinciApplication.GuiUserChanged -= DaVinciApplicationStateChanged;
			_daVinciApplication.BlockStateChanged -= DaVinciApplicationStateChanged;
			_daVinciApplication.StopDlcCommunicationHandler = null;

			_adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
			_levelingMonitor.PropertyChanged -= OnLevelingMonitorPropertyChanged;
			_serviceModeController.IsLarsConnectedChanged -= OnIsLarsConnectedChanged;
			_qualityStateService.PropertyChanged -= OnQualityStateServicePropertyChanged;

			if (_routineTestService != null)
			{
				_routineTestService.PropertyChanged -= OnRoutineTestServicePropertyChanged;
			}
			_licenseService.PropertyChanged -= OnLicenseServicePropertyChanged;
		}

		/// <summary>
		/// Called when the application's state has changed.
		/// </summary>
		private void DaVinciApplicationStateChanged(object sender, EventArgs args)
		{
			// Business logic may raise these events on background threads. The call is re-posted
			// asynchronously to the dispatcher, so the state is updated later, on the UI thread.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(
							() => DaVinciApplicationStateChanged(sender, args));
				return;
			}

			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Called when it the service to enter service transition mode has been requested.
		/// </summary>
		/// <param name="finishedCallback">The callback delegate to return upon asynchronous completion.</param>
		private void DaVinciApplicationOnStopDlcCommunication(System.Action finishedCallback)
		{
			// Re-posted to the UI thread because the handler list and the busy indicator are only
			// touched there; finishedCallback is therefore called later.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(
							() => DaVinciApplicationOnStopDlcCommunication(finishedCallback));
				return;
			}

			// If none of the interested service interfaces are to be restricted for the
			// service transition period, we are done.
			if (_serviceTransitionHandlers.Count == 0)
			{
				finishedCallback();
				return;
			}

			// We will not really show the BusyIndicator when service entering service mode.
			// The ResetStandaloneGui will be mark as unusable.
			var idBusyIndicator = _busyIndicatorService.ShowInvisible();

			// This is the remaining callbacks we are waiting for before initiating service mode.
			var missingTransitionHandlerCallbacks = new List<AsyncAction>(_serviceTransitionHandlers);

			// Initiate each of the registered handlers.
			foreach (var tempHandler in _serviceTransitionHandlers)
			{
				// The loop variable is copied so that each callback lambda captures its own
				// handler, for the Remove below.
				var currentHandler = tempHandler;
				// A handler may call back at once or later; finishedCallback runs only after the
				// last registered handler has called back.
				currentHandler(() =>
				{
					// Handlers must call back on the UI thread; the pending list is not
					// synchronised.
					CheckUiThread();
					missingTransitionHandlerCallbacks.Remove(currentHandler);
					if (missingTransitionHandlerCallbacks.Count == 0)
					{
						// First invoke the application continue callback to service an re-enter the service transmission
						// Standalone screen.
						// This will ensure that Standalone gui will not invisible between calling from callback and use of
						// busyIndicator.Hide lower.
						finishedCallback();
						_busyIndicatorService.Hide(idBusyIndicator);
					}
				});
			}
		}


		/// <summary>
		/// Called when the adjustment service set the adjustment service to be busy.
		/// </summary>
		private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Irrelevant properties are filtered out before dispatching, so unrelated changes cost
			// no dispatcher post.
			if (!args.IsPropertyNotified("IsExecuting", "AdjustmentInExecution"))
			{
				return;
			}

			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnAdjustmentServicePropertyChanged(sender, args));
				return;
			}

			// AdjustmentInExecution passes the filter above, but only IsExecuting triggers a
			// recomputation.
			if (args.IsPropertyNotified("IsExecuting"))
			{
				UpdateApplicationGuiState();
			}
		}

		/// <summary>
		/// Called when leveling state changed.
		/// </summary>
		private void OnLevelingMonitorPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only changes that can switch the leveling error screen on or off are of interest.
			if (!args.IsPropertyNotified("MethodOrTestExecutionAllowed"))
			{
				return;
			}

			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnLevelingMonitorPropertyChanged(sender, args));
				return;
			}

			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Called when RoutineTestService is changed.
		/// </summary>
		private void OnRoutineTestServicePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (!args.IsPropertyNotified("ExecutingTest"))
			{
				return;
			}

			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnRoutineTestServicePropertyChanged(sender, args));
				return;
			}

			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Called when the connection state of the service controller changed.
		/// </summary>
		private void OnIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs args)
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnIsLarsConnectedChanged(sender, args));
				return;
			}

			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Gets called when a property on the QualityStateService changed.
		/// </summary>
		private void OnQualityStateServicePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// This handler is not marshalled to the dispatcher; it reacts only to
			// GwpApprovedModeEnabled.
			if ("GwpApprovedModeEnabled".Equals(args.PropertyName))
			{
				UpdateApplicationGuiState();
			}
		}

		/// <summary>
		/// Gets called when a property on the LicenseService changed.
		/// </summary>
		private void OnLicenseServicePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Every licence property change recomputes the state, whatever the property name.
			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Called when any known piece of business logic informs us that we might need to
		/// change the standalone gui view and the standalone content.
		/// </summary>
		/// <remarks>
		/// Must be called on the GUI thread.
		/// </remarks>
		private void UpdateApplicationGuiState()
		{
			var newStandaloneContentState = ComputeStandaloneContentState();
			// No work is done when the computed state equals the current one.
			if (newStandaloneContentState == StandaloneContentState)
			{
				return;
			}

			StandaloneContentState = ComputeStandaloneContentState();
		}

		/// <summary>
		/// Computes the standalone content that is to be shown.
		/// </summary>
		private StandaloneContentState ComputeStandaloneContentState()
		{
			// No user is logged in to the gui.
			if (_daVinciApplication.GuiUser == null)
			{
				// Without a logged-in user, the login screen is only possible when user management
				// is on; otherwise the error screen is shown.
				if (SystemSettings.Security.UserManagementEnabled)
				{
					return StandaloneContentState.Login;
				}
				return StandaloneContentState.Error;
			}

			// While we are initiating or the analyzer is still starting up our Gui has to stay invisible,
			// else there will be problems using the CommandOutput at the start sequence.
			if (_daVinciApplication.OperationState.IsDlcCommunicationLimited())
			{
				// This check comes before the error checks, so limited DLC communication hides
				// even an error screen.
				return StandaloneContentState.ServiceTransition;
			}

			// In case the simulator files were not found, the error is shown instead of the main gui.
			if (_daVinciApplication.OperationState == OperationState.DlcStartupSimFileNotFoundError ||

				// Some leveling conditions are not fulfilled, so the user should be informed
				!_levelingMonitor.MethodOrTestExecutionAllowed ||

				// If we are in gwp approved mode and don't have access to validate tasks error is shown instead of main view.
				_qualityStateService.HasGwpModeError ||

				// Check if system EULA was already agreed. 
				(_licenseService.IsEulaAgreed == false))
			{
				// Any one of these conditions shows the error screen, whatever adjustment, service
				// or test is running.
				return StandaloneContentState.Error;
			}

			// Shutdown is checked after the error conditions, so an error screen still wins during
			// shutdown.
			if (_daVinciApplication.OperationState == OperationState.Shutdown)
			{
				return StandaloneContentState.None;
			}

			// A running adjustment takes priority over service mode and routine tests.
			var adjustmentBeingExecuted = _adjustmentService.AdjustmentInExecution;
			if (adjustmentBeingExecuted != null)
			{
				switch (adjustmentBeingExecuted.AdjustmentType)
				{
					case AdjustmentType.None:
						// An AdjustmentInExecution with type None breaks the service's invariant
						// and is treated as a programming error.
						throw new InvalidOperationException("Adjustment type cannot be None if AdjustmentInExecution is set.");
					case AdjustmentType.Internal:
						return StandaloneContentState.InternalAdjustment;
					case AdjustmentType.External:
					case AdjustmentType.Adjustment:
						return StandaloneContentState.ExternalAdjustment;
					default:
						// The invariant culture keeps the exception text the same on every system
						// locale.
						var message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Adjustment type {0} is not supported.",
													adjustmentBeingExecuted.AdjustmentType);
						throw new NotSupportedException(message);
				}
			}

			if (_serviceModeController.IsServiceActive)
			{
				return StandaloneContentState.Service;
			}

			if (_routineTestService != null)
			{
				// Both reads of ExecutingTest happen inside the lock scope. They see the same test
				// only if writers take the same lock.
				using (new LockScope(ServiceLock.Instance))
				{
					if (_routineTestService.ExecutingTest != null)
					{
						return _routineTestService.ExecutingTest.UnattendedExecution ? StandaloneContentState.UnattendedRoutineTest : StandaloneContentState.RoutineTest;
					}
				}
			}

			// With no higher-priority state, RunningOtherRequestsOnly hides the standalone
			// content; everything else shows the task screen.
			if (_daVinciApplication.OperationState == OperationState.RunningOtherRequestsOnly)
			{
				return StandaloneContentState.None;
			}
			return StandaloneContentState.Task;
		}

		/// <summary>
		/// Requests that a different piece of standalone content currently be
		/// shown.
		/// </summary>
		/// <param name="state">The new value for the StandaloneContentState property.</param>
		public void SetCurrentlyShownContent(StandaloneContentState state)
		{
			// This can be called from any thread. Off the UI thread, the value is set
			// asynchronously, after the method has returned.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => SetCurrentlyShownContent(state));
				return;
			}

			// This bypasses the computation, so the next business logic event may replace the
			// value again.
			StandaloneContentState = state;
		}

		/// <summary>
		/// Updates the standalone content state.
		/// </summary>
		public void UpdateStandaloneContentState()
		{
			CheckUiThread();
			UpdateApplicationGuiState();
		}

		/// <summary>
		/// Checks to see if the class is being used in a legal manner, by using the correct thread.
		/// </summary>
		private static void CheckUiThread()
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				throw new InvalidOperationException("FlyInController must be used on UI thread.");
			}
		}
	}
}
