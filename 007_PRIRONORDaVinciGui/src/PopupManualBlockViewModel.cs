/*
 * Implements a popup that lets the operator manually block the instrument, with an optional
 * password step in between. On entry it saves the active keyboard language and switches to
 * English. It then reads the security and block settings to decide whether a password step is
 * shown, and OnLeaveContext restores the saved language. Next and Back flip the three step flags.
 * Confirm accepts an enabled user management, the block password or the password reset code, and
 * otherwise shows a warning. BlockBalance leaves the popup, asks the operation controller to
 * cancel, and in its callback sets BlockState.BlockedManually on the dispatcher behind a busy
 * indicator. It also prompts for a new, audited block password when the reset code was used.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupManualBlockViewModel : NavigatableViewModel
    {
        #region Type Descriptor

        /// <summary>
        /// Binding map for the view: Password is the only entry with a setter, so it is the only
        /// value the view can write back; the step flags and commands are read-only.
        /// </summary>
        private static readonly ITypeDescriptor<PopupManualBlockViewModel> TypeDescriptor =
            NotifyPropertyChangedBase.GetTypeDescriptor<PopupManualBlockViewModel>();
        static PopupManualBlockViewModel()
        {           
            TypeDescriptor.MapProperty("Password", model => model.Password, (vm, value) => vm.Password = value);
            TypeDescriptor.MapProperty("IsFirstStep", model => model.IsFirstStep);
            TypeDescriptor.MapProperty("IsPasswordStep", model => model.IsPasswordStep);
            TypeDescriptor.MapProperty("IsFinalStep", model => model.IsFinalStep);
			TypeDescriptor.MapProperty("IsUserManagementEnabled", model => model.IsUserManagementEnabled);
            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", model => model.ConfirmCommand);
            TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty("BackCommand", model => model.BackCommand);
        }
        #endregion //Type Descriptor

        #region Fields
        private string _password;
        private bool _isPasswordRequired;
        private bool _isUserManagementEnabled;
        private bool _isFirstStep;
        private bool _isPasswordStep;
        private bool _isFinalStep;
        /// <summary>
        /// Captured in OnEnterContext and written back in OnLeaveContext, so the operator's
        /// keyboard layout survives the popup.
        /// </summary>
        private KeyboardLanguage _currentlyActiveKeyboardLanguage;
        #endregion //Fields

        #region Constructor

        public PopupManualBlockViewModel(IContext context, INavigationRoot navigationRoot) : base(TypeDescriptor, context, navigationRoot)
        {
            // Commands are created once per instance and reused across every entry into the popup.
            CancelCommand = new RelayCommand(HandleCancelCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            BackCommand = new RelayCommand(HandleBackCommand);
        }

        #endregion //Constructor

        #region Navigation

        /// <summary>
        /// Called when navigation enters the page
        /// </summary>
        /// <param name="navigationTicket"></param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            IKeyboardService keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();
            // The current language must be read before the switch to English, otherwise
            // OnLeaveContext would restore English instead of the operator's layout.
            _currentlyActiveKeyboardLanguage = keyboardService.ActiveKeyboardLanguage;
            keyboardService.SetActiveKeyboardToEnglish();

            IsUserManagementEnabled = SystemSettings.Security.UserManagementEnabled;
            // A password step is needed only when user management is off and an empty string is
            // not accepted as the block password; if "" validates, the popup goes straight to a
            // final first step.
            IsPasswordRequired = !IsUserManagementEnabled && !BlockSettings.ValidateBlockPassword(string.Empty);
            IsFirstStep = true;
            IsPasswordStep = false;
            // With no password step the first step is also the final one, so the view can offer
            // confirm immediately.
            IsFinalStep = !IsPasswordRequired;
            // Clears any password left over from an earlier visit to this popup.
            Password = string.Empty;
            ShowView(ViewKeys.PopupManualBlock, navigationTicket);
        }

        /// <summary>
        /// Called when navigation leaves the page
        /// </summary>
        /// <param name="navigationTicket"></param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            IKeyboardService keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();
            keyboardService.ActiveKeyboardLanguage = _currentlyActiveKeyboardLanguage;
        }
        #endregion //Navigation

        #region Properties

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Notifies only on a real change; setting the same text again raises no
                // PropertyChanged.
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public bool IsPasswordRequired
        {
            get { return _isPasswordRequired; }
            private set
            {
                if (value != _isPasswordRequired)
                {
                    _isPasswordRequired = value;
                    OnPropertyChanged("IsPasswordRequired");
                }
            }
        }

        public bool IsUserManagementEnabled
        {
            get { return _isUserManagementEnabled; }
            private set
            {
                if (value != _isUserManagementEnabled)
                {
                    _isUserManagementEnabled = value;
                    OnPropertyChanged("IsUserManagementEnabled");
                }
            }
        }

        public bool IsFirstStep
        {
            get { return _isFirstStep; }
            private set
            {
                if (value != _isFirstStep)
                {
                    _isFirstStep = value;
                    OnPropertyChanged("IsFirstStep");
                }
            }
        }
        public bool IsPasswordStep
        {
            get { return _isPasswordStep; }
            private set
            {
                if (value != _isPasswordStep)
                {
                    _isPasswordStep = value;
                    OnPropertyChanged("IsPasswordStep");
                }
            }
        }
        public bool IsFinalStep
        {
            get { return _isFinalStep; }
            private set
            {
                if (value != _isFinalStep)
                {
                    _isFinalStep = value;
                    OnPropertyChanged("IsFinalStep");
                }
            }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        #endregion //Properties

        #region Command Handlers

        /// <summary>
        /// Moves from the first step to the password step, which is also the final step; when no
        /// password is required the command does nothing.
        /// </summary>
        private void HandleNextCommand()
        {
            if (IsPasswordRequired)
            {
                IsFirstStep = false;
                IsPasswordStep = true;
                IsFinalStep = true;
                // Starting the password step always begins with an empty field.
                Password = string.Empty;
            }
        }

        /// <summary>
        /// Returns to the first step; the typed password is kept here but is cleared again by the
        /// next Next.
        /// </summary>
        private void HandleBackCommand()
        {
            if (IsPasswordRequired)
            {
                IsFinalStep = false;
                IsPasswordStep = false;
                IsFirstStep = true;
            }
        }

        /// <summary>
        /// Checks run in order: user management on blocks without any password, then the block
        /// password, then the reset code. When no password step exists, Password is "" and
        /// ValidateBlockPassword("") passed on entry, so the first branch applies.
        /// </summary>
        private void HandleConfirmCommand()
        {
            //If user management is enabled, password is disabled
            //If user management is disabled, a password is required but the password is ok
            if (IsUserManagementEnabled || BlockSettings.ValidateBlockPassword(Password))
            {
                BlockBalance(false);
            }
            //If validating the block password fails, the user might have entered the password reset code
            else if (BlockSettings.ValidatePasswordResetCode(Password))
            {
                // The reset code also blocks the instrument, but forces a new block password to be
                // set afterwards.
                BlockBalance(true);
            }
            else
            {
                // On a wrong entry only a warning with a Close action is shown; the popup stays
                // open with the typed text unchanged.
                IMessageBoxGuiService messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                messageBoxService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{PopupManualBlockVerificationFailedTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{PopupManualBlockVerificationFailedMessage}"));
            }
        }

        //If enforcePasswordChange is true the password will be enforced to change
        private void BlockBalance(bool enforcePasswordChange)
        {
            // The popup is left before cancelling operations and before any password prompt, so
            // those run after this popup has closed.
            LeaveContext();

            IOperationControllerGuiService operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            // Blocking happens only inside the callback passed to Cancel, and it is marshalled to
            // the UI dispatcher before the busy indicator is touched.
            operationControllerGuiService.Cancel(
                () => 
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                IBusyIndicatorService busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
                        //The communication watchdog requires about 5 seconds to recognize that all side effects have ended and block the instrument
                        busyIndicatorService.ShowAndApplyInitialDelay(showingCallback =>
                {
                            IDaVinciApplication application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                    // The block state is set inside the busy indicator callback, after the initial
                    // delay, and the indicator is then hidden with the same callback token.
                    application.BlockState = BlockState.BlockedManually;
                            busyIndicatorService.Hide(showingCallback);
                        });
                        
                    });
                },
                false);

            // Prompt for new password if possible and required
            if (enforcePasswordChange)
            {
                // The prompt is started right after Cancel is requested, in the same call; it does
                // not wait for the block callback.
                this.ShowPasswordChange(
                    LocalizationHelper.Translate("{LoginViewChangePasswordTitle}"),
                    null,
                    (action, pwd) =>
                        {
                            // Only Accept stores the new password; any other action leaves the
                            // current block password unchanged.
                            if (action == Workaction.Accept)
                            {
                                ILockTransactionScopeFactory lockFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                                // The audit entry and the new password are written inside one lock
                                // transaction scope; Complete is reached only if both calls return
                                // without an exception.
                                using (ITransactionScope scope = lockFactory.CreateLockTransactionScope())
                                {
                                    // Manual Block Password Change needs to involve the audit trail
                                    AuditTrailEntry entry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordChanged}", ActionType.Change, null, null);
                                    IAuditTrailService service = ServiceLocator.Default.GetInstance<IAuditTrailService>();
                                    service.AddEntry(entry);

                                    BlockSettings.SetBlockPassword(pwd);

                                    scope.Complete();
                                }
                            }
                        },
                    false);
            }
        }

        private void HandleCancelCommand()
        {
            // Cancelling only leaves the popup; the block state and password are not touched.
            LeaveContext();
        }
        #endregion //Command Handlers
    }
}
