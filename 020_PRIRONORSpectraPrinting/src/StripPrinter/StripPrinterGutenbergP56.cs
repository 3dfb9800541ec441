/*
 * Sets up the P56 Gutenberg model: it adds no commands and only reports its model and an EPL2
 * capability set.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing.StripPrinter.Label;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterGutenbergP56 : StripPrinterGutenberg
    {
        public StripPrinterGutenbergP56(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterGutenbergP56(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P56; } }
        /// <summary>
        /// Builds a new capabilities object on every read; the values equal those of P58.
        /// </summary>
        public override StripPrinterCapabilities Capabilities => new StripPrinterCapabilities(PrinterControlLanguages.Epl2, true, 432, 18, 24);
    }
}
