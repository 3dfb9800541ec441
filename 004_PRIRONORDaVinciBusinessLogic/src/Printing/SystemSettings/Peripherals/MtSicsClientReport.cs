/*
 * Adds the translated end-of-line setting as the type-specific part of an MtSicsClient peripheral
 * report.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class MtSicsClientReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter parentAdapter)
        {
            // Any adapter that is not an MtSicsClientReportDataAdapter becomes null through the
            // as-cast and is passed to ParameterHelper.ThrowIfNull.
            var adapter = parentAdapter as MtSicsClientReportDataAdapter;
            ParameterHelper.ThrowIfNull(adapter, "adapter");

            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralEndOfLine}",
                                   adapter.EndOfLine)
                }
            };
        }
    }
}
