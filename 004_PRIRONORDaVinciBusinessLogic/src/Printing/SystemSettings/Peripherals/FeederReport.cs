/*
 * Adds the feeder's software version line as the type-specific part of a peripheral report.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class FeederReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter parentAdapter)
        {
            // GetReportBody passes the adapter typed as PeripheralReportDataAdapter; the as-cast
            // gives null for any other adapter type, and that null is handed to
            // ParameterHelper.ThrowIfNull.
            var adapter = parentAdapter as FeederReportDataAdapter;
            ParameterHelper.ThrowIfNull(adapter, "adapter");
            
            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body2,
                                   "{FeederPeripheralSoftwareVersion}",
                                   adapter.SoftwareVersion)
                }
            };
        }
    }
}
