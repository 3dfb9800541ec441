/*
 * Supplies the pump timing settings for the printout as localized text. Both properties read the
 * current IModulesDosingSettings values at access time and pass each one, together with a
 * value-text localization key, to ILocalization.Translate.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class PumpSettingsReportDataAdapter : ReportDataAdapter
    {
        private readonly ILocalization _localization;

        /// <summary>
        /// Set once in the constructor, after the null check, and only read afterwards.
        /// </summary>
        private IModulesDosingSettings ModulesDosingSettings { get; set; }

        public PumpSettingsReportDataAdapter(IModulesDosingSettings modulesDosingSettings, ILocalization localization)
        {
            ModulesDosingSettings = ParameterHelper.ThrowIfNull(modulesDosingSettings, "modulesDosingSettings");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
        }

        public string PressureHoldDuration
        {
            // The duration is handed to Translate together with the key, so the localized value
            // text is built around the current setting on each read.
            get { return _localization.Translate("{StripPrintoutPumpSettingsPressureHoldDurationTimeoutValue}", ModulesDosingSettings.PressureHoldDuration); }
        }

        public string PurgeDuration
        {
            get { return _localization.Translate("{StripPrintoutPumpSettingsPurgeDurationTimeoutValue}", ModulesDosingSettings.PurgeDuration); }
        }
    }
}
