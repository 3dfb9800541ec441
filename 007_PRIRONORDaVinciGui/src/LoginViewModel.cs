/*
 * Runs the login screen: when the context is entered it picks one of three modes (pairing error,
 * blocked balance or normal login) from the application's operation and block state, decides which
 * input panel shows, and subscribes to operation state changes so the message, mode selection and
 * user list are refreshed on the UI thread. Commands bound from the view check the entered user
 * name and password against the authentication service or the block password. A successful login
 * goes through a blocked, service or default path and ends by setting the application's GUI user
 * behind a busy indicator, optionally followed by a forced password change and the unblock popup.
 * Leaving the context removes the state change subscription.
 */
namespace PRIRONOR.DaVinci.Gui {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
    using PRIRONOR.DaVinci.Gui.GuiServices.Service;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Database;
    using log4net;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using ITypeDescriptor = PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<LoginViewModel>;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    public class LoginViewModel : LoginViewModelBase {

        #region Class fields

        /// <summary>
        /// Shared by all instances. The static constructor maps the bindable property names onto
        /// it, and the instance constructor hands it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LoginViewModel>();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LoginViewModel));

        /// <summary>
        /// Resolved from the default service locator when the instance is built. Its
        /// OperationState, BlockState and GuiUser drive mode selection, login routing and the final
        /// login.
        /// </summary>
        private readonly IDaVinciApplication _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
        /// <summary> Worker with access the GUI thread. </summary>
        private readonly Dispatcher _uiWorker = Application.Current.Dispatcher;

        /// <summary>
        /// Only set in Dispose; nothing else reads it.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Through the setters below, at most one of these three flags is true at a time, because
        /// turning one on first clears all three backing fields.
        /// </summary>
        private bool _isLoginMode;
        private bool _isBlockingMode;
        private bool _isPairingErrorMode;

        /// <summary>
        /// Set only in UpdateStandalone and only while the operation state is Standby, Service or a
        /// hardware error state.
        /// </summary>
        private bool _modeSelectionVisible;
        private bool _modeSelectionEnabled;
        private bool _loginVisible;
        private bool _unblockVisible;

        /// <summary>
        /// Resolved at the end of OnEnterContext, not in the constructor. Before the first entry
        /// they are null, and HandleLeaveServiceModeCommand relies on the operation controller
        /// service being set.
        /// </summary>
        private IServiceGuiService _serviceGuiService;
        private IOperationControllerGuiService _operationControllerGuiService;

        #endregion

        #region Class constructors

        /// <summary>
        /// Base class properties are mapped first through MapProperties, then this class's own
        /// bindable names. Each name string matches the literal that the matching setter passes to
        /// OnPropertyChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LoginViewModel() {

            // Register properties of base class first
            // ReSharper disable once RedundantTypeArgumentsOfMethod
            MapProperties<LoginViewModel>(TypeDescriptor);

            TypeDescriptor.MapProperty("ModeCommand", vm => vm.ModeCommand);
            TypeDescriptor.MapProperty("LoginCommand", vm => vm.LoginCommand);
            TypeDescriptor.MapProperty("UnblockCommand", vm => vm.UnblockCommand);
            TypeDescriptor.MapProperty("ResetBalanceCommand", vm => vm.ResetBalanceCommand);
            TypeDescriptor.MapProperty("MoreCommand", vm => vm.MoreCommand);
            TypeDescriptor.MapProperty("LoginVisible", vm => vm.LoginVisible);
            TypeDescriptor.MapProperty("UnblockVisible", vm => vm.UnblockVisible);
            TypeDescriptor.MapProperty("IsLoginMode", vm => vm.IsLoginMode);
            TypeDescriptor.MapProperty("IsBlockingMode", vm => vm.IsBlockingMode);
            TypeDescriptor.MapProperty("IsPairingErrorMode", vm => vm.IsPairingErrorMode);
            TypeDescriptor.MapProperty("ModeSelectionVisible", vm => vm.ModeSelectionVisible);
            TypeDescriptor.MapProperty("ModeSelectionEnabled", vm => vm.ModeSelectionEnabled);
        }

