/*
 * Supplies the sample changer's take-out side for the printout. It reads the value from
 * IModulesDosingSettings when the property is accessed and translates it with the strip-printout
 * enum translation.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class SampleChangerSettingsReportDataAdapter : ReportDataAdapter
    {
        private IModulesDosingSettings ModulesDosingSettings { get; set; }

        public SampleChangerSettingsReportDataAdapter(IModulesDosingSettings modulesDosingSettings)
        {
            ModulesDosingSettings = ParameterHelper.ThrowIfNull(modulesDosingSettings, "modulesDosingSettings");
        }

        public string TakeOutSide
        {
            // TranslateStripPrintoutEnum is used here rather than TranslateEnum, which the
            // peripheral adapters use.
            get { return ValueTranslator.TranslateStripPrintoutEnum(ModulesDosingSettings.TakeOutSide); }
        }
    }
}
