/*
 * Antistatic kit peripheral report whose type-specific part is an empty Report built with false;
 * the header and connection sections come from PeripheralReport.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class AntistaticKitReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            // default behaviour - report not created
            return new Report(false);
        }
    }
}
