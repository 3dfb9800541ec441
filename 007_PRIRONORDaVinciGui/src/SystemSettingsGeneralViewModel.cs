/*
 * Backs the general system settings page. It loads the standby, balance ID, automatic firmware
 * update, user management, block password and automatic export target values from the shared
 * settings into private fields. The view edits them through bound properties, selection dialogs
 * and password dialogs, and the page writes them back with audit trail entries. ReloadAll fills
 * the fields when the context is entered and when changes are discarded, and the setters report
 * edits through OnSettingChanged. ApplyChanges compares each field with the stored setting inside
 * SaveWithinTransaction, after first building a rollback delegate that Rollback runs later. The
 * More command also starts two export flows, one for integration schemas and one for a web service
 * description file, each going from a target choice through a USB or file server step and a busy
 * indicator to a result message posted on the dispatcher.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Export;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.LabXContracts;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// This is the view model of SystemSettingsGeneralView.
    /// </summary>
    public class SystemSettingsGeneralViewModel : SystemSettingsContextViewModelBase
    {
        #region Constants and Fields

        /// <summary>
        /// Shared descriptor for the class. The static constructor fills it with property mappings,
        /// and each instance passes it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsGeneralViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsGeneralViewModel>();

        /// <summary>
        /// Upper bound given to both integer checks for the standby timeout. The constructor's text
        /// box validator and the StandbyTimeout setter use the same pair of constants, so the two
        /// checks agree.
        /// </summary>
        private const int MaxStandbyTimeout = 180;

        /// <summary>
        /// Lower bound for the standby timeout, used together with MaxStandbyTimeout, so a value
        /// such as 0 or a negative number fails both checks.
        /// </summary>
        private const int MinStandbyTimeout = 1;

        /// <summary>
        /// Used to force the English layout while the page is shown and to restore the configured
        /// layout when the page is left.
        /// </summary>
        private readonly IKeyboardService _keyboardService;

        /// <summary>
        /// Edited balance ID. ReloadAll writes it straight from SystemSettings.Balance.BalanceId,
        /// and ApplyChanges compares it with that setting and writes it back when it differs.
        /// </summary>
        private string _balanceId;

        /// <summary>
        /// Holds the translated active or inactive display text from
        /// ValueTranslator.TranslateActiveInactive, not a bool. IsStandbyEnabled and ApplyChanges
        /// translate it back.
        /// </summary>
        private string _standbyMode;

        /// <summary>
        /// Kept as text as the user typed it. It is formatted with CurrentCulture on load and
        /// parsed with NumberHelper.ParseInt on apply.
        /// </summary>
        private string _standbyTimeout;

        /// <summary>
        /// New block password taken from a password dialog. Null means no change: ReloadAll resets
        /// it to null, and ApplyChanges touches BlockSettings only when it is not null.
        /// </summary>
        private string _unblockPassword;

        /// <summary>
        /// Edited in the positive sense, while FirmwareUpdateFlagsCommon stores the inverted
        /// disabled flag, so every load and save negates it.
        /// </summary>
        private bool _isAutomaticFirmwareUpdateEnabled;

        /// <summary>
        /// Translated active or inactive text, like _standbyMode. The selection callbacks change it
        /// only after the matching password dialog has been accepted.
        /// </summary>
        private string _userManagementMode;

        /// <summary>
        /// Display label of the export target. It is kept next to _fileServiceType, which holds the
        /// enum value that is actually saved.
        /// </summary>
        private string _automaticExportTarget;

        /// <summary>
        /// Administrator password from the activation dialog. ApplyChanges hands it to the
        /// authentication service reset when user management is switched on, and ReloadAll clears
        /// it to an empty string.
        /// </summary>
        private string _adminPassword;

        /// <summary>
        /// Built anew by each ApplyChanges call. It restores the firmware flag and the GUI user
        /// captured just before that save, and Rollback runs the latest one.
        /// </summary>
        private Action _rollbackAction;

        /// <summary>
        /// Enum value that ApplyChanges compares with
        /// SystemSettings.Communication.AutomaticExportTarget and writes to it.
        /// </summary>
        private FileTransferType _fileServiceType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="SystemSettingsGeneralViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsGeneralViewModel()
        {
            // The base class's settings properties are mapped first, then the page's own
            // properties and commands.
            MapSystemSettingsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("StandbyMode", vm => vm.StandbyMode);
            TypeDescriptor.MapProperty("IsStandbyEnabled", vm => vm.IsStandbyEnabled);
            TypeDescriptor.MapProperty("IsUnblockPasswordVisible", vm => vm.IsUnblockPasswordVisible);
            TypeDescriptor.MapProperty("IsUserManagementAvailable", vm => vm.IsUserManagementAvailable);
            TypeDescriptor.MapProperty("HasModifyUserManagementPermission", vm => vm.HasModifyUserManagementPermission);
            TypeDescriptor.MapProperty("HasModifySystemSettingsPermission", vm => vm.HasModifySystemSettingsPermission);
            TypeDescriptor.MapProperty("AutomaticExportTarget", vm => vm.AutomaticExportTarget);
            TypeDescriptor.MapProperty("UserManagementMode", vm => vm.UserManagementMode);
            // Only StandbyTimeout, IsAutomaticFirmwareUpdateEnabled and BalanceId are mapped with
            // setter lambdas, so the view can write back just these three. Every other mapping
            // here is read-only for binding.
            TypeDescriptor.MapProperty("StandbyTimeout", vm => vm.StandbyTimeout, (vm, value) => vm.StandbyTimeout = value);
            TypeDescriptor.MapProperty("IsAutomaticFirmwareUpdateEnabled", vm => vm.IsAutomaticFirmwareUpdateEnabled, (vm, value) => { vm.IsAutomaticFirmwareUpdateEnabled = value; });
            TypeDescriptor.MapProperty("BalanceId", vm => vm.BalanceId, (vm, value) => vm.BalanceId = value);
            // The commands are mapped read-only; their instances are created once in the instance
            // constructor and never replaced.
            TypeDescriptor.MapProperty("StandbyModeCommand", vm => vm.StandbyModeCommand);
            TypeDescriptor.MapProperty("AutomaticExportTargetCommand", vm => vm.AutomaticExportTargetCommand);
            TypeDescriptor.MapProperty("UserManagementModeCommand", vm => vm.UserManagementModeCommand);
            TypeDescriptor.MapProperty("UnblockPasswordCommand", vm => vm.UnblockPasswordCommand);
            TypeDescriptor.MapProperty("ExportIntegrationFileCommand", vm => vm.ExportIntegrationFileCommand);
            TypeDescriptor.MapProperty("MoreCommand", vm => vm.MoreCommand);
        }

        public SystemSettingsGeneralViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, IKeyboardService keyboardService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // Checked with ParameterHelper.ThrowIfNull before it is stored, because OnEnterContext
            // and OnLeaveContext call it without any further check.
            _keyboardService = ParameterHelper.ThrowIfNull(keyboardService, "keyboardService");

            this.StandbyModeCommand = new RelayCommand(this.HandleStandbyModeCommand);
            this.AutomaticExportTargetCommand = new RelayCommand(this.HandleAutomaticExportTargetCommand);
            this.UserManagementModeCommand = new RelayCommand(this.HandleUserManagementModeCommand);
            this.UnblockPasswordCommand = new RelayCommand(this.HandleUnblockPasswordCommand);
            // Bound to a static handler because the integration export flow uses no instance
            // state. The More menu reaches the same handler.
            this.ExportIntegrationFileCommand = new RelayCommand(HandleExportIntegrationFileCommand);
            this.MoreCommand = new RelayCommand(this.HandleMoreCommand);

            // Validators are keyed by the text box names used in the view. The standby check uses
            // the same bounds as the setter and forwards the second lambda argument as the
            // intermediate flag. The balance ID validator ignores its second argument and always
            // passes false.
            this.RegisterValidator("StandbyTimeoutTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinStandbyTimeout, MaxStandbyTimeout, intermediate));
            this.RegisterValidator("BalanceIdTextBox", (text, validation) => GuiValidationHelper.ValidateBalanceId(text, false));
        }

        #endregion
        #region Properties

        private static CultureInfo CurrentCulture
        {
            // Looked up from the localization service on every read, so ReloadAll formats the
            // timeout with whatever culture is current at that moment.
            get { return ServiceLocator.Default.GetInstance<ILocalization>().Culture; }
        }

        public string BalanceId
        {
            get
            {
                return _balanceId;
            }

            set
            {
                // validate preliminary for max length
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, 22)))
                {
                    // An over-long value is dropped without touching _balanceId. For example, a
                    // 23-character entry fails the 22-character check and the bound control is
                    // told to re-read the previous ID. The notice is queued through the dispatcher
                    // rather than raised inside the setter call.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // The page may be disposed before the queued callback runs, and in that
                        // case no notification is raised.
                        if (IsDisposed)
                            return;

                        this.OnPropertyChanged("BalanceId");
                    });
                    return;
                }
                
                // Equal values return quietly, so OnSettingChanged fires only for real edits.
                if (_balanceId != value)
                {
                    _balanceId = value;
                    this.OnSettingChanged("BalanceId");
                }
            }
        }

        public string StandbyMode
        {
            get
            {
                return _standbyMode;
            }

            // Private because only the standby selection callback changes the mode.
            private set
            {
                if (_standbyMode == value)
                    return;

                _standbyMode = value;
                this.OnSettingChanged("StandbyMode");
                // IsStandbyEnabled is derived from this text, so it needs its own notification
                // whenever the mode changes.
                this.OnPropertyChanged("IsStandbyEnabled");
            }
        }

        public string AutomaticExportTarget
        {
            get
            {
                return _automaticExportTarget;
            }

            // Only the export target selection callback sets this, and it updates _fileServiceType
            // first.
            private set
            {
                if (_automaticExportTarget == value)
                    return;

                _automaticExportTarget = value;
                this.OnSettingChanged("AutomaticExportTarget");
            }
        }

        public string UserManagementMode
        {
            get
            {
                return _userManagementMode;
            }

            private set
            {
                if (_userManagementMode == value)
                    return;

                _userManagementMode = value;
                this.OnSettingChanged("UserManagementMode");
                // IsUnblockPasswordVisible depends on whether user management is active, so it is
                // refreshed together with the mode.
                this.OnPropertyChanged("IsUnblockPasswordVisible");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool HasModifyUserManagementPermission
        {
            get
            {
                // Asked of the permission service on every read, so the result follows the current
                // user rather than a cached value.
                return ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ModifyUserSettings);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool HasModifySystemSettingsPermission
        {
            get
            {
                // Requires both the system settings permission and the base class's
                // HasLabXUserSettingsPermissions.
                return ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ModifySystemSettings) && HasLabXUserSettingsPermissions;
            }
        }

        public bool IsAutomaticExportSelectionEnabled
        {
            // The selection list always holds None and adds NetworkShare only when the file server
            // is enabled. The choice is therefore offered only with the permission and an enabled
            // file server, since only then does the count exceed one.
            get { return HasModifySystemSettingsPermission && CreateAutomaticExportTargetSelection().Count > 1; }
        }

        public bool IsStandbyEnabled
        {
            // Translates the stored display text back to a bool.
            get { return ValueTranslator.TranslateActiveInactive(this.StandbyMode); }
        }

        public bool IsUnblockPasswordVisible
        {
            // True only when the pending user management mode is inactive, the device runs in
            // standalone mode, and it is not an XSR terminal.
            get { return !this.IsUserManagementActive && IsStandaloneMode && !TypeDataSettings.IsXsrTerminal; }
        }

        public bool IsUserManagementAvailable
        {
            // Same condition as IsExportTargetAvailable: standalone mode on a device that is not
            // an XSR terminal.
            get { return IsStandaloneMode && !TypeDataSettings.IsXsrTerminal; }
        }

        public bool IsExportTargetAvailable
        {
            get { return IsStandaloneMode && !TypeDataSettings.IsXsrTerminal; }
        }

        public string StandbyTimeout
        {
            get
            {
                return _standbyTimeout;
            }

            set
            {
                // validate premiliminary for max value
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinStandbyTimeout, MaxStandbyTimeout)))
                {
                    // Rejected text leaves _standbyTimeout unchanged. For example, "0" is below
                    // MinStandbyTimeout and "181" is above MaxStandbyTimeout. The queued
                    // notification makes the view show the last accepted value again.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // Skips the notification when the page was disposed before the queued
                        // callback ran.
                        if (IsDisposed)
                            return;

                        OnPropertyChanged("StandbyTimeout");
                    });
                    return;
                }

                // Unchanged text raises no setting change.
                if (_standbyTimeout == value)
                    return;

                _standbyTimeout = value;
                this.OnSettingChanged("StandbyTimeout");
            }
        }

        /// <summary>
        /// Private and not mapped for binding; only the password dialog callbacks set it.
        /// </summary>
        private string UnblockPassword
        {
            get
            {
                return _unblockPassword;
            }

            set
            {
                if (_unblockPassword == value)
                    return;

                _unblockPassword = value;
                // Reported as a setting change so the pending password is saved together with the
                // other edits.
                this.OnSettingChanged("UnblockPassword");
            }
        }

        public bool IsAutomaticFirmwareUpdateEnabled
        {
            get { return _isAutomaticFirmwareUpdateEnabled; }
            set
            {
                if (_isAutomaticFirmwareUpdateEnabled == value)
                    return;

                _isAutomaticFirmwareUpdateEnabled = value;
                // Reports the change only when the value actually flips; ApplyChanges later writes
                // the inverted value to FirmwareUpdateFlagsCommon.
                this.OnSettingChanged("IsAutomaticFirmwareUpdateEnabled");
            }
        }

        /// <summary>
        /// Each command property is assigned once in the constructor.
        /// </summary>
        public RelayCommand StandbyModeCommand
        {
            get; private set;
        }

        public RelayCommand AutomaticExportTargetCommand
        {
            get; private set;
        }

        public RelayCommand UserManagementModeCommand
        {
            get; private set;
        }

        public RelayCommand UnblockPasswordCommand
        {
            get; private set;
        }

        public RelayCommand ExportIntegrationFileCommand
        {
            get; private set;
        }

        public RelayCommand MoreCommand
        {
            get; private set;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Called when the context is displayed - i.e. when the context or one of its views is navigated to.
        /// </summary>
        /// <param name="navigationTicket">
        /// Contains information about the navigation that caused the context to become displayed.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base runs first, then ReloadAll discards any leftover edits and refreshes every
            // field from the stored settings.
            base.OnEnterContext(navigationTicket);
            this.ReloadAll();

            // The title joins two translated parts with a dash, for example host title and section
            // title.
            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsBalanceViewContentGeneral}"));

            // The English layout is forced while this page is shown, and OnLeaveContext puts back
            // the configured layout.
            _keyboardService.SetActiveKeyboardToEnglish();

            // The content view receives the incoming ticket, while the boundary view is shown with
            // a fresh ticket.
            ShowView(ViewKeys.SystemSettingsGeneralContent, navigationTicket);
            ShowView(ViewKeys.SystemSettingsGeneralBoundary, new NavigationTicket());
        }

        /// <summary>
        /// Called when the context is closed - i.e. when the context and all its views are navigated away from.
        /// </summary>
        /// <param name="navigationTicket">
        /// Contains information about the navigation that caused the context to be closed.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            base.OnLeaveContext(navigationTicket);

            // Restores the layout stored in the balance settings, undoing the switch made in
            // OnEnterContext.
            _keyboardService.SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Applies the changes.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void ApplyChanges()
        {
            // Captured before saving so that _rollbackAction can restore the firmware flag and the
            // signed-in GUI user. ApplyChanges changes both of these directly, and they are not
            // SystemSettings members.
            bool backupOfAutomaticFirmwareUpdateFlag = FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled;

            bool backupUserManagementEnabled = SystemSettings.Security.UserManagementEnabled;
            // The GUI user is remembered by name, and the rollback looks the name up again in the
            // authentication service's user list.
            string backupUserName = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser.Name;

            // If user management was enabled before saving, the user with the saved name is
            // restored; FirstOrDefault yields null when no user has that name. Otherwise the local
            // default user is put back.
            _rollbackAction = () =>
            {
                FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled = backupOfAutomaticFirmwareUpdateFlag;

                ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser = backupUserManagementEnabled ?
                                                                                        ServiceLocator.Default.GetInstance<IAuthenticationService>().Users.FirstOrDefault(u => u.Name.Equals(backupUserName)) :
                                                                                        DefaultAuthenticatedUser.LocalUser;
            };

            // All writes and audit entries happen inside the delegate given to
            // SaveWithinTransaction. Each settings area collects its own parameter list, so at
            // most one audit entry per area is written at the end.
            this.SaveWithinTransaction(() =>
            {
                List<AuditTrailParameter> softwareUpdateAuditTrailParameterList = new List<AuditTrailParameter>();
                List<AuditTrailParameter> standbyAuditTrailParameterList = new List<AuditTrailParameter>();
                List<AuditTrailParameter> balanceIdAuditTrailParameterList = new List<AuditTrailParameter>();
                List<AuditTrailParameter> userManagementAuditTrailParameterList = new List<AuditTrailParameter>();
                List<AuditTrailParameter> automaticExportTargetAuditTrailParameterList = new List<AuditTrailParameter>();

                // Firmware Update Setting Changes
                bool isAutomaticFirmwareUpdateFlagNewValue = this.IsAutomaticFirmwareUpdateEnabled == false;
                // The stored flag has the opposite sense, so a ticked box gives a new flag of
                // false. The audit parameter negates both sides so that it logs the enabled state.
                // For example, a stored flag of true with the box ticked logs old false, new true,
                // then stores false.
                if (FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled != isAutomaticFirmwareUpdateFlagNewValue)
                {
                    softwareUpdateAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("IsAutomaticFirmwareUpdateDisabled", !FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled, !isAutomaticFirmwareUpdateFlagNewValue));
                    FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled = isAutomaticFirmwareUpdateFlagNewValue;
                }

                // Standby Setting Changes
                var standbyEnabled = ValueTranslator.TranslateActiveInactive(this.StandbyMode);
                // Text that cannot be parsed falls back to the stored timeout and so counts as no
                // change. For example, "abc" with a stored value of 5 keeps 5 and writes no audit
                // parameter.
                int newStandbyTimeout = NumberHelper.ParseInt(this.StandbyTimeout) ?? SystemSettings.Balance.StandbyTimeout;

                // The timeout and the enabled flag are compared and written separately, but both
                // feed the single standby audit entry.
                if (SystemSettings.Balance.StandbyTimeout != newStandbyTimeout)
                {
                    standbyAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("StandbyTimeout", SystemSettings.Balance.StandbyTimeout, newStandbyTimeout));
                    SystemSettings.Balance.StandbyTimeout = newStandbyTimeout;
                }

                if (SystemSettings.Balance.StandbyEnabled != standbyEnabled)
                {
                    standbyAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("StandbyEnabled", SystemSettings.Balance.StandbyEnabled, standbyEnabled));
                    SystemSettings.Balance.StandbyEnabled = standbyEnabled;
                }

                // Compared with the raw field, so the ID goes to the settings exactly as the
                // setter accepted it.
                if (SystemSettings.Balance.BalanceId != _balanceId)
                {
                    balanceIdAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("BalanceId", SystemSettings.Balance.BalanceId, _balanceId));
                    SystemSettings.Balance.BalanceId = _balanceId;
                }

                // Uses the enum field, not the display label.
                if (SystemSettings.Communication.AutomaticExportTarget != _fileServiceType)
                {
                    automaticExportTargetAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("AutomaticExportTarget", SystemSettings.Communication.AutomaticExportTarget, _fileServiceType));
                    SystemSettings.Communication.AutomaticExportTarget = _fileServiceType;
                }

                // Block Password Changes
                bool blockPasswordActivated = false;
                bool blockPasswordDeactivated = false;
                bool blockPasswordChanged = false;
                // Skipped when no password dialog has been accepted since the last reload.
                if (this.UnblockPassword != null)
                {
                    // Emptiness is read before and after the new password is set in order to
                    // classify the change. Empty to set counts as activated, set to empty as
                    // deactivated, and set to set as changed. Empty to empty sets none of the
                    // flags and writes no entry.
                    bool oldBlockPasswordEmpty = IsBlockPasswordEmpty;
                    BlockSettings.SetBlockPassword(this.UnblockPassword);
                    bool newBlockPasswordEmpty = IsBlockPasswordEmpty;
                    blockPasswordActivated = oldBlockPasswordEmpty && !newBlockPasswordEmpty;
                    blockPasswordDeactivated = !oldBlockPasswordEmpty && newBlockPasswordEmpty;
                    blockPasswordChanged = !oldBlockPasswordEmpty && !newBlockPasswordEmpty;
                }

                // User Management Setting Changes
                var userManagementEnabled = ValueTranslator.TranslateActiveInactive(this.UserManagementMode);

                // Switching on resets the authentication service with the administrator password
                // from the activation dialog, then makes the user named {UserNameAdministrator}
                // the GUI user. Switching off stores false and makes the local default user the
                // GUI user.
                if (SystemSettings.Security.UserManagementEnabled != userManagementEnabled)
                {
                    userManagementAuditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UserManagementEnabled", SystemSettings.Security.UserManagementEnabled, userManagementEnabled));

                    if (userManagementEnabled)
                    {
                        ServiceLocator.Default.GetInstance<IAuthenticationService>().Reset(_adminPassword);
                        SystemSettings.Security.UserManagementEnabled = true;
                        
                        var adminUser = ServiceLocator.Default.GetInstance<IAuthenticationService>().Users.FirstOrDefault(u => u.Name.Equals("{UserNameAdministrator}"));
                        ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser = adminUser;
                    }
                    else
                    {
                        SystemSettings.Security.UserManagementEnabled = false;
                        ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser = DefaultAuthenticatedUser.LocalUser;
                    }
                }

                // Audit Trail Entries
                if (softwareUpdateAuditTrailParameterList.Count > 0)
                {
                    // Entries are added only for areas that collected parameters, in a fixed
                    // order, after every setting above has been written.
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionSoftwareUpdate}", ActionType.Changed, softwareUpdateAuditTrailParameterList);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (standbyAuditTrailParameterList.Count > 0)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionStandby}", ActionType.Changed, standbyAuditTrailParameterList);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (balanceIdAuditTrailParameterList.Count > 0)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBalanceId}", ActionType.Changed, balanceIdAuditTrailParameterList);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (blockPasswordActivated)
                {
                    // The three block password entries carry null parameters, so no password value
                    // is passed to the audit trail.
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordActivated}", ActionType.Changed, null, null);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (blockPasswordDeactivated)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordDeactivated}", ActionType.Changed, null, null);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (blockPasswordChanged)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordChanged}", ActionType.Changed, null, null);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (userManagementAuditTrailParameterList.Count > 0)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionUserManagement}", ActionType.Changed, userManagementAuditTrailParameterList);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (automaticExportTargetAuditTrailParameterList.Count > 0)
                {
                    AuditTrailEntry auditTrailEntry = new AuditTrailEntry("{SystemSettingsAutomaticExportTarget}", ActionType.Changed, automaticExportTargetAuditTrailParameterList);
                    AuditTrail.AddEntry(auditTrailEntry);
                }
            });
        }

        protected override void Rollback()
        {
            // Copied to a local before the null check. The delegate exists only after ApplyChanges
            // has run at least once.
            var rollbackAction = _rollbackAction;

            if (rollbackAction != null)
                rollbackAction();

            // The page's own restore runs before the base rollback.
            base.Rollback();
        }

        protected override void DiscardChanges()
        {
            // Discarding reloads every field from the stored settings and drops the pending
            // passwords.
            this.ReloadAll();
        }

        /// <summary>
        /// Left empty; none of the fields need releasing here.
        /// </summary>
        protected override void ReleaseResources()
        {
        }

        private void ReloadAll()
        {
            // The fields are written directly, bypassing the setters, so loading raises no
            // OnSettingChanged. A single notification with a null name at the end replaces the
            // per-property notices.
            _isAutomaticFirmwareUpdateEnabled = !FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled;
            _standbyMode = ValueTranslator.TranslateActiveInactive(SystemSettings.Balance.StandbyEnabled);
            _standbyTimeout = SystemSettings.Balance.StandbyTimeout.ToString(CurrentCulture);
            _balanceId = SystemSettings.Balance.BalanceId;
            _userManagementMode = ValueTranslator.TranslateActiveInactive(SystemSettings.Security.UserManagementEnabled);
            _adminPassword = string.Empty;
            // _unblockPassword returns to null, so ApplyChanges leaves BlockSettings alone until a
            // new password is accepted. _adminPassword is emptied.
            _unblockPassword = null;
            _fileServiceType = SystemSettings.Communication.AutomaticExportTarget;
            // The label and the enum are loaded from the same setting, so they start in sync.
            _automaticExportTarget = ValueTranslator.Translate(SystemSettings.Communication.AutomaticExportTarget);
            this.OnPropertyChanged((string)null);
        }

        private void HandleStandbyModeCommand()
        {
            // The options are the translated active and inactive texts, so the chosen string can
            // be stored as is and translated back later.
            var selections = new List<string> { ValueTranslator.TranslateActiveInactive(true), ValueTranslator.TranslateActiveInactive(false) };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsGeneralViewContentStandbyMode}")
                        , selections
                        , this.StandbyMode
                        , (s, isInputAccepted) =>
                        {
                            // An empty result or the current value leaves the mode untouched and
                            // reports no change.
                            if (string.IsNullOrEmpty(s))
                                return;

                            if (this.StandbyMode == s)
                                return;

                            this.StandbyMode = s;
                        });
        }

        private void HandleAutomaticExportTargetCommand()
        {
            // The dictionary maps each displayed label to its enum value, and the callback looks
            // the chosen label up in it.
            var selections = CreateAutomaticExportTargetSelection();
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsGeneralViewContentAutomaticExportTarget}")
                        , selections.Keys
                        , ValueTranslator.Translate(_fileServiceType)
                        , (selected, isInputAccepted) =>
                        {
                            // _fileServiceType is set before AutomaticExportTarget because that
                            // setter reports the setting change, while ApplyChanges reads the enum
                            // field.
                            if (_fileServiceType != selections[selected])
                            {
                                _fileServiceType = selections[selected];
                                this.AutomaticExportTarget = selected;
                            }
                        });
        }

        private static Dictionary<string, FileTransferType> CreateAutomaticExportTargetSelection()
        {
            // None is always offered. For example, with the file server disabled the list has one
            // entry, and IsAutomaticExportSelectionEnabled is false.
            var selections = new Dictionary<string, FileTransferType>
                                 {
                                    { ValueTranslator.Translate(FileTransferType.None), FileTransferType.None },
                                 };

            if (SystemSettings.Communication.FileServerEnabled)
            {
                selections.Add(ValueTranslator.Translate(FileTransferType.NetworkShare), FileTransferType.NetworkShare);
            }

            return selections;
        }

        private void HandleUserManagementModeCommand()
        {
            // 61805: Disallow modifying user management settings at runtime if device is blocked
            if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState != BlockState.Unblocked)
            {
                // The popup offers only Close and has no callback, and the method returns without
                // showing the mode selection.
                var messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

                messageBox.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{SystemSettingsBalanceBlockedPopupTitle}"),
                MessageBoxIcon.Information,
                null,
                new[] { Workaction.Close },
                LocalizationHelper.Translate("{SystemSettingsBalanceBlockedPopupMessage}"),
                null);

                return;
            }

            // Same two translated options as the standby selection.
            var selections = new List<string> { ValueTranslator.TranslateActiveInactive(true), ValueTranslator.TranslateActiveInactive(false) };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsGeneralViewContentUserManagementMode}")
                        , selections
                        , this.UserManagementMode
                        , (s, isInputAccepted) =>
                        {
                            if (string.IsNullOrEmpty(s))
                                return;

                            if (this.UserManagementMode == s)
                                return;

                            // Switching on and switching off go through different dialogs. In
                            // both, the mode changes only once the password dialog is accepted, so
                            // cancelling at any step keeps the old mode.
                            if (ValueTranslator.TranslateActiveInactive(s))
                            {
                                this.ActivateUserManagement(s);
                                return;
                            }

                            this.DeactivateUserManagement(s);
                        });
        }

        /// <summary>
        /// Shows a warning first. Next opens the unblock password dialog, and an accepted password
        /// is stored before the mode text changes. ApplyChanges then sets the block password in the
        /// same save that turns user management off.
        /// </summary>
        private void DeactivateUserManagement(string s)
        {
            IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            messageBoxGuiService.ShowLargeIconMessageBox(
                LocalizationHelper.Translate("{PopupSystemSettingsDeactivateUserManagementTitle}"),
                "user_settings_titlebar_re",
                "message_warning_large_contentpanel_re",
                Workaction.Next,
                Workaction.Cancel,
                new List<TextArea>
                {
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupSystemSettingsDeactivateUserManagementMessage}"), 3, TextStyle.Emphasize))
                },
                delegate (Workaction workaction)
                {
                    if (workaction == Workaction.Next)
                    {
                        // No verification delegate is passed, so the old password is not asked
                        // for.
                        this.ShowPasswordChange(
                            LocalizationHelper.Translate("{PopupSystemSettingsSetUnblockPasswordTitle}"),
                            null,
                             delegate (Workaction action, string pwd)
                             {
                                 if (action == Workaction.Accept)
                                 {
                                     this.UnblockPassword = pwd;
                                     this.UserManagementMode = s;
                                 }
                             });
                    }
                });
        }

        /// <summary>
        /// Mirrors DeactivateUserManagement with an information box. The accepted password is kept
        /// in _adminPassword for the authentication reset in ApplyChanges.
        /// </summary>
        private void ActivateUserManagement(string s)
        {
            IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            messageBoxGuiService.ShowLargeIconMessageBox(
                LocalizationHelper.Translate("{PopupSystemSettingsActivateUserManagementTitle}"),
                "user_settings_titlebar_re",
                "message_information_large_contentpanel_re",
                Workaction.Next,
                Workaction.Cancel,
                new List<TextArea> { new TextArea(new TextElement(LocalizationHelper.Translate("{PopupSystemSettingsActivateUserManagementMessage}"), 3, TextStyle.Emphasize)) }
                , delegate (Workaction workaction)
                {
                    if (workaction == Workaction.Next)
                    {
                        this.ShowPasswordChange(
                            LocalizationHelper.Translate("{PopupSystemSettingsSetAdminPasswordTitle}"),
                            null,
                             delegate(Workaction action, string pwd)
                             {
                                 if (action == Workaction.Accept)
                                 {
                                     _adminPassword = pwd;
                                     this.UserManagementMode = s;
                                 }
                             });
                    }
                });
        }

        private void HandleUnblockPasswordCommand()
        {
            // GetTitle and GetOldBlockPassworVerification decide between setting a first password
            // and changing an existing one that must first be confirmed. Only Accept stores the
            // result.
            this.ShowPasswordChange(GetTitle(), GetOldBlockPassworVerification(), (action, pwd) => { if (action == Workaction.Accept) { this.UnblockPassword = pwd; } });
        }

        private static void HandleExportIntegrationFileCommand()
        {
            // The chosen target comes back through HandleIntegrationFileServiceOptionsCallback;
            // the three boolean flags are passed as given.
            ServiceLocator.Default.GetInstance<IFileGuiService>().ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                "save_titlebar_re",
                HandleIntegrationFileServiceOptionsCallback,
                false,
                true,
                false);
        }

        private static void HandleExportWsdlFileCommand()
        {
            // Same options dialog and title resource as the integration export, but routed to the
            // WSDL callback.
            ServiceLocator.Default.GetInstance<IFileGuiService>().ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                "save_titlebar_re",
                HandleWsdlFileServiceOptionsCallback,
                false,
                true,
                false);
        }

        private void HandleMoreCommand()
        {
            List<Workaction> workActionList = new List<Workaction>();

            // The callback compares workactions by reference, so the instances that are listed are
            // the same ones that are checked.
            var exportIntegrationFileWorkaction = new Workaction("{SystemSettingsGeneralViewExportIntegrationFileWorkAction}", "file_workaction_re");
            var exportWsdlFileWorkaction = new Workaction("{SystemSettingsGeneralViewExportWsdlFileWorkAction}", "file_workaction_re");
            var unblockWorkaction = new Workaction("{SystemSettingsGeneralViewUnblockPasswordWorkAction}", "password_workaction_re");

            workActionList.Add(exportIntegrationFileWorkaction);
            workActionList.Add(exportWsdlFileWorkaction);

            // Added only when user management is inactive and the unblock password row is hidden,
            // which is the case outside standalone mode or on an XSR terminal.
            if (!IsUserManagementActive && !IsUnblockPasswordVisible)
            {
                workActionList.Add(unblockWorkaction);
            }

            Action<Workaction> function = delegate(Workaction workaction)
                {
                    if (workaction == exportIntegrationFileWorkaction)
                    {
                        HandleExportIntegrationFileCommand();
                        return;
                    }

                    if (workaction == exportWsdlFileWorkaction)
                    {
                        HandleExportWsdlFileCommand();
                        return;
                    }

                    if (workaction == unblockWorkaction)
                    {
                        this.HandleUnblockPasswordCommand();
                        return;
                    }
                };

            // The message box calls the delegate with the picked workaction, and each branch
            // returns after starting its flow.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowMoreWorkactionMessageBox(workActionList, function);
        }

        private bool IsUserManagementActive
        {
            // Reads the pending mode text, not the stored setting, so it follows unsaved
            // selections.
            get { return ValueTranslator.TranslateActiveInactive(this.UserManagementMode); }
        }

        private static void HandleIntegrationFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType)
        {
            IFileGuiService fileGuiService = ServiceLocator.Default.GetInstance<IFileGuiService>();

            // Loads the saved credential for the chosen service type and forwards it to the
            // three-argument overload.
            NetworkCredential loadedCredential = fileGuiService.LoadFileServerCredential(selectedServiceType);

            HandleIntegrationFileServiceOptionsCallback(workaction, selectedServiceType, loadedCredential);
        }

        private static void HandleIntegrationFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            // Only Next continues; any other workaction ends the flow.
            if (workaction != Workaction.Next)
            {
                return;
            }

            IFileGuiService fileGuiService = ServiceLocator.Default.GetInstance<IFileGuiService>();
            IOperationalDataExporter exporter = ServiceLocator.Default.GetInstance<IOperationalDataExporter>();

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    // For a USB target, the disk search is told how much space the schema export
                    // needs.
                    fileGuiService.ShowUsbDiskSearch(
                        LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                        "save_titlebar_re",
                        ContinueIntegrationFileExport,
                        exporter.RequiredDiskSpaceForExportProtocolSchemas,
                        false,
                        false);
                    break;

                case FileServiceType.FileServer:
                    // For the file server, access is tested against the share, with the export
                    // path appended through Path.Combine when one is configured. For example,
                    // share S with path P targets S joined with P, while an empty path targets S
                    // itself. This callback is also handed to the test as one of its handlers.
                    fileGuiService.TestFileServerAccess(
                        LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                        "save_titlebar_re",
                        ContinueIntegrationFileExport,
                        HandleIntegrationFileServiceOptionsCallback,
                        SystemSettings.Communication.GetNetShareName,
                        string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath)
                            ? SystemSettings.Communication.GetNetShareName
                            : Path.Combine(
                                SystemSettings.Communication.GetNetShareName,
                                SystemSettings.Communication.FileServerExportPath),
                        credential,
                        ConnectionUse.Export,
                        false,
                        false);
                    break;
            }
        }

        private static void ContinueIntegrationFileExport(Workaction workaction, string directory)
        {
            // The USB route has no file server details, so it passes UsbDevice and an empty
            // credential.
            ContinueIntegrationFileExport(workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        private static void ContinueIntegrationFileExport(Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Only Accept starts the export.
            if (workaction != Workaction.Accept)
            {
                return;
            }

            IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            IOperationalDataExporter exporter = ServiceLocator.Default.GetInstance<IOperationalDataExporter>();
            // Returns the export folder at once so the busy message can name it; the result
            // arrives later through the callback.
            string exportFolder = exporter.ExportWeighingProtocolSchemas(
                directory,
                (folder, outputResult) =>
                {
                    // The result is handled on the application dispatcher before any message box
                    // is touched.
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(() =>
                        {
                            // Hiding every box also closes the busy indicator before the result
                            // box appears.
                            messageBoxGuiService.HideAllMessageBoxes();
                            // Completed shows the confirmation with the folder; every other result
                            // shows the critical failure box.
                            if (outputResult == OutputResult.Completed)
                            {
                                messageBoxGuiService.ShowLargeIconMessageBox(
                                    LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                                    "backup_titlebar_re",
                                    "message_confirm_large_contentpanel_re",
                                    null,
                                    Workaction.Close,
                                    new List<TextArea>
                                        {
                                            new TextArea(new TextElement(
                                                                LocalizationHelper.Translate(
                                                                    "{FileServiceSavedMultipleMessage}", "XSD", folder),
                                                                2,
                                                                TextStyle.Emphasize))
                                        },
                                    null);
                            }
                            else
                            {
                                messageBoxGuiService.ShowExtraSmallMessageBox(
                                    LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                                    MessageBoxIcon.Critical,
                                    null,
                                    new[] { Workaction.Close },
                                    LocalizationHelper.Translate(
                                        "{PopupExportIntegrationFileFailedPopupMessage}"),
                                    null);
                            }
                        });
                },
                fileServiceType,
                credential);

            // The busy indicator is shown after the export has been started. OutputResult.Completed is
            // treated as success and any other result shows the failure box.
            var cancelWorkaction = new Workaction(
                "{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);

            // Shown only after ExportWeighingProtocolSchemas has returned, with the folder it
            // reported.
            messageBoxGuiService.ShowBusyIndicatorMessageBox(
                LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                "backup_titlebar_re",
                null,
                cancelWorkaction,
                new List<TextArea>
                    {
                        new TextArea(
                            new TextElement(
                                LocalizationHelper.Translate(
                                    "{FileServiceSavingMultipleMessage}", "XSD", exportFolder),
                                2,
                                TextStyle.Emphasize))
                    },
                null);
        }

        private static void HandleWsdlFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType)
        {
            IFileGuiService fileGuiService = ServiceLocator.Default.GetInstance<IFileGuiService>();

            // Same credential loading as the integration export, forwarded to the WSDL overload.
            NetworkCredential loadedCredential = fileGuiService.LoadFileServerCredential(selectedServiceType);

            HandleWsdlFileServiceOptionsCallback(workaction, selectedServiceType, loadedCredential);
        }

        private static void HandleWsdlFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            // Only Next continues the WSDL export.
            if (workaction != Workaction.Next)
            {
                return;
            }

            IFileGuiService fileGuiService = ServiceLocator.Default.GetInstance<IFileGuiService>();
            IWebServicesDescriptionLanguageFileExporter exporter = ServiceLocator.Default.GetInstance<IWebServicesDescriptionLanguageFileExporter>();

            // Read once and passed to the USB disk search as the required space.
            ulong requiredDiskSpace = exporter.RequiredDiskSpace;

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    fileGuiService.ShowUsbDiskSearch(
                        LocalizationHelper.Translate("{PopupExportWebServicesDescriptionLanguageFileTitle}"),
                        "save_titlebar_re",
                        ContinueWsdlFileExport,
                        requiredDiskSpace,
                        false,
                        false);
                    break;

                case FileServiceType.FileServer:
                    // Same share and export path rule as the integration export, with the WSDL
                    // title and continuation.
                    fileGuiService.TestFileServerAccess(
                        LocalizationHelper.Translate("{PopupExportWebServicesDescriptionLanguageFileTitle}"),
                        "save_titlebar_re",
                        ContinueWsdlFileExport,
                        HandleWsdlFileServiceOptionsCallback,
                        SystemSettings.Communication.GetNetShareName,
                        string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath)
                            ? SystemSettings.Communication.GetNetShareName
                            : Path.Combine(
                                SystemSettings.Communication.GetNetShareName,
                                SystemSettings.Communication.FileServerExportPath),
                        credential,
                        ConnectionUse.Export,
                        false,
                        false);
                    break;
            }
        }

        private static void ContinueWsdlFileExport(Workaction workaction, string directory)
        {
            // The USB route passes UsbDevice and an empty credential.
            ContinueWsdlFileExport(workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        private static void ContinueWsdlFileExport(Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Only Accept starts saving.
            if (workaction != Workaction.Accept)
            {
                return;
            }

            IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            IWebServicesDescriptionLanguageFileExporter exporter = ServiceLocator.Default.GetInstance<IWebServicesDescriptionLanguageFileExporter>();
            // The file name and target path are read before saving because both the busy message
            // and the success message show them.
            string fileName = exporter.FileName;
            string exportPath = exporter.GetExportPath(directory);

            // Unlike the schema export, SaveFile returns nothing, so the messages use the
            // precomputed name and path. The credential parameter is not passed on.
            exporter.SaveFile(
                directory,
                fileServiceType,
                (outputResult) =>
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    dispatcher.BeginInvoke(
                        () =>
                        {
                            // Hiding every box also closes the busy indicator before the outcome
                            // is shown.
                            messageBoxGuiService.HideAllMessageBoxes();
                            if (outputResult == OutputResult.Completed)
                            {
                                messageBoxGuiService.ShowLargeIconMessageBox(
                                    LocalizationHelper.Translate("{PopupExportWebServicesDescriptionLanguageFileTitle}"),
                                    "backup_titlebar_re",
                                    "message_confirm_large_contentpanel_re",
                                    null,
                                    Workaction.Close,
                                    new List<TextArea>
                                        {
                                            new TextArea(new TextElement(
                                                LocalizationHelper.Translate(
                                                    "{FileServiceSavedMessage}", fileName, exportPath),
                                                2,
                                                TextStyle.Emphasize))
                                        },
                                    null);
                            }
                            else
                            {
                                messageBoxGuiService.ShowExtraSmallMessageBox(
                                    LocalizationHelper.Translate("{PopupExportIntegrationFileTitle}"),
                                    MessageBoxIcon.Critical,
                                    null,
                                    new[] { Workaction.Close },
                                    LocalizationHelper.Translate(
                                        "{PopupExportWebServicesDescriptionLanguageFileFailedPopupMessage}"),
                                    null);
                            }
                        });
                });

            var cancelWorkaction = new Workaction(
                "{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);

            // Shown after SaveFile has been called. The result callback later replaces it with the
            // outcome box.
            messageBoxGuiService.ShowBusyIndicatorMessageBox(
                LocalizationHelper.Translate("{PopupExportWebServicesDescriptionLanguageFileTitle}"),
                "backup_titlebar_re",
                null,
                cancelWorkaction,
                new List<TextArea>
                {
                    new TextArea(
                        new TextElement(
                            LocalizationHelper.Translate(
                                "{FileServiceSavingMessage}", fileName, exportPath),
                            2,
                            TextStyle.Emphasize))
                },
                null);
        }

        private static string GetTitle()
        {
            // Picks the set title when no block password exists and the change title otherwise.
            return IsBlockPasswordEmpty
                        ? LocalizationHelper.Translate("{SystemSettingsGeneralViewSetUnblockPasswordTitle}")
                        : LocalizationHelper.Translate("{SystemSettingsGeneralViewChangeUnblockPasswordTitle}");
        }

        private static PasswordVerification GetOldBlockPassworVerification()
        {
            PasswordVerification result;

            // With no password set there is nothing to confirm, so null is returned. Otherwise the
            // old entry is accepted if it matches the block password or is a valid reset code.
            if (IsBlockPasswordEmpty)
                result = null;
            else
            {
                result = delegate(string pwd)
	                {
	                    return new PasswordVerificationResult(BlockSettings.ValidateBlockPassword(pwd) ||
	                                                          BlockSettings.ValidatePasswordResetCode(pwd));
	                };
            }

            return result;
        }

        private static bool IsBlockPasswordEmpty
        {
            get
            {
                // Treats the block password as empty when an empty string passes
                // ValidateBlockPassword. GetTitle, the verification choice and the
                // before-and-after comparison in ApplyChanges all use this.
                return BlockSettings.ValidateBlockPassword(string.Empty);
            }
        }

        #endregion

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            // After the base cancel, any visible message from the text box validators is hidden.
            GuiValidationHelper.HideValidationMessageIfShown();
        }
    }
}
