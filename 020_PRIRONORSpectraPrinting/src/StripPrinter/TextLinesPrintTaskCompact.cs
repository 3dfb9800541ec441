/*
 * Extends the queued text-line job for compact printers by sending the printer its code page
 * before any text. Prepare first runs the base preparation, which sets the write timeout and
 * encoding. It then sends the code-page command as an ordinary line, so the job prints nothing if
 * either step fails.
 */
using System;
using System.Collections.Concurrent;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    internal class TextLinesPrintTaskCompact : TextLinesPrintTask
    {
        private const string CodePageCommandSequence = "\u001BCS";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(TextLinesPrintTaskCompact));

        public TextLinesPrintTaskCompact(IStripPrinter printer, BlockingCollection<string> lines, StripPrinterCodePage codePage, Func<string, string> replaceSpecialCharacters)
            : base(printer, lines, codePage, replaceSpecialCharacters)
        { }

        public TextLinesPrintTaskCompact(IStripPrinter printer, BlockingCollection<string> lines, StripPrinterCodePage codePage)
            : base(printer, lines, codePage)
        { }

        protected override PrintTaskResult Prepare(IPrintTaskControl printTaskControl, IPrinterPort printerPort)
        {
            PrintTaskResult printResult = base.Prepare(printTaskControl, printerPort);
            if (printResult != PrintTaskResult.Success)
            {
                return printResult;
            }
            // The command is CodePageCommandSequence followed by the decimal number of the
            // CodePage enum value. Because it goes through PrintLine, a stop request or port error
            // here yields Cancel or Error, which Execute returns before Print runs.
            if ((printResult = PrintLine(printTaskControl, printerPort, CodePageCommandSequence + (int)CodePage)) == PrintTaskResult.Success)
            {
                Logger.DebugFormat("Printer code page configured executing text print job: {0}", CodePageCommandSequence + (int)CodePage);
            }
            return printResult;
        }
    }
}
