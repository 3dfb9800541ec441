/*
 * Sets up the P52 Gutenberg model, which reports no printer control language, refuses label
 * printing and turns UseAsianFont off before each text print task is built.
 */
using System.Collections.Concurrent;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing.StripPrinter.Label;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterGutenbergP52 : StripPrinterGutenberg
    {
        public StripPrinterGutenbergP52(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterGutenbergP52(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P52; } }
        public override StripPrinterCapabilities Capabilities => new StripPrinterCapabilities(PrinterControlLanguages.None, false, 144, 6, 12);
        protected override IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines)
        {
            // This is set on the instance before delegating, so the base method sees it and the
            // value stays false after the call.
            UseAsianFont = false;
            return base.CreateTextLinesPrintTask(lines);
        }

        /// <summary>
        /// Callers get NotSupportedException instead of a print task.
        /// </summary>
        protected override IPrintTask<IStripPrinter> CreateLabelPrintTask(string code)
            => throw new System.NotSupportedException("Label Printing is not supported for P52 printers.");
    }
}
