/*
 * Keeps a snapshot of the current date and time and exposes it as formatted strings for binding.
 * The constructor subscribes to the date/time service's TimeChanged and the localization manager's
 * CultureChanged. Both handlers queue their work on the application dispatcher, so the snapshot
 * changes and notifications happen there. A tick refreshes the snapshot and notifies the three
 * time properties, adding DateNow only on a new calendar day; a culture change notifies only
 * DateNow. Dispose removes both subscriptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for exposing global static properties.
    /// Usefull for binding.
    /// </summary>
    public class GlobalProperties : NotifyPropertyChangedBase<GlobalProperties>, IGlobalProperties
    {
        /// <summary>
        /// Besides the constructor, only the TimeChanged handler updates this snapshot, so the
        /// strings stay the same between ticks even though DateTime.Now moves on.
        /// </summary>
        private DateTime _currentDateTime;
        private readonly Dispatcher _dispatcher;
        private readonly IDateTimeService _dateTimeService;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static GlobalProperties()
        {
            // Registers the four read-only properties by name; these are the same strings the
            // handlers pass to OnPropertyChanged.
            var typeDescriptor = GetTypeDescriptor<GlobalProperties>();
            typeDescriptor.MapProperty("DateNow", instance => instance.DateNow);
            typeDescriptor.MapProperty("TimeNow", instance => instance.TimeNow);
            typeDescriptor.MapProperty("TimeNowWithoutAmPm", instance => instance.TimeNowWithoutAmPm);
            typeDescriptor.MapProperty("AmPm", instance => instance.AmPm);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalProperties"/> class. 
        /// 
        /// </summary>        
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public GlobalProperties()
        {
            _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            _dateTimeService.TimeChanged += DateTimeServiceOnTimeChanged;
            ServiceLocator.Default.GetInstance<ILocalizationManager>().CultureChanged += CultureChanged;
            // Start value for the day comparison: the first tick raises DateNow only if its day
            // differs from construction time.
            _currentDateTime = DateTime.Now;
            _dispatcher = Application.Current.Dispatcher;
        }

        private void CultureChanged(object sender, EventArgs e)
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                OnPropertyChanged("DateNow");
            }));
        }

        private void DateTimeServiceOnTimeChanged(object sender, EventArgs eventArgs)
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                var now = DateTime.Now;
                // Compared before the snapshot is overwritten; a tick at 00:00:05 after a snapshot
                // at 23:59:58 of the previous day sets isNewDate and so also raises DateNow.
                var isNewDate = now.Date != _currentDateTime.Date;
                _currentDateTime = now;
                OnPropertyChanged("TimeNow");
                OnPropertyChanged("TimeNowWithoutAmPm");
                OnPropertyChanged("AmPm");

                if (isNewDate)
                {
                    OnPropertyChanged("DateNow");
                }
            }));
        }

        /// <summary>
        /// Gets the date as important-formatted string.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string DateNow
        {
            get
            {
                return _currentDateTime.ToDateString();
            }
        }

        /// <summary>
        /// Gets the time as important-formatted string.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TimeNow
        {
            get
            {
                return _currentDateTime.ToTimeString();
            }
        }

        /// <summary>
        /// Gets the time as important-formatted string without AM/PM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TimeNowWithoutAmPm
        {
            get
            {
                // Strips the suffixes by text, so this removes them only when ToTimeString emits
                // exactly " AM" or " PM" with a leading space; "3:45 PM" becomes "3:45", while a
                // 24-hour string passes through unchanged.
                return _currentDateTime.ToTimeString().Replace(" AM", string.Empty).Replace(" PM", string.Empty);
            }
        }

        /// <summary>
        /// Gets the AM/PM indication.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        public string AmPm
        {
            get
            {
                return DaVinciStringHelper.ToLower(_currentDateTime.ToAmPmString());
            }
        }

        public void Update()
        {
            // An empty property name tells listeners that all properties changed, so every binding
            // re-reads the current snapshot without taking a new time.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dateTimeService != null)
                {
                    _dateTimeService.TimeChanged -= DateTimeServiceOnTimeChanged;
                }
                ServiceLocator.Default.GetInstance<ILocalizationManager>().CultureChanged -= CultureChanged;
            }

            base.Dispose(disposing);
        }
    }
}
