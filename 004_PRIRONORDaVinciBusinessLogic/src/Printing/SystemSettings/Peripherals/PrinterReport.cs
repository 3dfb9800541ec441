/*
 * Builds the printer section of the peripheral printout: a Header3 title, then the activation
 * state and printer category. A nested Report, built with the strip-printer flag, holds the
 * end-of-line and character-set lines. Every value comes as a string from a
 * PrinterReportDataAdapter.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PrinterReport : PeripheralReport
    {
        protected override IReportPart CreateReportPart(PeripheralReportDataAdapter adapter)
        {
            // A null result means the adapter was missing or was not a PrinterReportDataAdapter.
            var adapter2 = adapter as PrinterReportDataAdapter;
            ParameterHelper.ThrowIfNull(adapter2, "adapter");

            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header3, "{StripPrintoutPeripheralPrinterSettings}"),
                    new ReportLine(Outline.Body3, "{StripPrintoutPeripheralPrinterDevice}", adapter2.ActivationState),
                    new ReportLine(Outline.Body3, "{StripPrintoutPeripheralPrinterCategory}", adapter2.PrinterCategory),
                    new Report(adapter2.IsStripPrinterPeripheral)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body3, "{StripPrintoutPeripheralEndOfLine}", adapter2.EndOfLine),
                            new ReportLine(Outline.Body3, "{StripPrintoutPeripheralCharacterSet}", adapter2.CharacterSet)
                        }
                    }
                }
            };
        }
    }
}