        /// <summary>
        /// Each command wraps exactly one private handler. Because the setters are private, the
        /// commands are created here once and never replaced.
        /// </summary>
        public LoginViewModel(IContext context, INavigationRoot navigationRoot,
            IMessageBoxGuiService messageBoxGuiService)
            : base(TypeDescriptor, context, navigationRoot, messageBoxGuiService) {
       
            ModeCommand = new RelayCommand(HandleModeCommand);
            LoginCommand = new RelayCommand(HandleLoginCommand);
            UnblockCommand = new RelayCommand(HandleUnblockCommand);
            ResetBalanceCommand = new RelayCommand(HandleResetBalanceCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
        }

        #endregion

        #region Class properties

        public bool ModeSelectionVisible {
            get {
                return _modeSelectionVisible;
            }
            private set {
                // Setting the current value again raises no change notification. The other
                // visibility setters follow the same pattern.
                if (value == _modeSelectionVisible) {
                    return;
                }

                _modeSelectionVisible = value;
                OnPropertyChanged("ModeSelectionVisible");
            }
        }

        public bool ModeSelectionEnabled {
            get {
                return _modeSelectionEnabled;
            }
            private set {
                if (value == _modeSelectionEnabled) {
                    return;
                }

                _modeSelectionEnabled = value;
                OnPropertyChanged("ModeSelectionEnabled");
            }
        }

        public bool LoginVisible {
            get {
                return _loginVisible;
            }
            private set {
                if (_loginVisible == value) {
                    return;
                }

                _loginVisible = value;
                OnPropertyChanged("LoginVisible");
            }
        }

        public bool UnblockVisible {
            get {
                return _unblockVisible;
            }
            private set {
                if (_unblockVisible == value) {
                    return;
                }

                _unblockVisible = value;
                OnPropertyChanged("UnblockVisible");
            }
        }
        /// <summary>
        /// Turning the mode on clears all three backing fields without notifying, sets this one,
        /// then raises changes for all three, so a view bound to a previously active mode sees it
        /// drop. Example: with IsBlockingMode true, setting IsLoginMode true leaves _isBlockingMode
        /// false and _isLoginMode true, with three notifications. Turning it off clears only this
        /// flag and notifies only it.
        /// </summary>
        public bool IsLoginMode {
            get {
                return _isLoginMode;
            }
            private set {
                if (_isLoginMode == value) {
                    return;
                }

                if (value) {
                    ResetModeProperties();
                }

                _isLoginMode = value;

                if (value) {
                    FirePropetryChangedOnModeProperties();
                } else {
                    OnPropertyChanged("IsLoginMode");
                }
            }
        }

        /// <summary>
        /// Same exclusive-mode logic as IsLoginMode.
        /// </summary>
        public bool IsBlockingMode {
            get {
                return _isBlockingMode;
            }
            private set {
                if (_isBlockingMode == value) {
                    return;
                }

                if (value) {
                    ResetModeProperties();
                }

                _isBlockingMode = value;

                if (value) {
                    FirePropetryChangedOnModeProperties();
                } else {
                    OnPropertyChanged("IsBlockingMode");
                }
            }
        }

        /// <summary>
        /// Same exclusive-mode logic as IsLoginMode. OnEnterContext gives this mode priority over
        /// the other two.
        /// </summary>
        public bool IsPairingErrorMode {
            get {
                return _isPairingErrorMode;
            }
            private set {
                if (_isPairingErrorMode == value) {
                    return;
                }

                if (value) {
                    ResetModeProperties();
                }

                _isPairingErrorMode = value;

                if (value) {
                    FirePropetryChangedOnModeProperties();
                } else {
                    OnPropertyChanged("IsPairingErrorMode");
                }
            }
        }

        /// <summary>
        /// The commands are assigned once in the constructor and bound by name through the type
        /// descriptor.
        /// </summary>
        public ICommand ModeCommand { get; private set; }

        public ICommand LoginCommand { get; private set; }     

        public ICommand UnblockCommand { get; private set; }

        public ICommand MoreCommand { get; private set; }

        public ICommand ResetBalanceCommand { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// The mode is chosen in priority order: pairing error, then any block state other than
        /// Unblocked, then normal login. Example: Error_Pairing together with a blocked balance
        /// gives pairing error mode. The mode is set before UpdateStandalone because GetMessage
        /// reads the mode flags.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket) {
            base.OnEnterContext(navigationTicket);

            if (_daVinciApplication.OperationState == OperationState.Error_Pairing) {
                IsPairingErrorMode = true;
            } else if (_daVinciApplication.BlockState != BlockState.Unblocked) {
                IsBlockingMode = true;
            } else {
                IsLoginMode = true;
            }

            // Login input shows when a user name is needed, outside pairing error mode. The
            // unblock input shows otherwise, so in pairing error mode both are hidden. Example: no
            // user name needed and not pairing gives UnblockVisible true.
            LoginVisible = IsUserNameNeeded && !IsPairingErrorMode;
            UnblockVisible = !LoginVisible && !IsPairingErrorMode;

            // Each entry adds this handler and OnLeaveContext removes it. Without the removal,
            // later entries would stack handlers and refresh several times per change.
            _daVinciApplication.OperationStateChanged += OnOperationStateChanged;
            UpdateStandalone();

            // Both the outer login view and its core view are shown with the same ticket.
            ShowView(Navigation.ViewKeys.Login, navigationTicket);
            ShowView(Navigation.ViewKeys.LoginCore, navigationTicket);

            // The services are fetched on each entry, so they are available to the More actions
            // from then on.
            _serviceGuiService = ServiceLocator.Default.GetInstance<IServiceGuiService>();
            _operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket) {
            base.OnLeaveContext(navigationTicket);
            // The handler is removed after the base leave logic has run.
            _daVinciApplication.OperationStateChanged -= OnOperationStateChanged;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only backing fields change here. Callers raise notifications for all three afterwards.
        /// </summary>
        private void ResetModeProperties() {
            _isLoginMode = _isBlockingMode = _isPairingErrorMode = false;
        }

        /// <summary>
        /// Raises changes for all three modes, because ResetModeProperties may have silently
        /// cleared the other two.
        /// </summary>
        private void FirePropetryChangedOnModeProperties() {
            OnPropertyChanged("IsLoginMode");
            OnPropertyChanged("IsBlockingMode");
            OnPropertyChanged("IsPairingErrorMode");
        }

        /// <summary> 
        /// Event handler for state changes.
        /// </summary>
        /// <param name="sender"> Event sender </param>
        /// <param name="eventArgs"> Event arguments </param>
        private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs eventArgs) {
            // The event may come from any thread. Off the UI thread the handler re-invokes itself
            // through the dispatcher, so UpdateStandalone only runs on the UI thread. The mode
            // flags are not re-evaluated here, only the message, mode selection and user list.
            if (_uiWorker.CheckAccess()) {
                UpdateStandalone();
            } else {
                _uiWorker.Invoke(() => OnOperationStateChanged(sender, eventArgs));
            }
        }
      
        /// <summary>
        /// A confirmation box is shown. Only the Yes answer switches the operation state to
        /// LabX_StandBy; No or any other action leaves the state as it is.
        /// </summary>
        private void HandleModeCommand() {
            MessageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{LoginViewSwitchToLabXModeMessageBoxTitle}"),
                "login_mode_titlebar_re", Workaction.Yes, new[] { Workaction.No }, 
                LocalizationHelper.Translate("{LoginViewSwitchToLabXModeMessageBoxMessage}"), 
                action => {
                    if (action == Workaction.Yes) {
                        _daVinciApplication.OperationState = OperationState.LabX_StandBy;
                    }
                });
        }

