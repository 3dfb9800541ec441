/*
 * Provides the shared run sequence for strip printer jobs and the queued text-line job built on
 * it. Execute fetches the printer's port and returns Offline when there is none, then runs Prepare
 * and only after that the subclass's Print. Subclasses that override Prepare call the base first,
 * so the write timeout and encoding are in place. Every line goes through PrintLine, which honours
 * a stop request before each write and turns the port's InvalidOperation, IO and timeout
 * exceptions into an Error result. TextLinesPrintTask pulls lines from a blocking collection until
 * it is completed and empty.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing.StripPrinter.Label;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    internal abstract class StripPrintTask : IPrintTask<IStripPrinter>
    {
        /// <summary>
        /// Progress is reported as a count out of this many steps, both here and in
        /// BitmapPrintTask.
        /// </summary>
        protected const int UpdateGranularity = 20;

        /// <summary>
        /// Applied in Prepare only when the port reports that write timeouts are supported.
        /// </summary>
        private const int WriteTimeout = 10000;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StripPrintTask));
        private readonly IStripPrinter _printer;
        private readonly StripPrinterCodePage _codePage;

        protected abstract PrintTaskResult Print(IPrintTaskControl printTaskControl, IPrinterPort port);

        protected StripPrintTask(IStripPrinter printer, StripPrinterCodePage codePage)
        {
            _printer = printer.ThrowIfNull("printer");
            _codePage = codePage;
        }

        protected StripPrinterCodePage CodePage
        {
            get { return _codePage; }
        }

        public PrintTaskResult Execute(IPrintTaskControl printTaskControl)
        {
            IPrinterPort port = Printer.PrinterPort;
            if (port == null)
            {
                return PrintTaskResult.Offline;
            }
            PrintTaskResult prepareResult = Prepare(printTaskControl, port);
            if (prepareResult != PrintTaskResult.Success)
            {
                return prepareResult;
            }
            return Print(printTaskControl, port);
        }

        protected virtual PrintTaskResult Prepare(IPrintTaskControl printTaskControl, IPrinterPort port)
        {
            // Ports without timeout support keep their own setting. A failure to set the timeout
            // is logged as a possibly unplugged printer and ends the job with Error before any
            // data is sent.
            if (port.IsWriteTimeoutSupported)
            {
                try
                {
                    port.WriteTimeout = WriteTimeout;
                }
                catch (IOException e)
                {
                    Logger.Error("Error while setting the WriteTimeout on the serial port. Maybe the printer has been unplugged.", e);
                    return PrintTaskResult.Error;
                }
            }
            // Strings are encoded with the code page fixed when the task was created, so a later
            // change on the printer does not affect this task.
            port.Encoding = StripPrinterUtility.StripPrinterCodePageToEncoding(_codePage);

            return PrintTaskResult.Success;
        }

        /// <summary>
        /// Explicit implementation of the non-generic interface, returning the same printer as the
        /// typed property.
        /// </summary>
        object IPrintTask.Printer
        {
            get { return Printer; }
        }

        public IStripPrinter Printer
        {
            get { return _printer; }
        }

        protected PrintTaskResult PrintLine(IPrintTaskControl printTaskControl, IPrinterPort port, string line)
        {
            // A stop request is checked before each line, so a cancelled job ends between lines
            // with Cancel rather than in the middle of a write.
            if (printTaskControl.IsStopRequested)
            {
                return PrintTaskResult.Cancel;
            }

            try
            {
                // The clock is read only when debug logging is on and is skipped otherwise; writes
                // taking longer than 100 ms are logged.
                DateTime? startTime = Logger.IsDebugEnabled ? (DateTime?) DateTime.Now : null;

                port.PrintLine(line);

                if (startTime != null)
                {
                    double elapsedTime = DateTime.Now.Subtract(startTime.Value).TotalMilliseconds;
                    if (elapsedTime > 100)
                    {
                        Logger.DebugFormat("Slow print line for {0} on {1}: {2}ms", _printer.GetType().Name, port, elapsedTime);
                    }
                }
                return PrintTaskResult.Success;
            }
            catch (InvalidOperationException e)
            {
                Logger.Error("Error printing text line", e);
            }
            catch (IOException e)
            {
                Logger.Error("Error printing text line", e);
            }
            catch (TimeoutException e)
            {
                Logger.Error("Error printing text line", e);
            }

            // Only the three caught exception types become Error; any other exception from the
            // port propagates to the caller.
            return PrintTaskResult.Error;
        }
    }

    /// <summary>
    /// Prints queued text lines until the collection is completed and empty, applying
    /// special-character replacement to each.
    /// </summary>
    internal class TextLinesPrintTask : StripPrintTask
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TextLinesPrintTask));
        /// <summary>
        /// Shared with the producer that adds lines and marks the collection complete; TryTake
        /// removes each line as it is printed.
        /// </summary>
        private readonly BlockingCollection<string> _lines;
        private readonly Func<string, string> _replaceSpecialCharacters;

        public TextLinesPrintTask(IStripPrinter printer, BlockingCollection<string> lines, StripPrinterCodePage codePage, Func<string, string> replaceSpecialCharacters) : base(printer, codePage)
        {
            _lines = lines.ThrowIfNull("lines");
            _replaceSpecialCharacters = replaceSpecialCharacters.ThrowIfNull("replaceSpecialCharacters");
        }

        public TextLinesPrintTask(IStripPrinter printer, BlockingCollection<string> lines, StripPrinterCodePage codePage) : this(printer, lines, codePage, x => x)
        { }

        protected override PrintTaskResult Print(IPrintTaskControl printTaskControl, IPrinterPort port)
        {
            PrintTaskResult result = PrintTaskResult.Success;
            string line;
            // Counts the lines printed so far; the total used for progress is the number of lines
            // still waiting in the collection at that moment.
            int actualLineNumber = 0;
            // TryTake waits for the next line, so lines still being rendered are printed too; the
            // job ends once the collection is completed and empty.
            while (_lines.TryTake(out line, Timeout.Infinite))
            {
                string lineToPrint = _replaceSpecialCharacters(line);

                // On failure the loop stops and returns that result, including Cancel from a stop
                // request; lines left in the collection are not taken.
                if ((result = PrintLine(printTaskControl, port, lineToPrint)) != PrintTaskResult.Success)
                {
                    Logger.Error("Print failed. Result: " + result);
                    break;
                }

                NotifyProgress(++actualLineNumber, _lines.Count, printTaskControl);
            }

            return result;
        }

        private static void NotifyProgress(int actualLineNumber, int numberOfTotalLines, IPrintTaskControl printTaskControl)
        {
            int numbersOfItemsPrinted = CalculateNumbersOfItemsPrinted(actualLineNumber, numberOfTotalLines);

            printTaskControl.NotifyProgress(UpdateGranularity, numbersOfItemsPrinted);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static int CalculateNumbersOfItemsPrinted(int actualLineNumber, int numberOfTotalLines)
        {
            int numbersOfItemsPrinted = 0;
            try
            {
                // With 5 lines printed and 50 counted, 5 / (50 / 20f) = 2. When the count is zero
                // the value is UpdateGranularity, that is 20 of 20. The checked cast throws on a
                // result outside the int range, and that exception is caught, logged and turned
                // into 0.
                numbersOfItemsPrinted = checked((int)(numberOfTotalLines != 0 ? actualLineNumber / (numberOfTotalLines / (float)UpdateGranularity) : UpdateGranularity));
            }
            catch (Exception)
            {
                Logger.Error("numberOfTotalLines: " + numberOfTotalLines + ", actualLineNumber: " + actualLineNumber);
            }
            return numbersOfItemsPrinted;
        }
    }
}
