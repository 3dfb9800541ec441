/*
 * Prints a bitmap on a strip printer as a series of graphic-mode text lines. The base task checks
 * the port and sets its write timeout and encoding, and this task then sets the encoding again
 * from its own code page. It converts the bitmap into lines through StripPrinterUtility and sends
 * each line in turn. It stops at the first line that does not succeed and reports progress after
 * each line that does.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    internal class BitmapPrintTask : StripPrintTask
    {
        private const string GraphicPrintingCommandSequence = "\x1bg";
        private const string EndOfLineSequence = "\r\n";

        private readonly Bitmap _bitmap;
        private readonly StripPrinterCodePage _codePage;

        /// <summary>
        /// Counts the lines this task has sent successfully and drives the progress value; it is
        /// not reset between calls to Print.
        /// </summary>
        private int _linesPrinted = 0;

        public BitmapPrintTask(IStripPrinter printer, Bitmap bitmap, StripPrinterCodePage codePage) : base(printer, codePage)
        {
            _bitmap = bitmap.ThrowIfNull("bitmap");
            _codePage = codePage;
        }

        protected override PrintTaskResult Prepare(IPrintTaskControl printTaskControl, IPrinterPort port)
        {
            PrintTaskResult prepareResult = base.Prepare(printTaskControl, port);
            if (prepareResult != PrintTaskResult.Success)
            {
                return prepareResult;
            }
            port.Encoding = StripPrinterUtility.StripPrinterCodePageToEncoding(_codePage);

            return PrintTaskResult.Success;
        }

        protected override PrintTaskResult Print(IPrintTaskControl printTaskControl, IPrinterPort port)
        {
            List<string> allLinesToPrint = StripPrinterUtility.GetGraphicPrintingLinesFromBitmap(_bitmap).ToList();
            foreach (string line in allLinesToPrint)
            {
                // Each line is framed by the graphic command sequence on both sides, with the line
                // break placed between the line and the trailing command.
                string lineToPrint = GraphicPrintingCommandSequence + line + EndOfLineSequence + GraphicPrintingCommandSequence;
                PrintTaskResult result = PrintLine(printTaskControl, port, lineToPrint);

                if (result != PrintTaskResult.Success)
                {
                    return result;
                }

                _linesPrinted++;
                printTaskControl.NotifyProgress(UpdateGranularity, (int)(_linesPrinted / (allLinesToPrint.Count / (float)UpdateGranularity)));
            }
            return PrintTaskResult.Success;
        }
    }
}
