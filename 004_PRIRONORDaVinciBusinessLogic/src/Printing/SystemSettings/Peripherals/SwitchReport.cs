/*
 * Builds the switch section of the peripheral printout: one Body2 line showing the configured
 * switch action, taken from a SwitchReportDataAdapter.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class SwitchReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            var adapter2 = adapter as SwitchReportDataAdapter;
            // The as-cast makes a wrong adapter type null, so this check rejects it together with
            // a null argument.
            ParameterHelper.ThrowIfNull(adapter2, "adapter");

            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body2, "{StripPrintoutPeripheralSwitchAction}", adapter2.SwitchAction)
                }
            };
        }
    }
}
