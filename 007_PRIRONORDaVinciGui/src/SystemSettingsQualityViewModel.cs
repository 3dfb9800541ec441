/*
 * Loads the stored leveling, audit trail, electrostatic detection and reminder settings into
 * display strings, lets the user change them through selection lists and validated text fields,
 * and saves the changed values with audit trail entries. OnEnterContext gets the read-only static
 * detection service, creates the tolerance profile and automatic weight value child view models,
 * and calls ReloadAll, which fills the backing fields without raising setting changes.
 * ApplyChanges compares each value with its stored counterpart inside one transaction. Rollback
 * restores the audit trail flag, and DiscardChanges reloads. Tolerance profile editing and the sub
 * page move between views through ShowView and ViewNavigated handlers that remove themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Keeps each choice setting as a translated display string rather than a bool. The private
    /// IsTranslate helpers turn a string back into a bool only when it equals the translated true
    /// text, and the Is...Enabled properties then combine that result with standalone mode.
    /// </summary>
    public class SystemSettingsQualityViewModel : SystemSettingsContextViewModelBase
    {
        /// <summary>
        /// Bounds passed to both the text box validators registered in the constructor and the
        /// ValidationHelper checks in the four lead time and deadline setters, so changing a
        /// constant changes both checks.
        /// </summary>
        private const int MaxReminderTime = 400;
        private const int MinReminderTime = 0;

        /// <summary>
        /// Filled by the static constructor and handed to the base constructor. Because a static
        /// constructor runs before the first instance is built, every mapping exists before any
        /// instance uses the descriptor.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsQualityViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsQualityViewModel>();
        private static readonly ILog Log = LogManager.GetLogger(typeof(SystemSettingsQualityViewModel));

        private readonly IScreenInfoService _screenInfoService;

        /// <summary>
        /// Kept as the enum rather than a display string. LevelingWarning translates it on each
        /// read, and ApplyChanges compares it directly with the stored mode.
        /// </summary>
        private LevelingWarningMode _levelingWarning;
        /// <summary>
        /// Each choice field holds one of the texts produced by the matching ValueTranslator
        /// method, whether loaded by ReloadAll or picked in a selection list.
        /// </summary>
        private string _auditTrailMode;
        private string _balanceRecalibrationReminder;
        /// <summary>
        /// Lead time and deadline fields keep the text as typed. ReloadAll formats the stored
        /// integers with the localization culture, and ApplyChanges parses them back with the
        /// invariant culture.
        /// </summary>
        private string _balanceRecalibrationReminderLeadTime;
        private string _balanceCalibrationExpiryMeasures;
        private string _balanceCalibrationExpiryMeasuresDeadline;
        private string _testWeightReminderMode;
        private string _testWeightReminderLeadTime;
        /// <summary>
        /// Set at the start of every ApplyChanges to restore the audit trail flag captured before
        /// saving. Rollback runs it only when it is set.
        /// </summary>
        private Action _rollbackAction;
        private string _serviceReminder;
        private string _serviceReminderLeadTime;
        private string _subPageTitle;
        /// <summary>
        /// View key of the sub page last shown through ShowSubPage. OnSubPageNavigated and
        /// NavigateBackFromSubPage branch on it, and after returning it holds the quality content
        /// key.
        /// </summary>
        private string _shownSubPage;
        /// <summary>
        /// A new AutomaticWeightValueSettings is created on each OnEnterContext and handed to
        /// BeginEditSettings whenever the automatic weight value sub page opens.
        /// </summary>
        private ISettingsDataObject _originalAutomaticWeightValueSettings;
        private bool _cannotConfigureToleranceProfile;
        /// <summary>
        /// Id of the last warning box shown by CheckValidity. It stays Guid.Empty until a box has
        /// been shown, which is why the hide call is guarded.
        /// </summary>
        private Guid _invalidConfigurationMessageBoxId;
        private string _electrostaticDetectionMode;
        /// <summary>
        /// Read-only view used to read the current robust mode and the visibility flag. Writes need
        /// the exclusive lease from the resource manager below. Both fields are set in
        /// OnEnterContext and cleared in ReleaseResources.
        /// </summary>
        private IStaticDetectionService _readOnlyStaticDetectionService;
        private IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
        /// <summary>
        /// The constructor and ReloadAll each subscribe only while this is null. ReleaseResources
        /// unsubscribes and clears it, so entering the page again subscribes exactly once more.
        /// </summary>
        private IPermissionService _permissionService;

        #region Constructor and lifetime management
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "The method is unmaintainable because of a too high cyclomatic complexity.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "The method is unmaintainable because of a too high cyclomatic complexity.")]
        static SystemSettingsQualityViewModel()
        {
            // Base mappings come first, then this page's own. Entries with only a getter are
            // read-only to bindings. The five entries with a setter lambda (electrostatic mode,
            // three lead times and the deadline) can be written by the view, and the lambdas can
            // reach the private setter of ElectrostaticDetectionMode because they are declared
            // inside the class.
            MapSystemSettingsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("SubPageTitle", vm => vm.SubPageTitle);

            TypeDescriptor.MapProperty("LevelingWarning", vm => vm.LevelingWarning);
            TypeDescriptor.MapProperty("IsElectrostaticDetectionModeVisible", vm => vm.IsElectrostaticDetectionModeVisible);
            TypeDescriptor.MapProperty("IsElectrostaticDetectionModeLocked", vm => vm.IsElectrostaticDetectionModeLocked);
            TypeDescriptor.MapProperty("CannotConfigureLevelingWarning", vm => vm.CannotConfigureLevelingWarning);

            TypeDescriptor.MapProperty("GwpApprovedMode", vm => vm.GwpApprovedMode);
            TypeDescriptor.MapProperty("AuditTrailMode", vm => vm.AuditTrailMode);
            TypeDescriptor.MapProperty("IsAuditTrailModeVisible", vm => vm.IsAuditTrailModeVisible);
            TypeDescriptor.MapProperty("TestWeightReminderMode", vm => vm.TestWeightReminderMode);
            TypeDescriptor.MapProperty("IsTestWeightReminderEnabled", vm => vm.IsTestWeightReminderEnabled);

            TypeDescriptor.MapProperty("ToleranceProfilesListViewTitle", vm => vm.ToleranceProfilesListViewTitle);
            TypeDescriptor.MapProperty("ToleranceProfileEditorViewTitle", vm => vm.ToleranceProfileEditorViewTitle);
            TypeDescriptor.MapProperty("ToleranceProfileUnitsViewTitle", vm => vm.ToleranceProfileUnitsViewTitle);

            TypeDescriptor.MapProperty("BalanceRecalibrationReminder", vm => vm.BalanceRecalibrationReminder);
            TypeDescriptor.MapProperty("BalanceCalibrationExpiryMeasures", vm => vm.BalanceCalibrationExpiryMeasures);
            TypeDescriptor.MapProperty("ServiceReminder", vm => vm.ServiceReminder);
            TypeDescriptor.MapProperty("IsServiceReminderEnabled", vm => vm.IsServiceReminderEnabled);

            TypeDescriptor.MapProperty("CannotConfigureToleranceProfile", vm => vm.CannotConfigureToleranceProfile);

            TypeDescriptor.MapProperty("ElectrostaticDetectionMode", vm => vm.ElectrostaticDetectionMode, (vm, value) => vm.ElectrostaticDetectionMode = value);
            TypeDescriptor.MapProperty("TestWeightReminderLeadTime", vm => vm.TestWeightReminderLeadTime, (vm, value) => vm.TestWeightReminderLeadTime = value);
            TypeDescriptor.MapProperty("ServiceReminderLeadTime", vm => vm.ServiceReminderLeadTime, (vm, value) => vm.ServiceReminderLeadTime = value);
            TypeDescriptor.MapProperty("BalanceRecalibrationReminderLeadTime", vm => vm.BalanceRecalibrationReminderLeadTime, (vm, value) => vm.BalanceRecalibrationReminderLeadTime = value);
            TypeDescriptor.MapProperty("BalanceCalibrationExpiryMeasuresDeadline", vm => vm.BalanceCalibrationExpiryMeasuresDeadline, (vm, value) => vm.BalanceCalibrationExpiryMeasuresDeadline = value);

            // Commands are mapped as read-only values. The command objects are created per
            // instance in the constructor, so they exist before any binding reads them.
            TypeDescriptor.MapProperty("LevelingWarningCommand", vm => vm.LevelingWarningCommand);
            TypeDescriptor.MapProperty("ElectrostaticDetectionModeCommand", vm => vm.ElectrostaticDetectionModeCommand);
            TypeDescriptor.MapProperty("ShowToleranceProfilesCommand", vm => vm.ShowToleranceProfilesCommand);
            TypeDescriptor.MapProperty("ShowAutomaticWeightValueViewCommand", vm => vm.ShowAutomaticWeightValueViewCommand);
            TypeDescriptor.MapProperty("AuditTrailModeCommand", vm => vm.AuditTrailModeCommand);
            TypeDescriptor.MapProperty("TestWeightReminderModeCommand", vm => vm.TestWeightReminderModeCommand);

            TypeDescriptor.MapProperty("ToleranceProfilesListBackCommand", vm => vm.ToleranceProfilesListBackCommand);
            TypeDescriptor.MapProperty("ToleranceProfilesListAddCommand", vm => vm.ToleranceProfilesListAddCommand);
            TypeDescriptor.MapProperty("ToleranceProfileEditorConfirmCommand", vm => vm.ToleranceProfileEditorConfirmCommand);
            TypeDescriptor.MapProperty("ToleranceProfileEditorBackCommand", vm => vm.ToleranceProfileEditorBackCommand);
            TypeDescriptor.MapProperty("ToleranceProfileEditorDeleteCommand", vm => vm.ToleranceProfileEditorDeleteCommand);
            TypeDescriptor.MapProperty("ToleranceProfileEditorShowMinWeighCommand", vm => vm.ToleranceProfileEditorShowMinWeighCommand);
            TypeDescriptor.MapProperty("ToleranceProfilesEditorShowUnitsCommand", vm => vm.ToleranceProfilesEditorShowUnitsCommand);
            TypeDescriptor.MapProperty("ToleranceProfileUnitsBackCommand", vm => vm.ToleranceProfileUnitsBackCommand);
            TypeDescriptor.MapProperty("ToleranceProfileMinWeighBackCommand", vm => vm.ToleranceProfileMinWeighBackCommand);

            TypeDescriptor.MapProperty("BalanceCalibrationExpiryMeasuresCommand", vm => vm.BalanceCalibrationExpiryMeasuresCommand);
            TypeDescriptor.MapProperty("BalanceRecalibrationReminderCommand", vm => vm.BalanceRecalibrationReminderCommand);
            TypeDescriptor.MapProperty("ServiceReminderCommand", vm => vm.ServiceReminderCommand);
            TypeDescriptor.MapProperty("MoreCommand", vm => vm.MoreCommand);
        }

        public SystemSettingsQualityViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // Resolved once here. Most other services are resolved again on each use through the
            // service locator.
            _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
            // Each command is created with only its handler. Whether an action is allowed is
            // decided inside the handlers or by the bound Cannot... and Is...Locked properties.
            LevelingWarningCommand = new RelayCommand(HandleLevelingWarningCommand);
            ElectrostaticDetectionModeCommand = new RelayCommand(HandleElectrostaticDetectionModeCommand);
            ShowToleranceProfilesCommand = new RelayCommand(HandleShowToleranceProfilesCommand);
            ShowAutomaticWeightValueViewCommand = new RelayCommand(HandleShowAutomaticWeightValueViewCommand);
            AuditTrailModeCommand = new RelayCommand(HandleAuditTrailModeCommand);
            TestWeightReminderModeCommand = new RelayCommand(HandleTestWeightReminderModeCommand);
            ServiceReminderCommand = new RelayCommand(HandleServiceReminderCommand);
            BalanceRecalibrationReminderCommand = new RelayCommand(HandleBalanceRecalibrationReminderCommand);
            BalanceCalibrationExpiryMeasuresCommand = new RelayCommand(HandleBalanceCalibrationExpiryMeasuresCommand);
            ToleranceProfilesListBackCommand = new RelayCommand(HandleToleranceProfilesListBackCommand);
            ToleranceProfilesListAddCommand = new RelayCommand(HandleToleranceProfilesListAddCommand);
            ToleranceProfileEditorConfirmCommand = new RelayCommand(HandleToleranceProfileEditorConfirmCommand);
            ToleranceProfileEditorBackCommand = new RelayCommand(HandleToleranceProfileEditorBackCommand);
            ToleranceProfileEditorDeleteCommand = new RelayCommand(HandleToleranceProfileEditorDeleteCommand);
            ToleranceProfileEditorShowMinWeighCommand = new RelayCommand(HandleToleranceProfileEditorShowMinWeighCommand);
            ToleranceProfilesEditorShowUnitsCommand = new RelayCommand(HandleToleranceProfileEditorShowUnitsCommand);
            ToleranceProfileUnitsBackCommand = new RelayCommand(HandleToleranceProfileUnitsBackCommand);
            ToleranceProfileMinWeighBackCommand = new RelayCommand(HandleToleranceProfileMinWeighBackCommand);
            SubPageBackCommand = new RelayCommand(HandleSubPageBackCommand);
            SubPageConfirmCommand = new RelayCommand(HandleSubPageConfirmCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);

            // Guarded in the same way as the block in ReloadAll, so whichever runs first
            // subscribes and the other skips.
            if (_permissionService == null)
            {
                _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
                _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
            }

            // Validators are keyed by the name of the view text box. The four numeric fields use
            // the same MinReminderTime and MaxReminderTime bounds that the property setters check
            // again through ValidationHelper.
            RegisterValidator("TestWeightReminderLeadTimeTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinReminderTime, MaxReminderTime, intermediate));
            RegisterValidator("BalanceRecalibrationReminderLeadTimeTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinReminderTime, MaxReminderTime, intermediate));
            RegisterValidator("BalanceCalibrationExpiryMeasuresDeadlineTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinReminderTime, MaxReminderTime, intermediate));
            RegisterValidator("ServiceReminderLeadTimeTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinReminderTime, MaxReminderTime, intermediate));
            // These lambdas read SelectedToleranceProfile when they run, not when they are
            // registered. They therefore require a selected profile at validation time, because
            // with none selected the member access has no object to read.
            RegisterValidator("ToleranceProfileNameTextBox", (text, intermediate) => GuiValidationHelper.ValidateToleranceProfileName(ToleranceProfilesViewModel.SelectedToleranceProfile.ToleranceProfile, text, intermediate));
            RegisterValidator("ReadonlyIndicatorTextBox", (text, intermediate) => GuiValidationHelper.ValidateIndicatorText(ToleranceProfilesViewModel.SelectedToleranceProfile.IndicatorColor, text, intermediate));
            RegisterValidator("IndicatorTextBox", (text, intermediate) => GuiValidationHelper.ValidateIndicatorText(ToleranceProfilesViewModel.SelectedToleranceProfile.IndicatorColor, text, intermediate));
        }
        #endregion

        /// <summary>
        /// Looked up on every read, so lead times formatted by a later ReloadAll use whatever
        /// culture the localization service holds at that moment.
        /// </summary>
        private static CultureInfo CurrentCulture
        {
            get
            {
                return ServiceLocator.Default.GetInstance<ILocalization>().Culture;
            }
        }

        #region Properties
        /// <summary>
        /// Created in OnEnterContext and set back to null in ReleaseResources, so it is null
        /// outside that span.
        /// </summary>
        public ToleranceProfilesListNestedViewModel ToleranceProfilesViewModel { get; private set; }

        public SystemSettingsAutomaticWeightValueViewModel AutomaticWeightValueViewModel { get; private set; }

        public string SubPageTitle
        {
            get
            {
                return _subPageTitle;
            }

            private set
            {
                if (_subPageTitle != value)
                {
                    _subPageTitle = value;
                    OnPropertyChanged("SubPageTitle");
                }
            }
        }

        /// <summary>
        /// Read-only to bindings. The value changes only through HandleLevelingWarningCommand or
        /// ReloadAll, and each of these raises its own notification.
        /// </summary>
        public string LevelingWarning
        {
            get
            {
                return ValueTranslator.Translate(_levelingWarning);
            }
        }

        /// <summary>
        /// Resolves both services on every read. It returns true if any of these holds: not
        /// standalone, system configuration blocked, load cell inclination control Off, or the
        /// approved mode enabled. For example, a standalone balance with inclination control Off
        /// still returns true.
        /// </summary>
        public bool CannotConfigureLevelingWarning
        {
            get
            {
                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                IQualityStateService qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();

                return IsStandaloneMode == false
                    || CannotConfigureSystem
                    || loadcellSettings.InclinationControlBehavior == InclinationControlBehavior.Off
                    || qualityStateService.GwpApprovedModeEnabled;
            }
        }

        /// <summary>
        /// Routes real changes through OnSettingChanged, as every user-editable value on this page
        /// does, while display-only values such as SubPageTitle use OnPropertyChanged.
        /// </summary>
        public string ElectrostaticDetectionMode
        {
            get
            {
                return _electrostaticDetectionMode;
            }

            private set
            {
                if (_electrostaticDetectionMode != value)
                {
                    _electrostaticDetectionMode = value;
                    OnSettingChanged("ElectrostaticDetectionMode");
                }
            }
        }

        /// <summary>
        /// Reads the read-only static detection service, so it works only between OnEnterContext
        /// and ReleaseResources.
        /// </summary>
        public bool IsElectrostaticDetectionModeVisible
        {
            get
            {
                return _readOnlyStaticDetectionService.IsSupportedByBalanceModel;
            }
        }

        /// <summary>
        /// Locked when system configuration is blocked or the inherited permission flag is false.
        /// Unlike CannotConfigureLevelingWarning, it does not depend on standalone mode.
        /// </summary>
        public bool IsElectrostaticDetectionModeLocked
        {
            get
            {
                return CannotConfigureSystem || HasLabXUserSettingsPermissions == false;
            }
        }

        /// <summary>
        /// Display only: the approved mode is shown on this page, but ApplyChanges never writes it.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding requires an instance property.")]
        public string GwpApprovedMode
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(SystemSettings.QualityManagement.GwpApprovedModeEnabled);
            }
        }

        public string AuditTrailMode
        {
            get
            {
                return _auditTrailMode;
            }

            private set
            {
                if (_auditTrailMode != value)
                {
                    _auditTrailMode = value;
                    OnSettingChanged("AuditTrailMode");
                }
            }
        }

        /// <summary>
        /// Shown only in standalone mode and only when the screen info service reports that the
        /// terminal is not an XSR terminal.
        /// </summary>
        public bool IsAuditTrailModeVisible
        {
            get
            {
                return _screenInfoService.IsXsrTerminal == false
                    && IsStandaloneMode;
            }
        }

        /// <summary>
        /// A new reminder choice also changes IsServiceReminderEnabled, so that dependent
        /// notification is raised along with the setting change.
        /// </summary>
        public string ServiceReminder
        {
            get
            {
                return _serviceReminder;
            }

            private set
            {
                if (_serviceReminder != value)
                {
                    _serviceReminder = value;
                    OnSettingChanged("ServiceReminder");
                    OnPropertyChanged("IsServiceReminderEnabled");
                }
            }
        }

        public string BalanceRecalibrationReminder
        {
            get
            {
                return _balanceRecalibrationReminder;
            }

            private set
            {
                if (_balanceRecalibrationReminder != value)
                {
                    _balanceRecalibrationReminder = value;
                    OnSettingChanged("BalanceRecalibrationReminder");
                    OnPropertyChanged("IsBalanceRecalibrationReminderEnabled");
                }
            }
        }

        /// <summary>
        /// Combines the chosen text with standalone mode. Example: with the translated true text
        /// selected while not standalone, this yields false, and ApplyChanges then stores false for
        /// ServiceReminderEnabled even though the list shows the reminder on. The other
        /// Is...Enabled properties behave the same way.
        /// </summary>
        public bool IsServiceReminderEnabled
        {
            get
            {
                return IsTranslateReminder(ServiceReminder) && IsStandaloneMode;
            }
        }

        public string ServiceReminderLeadTime
        {
            get
            {
                return _serviceReminderLeadTime;
            }

            // Rejects any text for which the helper returns a message. The backing field stays
            // unchanged, and a change notification is queued on the dispatcher so the binding
            // reads the last accepted value again once the current update has finished. The
            // IsDisposed check skips that late notification if the page was torn down in the
            // meantime.
            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinReminderTime, MaxReminderTime)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("ServiceReminderLeadTime");
                        }
                    });
                    return;
                }

                // Accepted text is stored exactly as typed and counts as a change only if it
                // differs as a string. Example: "05" differs from "5" here, yet both parse to 5 in
                // ApplyChanges, so no audit entry follows.
                if (_serviceReminderLeadTime != value)
                {
                    _serviceReminderLeadTime = value;
                    OnSettingChanged("ServiceReminderLeadTime");
                }
            }
        }

        public bool IsBalanceRecalibrationReminderEnabled
        {
            get
            {
                return IsTranslateReminder(BalanceRecalibrationReminder) && IsStandaloneMode;
            }
        }

        public string BalanceRecalibrationReminderLeadTime
        {
            get
            {
                return _balanceRecalibrationReminderLeadTime;
            }

            set
            {
                // Same reject-and-refresh pattern as ServiceReminderLeadTime.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinReminderTime, MaxReminderTime)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("BalanceRecalibrationReminderLeadTime");
                        }
                    });
                    return;
                }

                if (_balanceRecalibrationReminderLeadTime != value)
                {
                    _balanceRecalibrationReminderLeadTime = value;
                    OnSettingChanged("BalanceRecalibrationReminderLeadTime");
                }
            }
        }

        public string BalanceCalibrationExpiryMeasures
        {
            get
            {
                return _balanceCalibrationExpiryMeasures;
            }

            private set
            {
                if (_balanceCalibrationExpiryMeasures != value)
                {
                    _balanceCalibrationExpiryMeasures = value;
                    OnSettingChanged("BalanceCalibrationExpiryMeasures");
                    OnPropertyChanged("IsBalanceCalibrationExpiryMeasuresEnabled");
                }
            }
        }

        /// <summary>
        /// Uses its own translator pair, so the text must come from
        /// TranslateBalanceCalibrationExpiryMeasures, not from the reminder texts.
        /// </summary>
        public bool IsBalanceCalibrationExpiryMeasuresEnabled
        {
            get
            {
                return IsTranslateBalanceCalibrationExpiryMeasures(BalanceCalibrationExpiryMeasures) && IsStandaloneMode;
            }
        }

        public string BalanceCalibrationExpiryMeasuresDeadline
        {
            get
            {
                return _balanceCalibrationExpiryMeasuresDeadline;
            }

            set
            {
                // Same reject-and-refresh pattern as ServiceReminderLeadTime.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinReminderTime, MaxReminderTime)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("BalanceCalibrationExpiryMeasuresDeadline");
                        }
                    });
                    return;
                }

                if (_balanceCalibrationExpiryMeasuresDeadline != value)
                {
                    _balanceCalibrationExpiryMeasuresDeadline = value;
                    OnSettingChanged("BalanceCalibrationExpiryMeasuresDeadline");
                }
            }
        }

        public string TestWeightReminderMode
        {
            get
            {
                return _testWeightReminderMode;
            }

            private set
            {
                if (_testWeightReminderMode != value)
                {
                    _testWeightReminderMode = value;
                    OnSettingChanged("TestWeightReminderMode");
                    OnPropertyChanged("IsTestWeightReminderEnabled");
                }
            }
        }

        /// <summary>
        /// Like the other Is...Enabled properties, this is false outside standalone mode. In
        /// ApplyChanges it also decides whether the typed lead time is saved at all.
        /// </summary>
        public bool IsTestWeightReminderEnabled
        {
            get
            {
                return IsTranslateTestWeightReminderMode(TestWeightReminderMode) && IsStandaloneMode;
            }
        }

        public string TestWeightReminderLeadTime
        {
            get
            {
                return _testWeightReminderLeadTime;
            }

            set
            {
                // Same reject-and-refresh pattern as ServiceReminderLeadTime.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinReminderTime, MaxReminderTime)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("TestWeightReminderLeadTime");
                        }
                    });
                    return;
                }

                if (_testWeightReminderLeadTime != value)
                {
                    _testWeightReminderLeadTime = value;
                    OnSettingChanged("TestWeightReminderLeadTime");
                }
            }
        }

        /// <summary>
        /// Each title is rebuilt on every read as "&lt;host title&gt; - &lt;page title&gt;" from
        /// translated resource keys, so it follows the current language.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding requires an instance property.")]
        public string ToleranceProfilesListViewTitle
        {
            get
            {
                return StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsToleranceProfilesListViewTitle}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding requires an instance property.")]
        public string ToleranceProfileEditorViewTitle
        {
            get
            {
                return StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewTitle}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding requires an instance property.")]
        public string ToleranceProfileUnitsViewTitle
        {
            get
            {
                return StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitsViewTitle}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding requires an instance property.")]
        public string ToleranceProfileMinWeighViewTitle
        {
            get
            {
                return StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewTitle}"));
            }
        }

        public ICommand LevelingWarningCommand { get; private set; }

        public RelayCommand ElectrostaticDetectionModeCommand { get; private set; }

        public RelayCommand ShowToleranceProfilesCommand { get; private set; }

        public RelayCommand ShowAutomaticWeightValueViewCommand { get; private set; }

        public RelayCommand AuditTrailModeCommand { get; private set; }

        public RelayCommand ServiceReminderCommand { get; private set; }

        public RelayCommand BalanceRecalibrationReminderCommand { get; private set; }

        public RelayCommand BalanceCalibrationExpiryMeasuresCommand { get; private set; }

        public RelayCommand TestWeightReminderModeCommand { get; private set; }

        public RelayCommand ToleranceProfilesListBackCommand { get; private set; }

        public RelayCommand ToleranceProfilesListAddCommand { get; private set; }

        public RelayCommand ToleranceProfileEditorConfirmCommand { get; private set; }

        public RelayCommand ToleranceProfileEditorBackCommand { get; private set; }

        public RelayCommand ToleranceProfileEditorDeleteCommand { get; private set; }

        public RelayCommand ToleranceProfileEditorShowMinWeighCommand { get; private set; }

        public RelayCommand ToleranceProfilesEditorShowUnitsCommand { get; private set; }

        public RelayCommand ToleranceProfileUnitsBackCommand { get; private set; }

        public RelayCommand ToleranceProfileMinWeighBackCommand { get; private set; }

        public ICommand SubPageBackCommand { get; private set; }

        public ICommand SubPageConfirmCommand { get; private set; }

        public ICommand MoreCommand { get; private set; }

        /// <summary>
        /// ReloadAll and the permission-changed handler set this from the tolerance profile
        /// configuration permission. CalculateCanBeDeleted reads it only when a profile is
        /// selected, so in this class a later permission change does not update the CanBeDeleted of
        /// a profile that is already open.
        /// </summary>
        public bool CannotConfigureToleranceProfile
        {
            get
            {
                return _cannotConfigureToleranceProfile;
            }

            set
            {
                if (_cannotConfigureToleranceProfile == value)
                {
                    return;
                }

                _cannotConfigureToleranceProfile = value;
                OnPropertyChanged("CannotConfigureToleranceProfile");
            }
        }
        #endregion

        #region Lifetime

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base entry runs first. The static detection service is fetched before ReloadAll
            // because ReloadAll reads the robust mode from it.
            base.OnEnterContext(navigationTicket);

            _staticDetectionServiceResourceManager = ServiceLocator.Default.GetInstance<IResourceManager<IStaticDetectionService>>();
            _readOnlyStaticDetectionService = _staticDetectionServiceResourceManager.ReadOnlyResource;

            // Both children are created new on every entry and registered with AddChildViewModel.
            // ReleaseResources detaches and disposes them.
            ToleranceProfilesViewModel = new ToleranceProfilesListNestedViewModel(NavigationRoot);
            ToleranceProfilesViewModel.PropertyChanged += OnToleranceProfilesListNestedViewModelPropertyChanged;

            AutomaticWeightValueViewModel = new SystemSettingsAutomaticWeightValueViewModel(NavigationRoot);
            // Cleared right after construction so the child starts with no pending changes.
            AutomaticWeightValueViewModel.ResetHasChanges();
            _originalAutomaticWeightValueSettings = new AutomaticWeightValueSettings();

            AddChildViewModel(ToleranceProfilesViewModel);
            AddChildViewModel(AutomaticWeightValueViewModel);

            // Runs after the children exist and before the views are shown, so the first render
            // already sees the stored values.
            ReloadAll();

            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsBalanceViewContentQuality}"));

            // The content view is shown with the caller's ticket, and the boundary view with a
            // default ticket.
            ShowView(ViewKeys.SystemSettingsQualityContent, navigationTicket);
            ShowView(ViewKeys.SystemSettingsQualityBoundary, new NavigationTicket());
        }

        protected override void ApplyChanges()
        {
            // Captured before the transaction, because the flag is written twice inside it and
            // Rollback must restore the value from before both writes.
            bool backupOfAuditTrailFlag = HistorySettings.General.AuditTrailEnabled;
            _rollbackAction = () => HistorySettings.General.AuditTrailEnabled = backupOfAuditTrailFlag;

            IStaticDetectionService staticDetectionService;
            // The static detection service can only be written through an exclusive lease; if
            // another user holds it (for example a running detection), nothing on this page is
            // saved and the save fails, so the caller rolls the page back to the stored values.
            bool acquiredStaticDetect = _staticDetectionServiceResourceManager.TryAcquireExclusive(out staticDetectionService);
            if (!acquiredStaticDetect)
            {
                Log.Error("Static detection resources cannot be acquired. Possible electrostatic detection is running.");
                throw new InvalidOperationException("Static detection resources cannot be acquired.");
            }

            // Every read and write below happens in one transaction delegate. Each setting is
            // compared with its stored value and written only if it differs, and its old and new
            // values go into one of four lists that later become separate audit trail entries.
            SaveWithinTransaction(
                () =>
                {
                    var balanceSettings = SystemSettings.Balance;

                    var mainLogEntries = new List<AuditTrailParameter>();
                    var electrostaticLogEntries = new List<AuditTrailParameter>();
                    var auditTrailLogEntries = new List<AuditTrailParameter>();
                    var remindersLogEntries = new List<AuditTrailParameter>();

                    IQualityManagementSettings qualityManagementSettings = SystemSettings.QualityManagement;
                    IServiceSettings serviceSettings = SystemSettings.Service;

                    #region Audit trail
                    // The flag is first set to old OR new, so it reads enabled while the entries
                    // below are added whenever either state is on. Its final value is written by
                    // the closing step. Example: with old true and new false it stays true through
                    // every AddEntry and is set false at the end. With old false and new true it
                    // turns true at once.
                    bool oldAuditTrailEnabled = HistorySettings.General.AuditTrailEnabled;
                    bool auditTrailEnabled = ValueTranslator.TranslateActiveInactive(AuditTrailMode);
                    HistorySettings.General.AuditTrailEnabled = oldAuditTrailEnabled || auditTrailEnabled;
                    if (oldAuditTrailEnabled != auditTrailEnabled)
                    {
                        auditTrailLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "AuditTrailEnabled",
                            oldAuditTrailEnabled,
                            auditTrailEnabled));
                    }

                    #endregion

                    // The stored mode is read through GetLevelingWarningMode both for the
                    // comparison and for the old value in the log entry, before the
                    // LevelingWarning setting is overwritten.
                    if (balanceSettings.GetLevelingWarningMode() != _levelingWarning)
                    {
                        mainLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "LevelingWarning",
                            balanceSettings.GetLevelingWarningMode(),
                            _levelingWarning));
                        balanceSettings.LevelingWarning = _levelingWarning;
                    }

                    #region Electrostatic detection

                    // The old value comes from the read-only view, while the write goes through
                    // the exclusive lease acquired above, which must still be held at this point.
                    bool oldValue = _readOnlyStaticDetectionService.RobustStaticDetectionModeEnabled;
                    bool newValue = IsTranslateRobustStaticDetectionMode(ElectrostaticDetectionMode);

                    if (oldValue != newValue)
                    {
                        electrostaticLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "RobustStaticDetectionModeEnabled",
                            oldValue,
                            newValue));

                        staticDetectionService.RobustStaticDetectionModeEnabled = newValue;
                    }
                    #endregion Electrostatic detection

                    #region Reminders

                    // Writes IsServiceReminderEnabled, which already includes standalone mode. The
                    // calibration reminder and blocking flags below work the same way.
                    if (serviceSettings.ServiceReminderEnabled != IsServiceReminderEnabled)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "ServiceReminderEnabled",
                            serviceSettings.ServiceReminderEnabled,
                            IsServiceReminderEnabled));
                        serviceSettings.ServiceReminderEnabled = IsServiceReminderEnabled;
                    }

                    // Parsed with the invariant culture and compared as integers, so text "05" and
                    // a stored 5 are equal and produce no entry.
                    int newServiceReminderLeadTime = int.Parse(ServiceReminderLeadTime, CultureInfo.InvariantCulture);
                    if (serviceSettings.ServiceReminderLeadTime != newServiceReminderLeadTime)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "ServiceReminderLeadTime",
                            serviceSettings.ServiceReminderLeadTime,
                            newServiceReminderLeadTime));
                        serviceSettings.ServiceReminderLeadTime = newServiceReminderLeadTime;
                    }

                    if (qualityManagementSettings.CalibrationReminderEnabled != IsBalanceRecalibrationReminderEnabled)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "CalibrationReminderEnabled",
                            qualityManagementSettings.CalibrationReminderEnabled,
                            IsBalanceRecalibrationReminderEnabled));
                        qualityManagementSettings.CalibrationReminderEnabled = IsBalanceRecalibrationReminderEnabled;
                    }

                    int newCalibrationReminderLeadTime = int.Parse(BalanceRecalibrationReminderLeadTime, CultureInfo.InvariantCulture);
                    if (qualityManagementSettings.CalibrationReminderLeadTime != newCalibrationReminderLeadTime)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "CalibrationReminderLeadTime",
                            qualityManagementSettings.CalibrationReminderLeadTime,
                            newCalibrationReminderLeadTime));
                        qualityManagementSettings.CalibrationReminderLeadTime = newCalibrationReminderLeadTime;
                    }

                    if (qualityManagementSettings.CalibrationBlockingEnabled != IsBalanceCalibrationExpiryMeasuresEnabled)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "CalibrationBlockingEnabled",
                            qualityManagementSettings.CalibrationBlockingEnabled,
                            IsBalanceCalibrationExpiryMeasuresEnabled));
                        qualityManagementSettings.CalibrationBlockingEnabled = IsBalanceCalibrationExpiryMeasuresEnabled;
                    }

                    int newCalibrationBlockingDeadline = int.Parse(BalanceCalibrationExpiryMeasuresDeadline, CultureInfo.InvariantCulture);
                    if (qualityManagementSettings.CalibrationBlockingDeadline != newCalibrationBlockingDeadline)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "CalibrationBlockingDeadline",
                            qualityManagementSettings.CalibrationBlockingDeadline,
                            newCalibrationBlockingDeadline));
                        qualityManagementSettings.CalibrationBlockingDeadline = newCalibrationBlockingDeadline;
                    }

                    // The test weight lead time is parsed and stored only while that reminder is
                    // enabled. With it off, the stored lead time is kept whatever the text field
                    // holds.
                    if (IsTestWeightReminderEnabled)
                    {
                        int newTestWeightReminderLeadTime = int.Parse(TestWeightReminderLeadTime, CultureInfo.InvariantCulture);
                        if (qualityManagementSettings.TestWeightReminderLeadTime != newTestWeightReminderLeadTime)
                        {
                            remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                                "TestWeightReminderLeadTime",
                                qualityManagementSettings.TestWeightReminderLeadTime,
                                newTestWeightReminderLeadTime));

                            qualityManagementSettings.TestWeightReminderLeadTime = newTestWeightReminderLeadTime;
                        }
                    }

                    // The enabled flag is compared and written after the lead time, and each gets
                    // its own audit parameter in the reminders list.
                    if (qualityManagementSettings.TestWeightReminderEnabled != IsTestWeightReminderEnabled)
                    {
                        remindersLogEntries.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "TestWeightReminderEnabled",
                            qualityManagementSettings.TestWeightReminderEnabled,
                            IsTestWeightReminderEnabled));

                        qualityManagementSettings.TestWeightReminderEnabled = IsTestWeightReminderEnabled;
                    }

                    #endregion Reminders

                    // An entry is added only for a non-empty list, in a fixed order: audit trail,
                    // leveling, electrostatic detection, reminders. A save with no differences
                    // adds no entry.
                    if (auditTrailLogEntries.Count > 0)
                    {
                        var auditTrailEntry = new AuditTrailEntry(
                            "{SystemSettingsAuditTrailActionAuditTrail}",
                            ActionType.Modified,
                            auditTrailLogEntries);
                        AuditTrail.AddEntry(auditTrailEntry);
                    }

                    if (mainLogEntries.Count > 0)
                    {
                        AuditTrail.AddEntry(new AuditTrailEntry(
                            "{SystemSettingsAuditTrailLevelControlSettings}",
                            ActionType.Modified,
                            mainLogEntries));
                    }

                    if (electrostaticLogEntries.Count > 0)
                    {
                        AuditTrail.AddEntry(new AuditTrailEntry(
                            "{SystemSettingsElectrostaticDetectionModeChanged}",
                            ActionType.Modified,
                            electrostaticLogEntries));
                    }

                    if (remindersLogEntries.Count > 0)
                    {
                        var reminderAuditTrailEntry = new AuditTrailEntry(
                            "{SystemSettingsAuditTrailActionReminders}",
                            ActionType.Modified,
                            remindersLogEntries);
                        AuditTrail.AddEntry(reminderAuditTrailEntry);
                    }

                    // Written only when the value changed. Otherwise the OR step left the flag at
                    // old OR old, which already equals the new value.
                    if (oldAuditTrailEnabled != auditTrailEnabled)
                    {
                        HistorySettings.General.AuditTrailEnabled = auditTrailEnabled;
                    }
                });

            // Returns the exclusive lease once the transaction delegate has finished, so the
            // static detection service can be acquired again.
            if (staticDetectionService != null)
            {
                _staticDetectionServiceResourceManager.Release(staticDetectionService);
            }
        }

        public override void OnApplyChanges()
        {
            // After the base handling, the content view is hidden when the leveling monitor
            // reports that method or test execution is not allowed.
            base.OnApplyChanges();

            ILevelingMonitor levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
            if (!levelingMonitor.MethodOrTestExecutionAllowed)
            {
                HideView(ViewKeys.SystemSettingsQualityContent);
            }
        }

        protected override void Rollback()
        {
            // Restores the audit trail flag captured by the last ApplyChanges before the base
            // rollback runs. Before the first save there is nothing to restore.
            if (_rollbackAction != null)
            {
                _rollbackAction();
            }

            base.Rollback();
        }

        protected override void DiscardChanges()
        {
            // Discarding reloads every backing field from the stored settings and raises one
            // notification for all properties.
            ReloadAll();
        }

        public override bool OnValidityChecked()
        {
            return CheckValidity();
        }

        /// <summary>
        /// Checks only the selected tolerance profile. With no child view model or no selection it
        /// returns true. On the first rule that fails, it shows a warning box and returns false.
        /// </summary>
        private bool CheckValidity()
        {
            if (ToleranceProfilesViewModel != null
                && ToleranceProfilesViewModel.SelectedToleranceProfile != null
                && string.IsNullOrEmpty(ToleranceProfilesViewModel.SelectedToleranceProfile.Name))
            {
                // An earlier warning box, if one was shown, is hidden before the empty-name
                // warning opens.
                if (_invalidConfigurationMessageBoxId != Guid.Empty)
                {
                    ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().HideMessageBox(_invalidConfigurationMessageBoxId);
                }

                _invalidConfigurationMessageBoxId = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewEmptyNameMessageBoxMessage}"));
                return false;
            }

            // Indicator text is required only for colors other than Black. For example, Black with
            // empty text passes, while any other color with empty text fails.
            if (ToleranceProfilesViewModel != null
                && ToleranceProfilesViewModel.SelectedToleranceProfile != null
                && ToleranceProfilesViewModel.SelectedToleranceProfile.IndicatorColor != IndicatorColor.Black
                && string.IsNullOrEmpty(ToleranceProfilesViewModel.SelectedToleranceProfile.IndicatorText))
            {
                _invalidConfigurationMessageBoxId = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
                    MessageBoxIcon.Warning,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileIndicatorTextNotSetValidationMessage}"));
                return false;
            }

            return true;
        }

        protected override void ReleaseResources()
        {
            // Each child is detached, unsubscribed and disposed, then set to null so the null
            // checks in CheckValidity skip it.
            if (ToleranceProfilesViewModel != null)
            {
                RemoveChildViewModel(ToleranceProfilesViewModel);
                ToleranceProfilesViewModel.PropertyChanged -= OnToleranceProfilesListNestedViewModelPropertyChanged;
                ToleranceProfilesViewModel.Dispose();
                ToleranceProfilesViewModel = null;
            }

            if (AutomaticWeightValueViewModel != null)
            {
                RemoveChildViewModel(AutomaticWeightValueViewModel);
                // Pending changes on the child are cleared before disposal, matching the reset
                // done when it was created.
                AutomaticWeightValueViewModel.ResetHasChanges();
                AutomaticWeightValueViewModel.Dispose();
                AutomaticWeightValueViewModel = null;
            }

            // Only the references are dropped here. ApplyChanges acquires and releases its own
            // exclusive lease, so no lease is held between saves.
            _readOnlyStaticDetectionService = null;
            _staticDetectionServiceResourceManager = null;

            if (_permissionService != null)
            {
                _permissionService.CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
                _permissionService = null;
            }
        }

        /// <summary>
        /// Writes the backing fields directly instead of through the setters, so loading raises no
        /// OnSettingChanged. The single notification at the end refreshes every binding.
        /// </summary>
        private void ReloadAll()
        {
            _levelingWarning = SystemSettings.Balance.GetLevelingWarningMode();

            // Also pushes the stored mode to the leveling monitor, so discarding an unsaved
            // leveling choice resets the monitor too.
            ServiceLocator.Default.GetInstance<ILevelingMonitor>().WarningMode = _levelingWarning;

            _electrostaticDetectionMode = ValueTranslator.TranslateRobustStaticDetectionMode(_readOnlyStaticDetectionService.RobustStaticDetectionModeEnabled);

            _auditTrailMode = ValueTranslator.TranslateActiveInactive(HistorySettings.General.AuditTrailEnabled);
            _serviceReminder = ValueTranslator.TranslateReminder(SystemSettings.Service.ServiceReminderEnabled);
            // Stored integers are formatted with the localization culture for display in the text
            // fields.
            _serviceReminderLeadTime = SystemSettings.Service.ServiceReminderLeadTime.ToString(CurrentCulture);
            _balanceRecalibrationReminder = ValueTranslator.TranslateReminder(SystemSettings.QualityManagement.CalibrationReminderEnabled);
            _balanceRecalibrationReminderLeadTime = SystemSettings.QualityManagement.CalibrationReminderLeadTime.ToString(CurrentCulture);
            _balanceCalibrationExpiryMeasures = ValueTranslator.TranslateBalanceCalibrationExpiryMeasures(SystemSettings.QualityManagement.CalibrationBlockingEnabled);
            _balanceCalibrationExpiryMeasuresDeadline = SystemSettings.QualityManagement.CalibrationBlockingDeadline.ToString(CurrentCulture);
            _testWeightReminderMode = ValueTranslator.TranslateTestWeightReminderMode(SystemSettings.QualityManagement.TestWeightReminderEnabled);
            _testWeightReminderLeadTime = SystemSettings.QualityManagement.TestWeightReminderLeadTime.ToString(CurrentCulture);

            if (_permissionService == null)
            {
                _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
                _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
            }

            // The permission is refreshed on every reload as well as on each permission-changed
            // event.
            CannotConfigureToleranceProfile = !_permissionService.IsPermitted(Operation.BalanceToleranceProfileConfiguration);
            // A null property name, by the INotifyPropertyChanged convention, tells listeners that
            // all properties changed.
            OnPropertyChanged((string)null);
        }

        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            CannotConfigureToleranceProfile = !_permissionService.IsPermitted(Operation.BalanceToleranceProfileConfiguration);
        }

        /// <summary>
        /// Opens the editor only when a profile becomes selected. Clearing the selection, as the
        /// confirm handler does, leads to no navigation. CanBeDeleted is set before the editor view
        /// is shown.
        /// </summary>
        private void OnToleranceProfilesListNestedViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            switch (eventArgs.PropertyName)
            {
                case "SelectedToleranceProfile":
                    if (ToleranceProfilesViewModel.SelectedToleranceProfile != null)
                    {
                        ToleranceProfilesViewModel.SelectedToleranceProfile.CanBeDeleted = CalculateCanBeDeleted();
                        ShowView(ViewKeys.SystemSettingsToleranceProfileEditorContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
                        ShowView(ViewKeys.SystemSettingsToleranceProfileEditorBoundary, new NavigationTicket());
                    }
                    break;
            }
        }

        /// <summary>
        /// A profile can be deleted only if configuration is permitted, it is not the last profile,
        /// and it is not locked by the approved mode.
        /// </summary>
        private bool CalculateCanBeDeleted()
        {
            return !CannotConfigureToleranceProfile && !IsLastToleranceProfile() && !HasGwpConstraints();
        }

        /// <summary>
        /// A count of one or less counts as last. For example, a list holding a single profile
        /// reports true, so that profile cannot be deleted.
        /// </summary>
        private bool IsLastToleranceProfile()
        {
            return ToleranceProfilesViewModel.ToleranceProfiles.Count <= 1;
        }

        /// <summary>
        /// Needs a selected profile. It is called only from the selection handler after that
        /// handler's null check.
        /// </summary>
        private bool HasGwpConstraints()
        {
            return ToleranceProfilesViewModel.SelectedToleranceProfile.ToleranceProfile.IsGwpLocked;
        }

        private void HandleLevelingWarningCommand()
        {
            // Maps each translated label to its mode because the selection list returns the chosen
            // label. Three modes are offered, and the lookup in the callback relies on the label
            // being one of these keys.
            var actions = new Dictionary<string, LevelingWarningMode>
            {
                { ValueTranslator.Translate(LevelingWarningMode.On), LevelingWarningMode.On },
                { ValueTranslator.Translate(LevelingWarningMode.Simple), LevelingWarningMode.Simple },
                { ValueTranslator.Translate(LevelingWarningMode.SimpleWarningOnlyOnWeighingAction), LevelingWarningMode.SimpleWarningOnlyOnWeighingAction }
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsInstrumentViewContentLevelingWarning}"), actions.Keys, ValueTranslator.Translate(_levelingWarning), (groupName, isInputAccepted) =>
            {
                // An empty label means nothing was chosen, so the current mode stays.
                if (string.IsNullOrEmpty(groupName))
                {
                    return;
                }

                // LevelingWarning has no setter, so the field is written here and OnSettingChanged
                // is raised by hand, but only for a different mode.
                if (_levelingWarning != actions[groupName])
                {
                    _levelingWarning = actions[groupName];
                    OnSettingChanged("LevelingWarning");
                }
            });
        }

        private void HandleElectrostaticDetectionModeCommand()
        {
            // Offered in false, true order. The chosen text is stored unchanged and turned back
            // into a bool by IsTranslateRobustStaticDetectionMode when saving.
            var actions = new List<string>
            {
                ValueTranslator.TranslateRobustStaticDetectionMode(false),
                ValueTranslator.TranslateRobustStaticDetectionMode(true)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityContentViewElectrostaticDetectionTitle}"), actions, ElectrostaticDetectionMode, (s, isInputAccepted) =>
            {
                // Empty or unchanged picks are ignored, so choosing the current value raises no
                // setting change. The other selection handlers follow the same rule.
                if (string.IsNullOrEmpty(s) || ElectrostaticDetectionMode == s)
                {
                    return;
                }

                ElectrostaticDetectionMode = s;
            });
        }

        private void HandleAuditTrailModeCommand()
        {
            // This list starts with the active text, while the other two-choice lists start with
            // false.
            var actions = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityViewContentAuditTrailMode}"), actions, AuditTrailMode, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || AuditTrailMode == s)
                {
                    return;
                }

                AuditTrailMode = s;
            });
        }

        private void HandleServiceReminderCommand()
        {
            var actions = new List<string>
            {
                ValueTranslator.TranslateReminder(false),
                ValueTranslator.TranslateReminder(true)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityViewContentServiceReminder}"), actions, ServiceReminder, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || ServiceReminder == s)
                {
                    return;
                }

                ServiceReminder = s;
            });
        }

        private void HandleBalanceRecalibrationReminderCommand()
        {
            var actions = new List<string>
            {
                ValueTranslator.TranslateReminder(false),
                ValueTranslator.TranslateReminder(true)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityViewContentBalanceRecalibrationReminder}"), actions, BalanceRecalibrationReminder, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || BalanceRecalibrationReminder == s)
                {
                    return;
                }

                BalanceRecalibrationReminder = s;
            });
        }

        private void HandleBalanceCalibrationExpiryMeasuresCommand()
        {
            var actions = new List<string>
            {
                ValueTranslator.TranslateBalanceCalibrationExpiryMeasures(false),
                ValueTranslator.TranslateBalanceCalibrationExpiryMeasures(true)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasures}"), actions, BalanceCalibrationExpiryMeasures, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || BalanceCalibrationExpiryMeasures == s)
                {
                    return;
                }

                BalanceCalibrationExpiryMeasures = s;
            });
        }

        private void HandleTestWeightReminderModeCommand()
        {
            var actions = new List<string>
            {
                ValueTranslator.TranslateTestWeightReminderMode(false),
                ValueTranslator.TranslateTestWeightReminderMode(true)
            };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsQualityViewContentTestWeightReminderMode}"), actions, TestWeightReminderMode, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || TestWeightReminderMode == s)
                {
                    return;
                }

                TestWeightReminderMode = s;
            });
        }

        /// <summary>
        /// Each helper is true only for the exact translated true text. Any other string, including
        /// null, gives false.
        /// </summary>
        private static bool IsTranslateRobustStaticDetectionMode(string text)
        {
            return text == ValueTranslator.TranslateRobustStaticDetectionMode(true);
        }

        private static bool IsTranslateReminder(string text)
        {
            return text == ValueTranslator.TranslateReminder(true);
        }

        private static bool IsTranslateBalanceCalibrationExpiryMeasures(string text)
        {
            return text == ValueTranslator.TranslateBalanceCalibrationExpiryMeasures(true);
        }

        private static bool IsTranslateTestWeightReminderMode(string text)
        {
            return text == ValueTranslator.TranslateTestWeightReminderMode(true);
        }

        private void HandleShowToleranceProfilesCommand()
        {
            // The busy indicator is shown and ViewNavigated subscribed before the views switch, so
            // the handler is in place when the list content appears.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
            NavigationRoot.ViewNavigated += ToleranceProfileListShownHandler;

            // Queued on the dispatcher, so this handler returns before the list views are shown.
            Application.Current.Dispatcher.BeginInvoke(() =>
                                            {
                                                ShowView(ViewKeys.SystemSettingsToleranceProfilesListContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
                                                ShowView(ViewKeys.SystemSettingsToleranceProfilesListBoundary, new NavigationTicket());
                                            });
        }

        /// <summary>
        /// Ignores every other navigation. Once the list content has been shown, it hides the busy
        /// indicator and unsubscribes itself.
        /// </summary>
        private void ToleranceProfileListShownHandler(object sender, NavigatedEventArgs args)
        {
            if (args.NavigationType == NavigationType.ShowView
                && args.ViewKey == ViewKeys.SystemSettingsToleranceProfilesListContent)
            {
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                NavigationRoot.ViewNavigated -= ToleranceProfileListShownHandler;
            }
        }

        private void HandleShowAutomaticWeightValueViewCommand()
        {
            // Starts an edit on the child with the settings object created on entry, then slides
            // the sub page in.
            AutomaticWeightValueViewModel.BeginEditSettings(_originalAutomaticWeightValueSettings);
            NavigateDownToSubPage(ViewKeys.SystemSettingsAutoWeightValueContentView);
        }

        private void HandleToleranceProfilesListBackCommand()
        {
            ShowView(ViewKeys.SystemSettingsQualityContent, new NavigationTicket());
            ShowView(ViewKeys.SystemSettingsQualityBoundary, new NavigationTicket());
        }

        private void HandleToleranceProfilesListAddCommand()
        {
            ToleranceProfilesViewModel.AddToleranceProfile();
        }

        /// <summary>
        /// On a failed validation the editor stays open with the warning box. On success the
        /// selection is cleared before navigating, so the selection handler does not reopen the
        /// editor.
        /// </summary>
        private void HandleToleranceProfileEditorConfirmCommand()
        {
            if (CheckValidity())
            {
                ToleranceProfilesViewModel.SelectedToleranceProfile = null;
                NavigateBackToToleranceProfilesList();
            }
        }

        private void HandleToleranceProfileEditorBackCommand()
        {
            if (ToleranceProfilesViewModel.SelectedToleranceProfile.IsSelected)
            {
                //Edit screen is just entered and the user navigate back to List view.
                //Keep the user's input and navigate back to List view.
                HandleToleranceProfileEditorConfirmCommand();
                return;
            }

            // On a destructive accept the selected profile is removed through
            // DeleteSelectedToleranceProfile and the list is shown. Any other answer keeps the
            // editor open.
            GlobalDialogs.AskDiscardChanges(workaction =>
            {
                if (workaction == Workaction.DestructiveAccept)
                {
                    ToleranceProfilesViewModel.DeleteSelectedToleranceProfile();
                    NavigateBackToToleranceProfilesList();
                }
            });
        }

        private void NavigateBackToToleranceProfilesList()
        {
            ShowView(ViewKeys.SystemSettingsToleranceProfilesListContent, new NavigationTicket());
            ShowView(ViewKeys.SystemSettingsToleranceProfilesListBoundary, new NavigationTicket());
        }

        private void HandleToleranceProfileEditorDeleteCommand()
        {
            ToleranceProfileNestedViewModel toleranceProfile = ToleranceProfilesViewModel.SelectedToleranceProfile;

            // An empty message means deletion is allowed. Any other text appears in a critical box
            // that offers only Close and deletes nothing.
            string text = GuiValidationHelper.ValidateStateForDeletion(toleranceProfile);

            if (string.IsNullOrEmpty(text) == false)
            {
                this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteMessageBoxTitle}"),
                                                MessageBoxIcon.Critical,
                                                null,
                                                new[] { Workaction.Close },
                                                text,
                                                null);
            }
            else
            {
                // A confirmation box with Yes as the main action and No as the alternative. Only
                // Yes deletes the profile and returns to the list.
                this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteMessageBoxTitle}"),
                                                MessageBoxIcon.Warning,
                                                Workaction.Yes,
                                                new[] { Workaction.No },
                                                LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewDeleteMessageBoxMessage}", toleranceProfile.Name),
                                                workaction =>
                                                {
                                                    if (workaction == Workaction.Yes)
                                                    {
                                                        ToleranceProfilesViewModel.DeleteSelectedToleranceProfile();
                                                        NavigateBackToToleranceProfilesList();
                                                    }
                                                });
            }
        }

        private void HandleToleranceProfileEditorShowMinWeighCommand()
        {
            ShowView(ViewKeys.SystemSettingsToleranceProfileMinWeighContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            ShowView(ViewKeys.SystemSettingsToleranceProfileMinWeighBoundary, new NavigationTicket());
        }

        private void HandleToleranceProfileEditorShowUnitsCommand()
        {
            ShowView(ViewKeys.SystemSettingsToleranceProfileUnitsContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            ShowView(ViewKeys.SystemSettingsToleranceProfileUnitsBoundary, new NavigationTicket());
        }

        private void HandleToleranceProfileUnitsBackCommand()
        {
            ShowView(ViewKeys.SystemSettingsToleranceProfileEditorContent, new NavigationTicket());
            ShowView(ViewKeys.SystemSettingsToleranceProfileEditorBoundary, new NavigationTicket());
        }

        private void HandleToleranceProfileMinWeighBackCommand()
        {
            ShowView(ViewKeys.SystemSettingsToleranceProfileEditorContent, new NavigationTicket());
            ShowView(ViewKeys.SystemSettingsToleranceProfileEditorBoundary, new NavigationTicket());
        }

        private void HandleSubPageConfirmCommand()
        {
            NavigateBackFromSubPage(true);
        }

        private void HandleMoreCommand()
        {
            var more = new List<Workaction>();

            // Both workactions are kept in locals because the callback matches the chosen one by
            // reference. Set as default receives the can-execute value of the selected profile as
            // it is when the menu opens.
            var deleteWorkaction = new Workaction("{SystemSettingsToleranceProfileEditorViewActionDelete}", "delete_workaction_re");
            var defaultWorkaction = new Workaction("{SystemSettingsToleranceProfileEditorViewActionSetAsDefault}", "set_as_default_workaction_re", ToleranceProfilesViewModel.SelectedToleranceProfile.SetAsDefaultCommandCanExecute);

            more.Add(deleteWorkaction);
            more.Add(defaultWorkaction);

            Action<Workaction> moreCallback = workaction =>
            {
                if (workaction == deleteWorkaction)
                {
                    HandleToleranceProfileEditorDeleteCommand();
                }
                else if (workaction == defaultWorkaction)
                {
                    ToleranceProfilesViewModel.SelectedToleranceProfile.SetAsDefaultCommand.Execute(null);
                }
            };

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowMoreWorkactionMessageBox(more, moreCallback);
        }

        private void HandleSubPageBackCommand()
        {
            NavigateBackFromSubPage(false);
        }

        private void NavigateDownToSubPage(string viewToShow)
        {
            // The sub page slides in, and the actions view is shown over it. OnSubPageNavigated
            // hides the actions view again only after a return to the quality content.
            ShowSubPage(viewToShow, "SlideInRight");
            ShowView(ViewKeys.SystemSettingsQualityActionsView, new NavigationTicket());
        }

        private void ShowSubPage(string viewToShow, string animationName)
        {
            // The target is recorded before subscribing because OnSubPageNavigated reads it. A
            // return to the quality content also shows its boundary view again before the content.
            _shownSubPage = viewToShow;
            UpdateTitle(viewToShow);

            NavigationRoot.ViewNavigated += OnSubPageNavigated;

            if (viewToShow == ViewKeys.SystemSettingsQualityContent)
            {
                ShowView(ViewKeys.SystemSettingsQualityBoundary, new NavigationTicket());
            }

            ShowView(viewToShow, new NavigationTicket(animationName));
        }

        private void UpdateTitle(string viewToShow)
        {
            // The quality content resets the page title, and the automatic weight value page sets
            // SubPageTitle from the child's title. Any other key changes neither.
            if (viewToShow == ViewKeys.SystemSettingsQualityContent)
            {
                Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{SystemSettingsBalanceViewContentQuality}"));
            }
            else if (viewToShow == ViewKeys.SystemSettingsAutoWeightValueContentView)
            {
                SubPageTitle = AutomaticWeightValueViewModel.Title;
            }
        }

        private void OnSubPageNavigated(object sender, NavigatedEventArgs e)
        {
            // Handles only one event: it unsubscribes on the first navigation, whatever view that
            // reports. The actions view is hidden only when the page shown is the quality content,
            // that is, after navigating back.
            NavigationRoot.ViewNavigated -= OnSubPageNavigated;
            var isBottomPage = _shownSubPage == ViewKeys.SystemSettingsQualityContent;

            if (isBottomPage)
            {
                HideView(ViewKeys.SystemSettingsQualityActionsView);
            }
        }

        private void NavigateBackFromSubPage(bool confirm)
        {
            // Only the automatic weight value sub page can be left this way, and from any other
            // state the method throws. Back (confirm false) with USB HID changes asks first, while
            // Confirm, or Back without such changes, ends the edit and returns.
            if (_shownSubPage == ViewKeys.SystemSettingsAutoWeightValueContentView)
            {
                var viewToShow = ViewKeys.SystemSettingsQualityContent;
                if (AutomaticWeightValueViewModel.HasUsbHidChanged && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction == Workaction.DestructiveAccept)
                        {
                            AutomaticWeightValueViewModel.CancelEditSettings();
                            NavigateBackToSubPage(viewToShow);
                        }
                    });
                    return;
                }

                // EndEditSettings runs both for Confirm and for a Back with no USB HID changes.
                AutomaticWeightValueViewModel.EndEditSettings();
                NavigateBackToSubPage(viewToShow);
            }
            else
            {
                throw new InvalidOperationException("Currently no sub view is shown");
            }
        }

        private void NavigateBackToSubPage(string viewToShow)
        {
            ShowSubPage(viewToShow, "SlideOutRight");
        }
        #endregion

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            // Hides any validation message still shown from the text box validators when editing
            // is cancelled.
            GuiValidationHelper.HideValidationMessageIfShown();
        }
    }
}
