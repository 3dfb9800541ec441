/*
 * A password popup view model with two modes: changing a password (old, new and repeated new
 * password) and entering one password. A caller opens it through ShowChangeDialog or
 * ShowEnterDialog. These reset the fields, store an optional verification delegate and a result
 * delegate, and then show the shared popup view. When the popup's context is entered, the keyboard
 * switches to English, and the previous layout is restored when it is left. Confirm runs the
 * checks that belong to the active mode and reports the accepted password through the result
 * delegate. Cancel reports an empty string.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.GuiServices;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;

    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using System;

    /// <summary>
    /// The view model holds state between calls, because both dialogs reuse the same instance's
    /// fields and delegates. IsPasswordChangeVisible chooses the mode that later confirm handling
    /// follows.
    /// </summary>
    public class PopupPasswordViewModel : NavigatableViewModel
    {
        /// <summary>
        /// A new password may have at most this many characters. Only the change dialog enforces
        /// the limit, in ValidateNewPassword.
        /// </summary>
        private const int MaxUserPasswordLength = 22;
        /// <summary>
        /// Filled once by the static constructor and handed to the base constructor of every
        /// instance, so all instances share one property map.
        /// </summary>
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PopupPasswordViewModel> TypeDescriptor;

        private string _title;
        private bool _isOldPasswordVisible;

        private string _oldPassword;
        private string _newPassword;
        private string _checkPassword;

        #region constructor
        /// <summary>
        /// Registers the bindable commands and properties with the descriptor. The password fields
        /// get setters so the view can write user input back. The static constructor runs before
        /// any instance constructor, so the descriptor is ready when the base constructor receives
        /// it.
        /// </summary>
        static PopupPasswordViewModel()

        {

            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<PopupPasswordViewModel>();

            TypeDescriptor.MapProperty(nameof(CancelCommand), (PopupPasswordViewModel model) => model.CancelCommand);

            TypeDescriptor.MapProperty(nameof(ConfirmCommand), (PopupPasswordViewModel model) => model.ConfirmCommand);

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);

            TypeDescriptor.MapProperty(nameof(IsOldPasswordVisible), vm => vm.IsOldPasswordVisible);

            TypeDescriptor.MapProperty(nameof(IsPasswordChangeVisible), vm => vm.IsPasswordChangeVisible);

            TypeDescriptor.MapProperty(nameof(OldPassword), vm => vm.OldPassword, (vm, value) => vm.OldPassword = value);

            TypeDescriptor.MapProperty(nameof(NewPassword), vm => vm.NewPassword, (vm, value) => vm.NewPassword = value);

            TypeDescriptor.MapProperty(nameof(CheckPassword), vm => vm.CheckPassword, (vm, value) => vm.CheckPassword = value);

        }



        /// <summary>
        /// The commands are created here and never replaced, since their setters are private.
        /// Bindings taken once therefore stay valid.
        /// </summary>
        public PopupPasswordViewModel(IContext context, INavigationRoot navigationRoot)

            : base(TypeDescriptor, context, navigationRoot)

        {

            CancelCommand = new RelayCommand(HandleCancelCommand);

            ConfirmCommand = new RelayCommand(HandleConfirmCommand);

        }
        #endregion constructor



        #region navigation handling



        /// <summary>
        /// The current language is saved before the switch. Without that, OnLeaveContext would have
        /// no original layout to restore.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)

        {

            //by default the user might have an english, americanenglish or even german-switzerland layout loadet

            //even if the input is local we need to input our passwords always only regarding the english layout

            //thus we first store the currently active keyboard and switch to english. when we go back we set it

            //to the initially looked up keyboard.

            var keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();

            _currentlyActiveKeyboardLanguage = keyboardService.ActiveKeyboardLanguage;

            keyboardService.SetActiveKeyboardToEnglish();

        }



        /// <summary>
        /// Restores the layout that OnEnterContext recorded. If this runs without an earlier enter,
        /// the field still holds its default value.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)

        {

            var keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();

            keyboardService.ActiveKeyboardLanguage = _currentlyActiveKeyboardLanguage;

        }



        #endregion



        #region definition

        #region commands

        public ICommand CancelCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        #endregion commands



        #region properties



        public string Title

        {

            get { return _title; }

            set

            {

                if (_title != value)

                {

                    _title = value;

                    OnPropertyChanged(nameof(Title));

                }

            }

        }
        private string _label;
        public string Label
        {
            get { return _label; }
            set
            {
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged(nameof(Label));
                }
            }
        }
        

        private bool _isPasswordChangeVisible;
        public bool IsOldPasswordVisible

        {

            get { return _isOldPasswordVisible; }

            set

            {

                if (_isOldPasswordVisible != value)

                {

                    _isOldPasswordVisible = value;

                    OnPropertyChanged(nameof(IsOldPasswordVisible));

                }

            }

        }
        public bool IsPasswordChangeVisible
        {
            get { return _isPasswordChangeVisible; }
            set
            {
                if (_isPasswordChangeVisible != value)
                {
                    _isPasswordChangeVisible = value;
                    OnPropertyChanged(nameof(IsPasswordChangeVisible));
                }
            }
        }
        private bool _isCancelEnabled;
        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            set
            {
                if (_isCancelEnabled == value)
                {
                    return;
                }
                _isCancelEnabled = value;
                OnPropertyChanged(nameof(IsCancelEnabled));
            }
        }
        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        public string OldPassword

        {

            get { return _oldPassword; }

            set

            {

                if (_oldPassword != value)

                {

                    _oldPassword = value;

                    OnPropertyChanged(nameof(OldPassword));

                }

            }

        }

        public string NewPassword

        {

            get { return _newPassword; }

            set

            {

                if (_newPassword != value)

                {

                    _newPassword = value;

                    OnPropertyChanged(nameof(NewPassword));

                }

            }

        }

        public string CheckPassword

        {

            get { return _checkPassword; }

            set

            {

                if (_checkPassword != value)

                {

                    _checkPassword = value;

                    OnPropertyChanged(nameof(CheckPassword));

                }

            }

        }
        private KeyboardLanguage _currentlyActiveKeyboardLanguage;



        /// <summary>
        /// Checks a typed password and returns the result of that check. When it is null, the
        /// old-password or entered-password check is skipped and counts as passed.
        /// </summary>
        private PasswordVerification VerificationCallback { get; set; }

        /// <summary>
        /// Receives the user's decision and, on accept, the password. Both command handlers call it
        /// without a null check, so it must be set by a Show method before either command fires.
        /// </summary>
        private Action<Workaction, string> ResultCallback { get; set; }
        #endregion properties
        #endregion definition
        #region business methods


        /// <summary>
        /// Convenience overload that always allows cancelling.
        /// </summary>
        internal void ShowChangeDialog(string title, PasswordVerification oldPasswordVerification, Action<Workaction, string> resultCallback)
        {
            ShowChangeDialog(title, oldPasswordVerification, resultCallback, true);
        }
        internal void ShowChangeDialog(
                     string title,
                     PasswordVerification oldPasswordVerification,
                     Action<Workaction, string> resultCallback,
                     bool isCancelEnabled)
        {

            // A null or empty title falls back to the localized default title of the change
            // dialog.
            if (string.IsNullOrEmpty(title))
            {
                title = LocalizationHelper.Translate("{PopupPasswordChangeViewTitle}");
            }
            Title = title;
            // The fields are cleared so a value typed into an earlier dialog never shows up or
            // gets submitted again.
            OldPassword = string.Empty;
            NewPassword = string.Empty;
            CheckPassword = string.Empty;
            VerificationCallback = oldPasswordVerification;
            
            // The old-password field appears only when there is something to verify it against.
            IsOldPasswordVisible = VerificationCallback != null;
            IsCancelEnabled = isCancelEnabled;
            // Selects change mode. ValidateContent and HandleConfirmCommand then use OldPassword,
            // NewPassword and CheckPassword instead of Password.
            IsPasswordChangeVisible = true;
            ResultCallback = resultCallback.ThrowIfNull("resultCallback");
            // All state is set before the view is shown, so the view binds the already updated
            // values.
            ShowView(ViewKeys.PopupPasswordChange, NavigationTicket.EmptyTicket);

        }

        /// <summary>
        /// Enter mode: a single Password field is validated by ValidatePassword and returned on
        /// accept. Label supplies the text shown for that field.
        /// </summary>
        internal void ShowEnterDialog(string title,string label, PasswordVerification passwordVerification, Action<Workaction, string> resultCallback, bool isCancelEnabled)
        {
            if (string.IsNullOrEmpty(title))
            {
                title = LocalizationHelper.Translate("{PopupPasswordChangeViewTitle}");
            }
            Title = title;
            Label = label;
            Password = string.Empty;
            IsOldPasswordVisible = VerificationCallback != null;
            IsCancelEnabled = isCancelEnabled ? true : false;
            // Turning this off sends confirm handling down the single-password path.
            IsPasswordChangeVisible = false;
            VerificationCallback = passwordVerification;

            ResultCallback = resultCallback.ThrowIfNull(nameof(resultCallback));
            ShowView(ViewKeys.PopupPasswordChange, NavigationTicket.EmptyTicket);

        }



        /// <summary>
        /// The caller is told first and the context is left afterwards. The empty string stands for
        /// "no password" on cancel.
        /// </summary>
        private void HandleCancelCommand()

        {

            ResultCallback(Workaction.Cancel, string.Empty);

            LeaveContext();

        }



        /// <summary>
        /// If validation fails, nothing is reported and the popup stays open, so the user can
        /// correct the input after the warning.
        /// </summary>
        private void HandleConfirmCommand()

        {

            if (ValidateContent())

            {

                // Reports the new password in change mode and the single entered password in enter
                // mode.
                ResultCallback(Workaction.Accept, IsPasswordChangeVisible ? NewPassword : Password);

                LeaveContext();

            }

        }



        /// <summary>
        /// In change mode the &amp;&amp; stops early. If the old password fails, the new-password
        /// length and match checks never run, so at most one warning appears per confirm.
        /// </summary>
        private bool ValidateContent()

        {
            if (IsPasswordChangeVisible)
            {
                return ValidateOldPassword() && ValidateNewPassword();
            }
            return ValidatePassword();
        }



        /// <summary>
        /// Runs the verification delegate on OldPassword and shows a warning when it fails. The
        /// return value is the delegate's verdict unchanged.
        /// </summary>
        private bool ValidateOldPassword()
        {

            if (VerificationCallback == null)

            {

                return true;

            }



            PasswordVerificationResult result = VerificationCallback(OldPassword);

            bool verificationPassed = result.VerificationPassed;

            if (!verificationPassed)

            {

                // A message supplied by the delegate is passed through localization. Without one,
                // the generic change-failure text is used.
                string failedMessage = string.IsNullOrEmpty(result.PopupContent)

                    ? LocalizationHelper.Translate("{PopupPasswordChangeVerificationFailedMessage}")

                    : LocalizationHelper.Translate(result.PopupContent);

                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{PopupPasswordChangeVerificationFailedTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new[] { Workaction.Close },
                    failedMessage,
                    null);

            }

            return verificationPassed;

        }
        /// <summary>
        /// Works like ValidateOldPassword but checks Password and uses the enter-specific default
        /// failure message. The warning title is the same one the change dialog uses.
        /// </summary>
        private bool ValidatePassword()

        {

            if (VerificationCallback == null)

            {

                return true;

            }



            PasswordVerificationResult result = VerificationCallback(Password);

            bool verificationPassed = result.VerificationPassed;



            if (!verificationPassed)

            {

                string failedMessage = string.IsNullOrEmpty(result.PopupContent)

                    ? LocalizationHelper.Translate("{PopupPasswordEnterVerificationFailedMessage}")

                    : LocalizationHelper.Translate(result.PopupContent);
               

                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{PopupPasswordChangeVerificationFailedTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new[] { Workaction.Close },
                    failedMessage,
                    null);

            }

            return verificationPassed;

        }

        /// <summary>
        /// The length check comes before the match check. For example, a 23-character new password
        /// is rejected for length even if the repeat matches, while a 22-character one goes on to
        /// the comparison. An empty new password that matches an empty repeat passes.
        /// </summary>
        private bool ValidateNewPassword()

        {

            if (NewPassword.Length > MaxUserPasswordLength)

            {

                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(

                    LocalizationHelper.Translate("{PopupPasswordChangeLengthMismatchTitle}"),

                    MessageBoxIcon.Warning,

                    null,

                    new[] { Workaction.Close },

                    LocalizationHelper.Translate("{PopupPasswordChangeLengthMismatchMessage}"),

                    null);

                return false;

            }


            // The == operator on strings compares ordinally and with case sensitivity, so "Abc"
            // and "abc" count as a mismatch and lead to the warning below.
            if (NewPassword == CheckPassword)
            {

                return true;

            }


            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(

                    LocalizationHelper.Translate("{PopupPasswordChangeMismatchTitle}"),

                    MessageBoxIcon.Warning,

                    null,

                    new[] { Workaction.Close },

                    LocalizationHelper.Translate("{PopupPasswordChangeMismatchMessage}"),

                    null);

            return false;

        }

        #endregion business methods
    }
}
