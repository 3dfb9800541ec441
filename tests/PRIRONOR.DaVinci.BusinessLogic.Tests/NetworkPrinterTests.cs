using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// An Ethernet printer peripheral as the peripheral screens add it (host 127.0.0.1 and a port), printed to
    /// through the print service; a TCP listener on that port is the printer.
    /// </summary>
    public sealed class NetworkPrinterTests : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("print");
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Printer _printer;
        private readonly PrintService _printService;

        public NetworkPrinterTests()
        {
            var container = new IocContainer();
            ServiceLocator.Initialize(container, "NetworkPrinterTests");
            _worker.Start();
            container.RegisterStaticInstance<IPrintQueue>(new PrintQueue(_worker));
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns((string text) => text);
            container.RegisterStaticInstance(localization.Object);
            _listener.Start();
            _printer = (Printer)Printer.CreateNetworkDevice("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, PrinterModel.P52);
            var peripheralManager = new Mock<IPeripheralManager>();
            peripheralManager.Setup(m => m.Peripherals).Returns(new[] { _printer });
            container.RegisterStaticInstance(peripheralManager.Object);
            _printService = new PrintService(_worker);
        }

        [Fact]
        public void TextPrintedOnTheStripPrinterArrivesAsTheModelsBytes()
        {
            // The printer first checks that the host answers, then opens its own connection.
            var probe = _listener.AcceptTcpClientAsync();
            Assert.True(_printer.Reconnect());
            probe.Result.Close();
            using (var connection = _listener.AcceptTcpClient())
            {
                var job = _printService.PrintText(PrinterCategory.StripPrinter, "N 12.345 g");
                Assert.True(SpinWait.SpinUntil(() => job.IsFinished, 5000));
                Assert.Equal(PrintJobStatus.Completed, job.JobStatus);

                // The Gutenberg models get the code page (ESC CS) and string mode (ESC B) before the text.
                var expected = "\x1b" + "CS4\r\n\x1b" + "B\r\nN 12.345 g\r\n";
                var received = new byte[expected.Length];
                var stream = connection.GetStream();
                stream.ReadTimeout = 5000;
                for (int count = 0; count < received.Length; )
                {
                    count += stream.Read(received, count, received.Length - count);
                }

                Assert.Equal(expected, Encoding.UTF8.GetString(received));
            }
        }

        [Fact]
        public void PrinterThatDoesNotAnswerIsReportedOffline()
        {
            _listener.Stop();
            Assert.False(_printer.Reconnect());

            OutputResult? result = null;
            _printService.CreatePrintJobWithProgressFeedback()
                .Setup(() => _printService.PrintText(PrinterCategory.StripPrinter, "N 12.345 g"), PrinterCategory.StripPrinter)
                .SetProgressConfiguration(new ProgressConfiguration(1, 0, true))
                .Process(PrinterCategory.StripPrinter, null, r => result = r);
            Assert.True(SpinWait.SpinUntil(() => result.HasValue, 5000));
            Assert.Equal(OutputResult.PrinterOffline, result);
        }

        [Fact]
        public void GenericNetworkPrinterCanBeCreated()
        {
            using (var printer = (Printer)Printer.CreateNetworkDevice("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, PrinterModel.Generic))
            {
                Assert.Equal(PrinterCategory.OfficePrinter, printer.Category);
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _printer.Dispose();
            _worker.Dispose();
        }
    }
}
