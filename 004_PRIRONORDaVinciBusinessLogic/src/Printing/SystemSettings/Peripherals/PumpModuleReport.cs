/*
 * Builds the pump-module section of the peripheral printout: a single Body2 line carrying the
 * pump's software version, taken from a PumpModuleReportDataAdapter.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PumpModuleReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            var adapter2 = adapter as PumpModuleReportDataAdapter;
            // The as-cast turns both a null adapter and a wrong adapter type into null, and this
            // check rejects either one.
            ParameterHelper.ThrowIfNull(adapter2, "adapter");

            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body2, "{PumpModulePeripheralSoftwareVersion}", adapter2.SoftwareVersion)
                }
            };
        }
    }
}
