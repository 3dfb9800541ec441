/*
 * Builds the RFID-reader section of the peripheral printout: one Body2 line with the reader's
 * software version, taken from an RfidReaderReportDataAdapter.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class RfidReaderReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            var adapter2 = adapter as RfidReaderReportDataAdapter;
            // Rejects a null adapter and any adapter that is not an RfidReaderReportDataAdapter,
            // since the as-cast turns both into null.
            ParameterHelper.ThrowIfNull(adapter2, "adapter");

            // ReSharper disable once StringLiteralTypo
            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body2, "{RfidReaderPeripheralSoftwareVersion}", adapter2.SoftwareVersion)
                }
            };
        }
    }
}
