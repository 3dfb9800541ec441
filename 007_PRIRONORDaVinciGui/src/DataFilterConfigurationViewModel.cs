namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Gui.Navigation;

    /// <summary>
    /// GENERATED CODE.
    ///
    /// ViewModel for the Data filter configuration window.
    /// </summary>
    public class DataFilterConfigurationViewModel : NavigatableViewModel
    {
        #region Static Fields

        /// <summary>
        /// Describes the properties of <see cref="DataFilterConfigurationViewModel" />.
        /// </summary>
        private static readonly ITypeDescriptor<DataFilterConfigurationViewModel> TypeDescriptor;

        #endregion

        #region Fields

        /// <summary>
        /// Flag to free resources anytime.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Flag if this view model is initialized.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// The title of this view.
        /// </summary>
        private string _title;

        /// <summary>
        /// Contains if the IsDateSelected flag is set.
        /// </summary>
        private bool _isDateSelected;

        /// <summary>
        /// Defines if isUsesSelected flag is set.
        /// </summary>
        private bool _isUsersSelected;

        /// <summary>
        /// Defines IsIdRangeSelected flag.
        /// </summary>
        private bool _isIdRangeSelected;

        /// <summary>
        /// The data filter configuration which was set last time.
        /// </summary>
        private DataFilterConfiguration _oldDataFilterConfiguration;

        /// <summary>
        /// The new defined data filter configuration.
        /// </summary>
        private DataFilterConfiguration _newDataFilterConfiguration;

        /// <summary>
        /// Result callback after user closed the dialog.
        /// </summary>
        private Action<Workaction, DataFilterConfiguration> _resultCallback;

        /// <summary>
        /// The new min date.
        /// </summary>
        private DateTime? _newDateFrom;

        /// <summary>
        /// The new max date.
        /// </summary>
        private DateTime? _newDateTo;

        /// <summary>
        /// Defines ID from.
        /// </summary>
        private uint? _idFrom;

        /// <summary>
        /// Defines ID to.
        /// </summary>
        private uint? _idTo;

        /// <summary>
        /// All available user names.
        /// </summary>
        private ObservableCollection<MultipleChoiceEntryViewModel> _availableUsers;

        /// <summary>
        /// The the name for the date range filter mode.
        /// </summary>
        private string _dateRangefilterLabel;

        /// <summary>
        /// The the name for the user name filter mode.
        /// </summary>
        private string _userNamesFilterLabel;

        /// <summary>
        /// The the name for the ID range filter mode.
        /// </summary>
        private string _idRangeFilterLabel;

        /// <summary>
        /// The id range limit.
        /// </summary>
        private Range<uint> _idRangeLimit;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="DataFilterConfigurationViewModel" /> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static DataFilterConfigurationViewModel()
        {
            // Every bindable property must be mapped here, because lookups go through this
            // descriptor.
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<DataFilterConfigurationViewModel>();

            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("DateRangeFilterLabel", vm => vm.DateRangeFilterLabel);
            TypeDescriptor.MapProperty("UserNamesFilterLabel", vm => vm.UserNamesFilterLabel);
            TypeDescriptor.MapProperty("IdRangeFilterLabel", vm => vm.IdRangeFilterLabel);
            TypeDescriptor.MapProperty("DateFrom", vm => vm.DateFrom);
            TypeDescriptor.MapProperty("DateTo", vm => vm.DateTo);
            TypeDescriptor.MapProperty("AvailableUsers", vm => vm.AvailableUsers);
            TypeDescriptor.MapProperty("IsDateFilterVisible", vm => vm.IsDateFilterVisible);
            TypeDescriptor.MapProperty("IsUserFilterVisible", vm => vm.IsUserFilterVisible);
            TypeDescriptor.MapProperty("IsIdRangeFilterVisible", vm => vm.IsIdRangeFilterVisible);
            TypeDescriptor.MapProperty("IsDateSelected", vm => vm.IsDateSelected, (vm, value) => vm.IsDateSelected = value);
            TypeDescriptor.MapProperty("IsUsersSelected", vm => vm.IsUsersSelected, (vm, value) => vm.IsUsersSelected = value);
            TypeDescriptor.MapProperty("IsIdRangeSelected", vm => vm.IsIdRangeSelected, (vm, value) => vm.IsIdRangeSelected = value);
            TypeDescriptor.MapProperty("IdFrom", vm => vm.IdFrom, (vm, value) => vm.IdFrom = value);
            TypeDescriptor.MapProperty("IdTo", vm => vm.IdTo, (vm, value) => vm.IdTo = value);
            TypeDescriptor.MapProperty("BackCommand", vm => vm.BackCommand);
            TypeDescriptor.MapProperty("NextCommand", vm => vm.NextCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("ApplyCommand", vm => vm.ApplyCommand);
            TypeDescriptor.MapProperty("DateFromCommand", vm => vm.DateFromCommand);
            TypeDescriptor.MapProperty("DateToCommand", vm => vm.DateToCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationViewModel" /> class.
        /// </summary>
        /// <param name="context">The context which controls this view model.</param>
        /// <param name="navigationRoot">The navigation root which shows this view model.</param>
        public DataFilterConfigurationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            BackCommand = new RelayCommand(HandleBackCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            CancelCommand = new RelayCommand(HandleCancelCommand);
            ApplyCommand = new RelayCommand(HandleApplyCommand);
            DateFromCommand = new RelayCommand(HandleDateFromCommand);
            DateToCommand = new RelayCommand(HandleDateToCommand);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The title to display.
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
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// The the name for the date range filter mode.
        /// </summary>
        public string DateRangeFilterLabel
        {
            get
            {
                return _dateRangefilterLabel;
            }

            set
            {
                if (_dateRangefilterLabel == value)
                {
                    return;
                }

                _dateRangefilterLabel = value;
                OnPropertyChanged("DateRangeFilterLabel");
            }
        }

        /// <summary>
        /// The the name for the user name filter mode.
        /// </summary>
        public string UserNamesFilterLabel
        {
            get
            {
                return _userNamesFilterLabel;
            }

            set
            {
                if (_userNamesFilterLabel == value)
                {
                    return;
                }

                _userNamesFilterLabel = value;
                OnPropertyChanged("UserNamesFilterLabel");
            }
        }

        /// <summary>
        /// The the name for the ID range filter mode.
        /// </summary>
        public string IdRangeFilterLabel
        {
            get
            {
                return _idRangeFilterLabel;
            }

            set
            {
                if (_idRangeFilterLabel == value)
                {
                    return;
                }

                _idRangeFilterLabel = value;
                OnPropertyChanged("IdRangeFilterLabel");
            }
        }

        /// <summary>
        /// Defines if date range filter is used.
        /// </summary>
        public bool IsDateSelected
        {
            get
            {
                return _isDateSelected;
            }

            set
            {
                if (_isDateSelected == value)
                {
                    return;
                }

                _isDateSelected = value;

                if (_isDateSelected)
                {
                    // The three modes are mutually exclusive. The other two flags are cleared on
                    // their fields directly, so no change notification is raised for them. Only
                    // this property notifies. Setting the flag to false does not select any other
                    // mode.
                    _isUsersSelected = _isIdRangeSelected = false;
                }

                OnPropertyChanged("IsDateSelected");
            }
        }

        /// <summary>
        /// Defines if users filter is used.
        /// </summary>
        public bool IsUsersSelected
        {
            get
            {
                return _isUsersSelected;
            }

            set
            {
                if (_isUsersSelected == value)
                {
                    return;
                }

                _isUsersSelected = value;

                if (_isUsersSelected)
                {
                    // This keeps the same exclusivity rule as IsDateSelected, with the other flags
                    // cleared without notification.
                    _isDateSelected = _isIdRangeSelected = false;
                }

                OnPropertyChanged("IsUsersSelected");
            }
        }

        /// <summary>
        /// Defines if ID range filter is used.
        /// </summary>
        public bool IsIdRangeSelected
        {
            get
            {
                return _isIdRangeSelected;
            }

            set
            {
                if (_isIdRangeSelected == value)
                {
                    return;
                }

                _isIdRangeSelected = value;

                if (_isIdRangeSelected)
                {
                    // This keeps the same exclusivity rule as IsDateSelected, with the other flags
                    // cleared without notification.
                    _isDateSelected = _isUsersSelected = false;
                }

                OnPropertyChanged("IsIdRangeSelected");
            }
        }

        /// <summary>
        /// Data filter by date flag.
        /// </summary>
        public bool IsDateFilterVisible { get; set; }

        /// <summary>
        /// Data filter by user flag.
        /// </summary>
        public bool IsUserFilterVisible { get; set; }

        /// <summary>
        /// Data filter by ID range flag.
        /// </summary>
        public bool IsIdRangeFilterVisible { get; set; }

        /// <summary>
        /// Date range filter from.
        /// </summary>
        public string DateFrom
        {
            get
            {
                return _newDateFrom == null ? string.Empty : _newDateFrom.Value.ToDateString();
            }
        }

        /// <summary>
        /// Date range filter to.
        /// </summary>
        public string DateTo
        {
            get
            {
                return _newDateTo == null ? string.Empty : _newDateTo.Value.ToDateString();
            }
        }

        /// <summary>
        /// ID range filter from.
        /// </summary>
        public string IdFrom
        {
            get
            {
                return _idFrom == null ? null : NumberHelper.ToString(_idFrom.Value);
            }

            set
            {
                // The checked casts throw OverflowException when a limit exceeds int.MaxValue, so
                // the ID limits must fit in an int. Invalid text leaves _idFrom unchanged.
                var validationMessage = ValidationHelper.ValidateMandatoryIntegerValue(value, checked((int)_idRangeLimit.Minimum), checked((int)_idRangeLimit.Maximum));
                if (!string.IsNullOrEmpty(validationMessage))
                {
                    // The notification is deferred through the dispatcher so that it runs after
                    // the binding has finished writing. The text box then re-reads the last valid
                    // value, and the rejected text is replaced. The IsDisposed check stops a late
                    // callback from touching a disposed instance.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate { if (!IsDisposed) OnPropertyChanged("IdFrom"); }));
                    return;
                }

                _idFrom = NumberHelper.ParseUInt(value);
            }
        }

        /// <summary>
        /// ID range filter to.
        /// </summary>
        public string IdTo
        {
            get
            {
                return _idTo == null ? null : NumberHelper.ToString(_idTo.Value);
            }

            set
            {
                // The rules here are the same as for IdFrom. The range is checked against the same
                // limit, and the notification is deferred to revert the field.
                var validationMessage = ValidationHelper.ValidateMandatoryIntegerValue(value, checked((int)_idRangeLimit.Minimum), checked((int)_idRangeLimit.Maximum));
                if (!string.IsNullOrEmpty(validationMessage))
                {
                    // This is deferred for the same reason as the IdFrom revert, so the text box
                    // shows the last accepted value again.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate { if (!IsDisposed) OnPropertyChanged("IdTo"); }));
                    return;
                }

                _idTo = NumberHelper.ParseUInt(value);
            }
        }

        /// <summary>
        /// All available user names.
        /// </summary>
        public ObservableCollection<MultipleChoiceEntryViewModel> AvailableUsers
        {
            get
            {
                return _availableUsers;
            }

            private set
            {
                if (_availableUsers == value)
                {
                    return;
                }

                _availableUsers = value;
                OnPropertyChanged("AvailableUsers");
            }
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Goes back.
        /// </summary>
        public RelayCommand BackCommand { get; private set; }

        /// <summary>
        /// Goes next.
        /// </summary>
        public RelayCommand NextCommand { get; private set; }

        /// <summary>
        /// Canceles this view.
        /// </summary>
        public RelayCommand CancelCommand { get; private set; }

        /// <summary>
        /// Applies this view.
        /// </summary>
        public RelayCommand ApplyCommand { get; private set; }

        /// <summary>
        /// Picks date from filter value.
        /// </summary>
        public RelayCommand DateFromCommand { get; private set; }

        /// <summary>
        /// Picks date to filter value.
        /// </summary>
        public RelayCommand DateToCommand { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Overridden. See <see cref="NotifyPropertyChangedBase.OnCancelEdit"/>.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this view model.
        /// </summary>
        /// <param name="title">The title of this dialog.</param>
        /// <param name="dataFilterConfigurationArgs">The data filter configuration arguments.</param>
        /// <param name="resultCallback">Result callback.</param>
        public void Initialize(string title, DataFilterConfigurationArgs dataFilterConfigurationArgs, Action<Workaction, DataFilterConfiguration> resultCallback)
        {
            if (dataFilterConfigurationArgs.CurrentDataFilterConfiguration == null)
            {
                throw new ArgumentException("dataFilterConfigurationArgs.CurrentDataFilterConfiguration cannot be null!");
            }

            if (dataFilterConfigurationArgs.UserNames == null)
            {
                throw new ArgumentException("dataFilterConfigurationArgs.AvailableUserNames cannot be null.");
            }

            Title = title;

            _idRangeLimit = dataFilterConfigurationArgs.IdRangeLimit;
            _dateRangefilterLabel = dataFilterConfigurationArgs.DateRangeFilterLabel;
            _userNamesFilterLabel = dataFilterConfigurationArgs.UserFilterLabel;
            _idRangeFilterLabel = dataFilterConfigurationArgs.IdRangeFilterLabel;
            _oldDataFilterConfiguration = dataFilterConfigurationArgs.CurrentDataFilterConfiguration;
            // Edits go to a clone. The original stays untouched until Apply, and Cancel can hand
            // it back as it was.
            _newDataFilterConfiguration = dataFilterConfigurationArgs.CurrentDataFilterConfiguration.Clone();

            IsDateFilterVisible = dataFilterConfigurationArgs.IsDateRangeFilterEnabled;
            IsUserFilterVisible = dataFilterConfigurationArgs.IsUserNamesFilterEnabled;
            IsIdRangeFilterVisible = dataFilterConfigurationArgs.IsIdRangeFilterEnabled;

            InitializeDateFields();
            InitializeAvailableUsers(dataFilterConfigurationArgs.UserNames);
            InitializeIdRange(_idRangeLimit);

            _resultCallback = resultCallback;
            _isInitialized = true;
        }

        /// <summary>
        /// Initializes data (time) fields with default values.
        /// </summary>
        private void InitializeDateFields()
        {
            // Outside date mode the start date falls back to the configured default, or to today's
            // midnight if there is none, so the date page never opens blank. In date mode the
            // stored minimum is shown unchanged.
            _newDateFrom = _newDataFilterConfiguration.FilterType != DataFilterConfigurationType.DateFilter ? _newDataFilterConfiguration.DefaultMinDate ?? DateTime.Now.Date : _newDataFilterConfiguration.MinDate;
            // A stored date filter keeps its upper bound exclusive, at midnight of the day after
            // the last included day. One day is subtracted here so the picker shows the last
            // included day. HandleApplyCommand adds the day back. For example, a stored maximum at
            // midnight of day 11 is shown as day 10. In date mode a null MaxDate becomes
            // DateTime.MinValue, because GetValueOrDefault is used before AddDays.
            _newDateTo = _newDataFilterConfiguration.FilterType == DataFilterConfigurationType.DateFilter ? _newDataFilterConfiguration.MaxDate.GetValueOrDefault().AddDays(-1) : _newDataFilterConfiguration.DefaultMaxDate;
        }

        /// <summary>
        /// Initializes ID range with default values.
        /// </summary>
        /// <param name="idRangeLimit">Id range limit.</param>
        private void InitializeIdRange(Range<uint> idRangeLimit)
        {
            // Stored IDs are only taken over when the old filter is an ID filter. Otherwise both
            // fields start empty, and Apply warns until both are entered.
            _idFrom = _newDataFilterConfiguration.FilterType == DataFilterConfigurationType.IdRangeFilter ? _newDataFilterConfiguration.FromId : null;
            _idTo = _newDataFilterConfiguration.FilterType == DataFilterConfigurationType.IdRangeFilter ? _newDataFilterConfiguration.ToId : null;

            var idRangeMinimum = idRangeLimit.Minimum.CastToInt();
            var idRangeMaximum = idRangeLimit.Maximum.CastToInt();

            // The text box validators use the same bounds as the IdFrom and IdTo setters. This
            // keeps the inline feedback and the accepted values consistent.
            RegisterValidator("IdFromTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, idRangeMinimum, idRangeMaximum, intermediate));
            RegisterValidator("IdToTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, idRangeMinimum, idRangeMaximum, intermediate));
        }

        /// <summary>
        /// Initializes available users.
        /// </summary>
        /// <param name="availableUserNames">List of available user names.</param>
        private void InitializeAvailableUsers(IEnumerable<string> availableUserNames)
        {
            // The previous collection is cleared and disposed before a new one is built, so
            // calling Initialize again does not leave the old entries alive.
            ReleaseAvailableUsers();

            var availableUsersVm = new ObservableCollection<MultipleChoiceEntryViewModel>();

            // Previously chosen names are compared in translated form and without duplicates. They
            // are only taken over when the old filter is a user filter. In any other mode no user
            // starts checked.
            var existingUserNames = _newDataFilterConfiguration.FilterType == DataFilterConfigurationType.UsersFilter ? _newDataFilterConfiguration.UserNames.Select(s => LocalizationHelper.Translate(s)).Distinct().ToList() : new List<string>();
            var currentUserNames = availableUserNames.ToList();

            // User administration can contain changed user names within the meantime.
            // Therefore, we need to remove existing, yet changed user names, before we search for filtered users.
            currentUserNames.RemoveAll(s => currentUserNames.Any(s2 => LocalizationHelper.Translate(s2) == s && LocalizationHelper.Translate(s2) != s2));

            foreach (var userName in currentUserNames)
            {
                // The check compares translated forms on both sides, so a stored key and its
                // translated text count as the same user.
                var isChecked = existingUserNames.Contains(LocalizationHelper.Translate(userName));
                availableUsersVm.Add(new MultipleChoiceEntryViewModel(userName) { IsChecked = isChecked });
            }

            AvailableUsers = availableUsersVm;
        }

        /// <summary>
        /// Executed after current view model is available.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Initialize must run before every entry, because OnLeaveContext resets this flag.
            if (!_isInitialized)
            {
                throw new InvalidOperationException("View model has to be initialized first");
            }

            // The mode preselected on entry comes from the last applied filter. Any other filter
            // type is rejected, so Next always finds one flag set.
            switch (_oldDataFilterConfiguration.FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    IsDateSelected = true;
                    break;
                case DataFilterConfigurationType.UsersFilter:
                    IsUsersSelected = true;
                    break;
                case DataFilterConfigurationType.IdRangeFilter:
                    IsIdRangeSelected = true;
                    break;
                default:
                    throw new InvalidOperationException("Old data filter configuration in unexpected state");
            }

            ShowView(ViewKeys.DataFilterConfiguration, navigationTicket);
        }

        /// <summary>
        /// Executed before current view model is exchanged by another one.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // The flag is reset so that re-entering without a new Initialize call fails fast
            // instead of using released users.
            _isInitialized = false;

            ReleaseResources();
        }

        /// <summary>
        /// Executed after back command button is pressed.
        /// </summary>
        private void HandleBackCommand()
        {
            // Back always returns to the mode-selection view of this same dialog.
            ShowView(ViewKeys.DataFilterConfiguration, new NavigationTicket());
        }

        /// <summary>
        /// Executed after next command button is pressed.
        /// </summary>
        private void HandleNextCommand()
        {
            string viewKey;
            if (IsDateSelected)
            {
                viewKey = ViewKeys.DataFilterConfigurationDate;

                // ensure that date pickers display previous data
                OnPropertyChanged("DateFrom");
                OnPropertyChanged("DateTo");
            }
            else if (IsUsersSelected)
            {
                viewKey = ViewKeys.DataFilterConfigurationUsers;
            }
            else if (IsIdRangeSelected)
            {
                viewKey = ViewKeys.DataFilterConfigurationIdRange;

                // ensure that IdPickers displays previous data
                OnPropertyChanged("IdFrom");
                OnPropertyChanged("IdTo");
            }
            else
            {
                throw new InvalidOperationException("Unsuported selection state");
            }

            ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Executed after cancel command button is pressed.
        /// </summary>
        private void HandleCancelCommand()
        {
            if (_resultCallback != null)
            {
                // Cancel reports the original configuration, not the edited clone.
                _resultCallback.Invoke(Workaction.Cancel, _oldDataFilterConfiguration);
            }

            LeaveContext();
        }

        /// <summary>
        /// Executed after apply command button is pressed.
        /// </summary>
        private void HandleApplyCommand()
        {
            if (_resultCallback != null)
            {
                if (_isDateSelected)
                {
                    // A missing start date becomes DateTime.MinValue, which gives an unbounded
                    // lower end.
                    DateTime minDate = _newDateFrom.GetValueOrDefault();
                    DateTime? maxDate = _newDateTo;

                    // Reversed bounds are swapped instead of rejected. The comparison happens
                    // before the one-day shift, so a "from" and "to" on the same day stay valid.
                    // When "to" is null, no swap happens.
                    if (maxDate != null && maxDate < minDate)
                    {
                        minDate = maxDate.Value;
                        maxDate = _newDateFrom.GetValueOrDefault();
                    }

                    // This turns the inclusive "to" day back into an exclusive bound at the next
                    // midnight. For example, a "to" of day 10 at 14:30 is stored as day 11 at
                    // 00:00, so the whole of day 10 is covered. A null "to" stays null, which
                    // leaves the range open-ended.
                    maxDate = maxDate == null ? (DateTime?)null : maxDate.Value.AddDays(1).Date;
                    _newDataFilterConfiguration.DefineDateFilter(minDate, maxDate);
                }
                else if (_isUsersSelected)
                {
                    var userNames = AvailableUsers.Where(vm => vm.IsChecked).Select(vm => vm.Caption).ToList();

                    // An empty user selection is not applied. The dialog stays open after the
                    // warning.
                    if (userNames.Any())
                    {
                        _newDataFilterConfiguration.DefineUsersFilter(userNames);
                    }
                    else
                    {
                        ShowWarning("{DataFilterConfigurationByUserIdWarningTitle}", "{DataFilterConfigurationByUserIdWarningContent}");
                        return;
                    }
                }
                else if (_isIdRangeSelected)
                {
                    // Both IDs are required. A missing one keeps the dialog open instead of
                    // producing an open range.
                    if (!_idFrom.HasValue || !_idTo.HasValue)
                    {
                        ShowWarning("{DataFilterConfigurationByIdWarningTitle}", "{DataFilterConfigurationByIdWarningContent}");
                        return;
                    }

                    var minId = _idFrom.Value;
                    var maxId = _idTo.Value;
                    // Reversed IDs are swapped. For example, from 50 to 20 becomes 20 to 50.
                    if (maxId < minId)
                    {
                        minId = maxId;
                        maxId = _idFrom.GetValueOrDefault();
                    }

                    _newDataFilterConfiguration.DefineIdRangeFilter(minId, maxId);
                }
                else
                {
                    throw new InvalidOperationException("Unsuported selection state");
                }

                // The edited clone is reported only after its filter was defined for the chosen
                // mode.
                _resultCallback.Invoke(Workaction.Apply, _newDataFilterConfiguration);
            }

            // The context is left even when no callback is set. In that case nothing is reported.
            LeaveContext();
        }

        /// <summary>
        /// Executed after pick date from command button is pressed.
        /// </summary>
        private void HandleDateFromCommand()
        {
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(
                _newDateFrom,
                ServiceLocator.Default.GetInstance<ILocalization>().Culture,
                LocalizationHelper.Translate("{DataFilterConfigurationDateFrom}"),
                OnDateFromPicked);
        }

        /// <summary>
        /// Executed after pick date to command button is pressed.
        /// </summary>
        private void HandleDateToCommand()
        {
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(
                _newDateTo,
                ServiceLocator.Default.GetInstance<ILocalization>().Culture,
                LocalizationHelper.Translate("{DataFilterConfigurationDateTo}"),
                OnDateToPicked);
        }

        /// <summary>
        /// Executed after date min was picked.
        /// </summary>
        /// <param name="date">Date min.</param>
        /// <param name="isInputAccepted">Flag if input was accepted.</param>
        /// <returns>Element, which was committed.</returns>
        private bool OnDateFromPicked(DateTime? date, bool isInputAccepted)
        {
            if (isInputAccepted)
            {
                if (date != null)
                {
                    var validUntil = ServiceLocator.Default.GetInstance<IDateTimeMonitor>().DateTimeErrorLimit;
                    // Dates earlier than the monitor's error limit are refused. Returning false
                    // keeps the picker from committing.
                    if (date < validUntil)
                    {
                        GuiValidationHelper.ShowValidationMessage(LocalizationHelper.Translate("{GlobalStatusInvalidInput}"));
                        return false;
                    }
                }

                // An accepted null clears the start date.
                _newDateFrom = date;
                OnPropertyChanged("DateFrom");
            }

            // The message is also hidden when the picker was dismissed without accepting.
            GuiValidationHelper.HideValidationMessageIfShown();
            return true;
        }

        /// <summary>
        /// Executed after date max was picked.
        /// </summary>
        /// <param name="date">Date max.</param>
        /// <param name="isInputAccepted">Flag if input was accepted.</param>
        /// <returns>Element, which was committed.</returns>
        private bool OnDateToPicked(DateTime? date, bool isInputAccepted)
        {
            if (isInputAccepted)
            {
                if (date != null)
                {
                    var validUntil = ServiceLocator.Default.GetInstance<IDateTimeMonitor>().DateTimeErrorLimit;
                    // This applies the same lower limit as the start date, and the same rejection.
                    if (date < validUntil)
                    {
                        GuiValidationHelper.ShowValidationMessage(LocalizationHelper.Translate("{GlobalStatusInvalidInput}"));
                        return false;
                    }
                }

                _newDateTo = date;
                OnPropertyChanged("DateTo");
            }

            GuiValidationHelper.HideValidationMessageIfShown();
            return true;
        }

        /// <summary>
        /// Shows a small message box with a warning.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The content.</param>
        private static void ShowWarning(string title, string content)
        {
            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate(title),
                "message_warning_titlebar_popup_re",
                null,
                new[] { Workaction.Close },
                LocalizationHelper.Translate(content),
                (workaction) => { });
        }

        /// <summary>
        /// Releases all (unmanaged) resources held by this instance.
        /// </summary>
        /// <param name="disposing">Flag if this method was called by consumer code or GC.</param>
        protected override void Dispose(bool disposing)
        {
            // Resources are released only once, and only on explicit disposal.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases all resources held by this instance.
        /// </summary>
        private void ReleaseResources()
        {
            ReleaseAvailableUsers();
        }

        /// <summary>
        /// Releases available users.
        /// </summary>
        private void ReleaseAvailableUsers()
        {
            if (AvailableUsers == null)
            {
                return;
            }

            // The entries are cleared before the collection itself is disposed. The property is
            // then reset to null, so a second release does nothing.
            AvailableUsers.Clear(true);
            AvailableUsers.Dispose();
            AvailableUsers = null;
        }

        #endregion
    }
}
