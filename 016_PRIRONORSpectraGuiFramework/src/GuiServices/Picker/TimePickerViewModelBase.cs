/*
 * Holds the editable state of a time picker: hours, minutes and an AM/PM marker that commands and
 * bindings change, and that CalculateTime turns into a DateTime on today's date. Initialize must
 * run before use, because it stores the caller's result callback, immediate callback and leave
 * action. Each change to hours, minutes or marker reports the recomputed time through the
 * immediate callback. Confirm and cancel pass either the computed time or the opening time to the
 * result callback. Only if that callback returns true does the view model call the leave action
 * and drop all three callbacks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Tracing;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <remarks>
    ///     <see cref="NavigatableViewModel"/>
    /// </remarks>
    /// <summary>
    ///     <see cref="TimePickerViewModelBase"/> is used for the time picker.
    /// </summary>
    public abstract class TimePickerViewModelBase : NavigatableViewModel
    {
        /// <summary>
        /// Subscribed to for CultureChanged in the constructor and unsubscribed in Dispose; read by
        /// AcceptText and CancelText.
        /// </summary>
        private readonly ILocalizationManager _localizationManager;
        
        /// <summary>
        /// Holds the displayed hour: 0 to 12 in meridiem mode, 0 to 23 otherwise, as clamped by the
        /// Hours setter.
        /// </summary>
        private int _hours;
        private int _minutes;
        private string _title;
        private Func<DateTime?, bool, bool> _callback;
        private Action<DateTime> _immediateCallback;
        private Action _leaveContextCallback;
        /// <summary>
        /// The time passed to Initialize, possibly null; cancel hands it back unchanged to the
        /// result callback.
        /// </summary>
        private DateTime? _originalTime;
        private bool _isMeridiem;
        /// <summary>
        /// Set from the invariant "tt" format ("AM" or "PM") and by AmCommand or PmCommand;
        /// CalculateTime treats anything other than "AM" as PM.
        /// </summary>
        private string _meridiem;

        #region properties
        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand ConfirmCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand CancelCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand IncrementHoursCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand DecrementHoursCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand IncrementMinutesCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand DecrementMinutesCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        public ICommand AmCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel"/>
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
		public ICommand PmCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.Hours"/>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions here since we don't know what the user enters through the keyboard.")]
        public int Hours
        {
            get
            {
                return this._hours;
            }
            set
            {
                // Out-of-range values are clamped, not rejected: in meridiem mode 15 becomes 12
                // and -3 becomes 0; in 24-hour mode 30 becomes 23.
                if (this._hours != value)
                {
                    if (this.IsMeridiem)
                    {
                        this._hours = Math.Min(Math.Max(0, value), 12);
                    }
                    else
                    {
                        this._hours = Math.Min(Math.Max(0, value), 23);
                    }
                    
                    // Runs even when clamping leaves the stored hour unchanged, e.g. setting 15
                    // while already at 12 in meridiem mode, and before the change notifications.
                    this.FireImmediateCallback();

                    this.OnPropertyChanged("Hours");
                    // HoursString derives from Hours, so both notifications are needed to refresh
                    // bindings on the formatted text.
                    this.OnPropertyChanged("HoursString");
                }
            }
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.HoursString"/> is used to display the hours.
        ///     Minimum two digits.
        /// </summary>
        public string HoursString
        {
            get
            {
                // D2 pads to two invariant digits: 7 gives "07", 12 stays "12".
                return this.Hours.ToString("D2", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.Minutes"/> is used to display the minutes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="We want to catch all exceptions here since we don't know what the user enters through the keyboard.")]
        public int Minutes
        {
            get
            {
                return this._minutes;
            }
            set
            {
                if (this._minutes != value)
                {
                    // Clamped to 0..59, so 75 becomes 59 and -1 becomes 0; the wrap-around of the
                    // commands happens before this setter.
                    this._minutes = Math.Min(Math.Max(0, value), 59);

                    this.FireImmediateCallback();

                    this.OnPropertyChanged("Minutes");
                    this.OnPropertyChanged("MinutesString");
                }
            }
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.MinutesString"/> is used to display the minutes.
        ///     Minimum two digits.
        /// </summary>
        public string MinutesString
        {
            get
            {
                return this.Minutes.ToString("D2", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        ///     The title of the picker
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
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
        ///     <see cref="TimePickerViewModel.AcceptText"/> is used for displaying the accept text in the Accept button.
        /// </summary>
        public string AcceptText
        {
            get
            {
                string text;
                // Falls back to an empty string when the lookup fails; OnCultureChanged re-raises
                // this property so bindings pick up the new language.
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraWorkactionAccept", out text))
                {
                    return string.Empty;
                }
                return text;
            }
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.CancelText"/> is used for displaying the cancel text in the cancel button.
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

        /// <summary>
        ///     <see cref="TimePickerViewModel.Meridiem"/> is used for displaying the meridiem in the time picker.
        /// </summary>
        public string Meridiem
        {
            get
            {
                return this._meridiem;
            }
            set
            {
                if (this._meridiem != value)
                {
                    this._meridiem = value;
                    
                    // In meridiem mode the marker alone changes the computed hour, e.g. hour 7
                    // switched from "AM" to "PM" moves the reported time from 07:xx to 19:xx.
                    this.FireImmediateCallback();

                    this.OnPropertyChanged("Meridiem");
                }
            }
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.IsMeridiem"/> is used for determing if the view should switch to Meridiem mode.
        /// </summary>
        public bool IsMeridiem
        {
            get
            {
                return this._isMeridiem;
            }

            // Only Initialize switches the mode, and it does so before assigning Hours so the new
            // range applies.
            private set
            {
                if (this._isMeridiem != value)
                {
                    this._isMeridiem = value;
                    this.OnPropertyChanged("IsMeridiem");
                }
            }
        }
        #endregion

        /// <summary>
        /// <see cref="TimePickerViewModel.IsWizardTimePicker"/>
        /// </summary>
        public abstract bool IsWizardTimePicker
		{
			get;
		}

        #region constructors
        /// <summary>
        ///     <see cref="NavigatableViewModel"/>
        /// </summary>
        /// <param name="typeDescriptor"><see cref="NavigatableViewModel"/></param>
        /// <param name="context"><see cref="NavigatableViewModel"/></param>
        /// <param name="navigationRoot"><see cref="NavigatableViewModel"/></param>
        /// <param name="localizationManager">Used to fetch the currently active language</param>
        protected TimePickerViewModelBase(
            ITypeDescriptor typeDescriptor,
            IContext context,
            INavigationRoot navigationRoot,
            ILocalizationManager localizationManager)
            : base(typeDescriptor, context, navigationRoot)
        {
            this._localizationManager = localizationManager.ThrowIfNull("localizationManager");
            this._localizationManager.CultureChanged += OnCultureChanged;
            this.ConfirmCommand = new RelayCommand(this.ConfirmTimeInput);
            this.CancelCommand = new RelayCommand(this.CancelTimeInput);

            this.IncrementHoursCommand = new RelayCommand(this.HandleIncrementHoursCommand);
            this.DecrementHoursCommand = new RelayCommand(this.HandleDecrementHoursCommand);

            this.IncrementMinutesCommand = new RelayCommand(this.HandleIncrementMinutesCommand);
            this.DecrementMinutesCommand = new RelayCommand(this.HandleDecrementMinutesCommand);

			// These commands only replace the marker; the displayed hour stays and CalculateTime
			// reinterprets it.
			this.AmCommand = new RelayCommand(() => this.Meridiem = "AM");
			this.PmCommand = new RelayCommand(() => this.Meridiem = "PM");
        }
        #endregion

        #region methods
        private void FireImmediateCallback()
        {
            if (this._immediateCallback != null)
            {
                this._immediateCallback(this.CalculateTime());
            }
        }

        private DateTime CalculateTime()
        {
            int h = this.Hours;
            // Meridiem mode converts the displayed hour back to 0..23 using the marker; 24-hour
            // mode uses Hours as is.
            if (this.IsMeridiem)
            {
                h = this.Meridiem.Equals("AM") ? this.ConvertFromMeridiem(h, true) : this.ConvertFromMeridiem(h, false);
            }

            DateTime today = DateTime.Today;
            // Seconds are always zero and the date is today's, whatever date was passed to
            // Initialize. Example: meridiem mode, Hours 12, Minutes 5, "AM" gives 00:05 today.
            return new DateTime(today.Year, today.Month, today.Day, h, this.Minutes, 0);
        }

        /// <summary>
        ///     <see cref="TimePickerViewModel.ConfirmTimeInput"/>
        /// </summary>
        public void ConfirmTimeInput()
        {
            DateTime? result = this.CalculateTime();
            // The callback decides whether the picker may close; on false the leave action is not
            // called and the values and callbacks are kept.
            if(this._callback(result,true))
            {
                this._leaveContextCallback();
                // Dropping the callbacks means the next Initialize, which sets Hours and Minutes
                // before storing new callbacks, does not notify the previous caller.
                this.Cleanup();
            }
        }

        internal void CancelTimeInput()
        {
            // Reports the originally supplied time (null if none was given) with false, not the
            // edited value.
            if (this._callback(this._originalTime, false))
            {
                this._leaveContextCallback();
                this.Cleanup();
            }
        }

        private void HandleIncrementHoursCommand()
        {
            int h = this.Hours;
            ++h;
            // Increment wraps: in meridiem mode 12 goes to 13 and then to 1; in 24-hour mode 23
            // goes to 24 and then to 0. The 24-hour check cannot trigger in meridiem mode, since h
            // is at most 12 by then.
            if (this.IsMeridiem && h > 12)
            {
                h = 1;
            }
            if (h > 23)
            {
                h = 0;
            }
            this.Hours = h;
        }

        private void HandleDecrementHoursCommand()
        {
            int h = this.Hours;
            --h;
            if (this.IsMeridiem)
            {
                // Decrement wraps the other way: meridiem 1 goes to 0 and then to 12, and 24-hour
                // 0 goes to -1 and then to 23. In meridiem mode an hour of 0, which the setter
                // allows, also decrements to 12.
                if (h < 1 || h > 12)
                {
                    h = 12;
                }
            }
            else if (h < 0 || h > 23)
            {
                h = 23;
            }
            this.Hours = h;
        }

        private void HandleIncrementMinutesCommand()
        {
            int m = this.Minutes;
            ++m;
            // Minutes wrap from 59 to 0 without carrying into the hour.
            if (m > 59)
            {
                m = 0;
            }
            this.Minutes = m;
        }

        private void HandleDecrementMinutesCommand()
        {
            int m = this.Minutes;
            --m;
            // 0 wraps to 59, also without touching the hour.
            if (m < 0 || m > 59)
            {
                m = 59;
            }
            this.Minutes = m;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private int ConvertFromMeridiem(int meridiemHour, bool isAm)
        {
            // 12-hour to 24-hour: AM maps 12 to 0 and keeps 1..11; PM keeps 12 and adds 12 to the
            // rest, so PM 5 gives 17.
            if (isAm)
            {
                return meridiemHour.Equals(12) ? 0 : meridiemHour;
            }
            return meridiemHour.Equals(12) ? meridiemHour : meridiemHour + 12;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private int ConvertToMeridiem(int hours)
        {
            // 24-hour to 12-hour: 0 gives 12, 1..12 are kept, and 13..23 lose 12, so 17 gives 5;
            // Initialize sets the AM/PM marker separately.
            if (hours.Equals(0))
            {
                return 12;
            }
            else if (hours >= 1 && hours <= 12)
            {
                return hours;
            }
            return hours - 12;
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            // Only the localized texts depend on culture; the hour and minute strings use the
            // invariant culture and are not refreshed.
            this.OnPropertyChanged("AcceptText");
            this.OnPropertyChanged("CancelText");
        }
        #endregion

        #region internal methods

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		internal void Initialize(DateTime? time, string title, bool isMeridiem, 
            Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback, Action leaveContextCallback)
        {
            // Stored before the null substitution, so cancelling returns null when the caller
            // passed no time.
            this._originalTime = time;

            if (!time.HasValue)
            {
                // With no time given, the picker opens at the current local time.
                time = DateTime.Now;
            }
            DateTime t = time.Value;

            int hours = isMeridiem ? this.ConvertToMeridiem(t.Hour) : t.Hour;

            // Order matters: the marker comes from the invariant "tt" format of the full 24-hour
            // time, and IsMeridiem is set before Hours so the setter clamps to the right range.
            // The callbacks are stored last, so the Hours and Minutes changes here do not reach
            // the new immediate callback.
            this.Meridiem = t.ToString("tt", System.Globalization.CultureInfo.InvariantCulture);
            this.IsMeridiem = isMeridiem;
            this.Hours = hours;
            this.Minutes = t.Minute;
            this.Title = title;
            this._callback = callback;
            this._immediateCallback = immediateCallback;
            this._leaveContextCallback = leaveContextCallback;
        }
        #endregion

        private void Cleanup()
        {
            this._callback = null;
            this._immediateCallback = null;
            this._leaveContextCallback = null;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the CultureChanged handler added in the constructor before the base
            // disposal runs.
            this._localizationManager.CultureChanged -= OnCultureChanged;

            base.Dispose(disposing);
        }
    }
}
