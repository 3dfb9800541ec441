/*
 * Edits the general user-management security settings: automatic log-off on or off, its timeout,
 * the user proposal list and whether password reset is allowed. Each setting is held as a local
 * display string. Selection dialogs and a validated text field change these strings, and the
 * setters report each change through OnSettingChanged. Entering the context or discarding reloads
 * the strings from SystemSettings.Security. ApplyChanges translates them back, writes only the
 * values that differ and records audit-trail entries inside the SaveWithinTransaction callback. A
 * print command sends a user management report through the print job GUI service.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This class contains all Common properties and commands.
    /// </summary>
    public class UserManagementGeneralViewModel : UserManagementContextViewModelBase
    {
        #region TypeDescriptor

        /// <summary>
        /// The type descriptor.
        /// </summary>
        private static readonly ITypeDescriptor<UserManagementGeneralViewModel> TypeDescriptor;

        /// <summary/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static UserManagementGeneralViewModel()
        {
            // The descriptor is built once per type in the static constructor and is shared by
            // every instance through the base constructor.
            TypeDescriptor = GetTypeDescriptor<UserManagementGeneralViewModel>();

            // The base-class settings properties are mapped onto the same descriptor before this
            // class adds its own bindings.
            MapSettingsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("IsAutomaticLogOffEnabled", vm => vm.IsAutomaticLogOffEnabled);
            TypeDescriptor.MapProperty("UsersProposalListMode", vm => vm.UsersProposalListMode);
            // Views bind to the name "PasswordReset", which differs from the property
            // PasswordResetAllowed, so renaming either side breaks the binding.
            TypeDescriptor.MapProperty("PasswordReset", vm => vm.PasswordResetAllowed);
	        // AutomaticLogOffTimeout is the only mapping with a setter because it is edited in a
	        // text box; the other values change only through the selection commands and have
	        // private setters.
	        TypeDescriptor.MapProperty(
		        "AutomaticLogOffTimeout", 
		        vm => vm.AutomaticLogOffTimeout, 
		        (vm, value) => vm.AutomaticLogOffTimeout = value);
	        TypeDescriptor.MapProperty("PrintAllCommand", vm => vm.PrintAllCommand);
			TypeDescriptor.MapProperty("AutomaticLogOffCommand", vm => vm.AutomaticLogOffCommand);
			TypeDescriptor.MapProperty("UsersProposalListCommand", vm => vm.UsersProposalListCommand);
			TypeDescriptor.MapProperty("PasswordResetAllowedCommand", vm => vm.PasswordResetAllowedCommand);
        }

        #endregion

        #region Construction/Destruct

        /// <summary>
        /// Initializes a new instance of the <see cref="UserManagementGeneralViewModel" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="transactionService">Transaction scope factory.</param>
        public UserManagementGeneralViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // Each instance creates its own commands, and each command opens a selection dialog or
            // starts printing.
            PrintAllCommand = new RelayCommand(HandlePrintAllCommand);
			AutomaticLogOffCommand = new RelayCommand(HandleAutomaticLogOffCommand);
			UsersProposalListCommand = new RelayCommand(HandleUserPorposalsCommand);
            PasswordResetAllowedCommand = new RelayCommand(HandlePasswordResetAllowedCommand);

            // The timeout text box gets a GUI validator under its own key, separate from the check
            // the property setter performs.
            RegisterValidator("AutomaticLogOffTimeoutTextBox", GuiValidationHelper.ValidateAutomaticLogOffTimeout);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the current culture.
        /// </summary>
        /// <value>The current culture.</value>
        private static CultureInfo CurrentCulture
        {
            // The culture is fetched from the localization service on every access, so formatting
            // follows the culture active at reload time.
            get { return ServiceLocator.Default.GetInstance<ILocalization>().Culture; }
        }

	    /// <summary>
	    /// Gets the print all command.
	    /// </summary>
	    /// <value>The print all command.</value>
	    public ICommand PrintAllCommand { get; private set; }

		/// <summary>
		/// Opens an active/inactive selection whose result is written to AutomaticLogOff.
		/// </summary>
		public ICommand AutomaticLogOffCommand { get; private set; }
		/// <summary>
		/// Opens an active/inactive selection whose result is written to UsersProposalListMode.
		/// </summary>
		public ICommand UsersProposalListCommand { get; private set; }

        /// <summary>
        /// Opens an allowed/not-allowed selection whose result is written to PasswordResetAllowed.
        /// </summary>
        public ICommand PasswordResetAllowedCommand { get; private set; }

        /// <summary>
        /// The timeout is kept as the raw text from the text box, so invalid input can be rejected
        /// before it is parsed to a number in ApplyChanges.
        /// </summary>
        public string AutomaticLogOffTimeout
        {
            get
            {
                return _automaticLogOffTimeout;
            }
            set
            {
                // A non-empty validation message leaves the stored text unchanged. A property
                // change is raised later on the dispatcher so the binding re-reads the old value
                // and the text box reverts. The IsDisposed guard covers the case where the
                // callback runs after disposal.
                if (!String.IsNullOrEmpty(UserManagementValidation.ValidateAutomaticLogOffTimeout(value)))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("AutomaticLogOffTimeout");
                        }
                    }));
                    return;
                }

                // An unchanged value returns early so no setting change is reported.
                if (_automaticLogOffTimeout == value)
                {
                    return;
                }

                _automaticLogOffTimeout = value;
                OnSettingChanged("AutomaticLogOffTimeout");
            }
        }

		/// <summary>
		/// This is derived from the display string in AutomaticLogOff, not stored separately.
		/// </summary>
		public bool IsAutomaticLogOffEnabled
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(AutomaticLogOff);
            }
        }

        /// <summary>
        /// This holds the localized active/inactive text, not a bool. Only the selection callback
        /// and ReloadAll change it.
        /// </summary>
        public string AutomaticLogOff
        {
            get
            {
                return _automaticLogOff;
            }

            private set
            {
                if (_automaticLogOff == value)
                {
                    return;
                }

                _automaticLogOff = value;
                OnSettingChanged("AutomaticLogOff");
                // IsAutomaticLogOffEnabled is computed from this value, so its change notification
                // must be raised here too.
                OnPropertyChanged("IsAutomaticLogOffEnabled");
            }
        }

        /// <summary>
        /// This is the localized active/inactive text for the user proposal list. It follows the
        /// same early-return and change-report pattern as AutomaticLogOff.
        /// </summary>
        public string UsersProposalListMode
        {
            get
            {
                return _usersProposalListMode;
            }

            private set
            {
                if (_usersProposalListMode == value)
                {
                    return;
                }

                _usersProposalListMode = value;
                OnSettingChanged("UsersProposalListMode");
            }
        }

        /// <summary>
        /// This is the localized allowed/not-allowed text. It is translated back with
        /// TranslateAllowedNotAllowed, not TranslateActiveInactive.
        /// </summary>
        public string PasswordResetAllowed
        {
            get
            {
                return _passwordResetAllowed;
            }

            private set
            {
                if (_passwordResetAllowed == value)
                {
                    return;
                }

                _passwordResetAllowed = value;
                OnSettingChanged("PasswordResetAllowed");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [enter context]
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base runs first, and ReloadAll then refreshes the fields from stored settings
            // before any view is shown.
            base.OnEnterContext(navigationTicket);

            ReloadAll();

            // The title joins two translated strings with " - ", giving the host title followed by
            // the "General" section name.
            Title = StringHelper.Format(
                "{0} - {1}",
                LocalizationHelper.Translate("{UserManagementHostViewTitle}"),
                LocalizationHelper.Translate("{UserManagementHostViewContentNavigationGeneral}"));

            ShowView(ViewKeys.UserManagementGeneralContent, navigationTicket);
            // The boundary view gets a fresh ticket instead of the one passed in.
            ShowView(ViewKeys.UserManagementGeneralBoundary, new NavigationTicket());
        }

        /// <summary>
        /// Applies settings changes
        /// </summary>
        protected override void ApplyChanges()
        {
            SaveWithinTransaction(() =>
            {
                var auditTrailParameter = new List<AuditTrailParameter>();

                // The display text is translated back to a bool for comparison with the stored
                // setting.
                var isAutomaticLogOffEnabled = ValueTranslator.TranslateActiveInactive(AutomaticLogOff);
                // Unparseable text yields null and falls back to the stored timeout. For example,
                // "abc" becomes the stored value 10, which compares equal, so no audit parameter
                // is added and nothing is written.
                var automaticLogOffTimeout = NumberHelper.ParseInt(AutomaticLogOffTimeout) ?? SystemSettings.Security.AutomaticLogOffTimeout;

                // The audit parameter captures the old value from the setting before the setting
                // is overwritten, so these two steps must stay in this order.
                if (SystemSettings.Security.AutomaticLogOffTimeout != automaticLogOffTimeout)
                {
                    auditTrailParameter.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter<int>(
                        "AutomaticLogOffTimeout",
                        SystemSettings.Security.AutomaticLogOffTimeout,
                        automaticLogOffTimeout));
                    SystemSettings.Security.AutomaticLogOffTimeout = automaticLogOffTimeout;
                }

                if (SystemSettings.Security.AutomaticLogOffEnabled != isAutomaticLogOffEnabled)
                {
                    auditTrailParameter.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter<bool>(
                        "AutomaticLogOffEnabled",
                        SystemSettings.Security.AutomaticLogOffEnabled,
                        isAutomaticLogOffEnabled));
                    SystemSettings.Security.AutomaticLogOffEnabled = isAutomaticLogOffEnabled;
                }

                var passwordResetAllowed = ValueTranslator.TranslateAllowedNotAllowed(PasswordResetAllowed);
                if (SystemSettings.Security.PasswordResetAllowed != passwordResetAllowed)
                {
                    auditTrailParameter.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter<bool>(
                        "PasswordResetAllowed",
                        SystemSettings.Security.PasswordResetAllowed,
                        passwordResetAllowed));
                    SystemSettings.Security.PasswordResetAllowed = passwordResetAllowed;
                }

                // Timeout, log-off and password-reset changes share one audit entry, which is
                // added only if at least one of them changed.
                if (auditTrailParameter.Count > 0)
                {
                    var entry = new AuditTrailEntry(
                        "{UserManagementGeneralViewAuditTrailSettingChanged}",
                        ActionType.Modified,
                        auditTrailParameter);
                    AuditTrail.AddEntry(entry);
                }

                // The user proposal list has its own parameter list and audit entry, so changing
                // it alone produces an entry with a different message key.
                var userProposalsParameter = new List<AuditTrailParameter>();
                var usersProposalListEnabled = ValueTranslator.TranslateActiveInactive(UsersProposalListMode);
                if (SystemSettings.Security.UsersProposalListEnabled != usersProposalListEnabled)
                {
                    userProposalsParameter.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter<bool>(
                        "UsersProposalListEnabled",
                        SystemSettings.Security.UsersProposalListEnabled,
                        usersProposalListEnabled));
                    SystemSettings.Security.UsersProposalListEnabled = usersProposalListEnabled;
                }

                if (userProposalsParameter.Count > 0)
                {
                    var entry = new AuditTrailEntry(
                        "{UserManagementGeneralViewUserProposalsAuditTrailSettingChanged}",
                        ActionType.Modified,
                        userProposalsParameter);
                    AuditTrail.AddEntry(entry);
                }
            });
        }

        /// <summary>
        /// Discards settings changes
        /// </summary>
        protected override void DiscardChanges()
        {
            // Discarding reloads every field from the stored settings, so any unsaved selections
            // are lost.
            ReloadAll();
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        protected override void ReleaseResources()
        {
        }

        /// <summary>
        /// Reloads the view model
        /// </summary>
        private void ReloadAll()
        {
            // Fields are written directly instead of through the setters, so a reload reports no
            // setting changes.
            _automaticLogOff = ValueTranslator.TranslateActiveInactive(SystemSettings.Security.AutomaticLogOffEnabled);
            // The stored integer is formatted with the current culture; for example, 15 becomes
            // "15" in the text box.
            _automaticLogOffTimeout = SystemSettings.Security.AutomaticLogOffTimeout.ToString(CurrentCulture);
            _usersProposalListMode = ValueTranslator.TranslateActiveInactive(SystemSettings.Security.UsersProposalListEnabled);
            _passwordResetAllowed = ValueTranslator.TranslateAllowedNotAllowed(SystemSettings.Security.PasswordResetAllowed);

            // Passing null notifies bindings that all properties may have changed, which refreshes
            // the whole view after the direct field writes.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Handles the print all command
        /// </summary>
        private void HandlePrintAllCommand()
        {
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();

            // The print job is wrapped in a Func, so the report and its data adapter are built
            // only when the GUI service invokes it.
            var printJob = new Func<IPrintJob<IPrinter>>(() =>
            {
                var report = new UserManagementReport(new UserManagementReportDataAdapter());
                return printService.PrintReport(report);
            });

            // The GUI service handles printing on a standard-category printer using the deferred
            // job.
            ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(PrinterCategory.Standard, printJob);
        }

		private void HandleAutomaticLogOffCommand()
		{
			// The options are the translated texts for true and then false, matching what
			// ReloadAll stores, so the current value appears among them.
			var values = new List<String>
			{
				ValueTranslator.TranslateActiveInactive(true),
				ValueTranslator.TranslateActiveInactive(false)
			};
			
			((NavigatableViewModel)this).ShowSelection(LocalizationHelper.Translate("{UserManagementGeneralViewContentAutomaticLogOff}"), values, AutomaticLogOff,
				(s, isInputAccepted) =>
				{
					// An empty result or the current value is ignored, so selecting the same entry
					// reports no change.
					if (String.IsNullOrEmpty(s) || AutomaticLogOff == s)
					{
						return;
					}

					// Setting the property reports the change and refreshes
					// IsAutomaticLogOffEnabled.
					AutomaticLogOff = s;
				});

		}

		private void HandleUserPorposalsCommand()
		{
			// Same two-option list as the log-off selection, built from the active/inactive
			// translations.
			var values = new List<String>
			{
				ValueTranslator.TranslateActiveInactive(true),
				ValueTranslator.TranslateActiveInactive(false)
			};

            ((NavigatableViewModel)this).ShowSelection(LocalizationHelper.Translate("{UserManagementGeneralViewContentUsersProposalList}"), values, UsersProposalListMode,
				(s, isInputAccepted) =>
				{
					// An empty or unchanged selection leaves UsersProposalListMode untouched.
					if (String.IsNullOrEmpty(s) || UsersProposalListMode == s)
					{
						return;
					}

					UsersProposalListMode = s;
				});

		}

        private void HandlePasswordResetAllowedCommand()
        {
            // The options use the allowed/not-allowed translations, which match what ReloadAll
            // stores for this field.
            var values = new List<String>
			{
				ValueTranslator.TranslateAllowedNotAllowed(true),
				ValueTranslator.TranslateAllowedNotAllowed(false)
			};

            ((NavigatableViewModel)this).ShowSelection(LocalizationHelper.Translate("{UserManagementGeneralViewContentPasswordResetLabel}"), values, PasswordResetAllowed,
                (s, isInputAccepted) =>
                {
                    // An empty or unchanged selection leaves PasswordResetAllowed untouched.
                    if (String.IsNullOrEmpty(s) || PasswordResetAllowed == s)
                    {
                        return;
                    }

                    PasswordResetAllowed = s;
                });
        }

        #endregion

        #region Overrides
        #region Membervariables

        /// <summary>
        /// The backing fields hold display strings; ApplyChanges and ReloadAll convert between them
        /// and the typed settings.
        /// </summary>
        private String _automaticLogOffTimeout;

        private String _automaticLogOff;

        private String _usersProposalListMode;

        private String _passwordResetAllowed;

        #endregion

        /// <summary>
        /// Called when [cancel edit].
        /// </summary>
        public override void OnCancelEdit()
        {
            // After the base cancel logic runs, any visible validation message, such as one for
            // the timeout text box, is hidden.
            base.OnCancelEdit();

            GuiValidationHelper.HideValidationMessageIfShown();
        }
        #endregion

    }
}
