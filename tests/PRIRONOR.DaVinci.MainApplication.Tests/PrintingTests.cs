using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// Printing to an Ethernet printer added on the settings screens (README "Printing to an Ethernet printer"); a TCP
    /// listener on this machine is the printer and keeps what each connection sends.
    /// </summary>
    public class PrintingTests
    {
        /// <summary>The test history's Print button prints its report on the strip printer (P58).</summary>
        [Fact]
        public void TheTestHistoryReportReachesTheStripPrinter()
        {
            var printed = PrintAfterAdding("GlobalPrinterModelP58", "press ExitCommand", "key LeftFlyIn", "press TestHistoryCommand", "wait 2", "press PrintCommand");

            Assert.True(SpinWait.SpinUntil(() => printed().Contains("STRIPPRINTOUTTESTHISTORY"), 10000), "The test history report did not arrive: " + printed());
        }

        /// <summary>The label printer ClS631 is stored and its test page (the peripheral's More, first action) prints.</summary>
        [Fact]
        public void TheLabelPrinterIsAddedAndItsTestPageReachesIt()
        {
            var printed = PrintAfterAdding("GlobalPrinterModelClS631", "check IsPeripheralsSelected", "wait 2", "select Peripherals 1", "wait 2",
                                           "press MoreCommand", "press ContentViewModels[0].Command");

            Assert.True(SpinWait.SpinUntil(() => printed().Contains("1911C0600430005-TESTPAGE START-"), 10000), "The test page did not arrive: " + printed());
        }

        /// <summary>
        /// The add popup refuses a confirm without a port and, as the port is typed, 70000 and 61x5 (not a number from 1
        /// to 65535) with the validation message; the port then typed is taken and the printer stored.
        /// </summary>
        [Fact]
        public void APortThatIsNotANumberFrom1To65535IsRefusedInTheAddPopup()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "key LeftFlyIn", "press SettingsCommand", "press AddPeripheralCommand", "type HostName 127.0.0.1", "press ConfirmCommand",
                "show VisibleStatusBar Message", "press CancelCommand", "press AddPeripheralCommand", "type Port 70000", "show VisibleStatusBar Message",
                "type Port 61x5", "type Port " + StartTests.FreePort(), "press ConfirmCommand", "wait 3", "check IsPeripheralsSelected", "wait 2",
                "show Peripherals", "quit"
            }, out output);

            Assert.Contains("[show] VisibleStatusBar Message: ValidationMandatoryInput", views);
            Assert.Contains("[show] VisibleStatusBar Message: GlobalStatusValueOutOfRangeWithoutUnit", views);
            Assert.Equal(2, views.Split('\n').Count(line => line.StartsWith("[input] type Port: failed")));
            Assert.Contains("[show] Peripherals: 1 rows", views);
        }

        /// <summary>Adds the printer model on the settings screens at a listener's port, then types the lines.</summary>
        private static Func<string> PrintAfterAdding(string model, params string[] lines)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new StringBuilder();
            Task.Run(() =>
            {
                for (var connection = listener.AcceptTcpClient(); ; connection = listener.AcceptTcpClient())
                {
                    var stream = connection.GetStream();
                    Task.Run(() =>
                    {
                        var buffer = new byte[4096];
                        for (int count; (count = stream.Read(buffer, 0, buffer.Length)) > 0;)
                        {
                            lock (received) received.Append(Encoding.UTF8.GetString(buffer, 0, count));
                        }
                    });
                }
            });

            string output;
            StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "key LeftFlyIn", "press SettingsCommand", "press AddPeripheralCommand", "type HostName 127.0.0.1",
                "type Port " + ((IPEndPoint)listener.LocalEndpoint).Port, "press ModelCommand", "select ItemViewModels " + model,
                "press SelectCommand", "press ConfirmCommand", "wait 3",
            }.Concat(lines).Concat(new[] { "wait 5", "quit" }).ToArray(), out output);
            return () => { lock (received) return received.ToString(); };
        }
    }
}
