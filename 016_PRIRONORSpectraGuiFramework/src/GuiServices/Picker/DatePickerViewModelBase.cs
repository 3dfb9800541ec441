using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    /// Base date picker.
    /// </summary>
    public abstract class DatePickerViewModelBase : Navigation.NavigatableViewModel
    {
        // fields
        private readonly ILocalizationManager _localizationManager;

        private int _day;
        private int _month;
        private int _year;
        private string _title;
        private DateTime _currentDate;
        private Func<DateTime?, bool, bool> _callback;
        private Action<DateTime> _immediateCallback;
        private Action _leaveContextCallback;
        private DateTime? _originalDate;
        private CultureInfo _currentCulture;

        /// <summary>
        /// Determines if it is a "wizard date picker" or a small date picker.
        /// </summary>
        public abstract bool IsWizardDatePicker { get; }

        /// <summary>
        /// Initializes a new instance of the DatePickerViewModelBase class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="context">The current navigation context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="localizationManager">An instance of the localization manager.</param>
        protected DatePickerViewModelBase(ITypeDescriptor typeDescriptor, Navigation.IContext context, Navigation.INavigationRoot navigationRoot, ILocalizationManager localizationManager)
            : base(typeDescriptor, context, navigationRoot)
        {
            if (localizationManager == null)
            {
                throw new ArgumentNullException("localizationManager");
            }

            _localizationManager = localizationManager;
            _localizationManager.CultureChanged += OnCultureChanged;

            ConfirmCommand = new RelayCommand(() => ConfirmDateInput());
            CancelCommand = new RelayCommand(() => CancelDateInput());

            IncrementDayCommand = new RelayCommand(() => HandleIncrementDayCommand());
            DecrementDayCommand = new RelayCommand(() => HandleDecrementDayCommand());
            IncrementMonthCommand = new RelayCommand(() => HandleIncrementMonthCommand());
            DecrementMonthCommand = new RelayCommand(() => HandleDecrementMonthCommand());
            IncrementYearCommand = new RelayCommand(() => HandleIncrementYearCommand());
            DecrementYearCommand = new RelayCommand(() => HandleDecrementYearCommand());
        }

        /// <summary>
        /// Gets the command that tells the view to confirm the date.
        /// </summary>
        public ICommand ConfirmCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to cancel the date.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to increment the day.
        /// </summary>
        public ICommand IncrementDayCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to decrement the day.
        /// </summary>
        public ICommand DecrementDayCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to increment the month.
        /// </summary>
        public ICommand IncrementMonthCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to decrement the month.
        /// </summary>
        public ICommand DecrementMonthCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to increment the year.
        /// </summary>
        public ICommand IncrementYearCommand { get; private set; }

        /// <summary>
        /// Gets the command that tells the view to decrement the year.
        /// </summary>
        public ICommand DecrementYearCommand { get; private set; }

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        public int Day
        {
            get
            {
                // The stored day is kept as entered but clamped on read, so 31 in February 2023
                // reads as 28 and returns to 31 in a 31-day month. Both Year and Month must be
                // valid first, or DaysInMonth throws.
                var daysInNewMonth = DateTime.DaysInMonth(Year, Month);

                return Math.Min(daysInNewMonth, _day);
            }

            set
            {
                if (_day != value)
                {
                    _day = value;
                    OnPropertyChanged("Day");
                }

                // DayString is raised on every set, because the displayed text can differ from the
                // input text even when the number is the same.
                OnPropertyChanged("DayString");
            }
        }

        /// <summary>
        /// Gets or sets the day as a string.
        /// </summary>
        public string DayString
        {
            get
            {
                return Day.ToString();
            }

            set
            {
                if (Day.ToString() != value)
                {
                    // If parsing overflows, the finally block still runs with 32, which is clamped
                    // to the month length. FormatException is not caught, so it propagates after
                    // the finally block has applied that clamped value.
                    var newDay = 32; // starting with a value that will never trigger DateTime to throw (outside of leap years)
                    try
                    {
                        newDay = int.Parse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture);
                    }
                    catch (OverflowException)
                    {
                        // ignore overflow exception and just leave newDay as it currently is
                    }
                    finally
                    {
                        var maximumDaysInMonth = DateTime.DaysInMonth(Year, Month);

                        // Only the upper bound is clamped here; zero or negative input is stored
                        // as it is, and ConfirmDateInput then turns it into a null date.
                        Day = (newDay > maximumDaysInMonth) ? maximumDaysInMonth : newDay;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        public int Month
        {
            get { return _month; }

            set
            {
                if (_month != value)
                {
                    _month = value;
                    OnPropertyChanged("Month");
                    OnPropertyChanged("MonthName");
                }
            }
        }

        /// <summary>
        /// Gets the month name.
        /// </summary>
        public string MonthName
        {
            get
            {
                // The month name comes from _currentDate, not from Month, so it reflects the last
                // step that called UpdateCurrentDate.
                return _currentDate.ToString("MMMM", _currentCulture);
            }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        public int Year
        {
            get { return _year; }

            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return _title; }

            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets localized accept text.
        /// </summary>
        public string AcceptText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraWorkactionAccept", out text))
                {
                    return string.Empty;
                }
                return text;
            }
        }

        /// <summary>
        /// Gets localized cancel text.
        /// </summary>
        public string CancelText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraWorkactionCancel", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        internal void ConfirmDateInput()
        {
            DateTime? date;

            try
            {
                // An invalid combination is reported to the callback as a null date rather than
                // thrown.
                date = new DateTime(Year, Month, Day, 0, 0, 0);
            }
            catch (ArgumentOutOfRangeException)
            {
                date = null;
            }

            // The callback decides whether the picker closes; returning false keeps it open with
            // all callbacks still set. The second argument tells confirm (true) from cancel
            // (false).
            if (_callback(date, true))
            {
                // Navigation back happens before the callbacks are cleared, because Cleanup nulls
                // _leaveContextCallback.
                _leaveContextCallback();
                Cleanup();
            }
        }

        internal void CancelDateInput()
        {
            // Cancel hands back the date given to Initialize, which may be null.
            if (_callback(_originalDate, false))
            {
                _leaveContextCallback();
                Cleanup();
            }
        }

        private void HandleIncrementDayCommand()
        {
            var newDay = Day;
            newDay += 1;
            // Stepping the day wraps within the month: 31 + 1 becomes 1, and 1 - 1 becomes the
            // month's last day. Month and year stay unchanged.
            newDay = SetDay(Year, Month, newDay);
            UpdateCurrentDate(Year, Month, newDay);
            Day = newDay;
        }

        private void HandleDecrementDayCommand()
        {
            var newDay = Day;
            newDay -= 1;
            newDay = SetDay(Year, Month, newDay);
            UpdateCurrentDate(Year, Month, newDay);
            Day = newDay;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private int SetDay(int year, int month, int day)
        {
            if (day > DateTime.DaysInMonth(year, month))
            {
                day = 1;
            }
            else if (day < 1)
            {
                day = DateTime.DaysInMonth(year, month);
            }

            return day;
        }

        private void UpdateCurrentDate(int year, int month, int day)
        {
            // A zero part means the picker has not been initialized yet, so no date is built and
            // no callback runs.
            if (year != 0 && month != 0 && day != 0)
            {
                // The day is clamped because the stored day can exceed the new month, for example
                // 31 going into April becomes 30.
                _currentDate = new DateTime(year, month, Math.Min(DateTime.DaysInMonth(year, month), day));
                if (_immediateCallback != null)
                {
                    _immediateCallback(_currentDate);
                }
            }
        }

        private void HandleIncrementMonthCommand()
        {
            var newMonth = Month;
            newMonth += 1;
            newMonth = newMonth > 12 ? 1 : newMonth;
            // _currentDate is updated before Month is set, so the MonthName notification raised by
            // the Month setter already reads the new month.
            UpdateCurrentDate(Year, newMonth, Day);
            Month = newMonth;
        }

        private void HandleDecrementMonthCommand()
        {
            var newMonth = Month;
            newMonth -= 1;
            newMonth = newMonth < 1 ? 12 : newMonth;
            UpdateCurrentDate(Year, newMonth, Day);
            Month = newMonth;
        }

        private void HandleIncrementYearCommand()
        {
            var newYear = Year;
            newYear += 1;
            UpdateCurrentDate(newYear, Month, Day);
            Year = newYear;
        }

        private void HandleDecrementYearCommand()
        {
            var newYear = Year;
            // The year stops at 1, the smallest year DateTime accepts. There is no upper stop, so
            // incrementing past 9999 throws.
            if (newYear > 1)
            {
                newYear -= 1;
            }

            UpdateCurrentDate(newYear, Month, Day);
            Year = newYear;
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("AcceptText");
            OnPropertyChanged("CancelText");
        }

        /// <inheritdoc cref="NavigatableViewModel" />
        public override void OnEnterContext(Navigation.NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.DatePickerViewKey, navigationTicket);
            OnPropertyChanged("MonthName");
        }

        /// <inheritdoc cref="NavigatableViewModel" />
        public override void OnLeaveContext(Navigation.NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Initializes the date picker.
        /// </summary>
        /// <param name="date">The initial time and day.</param>
        /// <param name="cultureInfo">The culture used for the month name; the current culture if null.</param>
        /// <param name="title">The title.</param>
        /// <param name="callback">The callback method that passes the date and timestamp as a parameter.</param>
        /// <param name="immediateCallback">Immediately returns the new value to the caller, so some UI elements may update.</param>
        /// <param name="leaveContextCallback">Called when the input is confirmed or cancelled to navigate back to the previous view.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public void Initialize(DateTime? date, CultureInfo cultureInfo, string title, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback, Action leaveContextCallback)
        {
            // The unmodified argument is kept for cancel, including null. Only the editing fields
            // fall back to the current date.
            _originalDate = date;
            if (date == null)
            {
                date = DateTime.Now;
            }

            _currentCulture = cultureInfo ?? CultureInfo.CurrentCulture;
            var selectedDate = date.Value;
            _currentDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day);
            // The order matters: Day's getter and notifications call DaysInMonth(Year, Month),
            // which needs Year and Month set first.
            Year = selectedDate.Year;
            Month = selectedDate.Month;
            Day = selectedDate.Day;
            // Setting Month raises MonthName only when the month changes, so it is raised here
            // explicitly after _currentDate and the culture are in place.
            OnPropertyChanged("MonthName");

            Title = title;

            _callback = callback;
            _immediateCallback = immediateCallback;
            _leaveContextCallback = leaveContextCallback;
        }

        /// <inheritdoc cref="NavigatableViewModel" />
        public override void OnEndEdit()
        {
            base.OnEndEdit();
        }

        private void Cleanup()
        {
            _callback = null;
            _immediateCallback = null;
            _leaveContextCallback = null;
        }

        /// <summary>
        /// Cleansup the managed and unmanaged state held by the class.
        /// </summary>
        /// <param name="disposing">Indication from the finalizer or Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // This is unhooked on every Dispose call, including finalizer calls, and there is no
            // guard against disposing twice.
            _localizationManager.CultureChanged -= OnCultureChanged;

            base.Dispose(disposing);
        }
    }
}
