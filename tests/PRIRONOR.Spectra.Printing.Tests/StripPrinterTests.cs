namespace PRIRONOR.Spectra.Printing.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Text;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Printing.StripPrinter;
    using Xunit;

    public class StripPrinterTests : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("PrintTestWorker");
        private readonly PrintQueue _queue;
        private readonly string _portFile = Path.GetTempFileName();

        public StripPrinterTests()
        {
            _worker.Start();
            _queue = new PrintQueue(_worker);
        }

        public void Dispose()
        {
            _queue.Dispose();
            _worker.Dispose();
            File.Delete(_portFile);
        }

        [Fact]
        public void TextJobReachesThePortInTheGutenbergControlLanguage()
        {
            byte[] sent = Print(new StripPrinterGutenbergP58(_queue), printer => printer.PrintText("CO₂ 25 ℃"));

            // Code page command (UTF-8), string printing mode, then the line with ESC SN2 for the
            // subscript and the printer's own glyph for the degree Celsius sign.
            byte[] expected = Encoding.UTF8.GetBytes("\x1b" + "CS4\r\n" + "\x1b" + "B\r\n" + "CO" + "\x1b" + "SN2 25 ଌ\r\n");
            Assert.Equal(expected, sent);
        }

        [Fact]
        public void LabelJobSwitchesGutenbergToEpl2ModeBeforeTheCode()
        {
            byte[] sent = Print(new StripPrinterGutenbergP58(_queue), printer => printer.PrintLabel("N\r\nP1"));

            Assert.Equal(Encoding.UTF8.GetBytes("\x1b" + "G\r\nN\r\nP1\r\n"), sent);
        }

        [Fact]
        public void CompactPrinterGuardsCommandLikeTextAndReplacesCharactersItsCodePageLacks()
        {
            byte[] sent = Print(new StripPrinterCompactP26(_queue), printer =>
            {
                printer.PrintText("ES");
                return printer.PrintText("Жg é");
            });

            Encoding windowsLatin = Encoding.GetEncoding(1252);
            Assert.Equal(windowsLatin.GetBytes("\x1b" + "CS1\r\n ES\r\n" + "\x1b" + "CS1\r\n?g é\r\n"), sent);
        }

        [Fact]
        public void LinesJobPrintsLinesAddedWhileItRunsUntilTheyAreCompleted()
        {
            var lines = new BlockingCollection<string>();
            byte[] sent = Print(new StripPrinterGutenbergP58(_queue), printer =>
            {
                // As a report renderer on its worker: the job starts before the first line exists.
                IPrintJob job = printer.PrintTextLines(lines);
                Thread.Sleep(300);
                lines.Add("first");
                lines.Add("second");
                lines.CompleteAdding();
                return job;
            });

            Assert.Equal(Encoding.UTF8.GetBytes("\x1b" + "CS4\r\n" + "\x1b" + "B\r\nfirst\r\nsecond\r\n"), sent);
        }

        [Fact]
        public void JobWithoutPrinterPortEndsOffline()
        {
            var printer = new StripPrinterGutenbergP58(_queue);

            IPrintJob job = printer.PrintText("x");

            Assert.Equal(PrintJobStatus.Offline, PrintQueueTests.WaitFinished(job));
        }

        [Fact]
        public void WriteFailureOnThePortEndsTheJobInError()
        {
            var printer = new StripPrinterGutenbergP58(_queue);
            var readOnly = new FileStream(_portFile, FileMode.Open, FileAccess.Read);
            printer.PrinterPort = new StreamPrinterPort(readOnly, true);

            IPrintJob job = printer.PrintText("x");

            Assert.Equal(PrintJobStatus.Error, PrintQueueTests.WaitFinished(job));
            printer.Dispose();
            readOnly.Dispose();
        }

        private byte[] Print(StripPrinter printer, Func<StripPrinter, IPrintJob> print)
        {
            using (var stream = new FileStream(_portFile, FileMode.Create, FileAccess.Write))
            {
                printer.PrinterPort = new StreamPrinterPort(stream, true);
                IPrintJob job = print(printer);
                Assert.Equal(PrintJobStatus.Completed, PrintQueueTests.WaitFinished(job));
                printer.Dispose();
            }
            return File.ReadAllBytes(_portFile);
        }
    }
}
