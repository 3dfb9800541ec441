/*
 * Assembles the modules dosing part of the system settings printout from a
 * ModulesDosingSettingsReportDataAdapter. GetReportBody places a level-1 heading above three
 * parts: dosing head label, sample changer and pump settings. Each part helper first checks the
 * adapter flag that is true only when the matching sub-adapter was created. When that sub-adapter
 * is absent, the helper returns new Report(false) instead of reading it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Report for the modules dosing settings.
    /// </summary>
    public static class ModulesDosingSettingsReport
    {
        /// <summary>
        /// Returns the report body for the modules dosing settings printing.
        /// </summary>
        /// <param name="adapter">
        /// The data adapter for the modules dosing settings
        /// </param>
        /// <returns>
        /// The report part built from the settings printing.
        /// </returns>
        public static IReportPart GetReportBody(ModulesDosingSettingsReportDataAdapter adapter)
        {
            // A null adapter throws here, before any flag or sub-adapter is read.
            ParameterHelper.ThrowIfNull(adapter, "adapter");
            // IsReportAvailable is IsDosingHeadLabelAvailable or IsPumpAvailable, so a sample
            // changer alone does not make it true. On a non-XSR terminal the constructor always
            // creates the dosing head label adapter, so the flag is true there. On an XSR terminal
            // no sub-adapter is created and it is false.
            return new Report(adapter.IsReportAvailable)
                {
                    ReportParts = new[]
                    {
                        new ReportLine(Outline.Header1, "{StripPrintoutSystemSettingsModulesDosing}"),
                        CreateDosingHeadLabelReportPart(adapter),
                        CreateSampleChangerSettingsReportPart(adapter),
                        CreatePumpSettingsReportPart(adapter)
                    }
                };
        }

        private static IReportPart CreateDosingHeadLabelReportPart(ModulesDosingSettingsReportDataAdapter adapter)
        {
            // Reuses the generic label settings report typed by DosingHeadLabelFieldId and passes
            // the dosing head heading key.
            return adapter.IsDosingHeadLabelAvailable ? PrintLabelSettingsReport<DosingHeadLabelFieldId>.GetReportBody(adapter.DosingHeadLabelDataAdapter, "{StripPrintoutSystemSettingsModulesDosingHeadLabelHeader}", false) : new Report(false);
        }

        private static IReportPart CreateSampleChangerSettingsReportPart(ModulesDosingSettingsReportDataAdapter adapter)
        {
            // The sample changer part prints only the take-out side under its own heading.
            return adapter.IsSampleChangerAvailable ? new Report()
                 {
                    ReportParts = new[]
                        {
                            new ReportLine(Outline.Header2, "{StripPrintoutSystemSettingsModulesDosingSampleChangerSettingsHeader}"),
                            new ReportLine(Outline.Body2, "{StripPrintoutSampleChangerSettingsTakeOutSide}", adapter.SampleChangerDataAdapter.TakeOutSide),
                        }
                    } : new Report(false);
        }

        private static IReportPart CreatePumpSettingsReportPart(ModulesDosingSettingsReportDataAdapter adapter)
        {
            // The pump part prints the pressure hold and purge durations exactly as the pump data
            // adapter returns them.
            return adapter.IsPumpAvailable ? new Report()
            {
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Header2, "{StripPrintoutSystemSettingsModulesDosingPumpSettingsHeader}"),
                            new ReportLine(Outline.Body2, "{StripPrintoutPumpSettingsPressureHoldDuration}", adapter.PumpDataAdapter.PressureHoldDuration),
                            new ReportLine(Outline.Body2, "{StripPrintoutPumpSettingsPurgeDuration}", adapter.PumpDataAdapter.PurgeDuration)
                        }
            } : new Report(false);
        }
    }
}
