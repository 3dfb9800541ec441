/*
 * Barcode scanner peripheral report whose type-specific part is an empty Report built with false,
 * leaving only the sections shared through PeripheralReport.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class BarcodeScannerReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            // default behaviour - report not created
            return new Report(false);
        }
    }
}
