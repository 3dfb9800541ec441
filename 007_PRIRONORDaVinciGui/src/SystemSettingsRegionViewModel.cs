/*
 * Edits the regional system settings in one region: date, time, time zone, system and user
 * language, date and time formats, and keyboard layout. Each picker command stores the user's
 * choice as a translated display string, plus a pending DateTime for date and time, without
 * touching the stored settings. ApplyChanges later maps those strings back through lookup
 * dictionaries to raw values and writes them inside a transaction. It also logs audit entries and
 * changes the clock, time zone and keyboard, while the rollback fields record what that run
 * changed so Rollback can restore it. DiscardChanges reloads everything from stored settings, and
 * while the region is open, clock ticks from the global properties refresh the shown date and time
 * unless the user has a pending pick.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using ICommand = PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for <see cref="SystemSettingsRegionViewModel"/>
    /// </summary>
    public class SystemSettingsRegionViewModel : SystemSettingsContextWithDefaultsViewModelBase
    {
        #region Type descriptor

        /// <summary>
        /// Builds the shared type descriptor once for all instances: the base
        /// settings-with-defaults properties first, then each bindable property and command of this
        /// class under its name string. A bindable member is only reachable by name through the
        /// descriptor if it has a matching MapProperty call here.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsRegionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SystemSettingsRegionViewModel>();

            MapSystemSettingsWithDefaultsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("Date", vm => vm.Date);
            TypeDescriptor.MapProperty("Time", vm => vm.Time);
            TypeDescriptor.MapProperty("SystemLanguage", vm => vm.SystemLanguage);
            TypeDescriptor.MapProperty("UserLanguage", vm => vm.UserLanguage);
            TypeDescriptor.MapProperty("TimeZone", vm => vm.TimeZone);
            TypeDescriptor.MapProperty("DateFormat", vm => vm.DateFormat);
            TypeDescriptor.MapProperty("TimeFormat", vm => vm.TimeFormat);
            TypeDescriptor.MapProperty("KeyboardLayout", vm => vm.KeyboardLayout);

            TypeDescriptor.MapProperty("IsBridgeConnected", vm => vm.IsBridgeConnected);
            
            TypeDescriptor.MapProperty("IsUserManagementEnabled", vm => vm.IsUserManagementEnabled);
            TypeDescriptor.MapProperty("IsStandaloneMode", vm => vm.IsStandaloneMode);
            TypeDescriptor.MapProperty("HasModifySystemSettingsPermission", vm => vm.HasModifySystemSettingsPermission);
            TypeDescriptor.MapProperty("HasModifySystemSettingsPermissionAndBridgeConnected", vm => vm.HasModifySystemSettingsPermissionAndBridgeConnected);
            TypeDescriptor.MapProperty("IsSystemDefaultsVisible", vm => vm.IsSystemDefaultsVisible);

            TypeDescriptor.MapProperty("DateCommand", vm => vm.DateCommand);
            TypeDescriptor.MapProperty("TimeCommand", vm => vm.TimeCommand);
            TypeDescriptor.MapProperty("SystemLanguageCommand", vm => vm.SystemLanguageCommand);
            TypeDescriptor.MapProperty("UserLanguageCommand", vm => vm.UserLanguageCommand);
            TypeDescriptor.MapProperty("TimeZoneCommand", vm => vm.TimeZoneCommand);
            TypeDescriptor.MapProperty("DateFormatCommand", vm => vm.DateFormatCommand);
            TypeDescriptor.MapProperty("TimeFormatCommand", vm => vm.TimeFormatCommand);
            TypeDescriptor.MapProperty("KeyboardLayoutCommand", vm => vm.KeyboardLayoutCommand);
        }

        /// <summary>
        /// Created by the static constructor and handed to the base constructor of every instance.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsRegionViewModel> TypeDescriptor;

        private readonly IKeyboardService _keyboardService;
        private readonly IDateTimeAccess _dateTimeAccess;
        /// <summary>
        /// Display strings for the bound properties; they hold translated, user-visible texts
        /// rather than raw setting values, and ApplyChanges converts them back through the lookup
        /// dictionaries.
        /// </summary>
        private string _date;
        private string _time;
        private string _systemLanguage;
        private string _userLanguage;
        private string _timeZone;
        private string _dateFormat;
        private string _timeFormat;
        private string _keyboardLayout;

        /// <summary>
        /// Maps translated keyboard layout names to keyboard language identifiers. It is null until
        /// HandleKeyboardLayoutCommand builds it and again after ReleaseResources, and ApplyChanges
        /// skips the keyboard step while it is null.
        /// </summary>
        private Dictionary<string, string> _keyboardLayouts;
        /// <summary>
        /// Static lookup tables from translated display text to raw setting value, shared by every
        /// instance; the pickers list their keys and ApplyChanges reads their values. A display
        /// string missing from a table makes ApplyChanges leave that setting unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> AvailableTimeFormats = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> AvailableDateFormats = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> AvailableTimeZones = new Dictionary<string, string>();

        /// <summary>
        /// Pending date and time picked by the user but not yet applied; null means no pending
        /// change. While one is set, clock ticks no longer overwrite the shown value, and
        /// ApplyChanges merges it with the current local time.
        /// </summary>
        private DateTime? _tempDate;
        private DateTime? _tempTime;

        /// <summary>
        /// Kept so OnLeaveContext unsubscribes from the same instance OnEnterContext subscribed to.
        /// </summary>
        private GlobalProperties _global;

        // Remember if user tries to change keyboard layout, that can be rejected
        private KeyboardLanguage _rollbackKeyboardLanguage;

        /// <summary>
        /// Time zone and local clock reading taken just before ApplyChanges changed them; Rollback
        /// restores only the ones that are non-null.
        /// </summary>
        private string _rollbackTimeZone;
        private DateTime? _rollbackLocalTime;

        /// <summary>
        /// Set on entering the context from the operation state;
        /// HasModifySystemSettingsPermissionAndBridgeConnected reads it.
        /// </summary>
        private bool _isBridgeConnected;

        #endregion

        #region Commands

        /// <summary>
        /// Commands bound to the view; each opens a picker whose result only updates the matching
        /// display property, never the stored settings.
        /// </summary>
        public ICommand DateCommand { get; private set; }

        public ICommand TimeCommand { get; private set; }

        public ICommand SystemLanguageCommand { get; private set; }

        public ICommand UserLanguageCommand { get; private set; }

        public ICommand TimeZoneCommand { get; private set; }

        public ICommand DateFormatCommand { get; private set; }

        public ICommand TimeFormatCommand { get; private set; }

        public ICommand KeyboardLayoutCommand { get; private set; }
        #endregion

        #region Properties

        /// <summary>
        /// The setter skips equal values so OnSettingChanged is reached only by real edits; the
        /// other string setting properties below follow the same pattern.
        /// </summary>
        public string SystemLanguage
        {
            get { return _systemLanguage; }
            private set
            {
                if (_systemLanguage == value)
                {
                    return;
                }
                _systemLanguage = value;
                OnSettingChanged("SystemLanguage");
            }
        }

        public string UserLanguage
        {
            get { return _userLanguage; }
            private set
            {
                if (_userLanguage == value)
                {
                    return;
                }
                _userLanguage = value;
                OnSettingChanged("UserLanguage");
            }
        }

        public string Time
        {
            get { return _time; }
            private set
            {
                if (_time == value)
                {
                    return;
                }
                _time = value;
                OnSettingChanged("Time");
            }
        }

        public string Date
        {
            get { return _date; }
            private set
            {
                if (_date == value)
                {
                    return;
                }
                _date = value;
                OnSettingChanged("Date");
            }
        }

        public string TimeZone
        {
            get { return _timeZone; }
            private set
            {
                if (_timeZone == value)
                {
                    return;
                }
                _timeZone = value;
                OnSettingChanged("TimeZone");
            }
        }

        public bool IsBridgeConnected
        {
            get
            {
                return _isBridgeConnected;
            }
            private set
            {
                if (_isBridgeConnected == value)
                {
                    return;
                }
                _isBridgeConnected = value;
                // The combined permission property reads this value and has no backing field, so
                // its change must be raised here as well.
                OnPropertyChanged("IsBridgeConnected");
                OnPropertyChanged("HasModifySystemSettingsPermissionAndBridgeConnected");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsUserManagementEnabled
        {
            // Read from the stored security settings on every access; nothing is cached in this
            // view model.
            get { return SystemSettings.Security.UserManagementEnabled; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool HasModifySystemSettingsPermission
        {
            get
            {
                // Queries the permission service on every read; true only when the system settings
                // operation is permitted and the base reports standalone mode.
                return ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.SystemSettings) &&
                    IsStandaloneMode;
            }
        }

        public bool HasModifySystemSettingsPermissionAndBridgeConnected
        {
            // Same test as HasModifySystemSettingsPermission with the bridge connection as a third
            // condition.
            get { return ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.SystemSettings) && IsBridgeConnected && IsStandaloneMode; }
        }

        /// <summary>
        /// System defaults and the user language need user management on, the system language needs
        /// it off, and all three also need standalone mode.
        /// </summary>
        public bool IsSystemDefaultsVisible
        {
            get { return IsUserManagementEnabled && IsStandaloneMode; }
        }

        public bool IsUserLanguageVisible
        {
            get { return IsUserManagementEnabled && IsStandaloneMode; }
        }

        public bool IsSystemLanguageVisible
        {
            get { return !IsUserManagementEnabled && IsStandaloneMode; }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
            private set
            {
                if (_dateFormat == value)
                {
                    return;
                }
                _dateFormat = value;
                OnSettingChanged("DateFormat");
            }
        }

        public string TimeFormat
        {
            get { return _timeFormat; }
            private set
            {
                if (_timeFormat == value)
                {
                    return;
                }
                _timeFormat = value;
                OnSettingChanged("TimeFormat");
            }
        }

        public string KeyboardLayout
        {
            get { return _keyboardLayout; }
            private set
            {
                if (_keyboardLayout == value)
                {
                    return;
                }
                _keyboardLayout = value;
                OnSettingChanged("KeyboardLayout");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Requires the keyboard and date-time services and throws if either is null; every other
        /// service is fetched from ServiceLocator when needed.
        /// </summary>
        public SystemSettingsRegionViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, IKeyboardService keyboardService, IDateTimeAccess dateTimeAccess)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            _keyboardService = ParameterHelper.ThrowIfNull(keyboardService, "keyboardService");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");

            DateCommand = new RelayCommand(HandleDateCommand);
            TimeCommand = new RelayCommand(HandleTimeCommand);
            SystemLanguageCommand = new RelayCommand(HandleSystemLanguageCommand);
            UserLanguageCommand = new RelayCommand(HandleUserLanguageCommand);
            TimeZoneCommand = new RelayCommand(HandleTimeZoneCommand);
            DateFormatCommand = new RelayCommand(HandleDateFormatCommand);
            TimeFormatCommand = new RelayCommand(HandleTimeFormatCommand);
            KeyboardLayoutCommand = new RelayCommand(HandleKeyboardLayoutCommand);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// See <see cref="ViewModel.OnEnterContext"/>.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base runs first, then ReloadAll fills the lookup tables and display fields
            // before the views are shown.
            base.OnEnterContext(navigationTicket);

            ReloadAll();

            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsBalanceViewContentRegion}"));

            SystemDefaultsTitle = StringHelper.Format(
                "{0} - {1} ({2})",
                LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                LocalizationHelper.Translate("{SystemSettingsBalanceViewContentRegion}"),
                LocalizationHelper.Translate("{SystemSettingsBalanceViewContentSystemDefaults}"));

            // Counts the bridge as connected only in the module-ready, measurement and
            // sample-order-screen states; any other state makes
            // HasModifySystemSettingsPermissionAndBridgeConnected false.
            IsBridgeConnected = OperationState == OperationState.ModuleReady ||
                                OperationState == OperationState.Measurement ||
                                OperationState == OperationState.SampleOrderScreen;

            // The as cast yields null when the registered IGlobalProperties is not a
            // GlobalProperties, and then no clock ticks are received.
            _global = ServiceLocator.Default.GetInstance<IGlobalProperties>() as GlobalProperties;

            if (_global != null)
            {
                _global.PropertyChanged += OnGlobalPropertyChanged;
            }

            // The content view receives the incoming ticket, while the boundary view gets a fresh
            // one.
            ShowView(ViewKeys.SystemSettingsRegionContent, navigationTicket);
            ShowView(ViewKeys.SystemSettingsRegionBoundary, new NavigationTicket());
        }

        /// <summary>
        /// See <see cref="ViewModel.OnLeaveContext"/>.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Unsubscribes before the base leaves the context so later clock ticks no longer reach
            // this instance.
            if (_global != null)
            {
                _global.PropertyChanged -= OnGlobalPropertyChanged;
            }

            base.OnLeaveContext(navigationTicket);
        }

        private void OnGlobalPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Writes the field and raises the change directly instead of using the Time setter, so
            // a clock tick is not reported through OnSettingChanged as an edit. A pending pick in
            // _tempTime blocks the update so the user's choice stays on screen; the date branch
            // below works the same way with _tempDate.
            if (!_tempTime.HasValue && propertyChangedEventArgs.PropertyName.Equals("TimeNow") && _global != null)
            {
                _time = _global.TimeNow;
                OnPropertyChanged("Time");
            }

            if (!_tempDate.HasValue && propertyChangedEventArgs.PropertyName.Equals("DateNow") && _global != null)
            {
                _date = _global.DateNow;
                OnPropertyChanged("Date");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refills the lookup tables, then reads every setting into its display field directly,
        /// bypassing the setters so loading is not reported as an edit. It ends with one
        /// notification whose null name means, by the INotifyPropertyChanged convention, that every
        /// property changed.
        /// </summary>
        private void ReloadAll()
        {
             // Format tables are rebuilt each time; time zones are rebuilt only when their count
             // changed.
             UpdateAvailableTimeFormats();
            UpdateAvailableDateFormats();
            UpdateAvailableTimeZones();
            
            _date = PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(_dateTimeAccess.Now);
            _time = PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToTimeString(_dateTimeAccess.Now);
            _systemLanguage = ValueTranslator.TranslateLanguage(SystemSettings.Balance.Language);
            _userLanguage = string.Empty;
            if (SystemSettings.Security.UserManagementEnabled)
            {
                // Without user settings the user language falls back to the SystemLanguage getter,
                // which returns the _systemLanguage assigned just above, so these assignments must
                // keep this order.
                var user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser.Settings;
                _userLanguage = user != null ? ValueTranslator.TranslateLanguage(user.Language) : SystemLanguage;
            }
            _timeFormat = ValueTranslator.TranslateTimeFormat(SystemSettings.Balance.TimeFormat);
            _dateFormat = ValueTranslator.TranslateDateFormat(SystemSettings.Balance.DateFormat);
            _keyboardLayout = ValueTranslator.TranslateKeyboardLayoutIdentifier(SystemSettings.Balance.KeyboardLayout);
            
            var dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            // The current zone is shown under its translated name, the same form used as keys in
            // AvailableTimeZones.
            _timeZone = LocalizationHelper.Translate(dateTimeService.CurrentTimeZone);

            OnPropertyChanged(null);
        }

        /// <summary>
        /// Throws away unsaved edits by re-reading stored settings into the display fields.
        /// </summary>
        protected override void DiscardChanges()
        {
            ReloadAll();
        }

        /// <summary>
        /// Called at the start of ApplyChanges so Rollback only undoes what the latest apply
        /// attempt changed.
        /// </summary>
        private void ResetRollbackValues()
        {
            _rollbackKeyboardLanguage = null;
            _rollbackLocalTime = null;
            _rollbackTimeZone = null;
        }

        /// <summary>
        /// Shows busy indicator, do not call it more than one time from a method at once.
        /// </summary>
        protected override void ShowBusyIndicatorDuringActions(params Action[] actions)
        {
            // Passes all actions to a single ShowDuringActionsWithInitialDelay call on the busy
            // indicator service.
            IBusyIndicatorService busyIndicator = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            busyIndicator.ShowDuringActionsWithInitialDelay(actions);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void ApplyChanges()
        {
            // if language or keyboard layout changed, we need to recreate all views
            bool languageOrKeyboardLayoutChanged = false;

            // Reset members that remember values to rollback since start of transaction
            ResetRollbackValues();

            // Everything in this lambda runs through SaveWithinTransaction. The flag declared
            // above is captured, set inside it and read only after that call returns. The old
            // local and UTC times are read before any change, and the time zone is set before the
            // clock so the UTC correction can use the offset SetTimeZone returns.
            Action saveBalanceSettingsAction = () =>
            {
                IDateTimeService dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
                List<AuditTrailParameter> keyboardLayoutAuditTrailParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> systemLanguageAuditTrailParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> formattingAuditTrailParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> dateTimeAuditTrailParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> timeZoneAuditTrailParameters = new List<AuditTrailParameter>();

                // oldLocalTime supplies the old values for audit text and the missing parts of a
                // new date or time; oldUtcTime is reused when only the time zone changes.
                DateTime oldLocalTime = _dateTimeAccess.Now;
                DateTime oldUtcTime = _dateTimeAccess.UtcNow;

                DateTime? newLocalTime = null;

                // Language changes are skipped when no languages are available. The display string
                // is mapped back to a Language, and an unknown name changes nothing.
                if (SystemSettingsRegionHelper.GetAvailableLanguages().Count > 0)
                {
                    Language language;
                    if (SystemSettingsRegionHelper.GetAvailableLanguages().TryGetValue(SystemLanguage, out language) &&
                        SystemSettings.Balance.Language != language)
                    {
                        systemLanguageAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("Language", SystemSettings.Balance.Language, language));
                        languageOrKeyboardLayoutChanged = true;
                        SystemSettings.Balance.Language = language;
                    }

                    Language auditTrailUserLanguage;
                    // The user language is written only with user management on and existing user
                    // settings; it sets the recreate flag and is persisted by AddOrUpdateUser at
                    // the end of the lambda.
                    if (IsUserManagementEnabled && SystemSettingsRegionHelper.GetAvailableLanguages().TryGetValue(UserLanguage, out auditTrailUserLanguage))
                    {
                        var user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser.Settings;
                        if (user != null && user.Language != auditTrailUserLanguage)
                        {
                            languageOrKeyboardLayoutChanged = true;
                            user.Language = auditTrailUserLanguage;
                        }
                    }
                }

                if (_tempDate != null)
                {
                    var dateNow = _dateTimeAccess.Now;

                    // Compares only the calendar day with the current day. A picked date equal to
                    // today is dropped by nulling _tempDate, so it does not trigger a clock
                    // change.
                    if (((DateTime)_tempDate).Date != dateNow.Date)
                    {
                        dateTimeAuditTrailParameters.Add(new AuditTrailParameter("{SystemSettingsRegionDateLabel}", PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(oldLocalTime), PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(((DateTime)_tempDate))));
                    }
                    else
                    {
                        // No time or date change is to be made
                        _tempDate = null;
                    }
                }

                if (_tempTime != null)
                {
                    var timeNow = _dateTimeAccess.Now;
                    // Compares hour, minute and second with the current time, and a matching pick
                    // is dropped the same way.
                    if (((DateTime)_tempTime).Hour != timeNow.Hour || ((DateTime)_tempTime).Minute != timeNow.Minute ||
                        ((DateTime)_tempTime).Second != timeNow.Second)
                    {
                        dateTimeAuditTrailParameters.Add(new AuditTrailParameter("{SystemSettingsRegionTimeLabel}", PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToTimeString(oldLocalTime), PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToTimeString(((DateTime)_tempTime))));
                    }
                    else
                    {
                        // No time or date change is to be made
                        _tempTime = null;
                    }
                }

                if (_tempTime != null || _tempDate != null)
                {
                    // Builds the new local time from the pending parts and fills the rest from
                    // oldLocalTime. For example, with an old local time of 09:15:42 and only a
                    // time pick of 14:30, the result is today at 14:30:00, because seconds are
                    // zeroed whenever a time was picked. With only a date pick, the result keeps
                    // 09:15:42 on the picked day.
                    newLocalTime = new DateTime(_tempDate != null ? ((DateTime)_tempDate).Year : oldLocalTime.Year,
                                                _tempDate != null ? ((DateTime)_tempDate).Month : oldLocalTime.Month,
                                                _tempDate != null ? ((DateTime)_tempDate).Day : oldLocalTime.Day,
                                                _tempTime != null ? ((DateTime)_tempTime).Hour : oldLocalTime.Hour,
                                                _tempTime != null ? ((DateTime)_tempTime).Minute : oldLocalTime.Minute,
                                                _tempTime != null ? 0 : oldLocalTime.Second);
                }

                // Runs only after the keyboard picker built the lookup. TryGetValue leaves the
                // identifier null for an unknown display name, which the null check turns into no
                // change. The active keyboard language is saved before switching so Rollback can
                // restore it.
                if (_keyboardLayouts != null)
                {
                    string keyboardLanguageIdentifier;
                    _keyboardLayouts.TryGetValue(KeyboardLayout, out keyboardLanguageIdentifier);
                    if (keyboardLanguageIdentifier != null && SystemSettings.Balance.KeyboardLayout != keyboardLanguageIdentifier)
                    {
                        keyboardLayoutAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("KeyboardLayout", SystemSettings.Balance.KeyboardLayout, keyboardLanguageIdentifier));
                        languageOrKeyboardLayoutChanged = true;
                        _rollbackKeyboardLanguage = _keyboardService.ActiveKeyboardLanguage;
                        _keyboardService.SetActiveKeyboardLanguage(keyboardLanguageIdentifier);
                        SystemSettings.Balance.KeyboardLayout = keyboardLanguageIdentifier;
                    }
                }

                // Same lookup pattern for time and date formats: a missing key or an unchanged
                // value writes nothing and adds no audit parameter.
                if (AvailableTimeFormats.Count > 0)
                {
                    string newFormat;
                    AvailableTimeFormats.TryGetValue(TimeFormat, out newFormat);
                    if (newFormat != null && SystemSettings.Balance.TimeFormat != newFormat)
                    {
                        formattingAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("TimeFormat", SystemSettings.Balance.TimeFormat, newFormat));
                        SystemSettings.Balance.TimeFormat = newFormat;
                    }
                }

                if (AvailableDateFormats.Count > 0)
                {
                    string newFormat;
                    AvailableDateFormats.TryGetValue(DateFormat, out newFormat);
                    if (newFormat != null && SystemSettings.Balance.DateFormat != newFormat)
                    {
                        formattingAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("DateFormat", SystemSettings.Balance.DateFormat, newFormat));
                        SystemSettings.Balance.DateFormat = newFormat;
                    }
                }

                // One audit entry per group, added only when the group has at least one parameter;
                // both format changes share the formatting entry, and only that entry also
                // triggers Update on the global properties.
                if (keyboardLayoutAuditTrailParameters.Count > 0)
                {
                    AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionKeyboardLayout}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, keyboardLayoutAuditTrailParameters));
                }

                if (systemLanguageAuditTrailParameters.Count > 0)
                {
                    AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionSystemLanguage}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, systemLanguageAuditTrailParameters));
                }

                if (formattingAuditTrailParameters.Count > 0)
                {
                    AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionFormatting}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, formattingAuditTrailParameters));
                    ServiceLocator.Default.GetInstance<IGlobalProperties>().Update();
                }
                
                if (dateTimeAuditTrailParameters.Count > 0)
                {
                    AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionDateTime}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, dateTimeAuditTrailParameters));
                }

                // The previous zone is saved for Rollback before SetTimeZone. The minutes it
                // returns are added to the earlier UTC snapshot; for example, a return of 60 turns
                // an oldUtcTime of 08:00 into 09:00, which SetUtcTime writes below when no date or
                // time was picked.
                if (AvailableTimeZones.Count > 0)
                {
                    string timeZone;
                    AvailableTimeZones.TryGetValue(TimeZone, out timeZone);
                    if (timeZone != null && dateTimeService.CurrentTimeZone != timeZone)
                    {
                        timeZoneAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("TimeZone", dateTimeService.CurrentTimeZone, timeZone));
                        _rollbackTimeZone = dateTimeService.CurrentTimeZone;
                        int timeZoneOffsetInMinutes = dateTimeService.SetTimeZone(timeZone);
                        oldUtcTime = oldUtcTime.AddMinutes(timeZoneOffsetInMinutes);
                    }
                }

                if (timeZoneAuditTrailParameters.Count > 0)
                {
                    AuditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionTimeZone}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, timeZoneAuditTrailParameters));
                }

                // A picked date or time takes precedence: SetLocalTime is used and the UTC
                // correction is skipped. The clock reading just before the change is kept for
                // Rollback.
                if (newLocalTime != null)
                {
                    _rollbackLocalTime = _dateTimeAccess.Now;
                    dateTimeService.SetLocalTime((DateTime)newLocalTime);
                }

                else if (timeZoneAuditTrailParameters.Count > 0)
                {
                    dateTimeService.SetUtcTime((DateTime)oldUtcTime);
                }

                // Clock sync is restarted and the current GUI user is saved on every apply, even
                // when nothing changed.
                dateTimeService.StartSync();
                var currentUser = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
                var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
                authenticationService.AddOrUpdateUser(currentUser);
            };

            SaveWithinTransaction(saveBalanceSettingsAction);

            // Recreating the cached views lets them show a new language or keyboard layout; it
            // runs after the transaction call rather than inside the lambda.
            if (languageOrKeyboardLayoutChanged)
            {
                var currentUser = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
                Application.Current.RecreateAllCachedViews(currentUser, true);
            }
        }

        /// <summary>
        /// Undoes only the side effects recorded by the last ApplyChanges, in order keyboard, time
        /// zone, local time. Clock sync is restarted in every case before the base rollback runs.
        /// </summary>
        protected override void Rollback()
        {
            if (_rollbackKeyboardLanguage != null)
            {
                _keyboardService.ActiveKeyboardLanguage = _rollbackKeyboardLanguage;
            }

            IDateTimeService dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            if (!string.IsNullOrEmpty(_rollbackTimeZone))
            {
                dateTimeService.SetTimeZone(_rollbackTimeZone);
            }

            if (_rollbackLocalTime != null)
            {
                dateTimeService.SetLocalTime((DateTime)_rollbackLocalTime);
            }
            dateTimeService.StartSync();
            base.Rollback();
        }

        /// <summary>
        /// Drops the pending picks and the keyboard lookup, so a later ApplyChanges skips the date,
        /// time and keyboard steps.
        /// </summary>
        protected override void ReleaseResources()
        {
            _keyboardLayouts = null;
            _tempDate = null;
            _tempTime = null;
        }

        private void HandleDateCommand()
        {
            // A pending date reopens as the picker's start value; otherwise the start is today at
            // midnight. The start value is captured so OnDatePicked can tell whether anything
            // changed.
            DateTime initialDate = _tempDate ?? _dateTimeAccess.Now.Date;
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(initialDate, ServiceLocator.Default.GetInstance<ILocalizationManager>().Culture, LocalizationHelper.Translate("{SystemSettingsRegionDateLabel}"), (time, isInputAccepted) => OnDatePicked(time, isInputAccepted, initialDate));
        }

        private bool OnDatePicked(DateTime? date, bool isInputAccepted, DateTime initialDate)
        {
            // A cancelled or unchanged pick is accepted with true. Otherwise a non-null date is
            // accepted only at or after the error limit from IDateTimeMonitor; a null or earlier
            // date shows the invalid-input message and returns false.
            if (!isInputAccepted || (date != null && date.Value.CompareTo(initialDate) == 0))
            {
                GuiValidationHelper.HideValidationMessageIfShown();
                return true;
            }

            if (date != null)
            {             
                DateTime dateTimeErrorLimit = ServiceLocator.Default.GetInstance<IDateTimeMonitor>().DateTimeErrorLimit;
                
                if (date >= dateTimeErrorLimit)
                {
                    if (!date.Equals(initialDate))
                    {
                        Date = PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(date.Value);
                        _tempDate = date;
                    }
                    
                    GuiValidationHelper.HideValidationMessageIfShown();

                    return true;
                }
            }
            
            GuiValidationHelper.ShowValidationMessage(LocalizationHelper.Translate("{GlobalStatusInvalidInput}"));

            return false;
        }

        private void HandleTimeCommand()
        {
            // Unlike the date picker, the start value is the full current date and time. The
            // meridiem flag from settings is passed for 12-hour entry, and the second callback
            // does nothing.
            DateTime initialTime = _tempTime ?? _dateTimeAccess.Now;
            ServiceLocator.Default.GetInstance<IPickerService>().ShowTimePicker(initialTime, LocalizationHelper.Translate("{SystemSettingsRegionTimeLabel}"), SystemSettings.Balance.IsTimeFormatMeridiem, (time, isInputAccepted) => OnTimePicked(time, isInputAccepted, initialTime), (time) => { });
        }

        private bool OnTimePicked(DateTime? time, bool isInputAccepted, DateTime initialTime)
        {
            // Every result is accepted with true, without validation; only an accepted, non-null,
            // different time updates the display and the pending value.
            if (isInputAccepted == true && time != null && !time.Equals(initialTime))
            {
                Time = PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToTimeString(time.Value);
                _tempTime = time;
            }

            return true;
        }

        private void HandleSystemLanguageCommand()
        {
            // Offers every language display name, minus Japanese while the Japanese keyboard
            // layout is selected and minus Chinese while the Chinese layout is selected.
            // HandleKeyboardLayoutCommand applies the same pairing from the other side. An empty
            // or unchanged choice is ignored.
            var availableLanguages = new List<string>(SystemSettingsRegionHelper.GetAvailableLanguages().Keys);
            if (KeyboardLayout == ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetJapaneseKeyboardIdentifier()))
            {
                availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Japanese));
            }
            else if (KeyboardLayout == ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetChineseKeyboardIdentifier()))
            {
                availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Chinese));
            }
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionLanguageLabel}"), availableLanguages, SystemLanguage, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || SystemLanguage == s)
                {
                    return;
                }

                SystemLanguage = s;
            });
        }

        private void HandleUserLanguageCommand()
        {
            // Same filtering as the system language picker, applied to the user language.
            var availableLanguages = new List<string>(SystemSettingsRegionHelper.GetAvailableLanguages().Keys);

            if (KeyboardLayout == ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetJapaneseKeyboardIdentifier()))
            {
                availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Japanese));
            }
            else if (KeyboardLayout == ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetChineseKeyboardIdentifier()))
            {
                availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Chinese));
            }

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionLanguageLabel}"), availableLanguages, UserLanguage, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || UserLanguage == s)
                {
                    return;
                }

                UserLanguage = s;
            });
        }

        private void HandleTimeZoneCommand()
        {
            // Opens the time zone picker inside a busy-indicator action; the choices are the
            // translated names in AvailableTimeZones.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringActionsWithInitialDelay(new Action(() =>
            {
                this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionTimeZoneLabel}"), AvailableTimeZones.Keys, TimeZone, (s, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(s) || TimeZone == s)
                    {
                        return;
                    }

                    TimeZone = s;
                });
            }));
        }

        private void HandleDateFormatCommand()
        {
            // Lists translated date format names; the chosen name is mapped back to a raw format
            // only in ApplyChanges.
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionDateFormatLabel}"), AvailableDateFormats.Keys, DateFormat, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || DateFormat == s)
                {
                    return;
                }

                DateFormat = s;
            });
        }

        private void HandleTimeFormatCommand()
        {
            // Same pattern as the date format picker, using the translated time format names.
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionTimeFormatLabel}"), AvailableTimeFormats.Keys, TimeFormat, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || TimeFormat == s)
                {
                    return;
                }

                TimeFormat = s;
            });
        }

        /// <summary>
        /// Rebuilds the keyboard lookup from the service on every call, keyed by translated name;
        /// ToDictionary throws if two identifiers translate to the same name. ApplyChanges reads
        /// the stored field later.
        /// </summary>
        private void HandleKeyboardLayoutCommand()
        {
            // we want to keep the order of languages as provided by kybboard service
            _keyboardLayouts = _keyboardService.KeyboardLanguages.ToDictionary(keyboardLanguage => ValueTranslator.TranslateKeyboardLayoutIdentifier(keyboardLanguage.KeyboardLanguageIdentifier),
                keyboardLanguage => keyboardLanguage.KeyboardLanguageIdentifier);

            Language language;
            // Removes the Chinese or Japanese layout when the system language is that language.
            // Any other language removes nothing.
            if (SystemSettingsRegionHelper.GetAvailableLanguages().TryGetValue(SystemLanguage, out language))
            {
                switch (language)
                {
                    case Language.Chinese:
                        _keyboardLayouts.Remove(ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetChineseKeyboardIdentifier()));
                        break;
                    case Language.Japanese:
                        _keyboardLayouts.Remove(ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetJapaneseKeyboardIdentifier()));
                        break;
                }
            }

            // The same removal applies for the user language, but only with user management on.
            if (IsUserManagementEnabled && SystemSettingsRegionHelper.GetAvailableLanguages().TryGetValue(UserLanguage, out language))
            {
                switch (language)
                {
                    case(Language.Chinese):
                        _keyboardLayouts.Remove(ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetChineseKeyboardIdentifier()));
                        break;
                    case(Language.Japanese):
                        _keyboardLayouts.Remove(ValueTranslator.TranslateKeyboardLayoutIdentifier(_keyboardService.GetJapaneseKeyboardIdentifier()));
                        break;
                }
            }

            // An empty or unchanged choice leaves KeyboardLayout as it is.
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsRegionKeyboardLayoutLabel}"), _keyboardLayouts.Keys, KeyboardLayout, (s, isInputAccepted) =>
            {
                if (string.IsNullOrEmpty(s) || KeyboardLayout == s)
                {
                    return;
                }

                KeyboardLayout = s;
            });
        }

        private static void UpdateAvailableTimeZones()
        {
            IDateTimeService dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();

            // Rebuilds only when the date-time service lists a different number of zones than the
            // table holds; otherwise the existing translated keys are kept. Dictionary.Add throws
            // if two zones translate to the same name.
            if (AvailableTimeZones.Count == dateTimeService.TimeZoneList.Count())
            {
                return;
            }
            
            AvailableTimeZones.Clear();
            foreach (var timeZone in dateTimeService.TimeZoneList)
            {
                AvailableTimeZones.Add(LocalizationHelper.Translate(timeZone), timeZone);
            }
        }

        private static void UpdateAvailableTimeFormats()
        {
            // Cleared and refilled on every ReloadAll so the keys follow the current translation;
            // Add throws on duplicate translated names.
            AvailableTimeFormats.Clear();

            foreach (string timeFormat in SystemSettings.Balance.AvailableTimeFormats)
            {
                AvailableTimeFormats.Add(ValueTranslator.TranslateTimeFormat(timeFormat), timeFormat);
            }
        }

        private static void UpdateAvailableDateFormats()
        {
            // Same rebuild as the time format table, for date formats.
            AvailableDateFormats.Clear();

            foreach (string dateFormat in SystemSettings.Balance.AvailableDateFormats)
            {
                AvailableDateFormats.Add(ValueTranslator.TranslateDateFormat(dateFormat), dateFormat);
            }
        }

        #endregion   
     
        #region System Defaults
        
        /// <summary>
        /// Slides the defaults content in from the right and shows its boundary view with a fresh
        /// ticket.
        /// </summary>
        protected override void HandleShowSystemDefaultsCommand()
        {
            ShowView(
                ViewKeys.SystemSettingsRegionDefaultsContent,
                new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            ShowView(ViewKeys.SystemSettingsRegionDefaultsBoundary, new NavigationTicket());
        }

        /// <summary>
        /// Back and confirm both only return to the normal content views; nothing here saves or
        /// discards defaults.
        /// </summary>
        protected override void HandleSystemDefaultsBackCommand()
        {
            NavigateBackFromSystemDefaults();
        }

        protected override void HandleSystemDefaultsConfirmCommand()
        {
            NavigateBackFromSystemDefaults();
        }

        /// <summary>
        /// Restores the normal content and boundary views, each with a fresh ticket.
        /// </summary>
        private void NavigateBackFromSystemDefaults()
        {
            ShowView(ViewKeys.SystemSettingsRegionContent, new NavigationTicket());
            ShowView(ViewKeys.SystemSettingsRegionBoundary, new NavigationTicket());
        }
        
        #endregion
    }
}
