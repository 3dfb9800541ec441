/*
 * Shows and hides the user management overlay and tracks which area (general, users or groups) is
 * on screen, asking whether to apply or discard pending edits before switching. OnOperationStart
 * and OnSettingsHidden re-post themselves to the WPF dispatcher when called off the UI thread,
 * while AreaToShow and RequestShowArea throw there instead. Listeners learn of each area change
 * through AreaSelectionChanged, which carries the area current at the moment it fires.
 */
using System;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class UserManagementGuiService : SettingsGuiService, IUserManagementGuiService
    {
        /// <summary>
        /// The private setter writes this without a thread check, but reads through AreaToShow
        /// happen only on the UI thread; it starts as General.
        /// </summary>
        private volatile UserManagementArea _areaToShow;
        private readonly INavigationRoot _navigationRoot;

        public UserManagementGuiService(INavigationRoot navigationRoot, IOperationControllerGuiService operationController, ISyncWorker guiWorker,
            IBusyIndicatorService busyIndicatorService, IMessageBoxGuiService messageBoxGuiService)
            : base(operationController, guiWorker, busyIndicatorService, messageBoxGuiService)
        {
            _navigationRoot = navigationRoot.ThrowIfNull(nameof(navigationRoot));

            _areaToShow = UserManagementArea.General;
        }

        public UserManagementArea AreaToShow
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
        /// A missing context counts as having no changes, so the switch then happens at once.
        /// </summary>
        private bool HasNoChanges => CurrentContext == null || !CurrentContext.OnAskedHasChanges();

        #region SettingsGuiServiceBase implementation

        protected override bool OnOperationStart()
        {
            // Off the UI thread, the same method is queued on the dispatcher and true is returned
            // at once, before the overlay is shown.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    OnOperationStart();
                }));
                return true;
            }

            ShowUserManagementSettings();

            return true;
        }

        protected override void OperationStartCallback(bool started) { }

        #endregion

        #region IUserManagementGuiService implementation

        public void RequestShowArea(UserManagementArea areaToShow)
        {
            CheckUiThread();

            // Asking for the area already shown returns before any prompt or event.
            if (AreaToShow == areaToShow)
            {
                return;
            }

            if (HasNoChanges)
            {
                AreaToShow = areaToShow;
            }
            else
            {
                // CurrentContext is non-null here because HasNoChanges was false; the area changes
                // only later, if the answer leads to apply or discard.
                AskApplyChanges(areaToShow);
            }

            // Runs after both branches above, so the event reports whatever AreaToShow holds when
            // it fires. None and General fire later through the dispatcher, while Users and Groups
            // fire inside the busy indicator taken from the service locator.
            switch (areaToShow)
            {
                case UserManagementArea.None:
                case UserManagementArea.General:
                    Application.Current.Dispatcher.BeginInvoke((Action)FireAreaSelectionChanged);
                    break;
                case UserManagementArea.Users:
                case UserManagementArea.Groups:
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction((Action)FireAreaSelectionChanged);
                    break;
                default:
                    throw new InvalidOperationException($"Unknown area: {areaToShow}");
            }
        }

        public event EventHandler<UserManagementAreaSelectionChangedEventArgs> AreaSelectionChanged;

        #endregion

        private void AskApplyChanges(UserManagementArea areaToSelect)
        {
            GlobalDialogs.AskApplyChanges(workaction => OnAskApplyChangesAnswer(workaction, areaToSelect));
        }

        private void OnAskApplyChangesAnswer(Workaction workaction, UserManagementArea areaToSelect)
        {
            // When Apply fails the validity check, the current area is kept and no event fires.
            if (workaction == Workaction.Apply && !CurrentContext.OnValidityChecked())
            {
                return;
            }

            if (workaction == Workaction.Cancel)
            {
                return;
            }

            // Only answers other than Cancel and a failing Apply get here; the area is set and the
            // event raised in the continuation.
            ApplyOrDiscardChanges(workaction, () =>
            {
                AreaToShow = areaToSelect;
                FireAreaSelectionChanged();
            });
        }

        private void ShowUserManagementSettings()
        {
            _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.UserManagementHost, new NavigationTicket("SlideInLeft"));
        }

        protected override void HideSettings()
        {
            // The handler is subscribed before LeaveContext so that a navigation event raised
            // during that call is not missed.
            _navigationRoot.ContextNavigated += OnSettingsHidden;
            _navigationRoot.LeaveContext(ScopeKeys.Overlay, new NavigationTicket("SlideOutLeft"));
        }

        private void OnSettingsHidden(object sender, NavigatedEventArgs e)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke((Action)(() =>
                {
                    OnSettingsHidden(sender, e);
                }));
                return;
            }

            // Other navigations, such as entering a context, leave the handler subscribed until
            // the overlay itself is left.
            if (e.NavigationType != NavigationType.LeaveContext || e.ScopeKey != ScopeKeys.Overlay)
            {
                return;
            }

            // Unsubscribing first keeps this handler from running again for the following
            // LeaveContext of the user management scope.
            _navigationRoot.ContextNavigated -= OnSettingsHidden;
            _navigationRoot.LeaveContext(ScopeKeys.UserManagement);
        }

        protected override void FireAreaSelectionChanged()
        {
            AreaSelectionChanged?.Invoke(this, new UserManagementAreaSelectionChangedEventArgs(AreaToShow));
        }

        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException($"{nameof(UserManagementGuiService)} must be used on UI thread.");
            }
        }
    }

    /// <summary>
    /// Carries the selected area to AreaSelectionChanged subscribers; the value is set once, in the
    /// constructor.
    /// </summary>
    public class UserManagementAreaSelectionChangedEventArgs : EventArgs
    {
        public UserManagementAreaSelectionChangedEventArgs(UserManagementArea selectedArea)
        {
            SelectedArea = selectedArea;
        }

        public UserManagementArea SelectedArea { get; private set; }
    }
}
