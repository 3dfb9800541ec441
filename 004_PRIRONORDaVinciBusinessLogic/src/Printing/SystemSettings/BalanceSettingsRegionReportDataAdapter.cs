using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;

    /// <summary>
    /// Provides region settings data for print technical parameter.
    /// </summary>
    public class BalanceSettingsRegionReportDataAdapter : ReportEngine.ReportDataAdapter
    {
        private IUser User { get; set; }

        private IDateTimeService DateTimeService { get; set; }

        public BalanceSettingsRegionReportDataAdapter()
        {
            // The GUI user is looked up only when user management is enabled, and null is the
            // marker for it being off; IsUserManagementEnabled and UserOrSystemLanguage both
            // depend on that.
            User = SystemSettings.Security.UserManagementEnabled ? ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.Application.IDaVinciApplication>().GuiUser : null;
            DateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
        }

        /// <summary>
        /// Gets the system date.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CurrentDate
        {
            get
            {
                // Date and time are read separately, so a print just at midnight can show a date
                // and time from different days.
                return DateTime.Now.ToDateString();
            }
        }

        /// <summary>
        /// Gets the system time.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CurrentTime
        {
            get
            {
                return DateTime.Now.ToTimeString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether user management is enable or disabled.
        /// </summary>
        public bool IsUserManagementEnabled
        {
            get { return User != null; }
        }

        /// <summary>
        /// Gets the language as defined by a user or by the system.
        /// </summary>
        public string UserOrSystemLanguage
        {
            get
            {
                // With no user, the system language is printed; with a user, that user's own
                // language setting is printed instead.
                return User == null
                    ? ValueTranslator.TranslateEnum(SystemSettings.Balance.Language)
                    : ValueTranslator.TranslateEnum(User.Settings.Language);
            }
        }
        
        /// <summary>
        /// Gets the language as defined by the system.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string Language
        {
            get { return ValueTranslator.TranslateEnum(SystemSettings.Balance.Language); }
        }

        /// <summary>
        /// Gets the time zone.
        /// </summary>
        public string TimeZone
        {
            // Unlike the other values, the time zone comes from the date time service and is
            // passed through translation as a text key.
            get { return LocalizationHelper.Translate(DateTimeService.CurrentTimeZone); }
        }

        /// <summary>
        /// Gets the date format.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string DateFormat
        {
            get { return ValueTranslator.TranslateDateFormat(SystemSettings.Balance.DateFormat); }
        }

        /// <summary>
        /// Gets the time format.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TimeFormat
        {
            get { return ValueTranslator.TranslateTimeFormat(SystemSettings.Balance.TimeFormat); }
        }

        /// <summary>
        /// Gets the keyboard layout.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string KeyboardLayout
        {
            get { return ValueTranslator.TranslateKeyboardLayout(SystemSettings.Balance.KeyboardLayout); }
        }
    }
}
