using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// A network printer's settings page and the routine test wizard's printing stage (README "Printing to an Ethernet
    /// printer", "Quality management on the screens"); a TCP listener on this machine is the printer.
    /// </summary>
    public class PeripheralAndProtocolSettingsTests
    {
        private const string Printer = "SelectedPeripheralViewModel.PrinterSettingsViewModel.";

        private static readonly string[] PrinterSettings =
        {
            "key LeftFlyIn", "press SettingsCommand", "check IsPeripheralsSelected", "wait 2", "select Peripherals 1", "wait 2", "press ShowPrinterSettingsCommand"
        };

        private static readonly string[] ConfirmPrinterSettingsAndPrint =
        {
            "press NavigateBackToPeripheralDetailsCommand", "press PeripheralDetailsConfirmCommand", "wait 2", "press PrintSettingsCommand", "wait 6"
        };

        /// <summary>
        /// The printer's page shows its category and the new P58's character set, selected in the list, which a closed list
        /// keeps; it takes a line end and a character set, which the next print of the settings carries; after a restart
        /// the page shows them, and the printer switched off there gets no print.
        /// </summary>
        [Fact]
        public void ThePrinterSettingsPageChangesLineEndCharacterSetAndActivationAndTheNextPrintUsesThem()
        {
            int port;
            var printed = Listen(out port);
            var root = StartTests.MakeTerminalRoot();
            string output;
            var views = StartTests.Run(root, "/s:IsLicenseAgreed=true", AddPrinter(port).Concat(new[] { "press ExitCommand", "wait 2" }).Concat(PrinterSettings).Concat(new[]
            {
                "show " + Printer + "Category", "press " + Printer + "ShowCharacterSetSelectionCommand", "show ItemViewModels IsSelected", "press CloseCommand",
                "show " + Printer + "CharacterSet", "press " + Printer + "ShowLineEndSelectionCommand", "select ItemViewModels GlobalEndOfLineCr", "press SelectCommand",
                "press " + Printer + "ShowCharacterSetSelectionCommand", "select ItemViewModels 2", "press SelectCommand"
            }).Concat(ConfirmPrinterSettingsAndPrint).Concat(new[] { "quit" }).ToArray(), out output);

            Assert.Contains("[show] " + Printer + "Category: GlobalPrinterCategoryStripPrinter", views);
            Assert.Contains("[show] ItemViewModels 3 IsSelected: true", views);
            Assert.Contains("[show] " + Printer + "CharacterSet: {GlobalCharacterSetLatin1}", views);
            Assert.True(SpinWait.SpinUntil(() => printed().Contains("StripPrintoutPeripheralEndOfLineGlobalEndOfLineCr"), 10000), "No line end Cr in: " + printed());
            Assert.Contains("StripPrintoutPeripheralCharacterSet{GlobalCharacterSetSevenBitB}", printed());
            var before = printed().Length;

            views = StartTests.Run(root, "/s:IsLicenseAgreed=true", new[] { "wait 5" }.Concat(PrinterSettings).Concat(new[]
            {
                "show " + Printer + "LineEnd", "press " + Printer + "ShowActivationSelectionCommand",
                "select ItemViewModels SystemSettingsPrinterSettingsViewPeripheralDeactivated", "press SelectCommand"
            }).Concat(ConfirmPrinterSettingsAndPrint).Concat(new[] { "show Title", "quit" }).ToArray(), out output);

            Assert.Contains("[show] " + Printer + "LineEnd: GlobalEndOfLineCr", views);
            Assert.Contains("[show] Title: GuiPrintJobErrorNoStripPrinterTitle", views);
            Assert.Equal(before, printed().Length);
        }

        /// <summary>
        /// The wizard's printing stage offers the test's protocol sections; the balance section with all its parts
        /// switched off is left out of the printout of the test's result.
        /// </summary>
        [Fact]
        public void AProtocolSectionSwitchedOffInTheRoutineTestWizardIsLeftOutOfTheTestsPrintout()
        {
            int port;
            var printed = Listen(out port);
            var screen = new StringBuilder();
            using (var process = StartTests.Start(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true"))
            {
                process.ErrorDataReceived += (sender, e) => { lock (screen) screen.AppendLine(e.Data); };
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();
                Action<string[]> enter = lines => Array.ForEach(lines, process.StandardInput.WriteLine);
                enter(AddPrinter(port).Concat(new[]
                {
                    "press ExitCommand", "wait 10", "key TopFlyIn", "check IsUserAdjustmentsListSelected", "press EditTestWeightsCommand",
                    "press AddIndividualWeightCommand", "type SelectedTestWeight.Name TW-5g", "type SelectedTestWeight.NominalWeight 5",
                    "press SelectedTestWeight.WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand", "press ConfirmCommand", "wait 1",
                    "key TopFlyIn", "check IsRoutineTestsListSelected", "press AddRoutineTestCommand", "type Name SE-5g", "check IsEnabled", "press NextCommand",
                    "type TestPoints[0].NominalWeightUnit g", "type TestPoints[0].NominalWeight 5", "press TestPoints[0].WeightClassCommand",
                    "check ItemViewModels[3].IsSelected", "press SelectCommand", "type TestPoints[0].ErrorToleranceValue 10",
                    "press NextCommand", "press NextCommand", "press NextCommand", "press NextCommand", "show Sections Name",
                    "press Sections[1].ShowSectionCommand", "uncheck Entries[0].IsActive", "uncheck Entries[1].IsActive", "uncheck Entries[2].IsActive",
                    "uncheck Entries[3].IsActive", "press ConfirmCommand", "wait 1", "check RoutineTests[0].IsChecked", "press StartRoutineTestCommand",
                    "press ExecuteStepCommand", "wait 5", "set SelectedTestWeightIndex 0", "press ConfirmTestWeightCommand", "wait 2"
                }).ToArray());

                // A weight more than 30 % off the test weight does not count: its message is closed and the step weighed again.
                string answer = null;
                for (var attempt = 0; attempt < 25 && answer != "true"; attempt++)
                {
                    int from;
                    lock (screen) from = screen.Length;
                    enter(new[] { "press ExecuteStepCommand", "wait 4", "show IsCompleteButtonVisible" });
                    Assert.True(SpinWait.SpinUntil(() => (answer = Answer(screen, from, "[show] IsCompleteButtonVisible: ")) != null, 120000), "No answer: " + screen);
                    if (answer != "true" && Answer(screen, from, "[view] MainPageMessageBox:") != null)
                    {
                        enter(new[] { "press Workaction1ViewModel.Command" });
                    }
                }

                enter(new[] { "press CompleteTestCommand", "wait 2", "press PrintCommand", "wait 6", "press ConfirmCommand", "wait 2", "quit" });
                Assert.True(process.WaitForExit(120000), "The terminal application did not end.");
            }

            Assert.Contains("[show] Sections 2 Name: GlobalRoutineTestProtocolSectionBalance", screen.ToString());
            Assert.True(SpinWait.SpinUntil(() => printed().Contains("SE-5g"), 10000), "The test's printout did not arrive: " + printed());
            Assert.DoesNotContain("StripPrintoutBalanceType", printed());
        }

        /// <summary>The lines that add a P58 printer at the port on the settings screens.</summary>
        private static string[] AddPrinter(int port)
        {
            return new[]
            {
                "key LeftFlyIn", "press SettingsCommand", "press AddPeripheralCommand", "type HostName 127.0.0.1", "type Port " + port,
                "press ModelCommand", "select ItemViewModels GlobalPrinterModelP58", "press SelectCommand", "press ConfirmCommand", "wait 3"
            };
        }

        /// <summary>The rest of the line that starts with the text, among the screen's lines from a position.</summary>
        private static string Answer(StringBuilder screen, int from, string start)
        {
            lock (screen)
            {
                return screen.ToString().Substring(from).Split('\n').Where(line => line.StartsWith(start)).Select(line => line.Substring(start.Length).TrimEnd('\r')).FirstOrDefault();
            }
        }

        /// <summary>A printer at a port of 127.0.0.1: what its connections received, its lines joined without white space.</summary>
        private static Func<string> Listen(out int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var received = new StringBuilder();
            Task.Run(() =>
            {
                while (true)
                {
                    var stream = listener.AcceptTcpClient().GetStream();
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
            return () => { lock (received) return Regex.Replace(received.ToString(), @"\s", string.Empty); };
        }
    }
}
