using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;

    /// <summary>
    /// Provides quality levels data for print technical parameter.
    /// </summary>
    public class BalanceSettingsQualityReportDataAdapter : ReportEngine.ReportDataAdapter
    {
        /// <summary>
        /// Every property reading static detection goes through this service, so it must be set
        /// before any property is read; the constructor rejects null for that reason.
        /// </summary>
        private readonly IStaticDetectionService _readOnlyStaticDetectionService;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BalanceSettingsQualityReportDataAdapter"/> class.
        /// </summary>
        /// <param name="readOnlyStaticDetectionService">The static detection service.</param>
        public BalanceSettingsQualityReportDataAdapter(IStaticDetectionService readOnlyStaticDetectionService)
        {
            // Fails at construction instead of later during printing, when the report is already
            // half built.
            _readOnlyStaticDetectionService = ParameterHelper.ThrowIfNull(readOnlyStaticDetectionService, "readOnlyStaticDetectionService");
        }

        /// <summary>
        /// Gets the leveling warning.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string LevelingWarning
        {
            // Reads global balance settings rather than instance state, which is why these members
            // carry the suppression for being markable as static.
            get { return ValueTranslator.TranslateEnum(SystemSettingsExtensions.GetLevelingWarningMode(SystemSettings.Balance)); }
        }

        /// <summary>
        /// Gets the robust static detection mode.
        /// </summary>
        public string ElectrostaticDetectionMode
        {
            // The printed mode only has meaning when IsElectrostaticDetectionAvailable is true;
            // the report hides this line otherwise.
            get { return ValueTranslator.TranslateRobustStaticDetectionMode(_readOnlyStaticDetectionService.RobustStaticDetectionModeEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether the robust static detection settings are available.
        /// </summary>
        public bool IsElectrostaticDetectionAvailable
        {
            // Gates the electrostatic detection line: models that do not support it print nothing
            // for it.
            get { return _readOnlyStaticDetectionService.IsSupportedByBalanceModel; }
        }

        /// <summary>
        /// Gets a value indicating whether the audit trail settings are available.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool AuditTrailAvailable
        {
            // Audit trail settings are hidden on XSR terminals, so this is the inverse of that
            // terminal flag.
            get { return !TypeDataSettings.IsXsrTerminal; }
        }

        /// <summary>
        /// Gets the gwp approved mode.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string GwpApprovedModeEnabled
        {
            get { return ValueTranslator.Translate(SystemSettings.QualityManagement.GwpApprovedModeEnabled); }
        }

        /// <summary>
        /// Gets the audit trail mode.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string AuditTrailEnabled
        {
            get { return ValueTranslator.Translate(HistorySettings.General.AuditTrailEnabled); }
        }

        /// <summary>
        /// Gets the test weight reminder.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TestWeightReminderEnabled
        {
            // The string form is what gets printed, while IsTestWeightReminderEnabled reads the
            // same setting to decide whether the lead time line follows.
            get { return ValueTranslator.TranslateReminderValue(SystemSettings.QualityManagement.TestWeightReminderEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether test weight reminder enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsTestWeightReminderEnabled
        {
            get { return SystemSettings.QualityManagement.TestWeightReminderEnabled; }
        }

        /// <summary>
        /// Gets the test weight expiry warning period value.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TestWeightReminderLeadTime
        {
            // The lead time is put into a localized duration text, so units and wording come from
            // the translation, not from this code.
            get { return LocalizationHelper.Translate("{StripPrintoutBalanceSettingsTestWeightReminderLeadTimeDuration}", SystemSettings.QualityManagement.TestWeightReminderLeadTime); }
        }

        /// <summary>
        /// Gets whether service reminder is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string ServiceReminderEnabled
        {
            get { return ValueTranslator.TranslateReminderValue(SystemSettings.Service.ServiceReminderEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether service reminder is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsServiceReminderEnabled
        {
            get { return SystemSettings.Service.ServiceReminderEnabled; }
        }

        /// <summary>
        /// Gets the service reminder lead time.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string ServiceReminderLeadTime
        {
            get { return LocalizationHelper.Translate("{StripPrintoutBalanceSettingsServiceReminderLeadTimeDuration}", SystemSettings.Service.ServiceReminderLeadTime); }
        }

        /// <summary>
        /// Gets whether calibration reminder is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CalibrationReminderEnabled
        {
            get { return ValueTranslator.TranslateReminderValue(SystemSettings.QualityManagement.CalibrationReminderEnabled); }
        }

        /// <summary>
        /// Gets a value indicating whether calibration reminder is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsCalibrationReminderEnabled
        {
            get { return SystemSettings.QualityManagement.CalibrationReminderEnabled; }
        }

        /// <summary>
        /// Gets the calibration reminder lead time.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CalibrationReminderLeadTime
        {
            get { return LocalizationHelper.Translate("{StripPrintoutBalanceSettingsCalibrationReminderLeadTimeDuration}", SystemSettings.QualityManagement.CalibrationReminderLeadTime); }
        }

        /// <summary>
        /// Gets a value indicating whether calibration expiry blocking is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsCalibrationExpiryActionBlocking
        {
            // Shares its setting with CalibrationExpiryAction and
            // CalibrationExpiryBlockingDeadline, so all three agree on whether blocking applies.
            get { return SystemSettings.QualityManagement.CalibrationBlockingEnabled; }
        }
        
        /// <summary>
        /// Gets the calibration expiry action.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CalibrationExpiryAction
        {
            // Prints the expiry action as either blocking or none, chosen from the same blocking
            // flag that gates the deadline line.
            get { return LocalizationHelper.Translate(SystemSettings.QualityManagement.CalibrationBlockingEnabled ? "{StripPrintoutBalanceSettingsCalibrationExpiryActionBlocking}" : "{StripPrintoutBalanceSettingsCalibrationExpiryActionNone}"); }
        }

        /// <summary>
        /// Gets the calibration blocking deadline.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CalibrationExpiryBlockingDeadline
        {
            get 
            {
                // The report already hides the deadline when blocking is off, but this getter
                // still returns the not defined value in that case so a direct read never shows a
                // stale deadline.
                if (!SystemSettings.QualityManagement.CalibrationBlockingEnabled)
                    return ValueNotDefined;

                // Invariant culture keeps the number free of locale specific grouping or
                // separators, so the same deadline prints identically in every language.
                return SystemSettings.QualityManagement.CalibrationBlockingDeadline.ToString(CultureInfo.InvariantCulture); 
            }
        }
    }
}
