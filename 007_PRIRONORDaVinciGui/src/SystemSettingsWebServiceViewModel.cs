/*
 * Backs the web service page of the system settings: it keeps editable copies of the communication
 * settings and writes them back on apply. The editable values are the HTTP and HTTPS ports, the
 * session timeout, the connection type, the client and certificate passwords, and whether a
 * certificate is installed. Reload copies the values from SystemSettings.Communication, decrypting
 * the stored passwords. Bound string setters validate and store the user's edits. ApplyChanges
 * compares each edited field with the persisted value, encrypts the passwords, stores or deletes
 * the PFX file, writes one audit entry and then asks the web service to update its connection.
 * Certificate and connection-type commands open dialogs whose callbacks are marshalled back
 * through the captured dispatcher; Initialize must run first so the fields hold persisted values
 * rather than defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model for a nested settings page; the base class receives the shared TypeDescriptor and
    /// drives ApplyChanges, Reload and CancelEditSettings.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "CA1506 : AvoidExcessiveClassCoupling : Implementation pattern")]
    public class SystemSettingsWebServiceViewModel : NestedSettingsViewModelBase
    {
        #region Constants

        /// <summary>
        /// Both the HTTP and the HTTPS port are validated against the same range, 1 to MaxPort.
        /// </summary>
        private const int MinWebServicePort = 1;
        private const int MaxPort = 65535;
        /// <summary>
        /// The client password must be 1 to 22 characters, both in the view validator and again in
        /// ApplyChanges.
        /// </summary>
        public const int MinPasswordLength = 1;
        public const int MaxPasswordLength = 22;
        /// <summary>
        /// The certificate password shares MinPasswordLength as its lower bound but may be up to 64
        /// characters.
        /// </summary>
        public const int MaxCertificatePasswordLength = 64;
        /// <summary>
        /// The session timeout accepts 0 to 1000 minutes inclusive.
        /// </summary>
        private const int MinWebServiceSessionTimeoutInMinutes = 0;
        private const int MaxWebServiceSessionTimeoutInMinutes = 1000;

        #endregion

        #region Fields

        #region Static Fields

        /// <summary>
        /// Built once in the static constructor and handed to every instance through the base
        /// constructor.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsWebServiceViewModel> TypeDescriptor;

        #endregion

        #region Instance Fields

        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// Captured at construction so that dialog callbacks can be posted back onto the UI thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// The fields below are working copies; SystemSettings is only touched when ApplyChanges
        /// runs.
        /// </summary>
        private WebServiceConnectionType _webServiceConnectionType;
        private int _webServicePort;
        private int _webServiceHttpsPort;
        private int _webServiceSessionTimeoutInMinutes;
        /// <summary>
        /// Holds the translated installed/not-installed text, not a bool;
        /// IsWebServiceCertificateInstalled translates it back.
        /// </summary>
        private string _webServiceCertificateInstalled;
        private string _webServiceSessionClientPassword;
        private string _webServiceCertificatePassword;
        /// <summary>
        /// Set only by the install callback and cleared by Reload and deletion; a non-empty value
        /// makes ApplyChanges store that PFX file.
        /// </summary>
        private string _certificateAbsolutePath;

        #endregion

        #region Operation Dependency Injection

        private readonly IEncryptionService _encryptionService;
        private readonly ICertificateService _certificateService;
        private readonly IWebServiceCertificateGuiService _webServiceCertificateGuiService;
        private readonly IWebService _webService;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Maps the bindable properties by name; WebServiceCertificateCommand and
        /// WebServiceConnectionType get no setter, and WebServiceCertificatePassword is not mapped
        /// at all.
        /// </summary>
        static SystemSettingsWebServiceViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SystemSettingsWebServiceViewModel>();

            // Register properties
            TypeDescriptor.MapProperty("WebServiceCertificateCommand", vm => vm.WebServiceCertificateCommand);
            TypeDescriptor.MapProperty("WebServiceConnectionType", vm => vm.WebServiceConnectionType);
            TypeDescriptor.MapProperty("WebServicePort", vm => vm.WebServicePort, (vm, value) => vm.WebServicePort = value);
            TypeDescriptor.MapProperty("WebServiceHttpsPort", vm => vm.WebServiceHttpsPort, (vm, value) => vm.WebServiceHttpsPort = value);
            TypeDescriptor.MapProperty("WebServiceSessionClientPassword", vm => vm.WebServiceSessionClientPassword, (vm, value) => vm.WebServiceSessionClientPassword = value);
            TypeDescriptor.MapProperty("WebServiceCertificateInstalled", vm => vm.WebServiceCertificateInstalled, (vm, value) => vm.WebServiceCertificateInstalled = value);
            TypeDescriptor.MapProperty("WebServiceSessionTimeoutInMinutes", vm => vm.WebServiceSessionTimeoutInMinutes, (vm, value) => vm.WebServiceSessionTimeoutInMinutes = value);
        }

        /// <summary>
        /// Validators are keyed by view field names, which differ from the property names (for
        /// example "WebServiceServiceHttpPort" for WebServicePort). The intermediate flag is passed
        /// through so partial input can be judged differently from final input.
        /// </summary>
        public SystemSettingsWebServiceViewModel(INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Register Validation Routines
            RegisterValidator("WebServiceSessionClientPasswordBox", delegate(string text, bool intermediate) { return GuiValidationHelper.ValidateTextLength(text, MinPasswordLength, MaxPasswordLength, intermediate); });
            // Same limits as the timeout setter uses, so text the validator rejects is also
            // refused by the property.
            RegisterValidator("WebServiceSessionTimeoutInMinutes", delegate(string text, bool intermediate) { return GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinWebServiceSessionTimeoutInMinutes, MaxWebServiceSessionTimeoutInMinutes, intermediate); });
            RegisterValidator("WebServiceServiceHttpPort", delegate(string text, bool intermediate) { return GuiValidationHelper.ValidateWebServicePort(text, MinWebServicePort, MaxPort, intermediate); });
            RegisterValidator("WebServiceServiceHttpsPort", delegate(string text, bool intermediate) { return GuiValidationHelper.ValidateWebServicePort(text, MinWebServicePort, MaxPort, intermediate); });

            // Cached for ApplyChanges and the certificate dialogs; CheckValidity resolves its own
            // instance instead.
            _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            

            _encryptionService = ServiceLocator.Default.GetInstance<IEncryptionService>();
            _certificateService = ServiceLocator.Default.GetInstance<ICertificateService>();
            _webServiceCertificateGuiService = ServiceLocator.Default.GetInstance<IWebServiceCertificateGuiService>();
            _webService = ServiceLocator.Default.GetInstance<IWebService>();

            // Both commands take no parameter and are always executable as created here.
            WebServiceCertificateCommand = new RelayCommand(HandleWebServiceSettingsCertificateCommand);
            WebServiceConnectionTypeCommand = new RelayCommand(HandleWebServiceConnectionTypeCommand);

            // Requires Application.Current to exist when the view model is constructed.
            _dispatcher = Application.Current.Dispatcher;
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Until this runs, the ports and timeout are 0 and the text fields are null.
        /// </summary>
        public void Initialize()
        {
            Reload();
        }

        #endregion

        #region ViewModel Properties

        public ICommand WebServiceCertificateCommand { get; private set; }

        public ICommand WebServiceConnectionTypeCommand { get; private set; }

        /// <summary>
        /// Returns the localized enum text; it has no setter, so the value changes only through the
        /// selection command or certificate deletion.
        /// </summary>
        public string WebServiceConnectionType
        {
            get
            {
                return LocalizationHelper.Translate(ValueTranslator.TranslateEnum(_webServiceConnectionType));
            }
        }

        /// <summary>
        /// True only for the Https enum value; raised again whenever the connection type or
        /// certificate state changes.
        /// </summary>
        public bool IsHttpsEnabled
        {
            get
            {
                return _webServiceConnectionType == PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Https;
            }
        }

        public string WebServicePort
        {
            get
            {
                // Formatted with the invariant culture so the bound text never carries
                // culture-specific digit grouping.
                return _webServicePort.ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                // On invalid text the change is refused and a property change is raised, so the
                // binding reads the last valid port back into the field; for example, "70000" is
                // above 65535 and leaves the stored port unchanged.
                if (!String.IsNullOrEmpty(ValidationHelper.ValidateWebServicePort(value, MinWebServicePort, MaxPort)))
                {
                    DispatchOnPropertyChanged("WebServicePort");
                    return;
                }

                // If parsing yields null the current value is kept, which then falls into the
                // equality check below and returns without reporting a change.
                int newValue = NumberHelper.ParseInt(value) ?? _webServicePort;

                if (_webServicePort == newValue)
                {
                    // This can happen when it is for instance not already validated but it is still interpreted as a valid number.
                    // Example: 666Abc
                    return;
                }

                // The field is updated before OnSettingChanged so that listeners read the new
                // value.
                _webServicePort = newValue;
                OnSettingChanged("WebServicePort");
            }
        }

        public string WebServiceHttpsPort
        {
            get
            {
                return _webServiceHttpsPort.ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                // Same pattern as WebServicePort, applied to the HTTPS port field.
                if (!String.IsNullOrEmpty(ValidationHelper.ValidateWebServicePort(value, MinWebServicePort, MaxPort)))
                {
                    DispatchOnPropertyChanged("WebServiceHttpsPort");
                    return;
                }

                int newValue = NumberHelper.ParseInt(value) ?? _webServiceHttpsPort;

                if (_webServiceHttpsPort == newValue)
                {
                    // This can happen when it is for instance not already validated but it is still interpreted as a valid number.
                    // Example: 666Abc
                    return;
                }

                _webServiceHttpsPort = newValue;
                OnSettingChanged("WebServiceHttpsPort");
            }
        }

        public string WebServiceCertificateInstalled
        {
            get
            {
                return _webServiceCertificateInstalled;
            }

            set
            {
                // Compares the translated texts, so setting the same installed state twice raises
                // nothing.
                if (_webServiceCertificateInstalled == value)
                {
                    return;
                }

                _webServiceCertificateInstalled = value;
                OnSettingChanged("WebServiceCertificateInstalled");
            }
        }

        public bool IsWebServiceCertificateInstalled
        {
            get
            {
                // Converts the stored display text back to a bool; ApplyChanges relies on this to
                // compare against the persisted flag.
                return ValueTranslator.TranslateBackInstalledNotInstalled(_webServiceCertificateInstalled);
            }
        }

        public string WebServiceSessionClientPassword
        {
            get
            {
                return _webServiceSessionClientPassword;
            }

            set
            {
                // No length check here; length is enforced by the registered validator and again
                // in ApplyChanges. Null and empty are treated as different values, so null to ""
                // counts as a change.
                if (_webServiceSessionClientPassword != value)
                {
                    _webServiceSessionClientPassword = value;
                    OnSettingChanged("WebServiceSessionClientPassword");
                }
            }
        }

        public string WebServiceSessionTimeoutInMinutes
        {
            get
            {
                return _webServiceSessionTimeoutInMinutes.ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                // The same 0 to 1000 check as the registered validator; for example, "1001" is
                // refused and the field is refreshed from the stored value.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinWebServiceSessionTimeoutInMinutes, MaxWebServiceSessionTimeoutInMinutes)))
                {
                    DispatchOnPropertyChanged("WebServiceSessionTimeoutInMinutes");
                    return;
                }

                int newValue = NumberHelper.ParseInt(value) ?? _webServiceSessionTimeoutInMinutes;

                if (_webServiceSessionTimeoutInMinutes == newValue)
                {
                    // This can happen when it is for instance not already validated but it is still interpreted as a valid number.
                    // Example: 666Abc
                    return;
                }

                _webServiceSessionTimeoutInMinutes = newValue;
                OnSettingChanged("WebServiceSessionTimeoutInMinutes");
            }
        }

        /// <summary>
        /// Set by the certificate install and delete handlers rather than by a mapped binding.
        /// </summary>
        public string WebServiceCertificatePassword
        {
            get
            {
                return _webServiceCertificatePassword;
            }

            set
            {
                if (_webServiceCertificatePassword != value)
                {
                    _webServiceCertificatePassword = value;
                    OnSettingChanged("WebServiceCertificatePassword");
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "CA1822 : MarkMembersAsStatic : Property needs to be instance for the entire class")]
        public string Title
        {
            get
            {
                // Combines two localized titles as "host - page".
                return StringHelper.Format(
                    "{0} - {1}",
                    LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),  
                    LocalizationHelper.Translate("{SystemSettingsServicesWebServiceViewTitle}")
                );
            }
        }

        #endregion

        #region Hooked Methods

        /// <summary>
        /// Only an empty or null client password fails; a warning box is shown and false returned,
        /// while length limits are checked in ApplyChanges.
        /// </summary>
        public bool CheckValidity()
        {
            if (String.IsNullOrEmpty(WebServiceSessionClientPassword))
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new List<Workaction> { Workaction.Close },
                    LocalizationHelper.Translate("{SystemSettingsServicesWebServicePasswordMissingMessage}"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reload must run before the base call, because the base leaves the context afterwards.
        /// </summary>
        internal override void CancelEditSettings()
        {
            // Changes made but not applied/saved should be cancelled so that the values are 
            // relevant for the next time one navigates this tab. 
            Reload();

            // Now call the base functionality and it will in turn leave the context
            base.CancelEditSettings();
        }

        public override void OnCancelEdit()
        {
            // The base cancel runs first, then any visible validation popup is hidden so it does
            // not outlive the edit.
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// hasApplied is set only for the port, connection type and certificate changes; a change
        /// limited to the timeout or the passwords is saved and audited but does not call
        /// UpdateConnection.
        /// </summary>
        protected override void ApplyChanges()
        {
            bool hasApplied = false;
            var settings = SystemSettings.Communication;
            var auditTrailParameters = new List<AuditTrailParameter>();

            // Check password length
            if (WebServiceSessionClientPassword != null && !string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(WebServiceSessionClientPassword, MinPasswordLength, MaxPasswordLength)))
            {
                // A null password passes; only non-null text outside 1 to 22 characters stops
                // here, before any setting is written. For example, a 23-character password shows
                // the warning and leaves everything unchanged.
                ShowWebServiceSessionClientPasswordLengthValidationWarning();
                return;
            }

            // Check certificate password length
            if (WebServiceCertificatePassword != null && !string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(WebServiceCertificatePassword, MinPasswordLength, MaxCertificatePasswordLength)))
            {
                // A non-null certificate password outside 1 to 64 characters is rejected before
                // anything is written.
                ShowWebServiceCertificatePasswordLengthValidationWarning();
                return;
            }
            
            // Store WebService settings
            if (settings.WebServicePort != _webServicePort)
            {
                // Each audit parameter records the persisted value and the new value, and the
                // setting is assigned right after.
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServicePort", settings.WebServicePort, _webServicePort));
                settings.WebServicePort = _webServicePort;
                hasApplied = true;
            }

            if (settings.WebServiceHttpsPort != _webServiceHttpsPort)
            {
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceHttpsPort", settings.WebServiceHttpsPort, _webServiceHttpsPort));
                settings.WebServiceHttpsPort = _webServiceHttpsPort;
                hasApplied = true;
            }

            if (settings.WebServiceSessionTimeout != _webServiceSessionTimeoutInMinutes)
            {
                // The timeout is audited and saved, but does not set hasApplied.
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceSessionTimeout", settings.WebServiceSessionTimeout, _webServiceSessionTimeoutInMinutes));
                settings.WebServiceSessionTimeout = _webServiceSessionTimeoutInMinutes;
            }

            if (settings.WebServiceConnectionType != _webServiceConnectionType)
            {
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceConnectionType", settings.WebServiceConnectionType, _webServiceConnectionType));
                settings.WebServiceConnectionType = _webServiceConnectionType;
                hasApplied = true;
            }

            // Null or empty is stored as an empty string; anything else is stored encrypted as
            // Base64. The comparison below is made against that encrypted text.
            var webServiceSessionClientPassword = string.Empty;
            if (!string.IsNullOrEmpty(WebServiceSessionClientPassword))
            {
                webServiceSessionClientPassword = _encryptionService.EncryptToBase64String(WebServiceSessionClientPassword);
            }

            if (settings.WebServiceSessionClientPassword != webServiceSessionClientPassword)
            {
                // Empty strings are passed as the old and new values so that the password itself
                // never enters the audit trail.
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceSessionClientPassword", string.Empty, string.Empty));
                settings.WebServiceSessionClientPassword = webServiceSessionClientPassword;
            }

            var webServiceCertificatePassword = string.Empty;
            if (!string.IsNullOrEmpty(WebServiceCertificatePassword))
            {
                webServiceCertificatePassword = _encryptionService.EncryptToBase64String(WebServiceCertificatePassword);
            }

            if (settings.WebServiceCertificatePassword != webServiceCertificatePassword)
            {
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceCertificatePassword", string.Empty, string.Empty));
                settings.WebServiceCertificatePassword = webServiceCertificatePassword;
            }

            // True only when the install callback supplied a file path since the last Reload or
            // deletion.
            bool pfxRequested = !string.IsNullOrEmpty(_certificateAbsolutePath);
            bool saved = true;

            // Entered when the installed state differs from the persisted flag or a new PFX file
            // was chosen, including replacing an installed certificate.
            if (settings.WebServiceCertificateInstalled != IsWebServiceCertificateInstalled || pfxRequested)
            {
                if (settings.WebServiceCertificateInstalled)
                {
                    // An existing certificate file is deleted first, whether the user removed the
                    // certificate or is replacing it.
                    bool deleted = _certificateService.DeletePfxFile();

                    if (!deleted)
                    {
                        _messageBoxGuiService.ShowExtraSmallMessageBox(
                            LocalizationHelper.Translate("{PopupSaveWebServiceCertificateFileTitle}"),
                            MessageBoxIcon.Critical,
                            null,
                            new List<Workaction> { Workaction.Close },
                            LocalizationHelper.Translate("{PopupWebServicesDeleteCertificateFileFailedPopupMessage}"));

                        // On a failed delete, the page is reloaded and the method returns before
                        // the audit entry is written and before UpdateConnection. Setting
                        // assignments made above this point have already been applied.
                        Reload();

                        return;
                    }
                }

                if (pfxRequested)
                {
                    // A store failure shows a message but does not return; saved stays false for
                    // the steps below.
                    saved = _certificateService.StorePfxFile(_certificateAbsolutePath);

                    if (!saved)
                    {
                        _messageBoxGuiService.ShowExtraSmallMessageBox(
                            LocalizationHelper.Translate("{PopupSaveWebServiceCertificateFileTitle}"),
                            MessageBoxIcon.Critical,
                            null,
                            new List<Workaction> { Workaction.Close },
                            LocalizationHelper.Translate("{PopupWebServicesSaveCertificateFileFailedPopupMessage}"));
                    }
                }

                // The new flag is true only if the view shows the certificate as installed and the
                // store succeeded. For example, if a chosen file fails to store, the flag is
                // recorded and saved as false.
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("WebServiceCertificateInstalled", settings.WebServiceCertificateInstalled, IsWebServiceCertificateInstalled && saved));
                settings.WebServiceCertificateInstalled = IsWebServiceCertificateInstalled && saved;
                hasApplied = true;
            }

            // Write audit trail
            if (auditTrailParameters.Count > 0)
            {
                // All collected changes go into a single audit entry.
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionWebServiceSettings}", ActionType.ChangeSettings, auditTrailParameters);
                AuditTrail.AddEntry(auditTrailEntry);
            }

            if (hasApplied)
            {
                // Called only after the settings above have been assigned, so the connection picks
                // up the new values.
                _webService.UpdateConnection();
            }

            if (!saved)
            {
                // After a failed store, reloading resets the page to the persisted state,
                // including the not-installed flag.
                Reload();
            }
        }

        private void ShowWebServiceSessionClientPasswordLengthValidationWarning()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{WebServiceMessageBoxSessionClientPasswordValidationFailedTitle}"),
                MessageBoxIcon.Warning,
                null,
                new List<Workaction> { Workaction.Close },
                LocalizationHelper.Translate("{WebServiceMessageBoxSessionClientPasswordValidationFailedMessage}"));
        }

        private void ShowWebServiceCertificatePasswordLengthValidationWarning()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{PopupPasswordChangeVerificationFailedTitle}"),
                MessageBoxIcon.Warning,
                null,
                new List<Workaction> { Workaction.Close },
                LocalizationHelper.Translate("{WebServiceCertificatePopupPasswordLengthValidationFailedMessage}"));
        }

        /// <summary>
        /// Clears the pending PFX path, copies every setting from SystemSettings.Communication and
        /// decrypts the stored passwords. An empty stored password becomes null.
        /// </summary>
        protected override void Reload()
        {
            _certificateAbsolutePath = null;

            _webServicePort = SystemSettings.Communication.WebServicePort;
            _webServiceHttpsPort = SystemSettings.Communication.WebServiceHttpsPort;
            _webServiceSessionTimeoutInMinutes = SystemSettings.Communication.WebServiceSessionTimeout;

            _webServiceConnectionType = SystemSettings.Communication.WebServiceConnectionType;
            _webServiceCertificateInstalled = ValueTranslator.TranslateInstalledNotInstalled(SystemSettings.Communication.WebServiceCertificateInstalled);

            if (!string.IsNullOrEmpty(SystemSettings.Communication.WebServiceSessionClientPassword))
            {
                _webServiceSessionClientPassword = _encryptionService.DecryptFromBase64String(SystemSettings.Communication.WebServiceSessionClientPassword);
            }
            else
            {
                _webServiceSessionClientPassword = null;
            }

            if (!string.IsNullOrEmpty(SystemSettings.Communication.WebServiceCertificatePassword))
            {
                _webServiceCertificatePassword = _encryptionService.DecryptFromBase64String(SystemSettings.Communication.WebServiceCertificatePassword);
            }
            else
            {
                _webServiceCertificatePassword = null;
            }

            // Changes are reset first; OnPropertyChanged(null) then refreshes every binding at
            // once.
            HasChanges = false;
            OnPropertyChanged(null);
        }

        #endregion

        #region Handlers

        private void HandleWebServiceSettingsCertificateCommand()
        {
            // The same command toggles between removal and installation, depending on the current
            // installed state.
            if (IsWebServiceCertificateInstalled)
            {
                HandleWebServiceSettingsCertificateDeletion();
            }
            else
            {
                _webServiceCertificateGuiService.HandleWebServiceSettingsCertificateInstallation(HandleWebServiceSettingsCertificateCallback);
            }
        }

        /// <summary>
        /// Asks for confirmation; Accept posts OnCertificateDeleted and Cancel leaves the
        /// Communication context. Any other action does nothing.
        /// </summary>
        private void HandleWebServiceSettingsCertificateDeletion()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{PopupWebServiceCertificateFileDeleteTitle}"),
                MessageBoxIcon.Confirm,
                Workaction.Accept,
                new List<Workaction> { Workaction.Cancel },
                LocalizationHelper.Translate("{PopupWebServiceCertificateFileDeleteQuestion}"),
                delegate(Workaction retryWorkaction)
                {
                    if (retryWorkaction == Workaction.Accept)
                    {
                        _dispatcher.BeginInvoke(OnCertificateDeleted);
                    }
                    if (retryWorkaction == Workaction.Cancel)
                    {
                        _dispatcher.BeginInvoke(delegate
                        {
                            // If user has aborted the delete of the certificate, the certificate settings-view should be dismised
                            NavigationRoot.LeaveContext(ScopeKeys.Communication);
                        });
                    }
                }
            );
        }

        /// <summary>
        /// Called by the certificate installation GUI service; each handled action is posted to the
        /// dispatcher rather than run inline.
        /// </summary>
        private void HandleWebServiceSettingsCertificateCallback(CertificateAction certificateAction, string password, string pfxFileName)
        {
            switch (certificateAction)
            {
                case CertificateAction.Install:
                    _dispatcher.BeginInvoke(delegate
                    {
                        OnCertificateInstalled(password, pfxFileName);
                    });
                    break;
                case CertificateAction.Done:
                    _dispatcher.BeginInvoke(delegate
                    {
                        NavigationRoot.LeaveContext(ScopeKeys.Communication);
                    });
                    break;
                default:
                    // Any action other than Install or Done throws.
                    throw new ArgumentOutOfRangeException(StringHelper.Format("certificateAction : {0}", certificateAction));
            }
        }

        /// <summary>
        /// Changes only view-model state; the file is deleted later in ApplyChanges, and only if
        /// the persisted flag says a certificate is installed.
        /// </summary>
        private void OnCertificateDeleted()
        {
            _certificateAbsolutePath = null;

            // Going through the setters reports both changes through OnSettingChanged.
            WebServiceCertificatePassword = null;
            WebServiceCertificateInstalled = ValueTranslator.TranslateInstalledNotInstalled(false);

            // Ensure connection-type is set to http if certificate is removed
            _webServiceConnectionType = PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Http;
            DispatchOnPropertyChanged("WebServiceConnectionType");

            DispatchOnPropertyChanged("IsWebServiceCertificateInstalled");
            DispatchOnPropertyChanged("IsHttpsEnabled");
        }

        /// <summary>
        /// Records the chosen file and password; the file is copied only when ApplyChanges calls
        /// StorePfxFile.
        /// </summary>
        private void OnCertificateInstalled(string password, string pfxFileName)
        {
            _certificateAbsolutePath = pfxFileName;

            WebServiceCertificatePassword = password;
            WebServiceCertificateInstalled = ValueTranslator.TranslateInstalledNotInstalled(true);
            // The connection type itself is not changed here; only the bindings that depend on the
            // certificate state are refreshed.
            DispatchOnPropertyChanged("WebServiceConnectionType");

            DispatchOnPropertyChanged("IsWebServiceCertificateInstalled");
            DispatchOnPropertyChanged("IsHttpsEnabled");
        }

        /// <summary>
        /// Shows a selection of localized names; the chosen name is mapped back to the enum through
        /// the dictionary keys.
        /// </summary>
        private void HandleWebServiceConnectionTypeCommand()
        {
            // Relies on the two translated texts being different, otherwise the dictionary
            // initializer would throw on a duplicate key.
            var values = new Dictionary<string, WebServiceConnectionType>
                             {
                                 { LocalizationHelper.Translate(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Http)), PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Http },
                                 { LocalizationHelper.Translate(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Https)), PRIRONOR.DaVinci.BusinessLogic.Settings.WebServiceConnectionType.Https }
                             };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsServicesViewContentWebServiceConnectionType}"),
                values.Keys,
                LocalizationHelper.Translate(ValueTranslator.TranslateEnum(_webServiceConnectionType)),
                delegate(string selected, bool isInputAccepted)
                {
                    // Choosing the current value leaves everything untouched; isInputAccepted is
                    // not consulted.
                    if (_webServiceConnectionType == values[selected])
                    {
                        return;
                    }

                    _webServiceConnectionType = values[selected];
                    OnSettingChanged("WebServiceConnectionType");
                    DispatchOnPropertyChanged("IsHttpsEnabled");
                    // WebServicePort is refreshed along with IsHttpsEnabled whenever the
                    // connection type changes.
                    DispatchOnPropertyChanged("WebServicePort");
                });
        }

        #endregion
    }
}
