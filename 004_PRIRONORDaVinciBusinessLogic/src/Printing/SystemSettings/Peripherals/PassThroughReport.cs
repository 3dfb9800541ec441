/*
 * Builds the printout section for a pass-through peripheral. It produces three Body3 lines that
 * pair localization keys with the device's enabled state, end-of-line setting and character set,
 * all read as ready-made strings from a PassThroughReportDataAdapter.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PassThroughReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            // The as-cast gives null both for a null adapter and for an adapter of any other
            // subtype, so the check below catches either case.
            var adapter2 = adapter as PassThroughReportDataAdapter;
            ParameterHelper.ThrowIfNull(adapter2, "adapter");

            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body3, "{SystemSettingsPeripheralDetailsViewPeripheralDevice}", adapter2.IsEnabled),
                    new ReportLine(Outline.Body3, "{StripPrintoutPeripheralEndOfLine}", adapter2.EndOfLine),
                    new ReportLine(Outline.Body3, "{StripPrintoutPeripheralCharacterSet}", adapter2.CharacterSet)
                }
            };
        }
    }
}
