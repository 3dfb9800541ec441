using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
	public class SystemSettingsAreaSelectionChangedEventArgs : EventArgs
	{
		public SystemSettingsAreaSelectionChangedEventArgs(SystemSettingsArea selectedArea, SystemSettingsSubArea selectedSubArea)
		{
			SelectedArea = selectedArea;
			SelectedSubArea = selectedSubArea;
		}

		public SystemSettingsArea SelectedArea { get; private set; }

		public SystemSettingsSubArea SelectedSubArea { get; private set; }
	}

	public class SystemSettingsGuiService : SettingsGuiService, ISystemSettingsGuiService
	{
		private readonly INavigationRoot _navigationRoot;

		private readonly List<Permission> _labXPermissions;

		private SystemSettingsArea _areaToShow;

		private SystemSettingsSubArea _subAreaToShow;

		public SystemSettingsGuiService(INavigationRoot navigationRoot, IOperationControllerGuiService operationController, ISyncWorker guiWorker, IBusyIndicatorService busyIndicatorService, IMessageBoxGuiService messageBoxGuiService)
			: base(operationController, guiWorker, busyIndicatorService, messageBoxGuiService)
		{
			_navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");

			_areaToShow = SystemSettingsArea.Balance;
			_subAreaToShow = SystemSettingsSubArea.None;
			_labXPermissions = new List<Permission>();
		}

		/// <summary>
		/// Gets the area which should be shown when the overlay will be shown.
		/// Use <see cref="RequestStartShowSettingsOperation"/> or <see cref="RequestShowArea"/> to show the overlay with the configured area.
		/// </summary>
		/// <remarks>Must access this property from UI thread.</remarks>
		public SystemSettingsArea AreaToShow
		{
			get
			{
				CheckUiThread();
				return _areaToShow;
			}
			private set
			{
				_areaToShow = value;
			}
		}

		/// <summary>
		/// Gets the sub-area which should be shown when the overlay will be shown.
		/// Use <see cref="RequestStartShowSettingsOperation"/> or <see cref="RequestShowArea"/> to show the overlay with the configured sub-area.
		/// </summary>
		/// <remarks>Must access this property from UI thread.</remarks>
		public SystemSettingsSubArea SubAreaToShow
		{
			get
			{
				CheckUiThread();
				return _subAreaToShow;
			}
			private set
			{
				_subAreaToShow = value;
			}
		}

		public IEnumerable<Permission> LabXPermissions
		{
			get { return _labXPermissions; }
		}

		/// <summary>
		/// Non-null while a settings operation has been requested but not yet started; while set,
		/// area requests run on operation start instead of checking the navigation context.
		/// </summary>
		private Action PendingShowRequest { get; set; }

		/// <summary>
		/// Determines whether there is no current context or the current context has no changes.
		/// </summary>
		/// <remarks>Must access this property from UI thread.</remarks>
		private bool HasNoChanges
		{
			get { return CurrentContext == null || !CurrentContext.OnAskedHasChanges(); }
		}

		protected override bool OnOperationStart()
		{
			// Called off the UI thread, so the work is posted to the dispatcher and true is
			// returned before it runs.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnOperationStart());
				return true;
			}

			if (PendingShowRequest != null)
			{
				// Runs the deferred area selection before navigating, so the overlay opens on the
				// requested area.
				PendingShowRequest();
			}

			ShowSystemSettings();
			PendingShowRequest = null;
			return true;
		}

		protected override void OperationStartCallback(bool started)
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OperationStartCallback(started));
				return;
			}

			// Clears the pending request whether or not the operation started, so a refused start
			// does not leave later area requests deferred.
			PendingShowRequest = null;
		}

		/// <summary>
		/// Request to start the show settings operation.
		/// Every further request to show a settings area will be handled as a request to select the corresponding area on operation start.
		/// </summary>
		/// <remarks>Must call this method from UI thread.</remarks>
		public override void RequestStartShowSettingsOperation()
		{
			CheckUiThread();
			// An empty action marks the request as pending without overwriting an area request
			// that is already queued.
			PendingShowRequest = PendingShowRequest ?? (() => { });
			base.RequestStartShowSettingsOperation();
		}

		/// <summary>
		/// Request to start the show settings operation.
		/// Every further request to show a settings area will be handled as a request to select the corresponding area on operation start.
		/// </summary>
		/// <remarks>Must call this method from UI thread.</remarks>
		public void RequestStartShowSettingsOperation(IEnumerable<Permission> permissions)
		{
			_labXPermissions.Clear();
			_labXPermissions.AddRange(permissions);
			RequestStartShowSettingsOperation();
		}

		/// <summary>
		/// Shows the overlay with the given area / sub-area.
		/// If no area / sub-area is specified, the last shown area / sub-area will be shown.
		/// </summary>
		/// <remarks>Must call this method from UI thread.</remarks>
		public void RequestShowArea(SystemSettingsArea areaToShow, SystemSettingsSubArea subAreaToShow)
		{
			CheckUiThread();
			// While a start is pending, the request also replaces the deferred one, so the latest
			// request is the one selected on operation start.
			if (PendingShowRequest != null)
			{
				PendingShowRequest = () => RequestShowArea(areaToShow, subAreaToShow, false);
			}

			// Skips the context check while a start is pending, so the request updates the target
			// area without starting another operation.
			RequestShowArea(areaToShow, subAreaToShow, checkContext: PendingShowRequest == null);
		}

		private void RequestShowArea(SystemSettingsArea areaToShow, SystemSettingsSubArea subAreaToShow, bool checkContext)
		{
			// Check if the requested area is already active
			if (AreaToShow == areaToShow && (SubAreaToShow == subAreaToShow || subAreaToShow == SystemSettingsSubArea.None))
			{
				SubAreaToShow = subAreaToShow;
				return;
			}

			// Check if controller was started already (if navigation root is not at this context -> then no operation was started yet)
			if (checkContext && _navigationRoot.GetActiveContextKey(ScopeKeys.Overlay) != ContextKeys.SystemSettingsHost)
			{
				// Defers the selection until the operation starts, passing false so the deferred
				// call does not start it again.
				PendingShowRequest = () => RequestShowArea(areaToShow, subAreaToShow, false);
				RequestStartShowSettingsOperation();
				return;
			}

			// With unsaved changes the area stays unchanged until the user answers, but the event
			// below still fires with the current area.
			if (HasNoChanges)
			{
				AreaToShow = areaToShow;
				SubAreaToShow = subAreaToShow;
			}
			else
			{
				AskApplyChanges(areaToShow, subAreaToShow);
			}

			Application.Current.Dispatcher.BeginInvoke(FireAreaSelectionChanged);
		}

		public event EventHandler<SystemSettingsAreaSelectionChangedEventArgs> AreaSelectionChanged;

		private void AskApplyChanges(SystemSettingsArea areaToSelect, SystemSettingsSubArea subAreaToSelect)
		{
			GlobalDialogs.AskApplyChanges(workaction => OnAskApplyChangesAnswer(workaction, areaToSelect, subAreaToSelect));
		}

		private void OnAskApplyChangesAnswer(Workaction workaction, SystemSettingsArea areaToSelect, SystemSettingsSubArea subAreaToSelect)
		{
			// If user wants to apply, validate context
			// Stop further working if context is invalid
			if (workaction == Workaction.Apply && !CurrentContext.OnValidityChecked())
			{
				return;
			}

			if (workaction == Workaction.Cancel)
			{
				return;
			}


			// The area changes only after the changes are applied or discarded, and the event then
			// fires again with the new area.
			ApplyOrDiscardChanges(workaction, () =>
			{
				// Show new area and sub area
				AreaToShow = areaToSelect;
				SubAreaToShow = subAreaToSelect;
				FireAreaSelectionChanged();
			});
		}

		private void ShowSystemSettings()
		{
			_navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.SystemSettingsHost, new NavigationTicket("SlideInLeft"));
		}

		protected override void HideSettings()
		{
			// The subscription is removed in OnSystemSettingsHidden once the overlay context has
			// been left.
			_navigationRoot.ContextNavigated += OnSystemSettingsHidden;
			_navigationRoot.LeaveContext(ScopeKeys.Overlay, new NavigationTicket("SlideOutLeft"));

			// Resets the area so that the next show request does not match the previous area as
			// already active.
			AreaToShow = SystemSettingsArea.None;
			SubAreaToShow = SystemSettingsSubArea.None;
		}

		private void OnSystemSettingsHidden(object sender, NavigatedEventArgs e)
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(() => OnSystemSettingsHidden(sender, e));
				return;
			}

			// Ignores other navigation events, and stays subscribed until the overlay context is
			// left.
			if (e.NavigationType != NavigationType.LeaveContext || e.ScopeKey != ScopeKeys.Overlay)
			{
				return;
			}

			_navigationRoot.ContextNavigated -= OnSystemSettingsHidden;
			// The system settings scope is left only after the overlay slide-out has completed.
			_navigationRoot.LeaveContext(ScopeKeys.SystemSettings);
		}

		protected override void FireAreaSelectionChanged()
		{
			// Fire event to trigger rebuild of history and controller area content if navigation occurs within overlay.
			var eventHandler = AreaSelectionChanged;
			if (eventHandler != null)
			{
				eventHandler(this, new SystemSettingsAreaSelectionChangedEventArgs(AreaToShow, SubAreaToShow));
			}
		}

		/// <summary>
		/// The throw makes UI-thread-only access fail immediately instead of racing on the
		/// unsynchronized fields.
		/// </summary>
		private static void CheckUiThread()
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				throw new InvalidOperationException("SystemSettingsGuiService must be used on UI thread.");
			}
		}
	}
}
