/*
 * A printer reachable over serial, USB or network, with category, model, paper, margin, color,
 * orientation and language settings. Each print action returns an IPrintJob for this printer.
 */
using System.Collections.Concurrent;
using System.IO.Ports;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    public interface IPrinter : IRs232Peripheral, IUsbPeripheral, IEndOfLineConfiguration, INetworkPeripheral
    {
        PrinterCategory Category { get; set; }

        PrinterModel Model { get; set; }

        bool IsEnabled { get; set; }

        CharacterSet CharacterSet { get; set; }

        StripPrinterCapabilities Capabilities { get; }

        PaperSize PaperSize { get; set; }

        int PageMargin { get; set; }

        bool PrintInColor { get; set; }

        bool Landscape { get; set; }

        PrinterLanguage Language { get; set; }

        IPrintJob<IPrinter> PrintTestPage();

        IPrintJob<IPrinter> CutLabel();

        IPrintJob<IPrinter> PrintText(string text);

        IPrintJob<IPrinter> PrintTextAndCut(string text);

        /// <summary>
        /// A BlockingCollection lets one thread add lines while another takes them.
        /// </summary>
        IPrintJob<IPrinter> PrintTextLines(BlockingCollection<string> lines);
    }
}
