namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Net;

    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// ViewModel for Popup Credential
    /// </summary>
    public class PopupCredentialViewModel : NavigatableViewModel
    {
        /// <summary>
        /// TypeDescriptor of this ViewModel type
        /// </summary>
        private static readonly ITypeDescriptor<PopupCredentialViewModel> TypeDescriptor;

        /// <summary>
        /// The title
        /// </summary>
        private string _title;

        /// <summary>
        /// The user id
        /// </summary>
        private string _userId;

        /// <summary>
        /// The  password
        /// </summary>
        private string _password;

        /// <summary>
        /// The domain
        /// </summary>
        private string _domain;

        /// <summary>
        /// Initializes static members of the <see cref="PopupCredentialViewModel"/> class.
        /// </summary>
        static PopupCredentialViewModel()
        {
            // UserId, Password and Domain are mapped with setters so the view can write them back;
            // Title and the commands are read-only to the view.
            TypeDescriptor = GetTypeDescriptor<PopupCredentialViewModel>();
            TypeDescriptor.MapProperty(nameof(CancelCommand), model => model.CancelCommand);
            TypeDescriptor.MapProperty(nameof(ConfirmCommand), model => model.ConfirmCommand);
            TypeDescriptor.MapProperty(nameof(Title), model => model.Title);
            TypeDescriptor.MapProperty(nameof(UserId), model => model.UserId, (model, val) => model.UserId = val);
            TypeDescriptor.MapProperty(nameof(Password), model => model.Password, (model, val) => model.Password = val);
            TypeDescriptor.MapProperty(nameof(Domain), model => model.Domain, (model, val) => model.Domain = val);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupCredentialViewModel"/> class.
        /// </summary>
        /// <param name="context"> the context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public PopupCredentialViewModel(IContext context, INavigationRoot navigationRoot) 
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The commands are created once per instance, and they reach ResultCallback, which
            // ShowDialog must have set first, or the call fails on null.
            CancelCommand = new RelayCommand(HandleCancelCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        public ICommand ConfirmCommand { get; private set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value; 
                this.OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        public string UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                if (_userId == value)
                {
                    return;
                }

                _userId = value;
                this.OnPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                if (_password == value)
                {
                    return;
                }

                _password = value;
                this.OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        public string Domain
        {
            get
            {
                return _domain;
            }

            set
            {
                if (_domain == value)
                {
                    return;
                }

                _domain = value;
                this.OnPropertyChanged(nameof(Domain));
            }
        }

        /// <summary>
        /// Gets or sets the credential verification check.
        /// </summary>
        private Func<NetworkCredential, bool> CredentialVerificationCheck { get; set; }

        /// <summary>
        /// Gets or sets the result callback.
        /// </summary>
        private Action<Workaction, NetworkCredential> ResultCallback { get; set; }

        /// <summary>
        /// Invokes the method when the view context is entered
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Invokes the method when the view context is left
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Clearing on leave means a later ShowDialog never shows values typed in an earlier
            // session that were not saved.
            ResetCredential();
        }

        /// <summary>
        /// Shows the dialog so the user can enter credentials
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="existingCredential">The existing credential.</param>
        /// <param name="credentialVerificationCallback">The credential verification callback.</param>
        /// <param name="resultCallback">The result callback.</param>
        internal void ShowDialog(string title, NetworkCredential existingCredential, Func<NetworkCredential, bool> credentialVerificationCallback, Action<Workaction, NetworkCredential> resultCallback)
        {
            // A null or empty title falls back to the translated default title.
            if (string.IsNullOrEmpty(title))
            {
                title = LocalizationHelper.Translate("{PopupCredentialViewTitle}");
            }

            Title = title;

            // existingCredential is dereferenced without a check, so a caller must pass a non-null
            // credential, even an empty one.
            UserId = existingCredential.UserName;
            Password = existingCredential.Password;
            Domain = existingCredential.Domain;
            // A null verification callback is allowed; VerifyCredential then accepts every input
            // that passes the user id rule.
            CredentialVerificationCheck = credentialVerificationCallback;
            // The result callback is required, because both commands invoke it without checking.
            ResultCallback = ParameterHelper.ThrowIfNull(resultCallback, nameof(resultCallback));

            // The fields are filled before the view is shown, so the view binds to the values
            // given, not to stale ones.
            ShowView(ViewKeys.PopupCredentials, NavigationTicket.EmptyTicket);
        }

        /// <summary>
        /// Handles the Cancel command.
        /// </summary>
        private void HandleCancelCommand()
        {
            // Cancel reports a null credential, so a caller must handle null on Workaction.Cancel.
            ResultCallback(Workaction.Cancel, null);
            LeaveContext();
        }

        /// <summary>
        /// Handles the confirm command.
        /// </summary>
        private void HandleConfirmCommand()
        {
            // When validation fails the popup stays open and no result is reported, so the user
            // can correct the input.
            if (ValidateCredential())
            {
                ResultCallback(Workaction.Accept, new NetworkCredential(UserId, Password, Domain));
                LeaveContext();
            }
        }

        /// <summary>
        /// Validates the credential.
        /// </summary>
        /// <returns>true if successful</returns>
        private bool ValidateCredential()
        {
            // The && short-circuits, so the verification callback runs only after the user id rule
            // passes, and the user sees at most one warning per confirm.
            return ValidateUserId() && VerifyCredential();
        }

        /// <summary>
        /// Verifies the credential.
        /// </summary>
        /// <returns>true if credential is verified</returns>
        private bool VerifyCredential()
        {
            if (CredentialVerificationCheck == null)
            {
                return true;
            }

            // The callback may be slow or remote; a fresh credential is built from the current
            // field values on every confirm.
            var verified = CredentialVerificationCheck(new NetworkCredential(UserId, Password, Domain));

            if (!verified)
            {
                var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                messageBoxGuiService.ShowExtraSmallMessageBox(
                    title: LocalizationHelper.Translate("{CredentialVerificationFailedTitle}"),
                    icon: MessageBoxIcon.Warning,
                    primaryWorkaction: null,
                    workactions: new[] { Workaction.Close },
                    content: LocalizationHelper.Translate("{CredentialVerificationFailedMessage}"),
                    resultCallback: null);
            }

            return verified;
        }

        /// <summary>
        /// Validates the user identifier.
        /// </summary>
        /// <returns>true if successful</returns>
        private bool ValidateUserId()
        {
            // Accepted: any non-empty user id, or all three fields empty, which lets a user
            // confirm an empty credential. Rejected: an empty user id with a password or a domain
            // filled in.
            var valid = !string.IsNullOrEmpty(UserId) ||
                                  string.IsNullOrEmpty(UserId) &&
                                  string.IsNullOrEmpty(Password) &&
                                  string.IsNullOrEmpty(Domain);

            if (!valid)
            {
                var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                messageBoxGuiService.ShowExtraSmallMessageBox(
                    title: LocalizationHelper.Translate("{CredentialValidateUserIdTitle}"),
                    icon: MessageBoxIcon.Warning,
                    primaryWorkaction: null,
                    workactions: new[] { Workaction.Close },
                    content: LocalizationHelper.Translate("{CredentialValidateUserIdMessage}"),
                    resultCallback: null);
            }

            return valid;
        }

        /// <summary>
        /// Resets the credential.
        /// </summary>
        private void ResetCredential()
        {
            // Null, not an empty string, is assigned, so after a reset each property is null and a
            // change notification fires only for fields that were non-null.
            const string empty = null;

            Domain = empty;
            // The chained assignment sets Password first and then UserId to the same null value.
            UserId = Password = empty;
        }
    }
}
