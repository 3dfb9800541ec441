namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// A strip or label printer model on a printer port; every print call queues a job.
    /// </summary>
    public interface IStripPrinter : IDisposable
    {
        StripPrinterModel Model { get; }

        StripPrinterFamily Family { get; }

        StripPrinterCapabilities Capabilities { get; }

        /// <summary>
        /// The port the printer is connected on; null while no printer is connected.
        /// </summary>
        IPrinterPort PrinterPort { get; set; }

        StripPrinterCodePage CodePage { get; set; }

        bool IsCodePageSupported(StripPrinterCodePage codePage);

        IPrintJob<IStripPrinter> PrintText(string text);

        IPrintJob<IStripPrinter> PrintTextLines(BlockingCollection<string> lines);

        IPrintJob<IStripPrinter> PrintLabel(string code);
    }
}