        /// <summary>
        /// The first user whose translated name equals the entered UserName, ignoring case
        /// (ordinal), is taken. If the password fails but is a valid reset code for that user,
        /// login continues with forceUnblockDialog true, which becomes the password-change flag
        /// downstream. An unknown user, or a password that is neither, shows the error box. Routing
        /// order: blocked balance, then service mode, then default.
        /// </summary>
        private void HandleLoginCommand() {
            var forceUnblockDialog = false;
            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            // Example: a stored name that translates to "Admin" matches the entry "ADMIN". When
            // several users match, only the first is ever checked.
            var user = authenticationService.Users.FirstOrDefault(u => string.Equals(LocalizationHelper.Translate(u.Name), UserName,
                StringComparison.OrdinalIgnoreCase));

            if (user == null || !authenticationService.AuthenticateUser(user, Password)) {
                if (user != null && authenticationService.ValidatePasswordResetCode(user, Password)) {
                    forceUnblockDialog = true;
                } else {
                    ShowLoginErrorMessageBox();
                    return;
                }
            }

            // A blocked balance takes precedence over service mode, so a blocked balance in
            // service mode follows the blocked path.
            if (_daVinciApplication.BlockState != BlockState.Unblocked) {
                TryLoginToBlockedMode(user, forceUnblockDialog);
                return;
            }

            if (_daVinciApplication.OperationState == OperationState.Service) {
                TryLoginToServiceMode(user, forceUnblockDialog);
                return;
            }

            TryLoginToDefaultMode(user, forceUnblockDialog);
        }

