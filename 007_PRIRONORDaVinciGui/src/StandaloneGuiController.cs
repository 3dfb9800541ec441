using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;


namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Runs the sequences required to ensure that the correct standalone screen or
	/// workflow screen is shown.
	/// </summary>
	public class StandaloneGuiController : IDisposable
	{
		/// <summary>
		/// Determines whether the error screen is currently being shown.
		/// </summary>
		private bool _showingErrorScreen;

		/// <summary>
		/// Used to determine when to call our callback.
		/// </summary>
		private Action _enterServiceTransitionCallback;

		/// <summary>
		/// Used to tell if navigationRoot navigates out of the standalone screen.
		/// </summary>
		private bool _navigationStandaloneContentLeft;

		/// <summary>
		/// Used to tell if navigationRoot navigates into service transition.
		/// </summary>
		private bool _navigationServiceTransitionEntered;

		/// <summary>
		/// Our worker thread, used to allow us to post checks from a background thread.
		/// </summary>
		private readonly IWorker _guiWorker;

		private readonly INavigationRoot _navigationRoot;

		/// <summary>
		/// True if this object is disposed, false otherwise.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// The gui state provider, where we get our information from.
		/// </summary>
		private readonly IApplicationGuiStateProvider _guiStateProvider;

		// Business logic's busy indicator service.
		private readonly IBusyIndicatorService _busyIndicatorService;

		#region initialization and disposal

		/// <summary>
		/// Standard construction.
		/// </summary>
		/// <param name="guiStateProvider"></param>
		/// <param name="navigationRoot"></param>
		/// <param name="guiWorker">The gui's worker thread.</param>
		/// <param name="busyIndicatorService">Service which handles busy indicators</param>
		public StandaloneGuiController(IApplicationGuiStateProvider guiStateProvider, INavigationRoot navigationRoot, IWorker guiWorker, IBusyIndicatorService busyIndicatorService)
		{
			// All dependencies are required; null throws at construction.
			_navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
			_guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
			_guiStateProvider = ParameterHelper.ThrowIfNull(guiStateProvider, "guiStateProvider");
			_busyIndicatorService = ParameterHelper.ThrowIfNull(busyIndicatorService, "busyIndicatorService");

		}

		/// <summary>
		/// Starts the monitoring.
		/// </summary>
		public void Start()
		{
			CheckUiThread();
			CheckDisposed();

			// The flags are cleared so that a service transition starts from a clean state.
			_navigationStandaloneContentLeft = false;
			_navigationServiceTransitionEntered = false;

			_guiStateProvider.PropertyChanged += GuiStateProviderOnPropertyChanged;
			// With ApplicationGuiStateProvider, a second Start throws, because an equal delegate
			// for this method and instance is already registered.
			_guiStateProvider.RegisterServiceTransitionHandler(GuiStateProviderOnServiceTransitionHandler);

			// The first screen reflects the state at the moment Start is called.
			UpdateStandaloneContent();
		}

		/// <summary>
		/// Called when it service has started service mode.
		/// </summary>
		/// <param name="finishedCallback">The callback delegate to return upon asynchronous completion.</param>
		private void GuiStateProviderOnServiceTransitionHandler(Action finishedCallback)
		{
			CheckUiThread();
			// Check if this class is still used because events may arrive which stalled in message loop.
			if (_disposed)
			{
				// Calls queued before Dispose can still arrive, so they are ignored here.
				return;
			}
			// Cleared so that reaching Error again resets the UI again.
			_showingErrorScreen = false;
			// Do navigation.
			// Wait for nagivation to service transition screen and then call delegate.

			_enterServiceTransitionCallback = finishedCallback;
			// The subscription comes before navigating, so events raised synchronously by
			// LeaveContext or NavigateToContext are not missed.
			_navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
			// Both the leave of StandaloneContent and the entry into ServiceStateTransition must
			// be seen before the callback is released.
			_navigationRoot.LeaveContext(ScopeKeys.StandaloneContent);
			// The ServiceStateTransitionView will be show.
			// This is an workaround because we must do this before other service GUI enter there context,
			// because the other contexts in service GUI will clean up there context and data.
			_navigationRoot.NavigateToContext(ScopeKeys.Service, ContextKeys.ServiceStateTransition);
		}

		/// <summary>
		/// Gets called when any property of the monitored gui state provider changes.
		/// </summary>
		/// <remarks>
		/// Must be called on the UI thread.
		/// </remarks>
		private void GuiStateProviderOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			CheckUiThread();
			if (_disposed)
			{
				return;
			}

			UpdateStandaloneContent();
		}

		/// <summary>
		/// Gets called when a scope/context got either navigated into or left.
		/// </summary>
		/// <remarks>
		/// Called in the UI thread, which for some reason may actually be a background thread.
		/// </remarks>
		private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
		{
			// Navigation events while no transition is pending are ignored.
			if (_disposed || _enterServiceTransitionCallback == null)
			{
				return;
			}
			// Watch if navigation changes into service transition.
			if (args.NavigationType == NavigationType.LeaveContext && args.ScopeKey == ScopeKeys.StandaloneContent)
			{
				_navigationStandaloneContentLeft = true;
			}
			if (args.NavigationType == NavigationType.NavigateToContext && args.ContextKey == ContextKeys.ServiceStateTransition)
			{
				_navigationServiceTransitionEntered = true;
			}

			if (_navigationStandaloneContentLeft && _navigationServiceTransitionEntered)
			{
				// Only call the callback one time, which will signal the business logic to leave
				//service transition mode and switch back to standalone view.
				//BE AWARE: To leave service transition mode you need a navigation in new screen or a call of UpdateStandaloneContent() here because
				//the event will be dismissed after this method is called.
				_navigationStandaloneContentLeft = _navigationServiceTransitionEntered = false;

				// The flags are reset before this call, so a re-entrant navigation event starts a
				// fresh pair of checks.
				_enterServiceTransitionCallback();
				_enterServiceTransitionCallback = null;
				// Unsubscribing here means each transition completes at most once.
				_navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
			}
		}

		/// <summary>
		/// Called to evaluate what standalone content is supposed to be shown.
		/// </summary>
		/// <remarks>
		/// Must be called on the UI thread.
		/// </remarks>
		public void UpdateStandaloneContent()
		{
			CheckUiThread();
			if (_disposed)
			{
				return;
			}

			var state = _guiStateProvider.StandaloneContentState;
			if (state != StandaloneContentState.ServiceTransition)
			{
				// Every state except ServiceTransition leaves the service scope, so the transition
				// screen stays only while communication is limited.
				_navigationRoot.LeaveContext(ScopeKeys.Service);
			}
			switch (state)
			{
				case StandaloneContentState.Error:
					// The UI is reset only when the error state is entered. Repeated Error updates
					// keep the current screen, and navigation to it happens after the reset
					// completes.
					if (!_showingErrorScreen)
					{
						var applicationGuiService = ServiceLocator.Default.GetInstance<IApplicationGuiService>();
						applicationGuiService.ResetStandaloneUi(ResetUiTrigger.ExceptionInDaVinciStartup, true, (result) => _navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ErrorScreen));
					}
					_showingErrorScreen = true;
					return;
				// No navigation takes place; the current screen stays.
				case StandaloneContentState.ElevatedLogin:
					_showingErrorScreen = false;
					return;
				case StandaloneContentState.Login:
					_showingErrorScreen = false;
					// The busy indicator is hidden only after the reset has finished and the
					// standalone scope has been left.
					_busyIndicatorService.ShowAndApplyInitialDelay(busyIndicatorId =>
					{
						var applicationGuiService = ServiceLocator.Default.GetInstance<IApplicationGuiService>();
						applicationGuiService.ResetStandaloneUi(ResetUiTrigger.Logout, true, result =>
						{
							_navigationRoot.LeaveContext(ScopeKeys.StandaloneContent);
							_busyIndicatorService.Hide(busyIndicatorId);
						});
					});
					return;
				case StandaloneContentState.ExternalAdjustment:
					_showingErrorScreen = false;
					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ExternalAdjustmentWorkScreen);
					return;
				// No navigation takes place; the current screen stays.
				case StandaloneContentState.InternalAdjustment:
					_showingErrorScreen = false;
					return;
				case StandaloneContentState.Service:
					_showingErrorScreen = false;
					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ServiceWorkScreen);
					return;
				case StandaloneContentState.RoutineTest:
					_showingErrorScreen = false;
					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.RoutineTestWorkScreen);
					return;
				case StandaloneContentState.UnattendedRoutineTest:
					_showingErrorScreen = false;
					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.UnattendedRoutineTestWorkScreen);
					return;
				case StandaloneContentState.Task:
					_showingErrorScreen = false;
					_navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.TaskWorkScreen);
					return;
				case StandaloneContentState.None:
					_showingErrorScreen = false;
					_navigationRoot.LeaveContext(ScopeKeys.StandaloneContent);
					return;
				// Navigation for this state is driven by the service transition handler; the error
				// screen flag is kept.
				case StandaloneContentState.ServiceTransition:
					return;
				default:
					throw new ArgumentException("Unknown StandaloneContentState: " + state);
			}
		}

		/// <summary>
		/// Cleans up any references this object is currently holding.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleans up any references this object is currently holding.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		private void Dispose(bool disposing)
		{
			// The thread check comes before the disposed check, so even a repeated Dispose throws
			// off the UI thread.
			if (!_guiWorker.CheckAccess())
			{
				throw new InvalidOperationException("StandaloneGuiController must be used on UI thread.");
			}

			// A second Dispose on the UI thread does nothing.
			if (!disposing || _disposed)
			{
				return;
			}

			_disposed = true;

			_enterServiceTransitionCallback = null;
			// Provider subscriptions remain; the _disposed checks in the handlers make late calls
			// do nothing.
			_navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
		}

		#endregion

		/// <summary>
		/// Checks to see if the class is being used in a legal manner, by using the correct thread.
		/// </summary>
		private void CheckUiThread()
		{
			if (!_guiWorker.CheckAccess())
			{
				throw new InvalidOperationException("StandaloneGuiController must be used on UI thread.");
			}
		}

		/// <summary>
		/// Checks to see if the object has been disposed of.
		/// </summary>
		private void CheckDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(ToString());
			}
		}
	}
}
