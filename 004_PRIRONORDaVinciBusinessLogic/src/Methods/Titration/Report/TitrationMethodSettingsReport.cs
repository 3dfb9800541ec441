/*
 * Lays out the titration section of a method settings printout: a header, the RFID mode line, and
 * then the density and factor lines. Density and factor appear only when the adapter reports them
 * as definable, which means the RFID mode is not Off.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public static class TitrationMethodSettingsReport
    {
        public static IReportPart GetReportBody(TitrationMethodSettingsReportDataAdapter adapter)
        {
            // A null adapter fails here, before any report part is built.
            ParameterHelper.ThrowIfNull(adapter, "adapter");

            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsTitrationHeader}"),
                    new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsRfidModeLabel}", adapter.RfidMode),

                    new Report(adapter.AreDensityAndFactorDefinable) {ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsDensityLabel}", adapter.Density),
                        new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsFactorLabel}", adapter.Factor)}},
                }
            };
            
        }
    }
}