        /// <summary>
        /// Unblock balance if logged in user has permissions to do so.
        /// </summary>
        /// <param name="enforcePasswordChange">True to force the change of the password</param>
        private void TryLoginToBlockedMode(IUser user, bool enforcePasswordChange) {
            // Either the BlockingRelease or the ExecuteService permission is enough to log in on a
            // blocked balance. Otherwise only a warning is shown and no user is set.
            if (user.IsOperationAllowed(Operation.BlockingRelease) || user.IsOperationAllowed(Operation.ExecuteService)) {
                UnblockBalance(user, enforcePasswordChange);
            } else {
                MessageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{LoginViewBlockedMessageBoxTitle}"),
                    MessageBoxIcon.Warning, null, new[] { Workaction.Close },
                    LocalizationHelper.Translate("{LoginViewBlockedMessageBoxMessage}"));
            }
        }

        /// <summary>
        /// Login into service mode if user has the permission to do so.
        /// </summary>
        /// <param name="enforcePasswordChange">True to force the change of the password</param>
        private void TryLoginToServiceMode(IUser user, bool enforcePasswordChange) {
            // Only ExecuteService allows login in service mode. Unblock is passed as false because
            // the balance is known to be unblocked here.
            if (user.IsOperationAllowed(Operation.ExecuteService)) {
                LoginUser(user, enforcePasswordChange, false);
            } else {
                MessageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{LoginViewNoServicePermissionMessageBoxTitle}"),
                    MessageBoxIcon.Warning, null, new[] { Workaction.Close },
                    LocalizationHelper.Translate("{LoginViewNoServicePermissionMessageBoxMessage}"));
            }
        }

        /// <summary>
        /// Default login will only proceed if all due tests that blocks on error are passed and the user has no other constraints.
        /// </summary>
        /// <param name="enforcePasswordChange">True to force the change of the password</param>
        private void TryLoginToDefaultMode(IUser user, bool enforcePasswordChange) {
            // Due tests are read once under ServiceLock and copied into a list, so the check and
            // the names in the message use the same set. Login is refused only if some due test
            // has BlockOnError and the user lacks TestingSimple. Example: two due tests, one
            // blocking, a user without TestingSimple: refused, and the message lists both names.
            // LoginUser runs after the lock is released.
            List<BaseRoutineTest> dueTests;
            bool canLogin;
            using (new LockScope(ServiceLock.Instance)) {
                dueTests = GetDueRoutineTests().ToList();
                canLogin = dueTests.All(test => !test.BlockOnError) || user.IsOperationAllowed(Operation.TestingSimple);

                if (!canLogin) {
                    MessageBoxGuiService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{RoutineTestIsDueCannotLoginMessageBoxTitle}"), 
                        MessageBoxIcon.Warning, null, new[] { Workaction.Close },
                        LocalizationHelper.Translate("{RoutineTestIsDueCannotLoginMessageBoxMessage}",
                            GetRoutineTestNames(dueTests)));
                    return;
                }
            }

            LoginUser(user, enforcePasswordChange, false);
        }

        /// <summary>
        /// The block password is checked first, then the reset code. In both cases the password
        /// field is cleared and the local user is logged in. Only the reset code path forces a
        /// password change afterwards.
        /// </summary>
        private void HandleUnblockCommand() {
            if (BlockSettings.ValidateBlockPassword(Password)) {
                Password = string.Empty;
                UnblockBalance(DefaultAuthenticatedUser.LocalUser, false);
            } else if (BlockSettings.ValidatePasswordResetCode(Password)) {
                Password = string.Empty;
                UnblockBalance(DefaultAuthenticatedUser.LocalUser, true);
            } else {
                ShowUnblockErrorMessage();
            }
        }

        private void ShowUnblockErrorMessage() {
            MessageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{LoginViewUnblockErrorTitle}"),
                MessageBoxIcon.Warning, null, new[] { Workaction.Close },
                LocalizationHelper.Translate("{LoginViewUnblockErrorMessage}"));
        }

        /// <summary>
        /// There are three ways to authenticate. With no password needed it succeeds directly. With
        /// a user name needed it requires a valid user password or reset code, plus an active user
        /// with the UnblockAssistant permission. Otherwise the block password or reset code is
        /// required. Only on success does it open the factory-reset popup.
        /// </summary>
        private void HandleResetBalanceCommand() {
            var userAuthenticated = false;

            if (!IsPasswordNeeded) {
                userAuthenticated = true;
            } else if (IsUserNameNeeded) {
                var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
                var user = authenticationService.Users.FirstOrDefault(u =>
                    string.Equals(LocalizationHelper.Translate(u.Name), UserName,
                        StringComparison.OrdinalIgnoreCase));

                // && binds tighter than ||, so this reads: no user, or both the password and the
                // reset-code checks fail.
                if (user == null || 
                        !authenticationService.AuthenticateUser(user, Password) && 
                        !authenticationService.ValidatePasswordResetCode(user, Password)) {
                    ShowLoginErrorMessageBox();
                    return;
                }

                // A valid password is not enough: an inactive user, or one without
                // UnblockAssistant, gets the missing-permission box and no reset.
                if (user.IsActive && user.IsOperationAllowed(Operation.UnblockAssistant)) {
                    userAuthenticated = true;
                } else {
                    ShowMissingPermissionMessageBox(Operation.UnblockAssistant); 
                }
            } else {
                if (BlockSettings.ValidateBlockPassword(Password) || BlockSettings.ValidatePasswordResetCode(Password)) {
                    userAuthenticated = true;
                } else {
                    ShowUnblockErrorMessage();
                }            
            }

            if (!userAuthenticated) {
                return;
            }

            NavigationRoot.NavigateToContext(Navigation.ScopeKeys.Dialog, Navigation.ContextKeys.LoginPopupFactoryReset);
        }

        /// <summary>
        /// The callback tells the choices apart by comparing references to the three Workaction
        /// instances created here. The list order is: password request (only if available),
        /// technician balance reset (always), leave service mode (only in Service state).
        /// </summary>
        private void HandleMoreCommand() {
            var workactions = new List<Workaction>();
            var requestResetPasswordWorkaction = new Workaction("{LoginPopupMoreActionsRequestPassword}", "restore_contentbtn_re");
            var resetBalanceByServiceTechnicianWorkaction = new Workaction("{LoginPopupMoreActionsResetBalance}", "restore_contentbtn_re");
            var leaveServiceModeWorkaction = new Workaction("{LoginPopupMoreActionsLeaveServiceMode}", "restore_contentbtn_re");

            if (CheckRequestResetPasswordAvailable()) {
                workactions.Add(requestResetPasswordWorkaction);
            }

            workactions.Add(resetBalanceByServiceTechnicianWorkaction);

            if (CheckLeaveServiceModeAvailable()) {
                workactions.Add(leaveServiceModeWorkaction);
            }

            Action<Workaction> actionRequestResetPasswordAction = workaction => {
                if (workaction == requestResetPasswordWorkaction) {
                    HandleRequestResetPasswordCommand();
                } else if (workaction == resetBalanceByServiceTechnicianWorkaction) {
                    HandleResetBalanceByServiceTechnicianCommand();
                } else if (workaction == leaveServiceModeWorkaction) {
                    HandleLeaveServiceModeCommand();
                }
            };

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowMoreWorkactionMessageBox(workactions, actionRequestResetPasswordAction);
        }

        /// <summary>
        /// Navigates first, then fetches the dialog's view model. If it is not a
        /// RequestResetPasswordViewModel, nothing more is shown. The second argument is true when
        /// user management is disabled.
        /// </summary>
        private void HandleRequestResetPasswordCommand() {
            NavigationRoot.NavigateToContext(Navigation.ScopeKeys.Dialog, Navigation.ContextKeys.RequestResetPassword);
            var viewModel = NavigationRoot.GetContextViewModel(Navigation.ScopeKeys.Dialog, Navigation.ContextKeys.RequestResetPassword) as RequestResetPasswordViewModel;

            if (viewModel != null) {
                viewModel.ShowMessageBox(UserName, !SystemSettings.Security.UserManagementEnabled);
            }
        }

        private void HandleResetBalanceByServiceTechnicianCommand() {
            NavigationRoot.NavigateToContext(Navigation.ScopeKeys.Dialog, Navigation.ContextKeys.RequestBalanceReset);
        }

        private void HandleLeaveServiceModeCommand() {
            // Passes the service mode deactivation to the operation controller's Cancel as the
            // action to run.
            CancelOperationAndExecute(() => _serviceGuiService.GoToContext(ServiceContext.DeactivateServiceModeWithoutUiCheck));
        }

        private void CancelOperationAndExecute(Action actionToExecute) {
            _operationControllerGuiService.Cancel(actionToExecute, true);
        }

        /// <summary>
        /// With user management, availability follows PasswordResetAllowed. Without it, the request
        /// is offered only when ValidateBlockPassword rejects an empty entry.
        /// </summary>
        private static bool CheckRequestResetPasswordAvailable() {
            if (SystemSettings.Security.UserManagementEnabled) {
                return SystemSettings.Security.PasswordResetAllowed;
            }
            return !BlockSettings.ValidateBlockPassword(String.Empty);
        }

        private bool CheckLeaveServiceModeAvailable() {
            return _daVinciApplication.OperationState == OperationState.Service;
        }

        /// <summary> Logs in the user and shows the unblock dialog if the balance is blocked. </summary>
        private void UnblockBalance(IUser user, bool enforceNewPassword) {
            // The current block state becomes enforceUnblockDialog, so after login the unblock
            // popup opens only if the balance is still blocked at that moment.
            var isBalanceBlocked = _daVinciApplication.BlockState != BlockState.Unblocked;
            LoginUser(user, enforceNewPassword, isBalanceBlocked);
        }

        /// <summary>
        /// Sets the <paramref name="user"/> as current user.
        /// </summary>
        /// <param name="user"> User to login. </param>
        /// <param name="enforceChangePassword"> Force user to change his password at first ResetPasswordDialog. </param>
        /// <param name="enforceUnblockDialog"> Show unblock dialog at the end of the chain. </param>
        private void LoginUser(IUser user, bool enforceChangePassword, bool enforceUnblockDialog) {
            // GuiUser is set inside the busy indicator callback. The indicator is hidden and the
            // follow-up steps run in a dispatcher BeginInvoke. A forced password change takes
            // precedence: the unblock popup is then skipped here and reopened by ShowResetPassword
            // after an accepted change. Example: reset-code login on a blocked balance shows the
            // password dialog first and the popup only after Accept.
            var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            busyIndicatorService.ShowAndApplyInitialDelay(
                busyIndicatorId => {
                    _daVinciApplication.GuiUser = user;
                    Application.Current.Dispatcher.BeginInvoke(() => {
                        busyIndicatorService.Hide(busyIndicatorId);
                        if (enforceChangePassword) {
                            ShowResetPassword(user);
                            return;
                        }

                        // Message balance block at the top to reduce one screen transition
                        if (enforceUnblockDialog) {
                            NavigationRoot.NavigateToContext(Navigation.ScopeKeys.Dialog, 
                                                             Navigation.ContextKeys.PopupUnblock,
                                                             NavigationTicket.EmptyTicket);
                        }
                    });
                });
        }

        private void ShowResetPassword(IUser user) {
            // Any action other than Accept leaves the password unchanged and opens no popup. The
            // permission check is repeated because this path skips the popup in LoginUser.
            this.ShowPasswordChange(LocalizationHelper.Translate("{LoginViewChangePasswordTitle}"), null,
                (action, pwd) => {
                    // Only on accept we do force unblock dialog
                    if (action != Workaction.Accept) {
                        return;
                    }

                    ResetPassword(user, pwd);

                    // If we enforced unblock balance dialog, show again the balance block at the top
                    if (_daVinciApplication.BlockState != BlockState.Unblocked) {
                        // Only show unblock dialog if user has unblock permissions
                        if (user.IsOperationAllowed(Operation.BlockingRelease) || user.IsOperationAllowed(Operation.ExecuteService)) {
                            Application.Current.Dispatcher.BeginInvoke(() =>
                                NavigationRoot.NavigateToContext(Navigation.ScopeKeys.Dialog, 
                                                                 Navigation.ContextKeys.PopupUnblock,
                                                                 NavigationTicket.EmptyTicket));
                        }
                    }
                }, false);
        }

        /// <summary>
        /// Reset password by previous verification of it
        /// </summary>
        /// <param name="user">
        /// Selected user
        /// </param>
        /// <param name="newPassword">
        /// Password to change the user
        /// </param>
        private static void ResetPassword(IUser user, string newPassword) {
            // Both the audit entry and the change are made inside a lock transaction scope.
            // Complete is reached only if every step before it returns without throwing. With user
            // management, the named user's password is set and the user record is stored. Without
            // it, the block password is replaced.
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope()) {

                if (SystemSettings.Security.UserManagementEnabled) {
                    var auditEntry = new AuditTrailEntry("{UserAuditTrailActionPasswordReset}",
                                                         ActionType.Modification,
                                                         "{UserAuditTrailObjectName}",
                                                         user.Name);
                    ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditEntry);
                    var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
                    authenticationService.SetPassword(user, newPassword);
                    authenticationService.AddOrUpdateUser(user);
                } else {
                    var actionMessage = "{SystemSettingsAuditTrailActionBlockPassword";
                    // The audit key is built by concatenation. Example: an empty new password
                    // gives "{SystemSettingsAuditTrailActionBlockPasswordDeactivated}", any other
                    // gives the "Changed}" form.
                    actionMessage += String.IsNullOrEmpty(newPassword) ? "Deactivated}" : "Changed}";
                    var auditEntry = new AuditTrailEntry(actionMessage, ActionType.Modification, null, null);
                    ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditEntry);
                    BlockSettings.SetBlockPassword(newPassword);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// With no routine test service registered the list is empty, so no test can refuse login.
        /// The filter is lazy and runs when the caller calls ToList. A due date equal to the
        /// current local time counts as due.
        /// </summary>
        private static IEnumerable<BaseRoutineTest> GetDueRoutineTests() {
            IRoutineTestService service;
            if (!ServiceLocator.Default.TryGetInstance(out service)) {
                return new BaseRoutineTest[0];
            }

            return service.RoutineTests.Where(t => t.IsPending && t.DueDate <= DateTime.Now);
        }

        /// <summary>
        /// Each name is followed by ", ", and the last separator is trimmed. Example: "A" and "B"
        /// give "A, B, ", which becomes "A, B". No tests give an empty string. The 200 is only the
        /// initial capacity.
        /// </summary>
        private static string GetRoutineTestNames(IEnumerable<BaseRoutineTest> tests) {
            var names = new StringBuilder(200);

            foreach (var test in tests) {
                names.AppendFormat(CultureInfo.InvariantCulture, "{0}, ", test.Name);
            }

            // The guard stops a removal on an empty builder. One name already gives a length of at
            // least 3.
            if (names.Length > 2) {
                names.Remove(names.Length - 2, 2);
            }

            return names.ToString();
        }

        /// <summary>
        /// Outside the Standby, Service and hardware error states, only the message is cleared.
        /// Mode selection, the user list and UserName stay as they were. Otherwise mode selection
        /// is enabled only in Standby with an unblocked balance, the active users' translated names
        /// are offered when the proposal list is on, and UserName is cleared, which wipes any typed
        /// entry on each state change.
        /// </summary>
        private void UpdateStandalone() {
            if (_daVinciApplication.OperationState != OperationState.Standby && 
                    _daVinciApplication.OperationState != OperationState.Service && 
                        !_daVinciApplication.OperationState.IsHardwareErrorState()) {
                Message = null;
                return;
            }

            ModeSelectionVisible = SystemSettings.Communication.LabXModeEnabled;
            ModeSelectionEnabled = _daVinciApplication.OperationState == OperationState.Standby && _daVinciApplication.BlockState == BlockState.Unblocked;
         
            Message = GetMessage();

            if (SystemSettings.Security.UsersProposalListEnabled && IsUserNameNeeded) {
                var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
                var users = authenticationService.Users.Where(u => u.IsActive).Select(u => LocalizationHelper.Translate(u.Name)).ToArray();
                SynchronizeUsers(users);
                UserListVisible = true;
            } else {
                UserListVisible = false;
            }

            UserName = string.Empty;  
        }

        /// <summary>
        /// The blocked mode builds the message from a template chosen by user management and
        /// password settings, with {0} set to the block date and {1} to the translated block
        /// reason. Pairing error mode fills its text by plain string replacement. Login mode
        /// returns an empty string.
        /// </summary>
        private string GetMessage() {
            var message = string.Empty;
            if (IsBlockingMode) {
                // This reason stays for any block state not listed in the switch below.
                var reason = "{BalanceBlockReasonManual}";
                if (SystemSettings.Security.UserManagementEnabled) {
                    message = LocalizationHelper.Translate("{LoginViewBlockedWithUserMessage}");
                } else if (IsPasswordNeeded) {
                    message = LocalizationHelper.Translate("{LoginViewBlockedNoUserMessage}");
                } else {
                    // "{2}" is replaced literally before string.Format runs. Formatting with only
                    // two arguments would otherwise throw on the {2} placeholder.
                    message = LocalizationHelper.Translate("{LoginViewBlockedNoUserNoPasswordMessage}").Replace("{2}", LocalizationHelper.Translate("{LoginViewBlockedNoUserNoPasswordMessageUnblockBalanceReference}"));
                }

                switch (_daVinciApplication.BlockState) {
                    case BlockState.BlockedAdjustmentFailed:
                        reason = "{BalanceBlockReasonAdjustmentFailed}";
                        break;
                    case BlockState.BlockedTestFailed:
                        reason = "{BalanceBlockReasonTestFailed}";
                        break;
                    case BlockState.BlockedCalibrationExpired:
                        reason = "{BalanceBlockReasonCalibrationExpired}";
                        break;
                }

                var culture = ServiceLocator.Default.GetInstance<ILocalization>().Culture;
                try {
                    // If there is no block date, {0} becomes an empty string.
                    message = string.Format(culture, message,
                        _daVinciApplication.BlockDate.HasValue ? _daVinciApplication.BlockDate.Value.ToDateTimeString() : string.Empty,
                        LocalizationHelper.Translate(reason));
                } catch (FormatException) {
                    // On failure, the untranslated-placeholder template is kept as the message and
                    // logged as the key.
                    Logger.WarnFormat("Translated text has invalid format: Key='{0}', Culture='{1}'", message, culture.Name);
                }
            } else if (IsPairingErrorMode) {
                if (IsPasswordNeeded) {
                    message = IsUserNameNeeded ? "{LoginViewPairingErrorMessageLoginRequired}" : "{LoginViewPairingErrorMessageUnblockPasswordRequired}";
                } else {
                    message = "{LoginViewPairingErrorMessageNoPasswordRequired}";
                }
                // "{0}" is substituted by text replacement, not string.Format, so other braces in
                // the translation are left as they are.
                message = LocalizationHelper.Translate(message).Replace("{0}", LocalizationHelper.Translate("{ResetBalanceConfirmationYes}"));
            }
            return message;
        }

        protected override void Dispose(bool disposing) {
            // Setting the flag is the only extra step; the base class does the disposal.
            if (disposing && !_disposed) {
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
