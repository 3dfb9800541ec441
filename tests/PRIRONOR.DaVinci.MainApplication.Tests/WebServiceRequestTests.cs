using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe's web service on a new terminal with the EULA agreed (the weighing screen): the key, unit,
    /// draft shield, tare, beep and capture requests answer as the code means and the test with the built-in weight runs
    /// to its result; the screen's door key moves the door.
    /// </summary>
    public sealed class WebServiceRequestTests : IDisposable
    {
        private static readonly XNamespace Ns = DosingJobListTests.Ns;
        private readonly WebClient _web = new WebClient();
        private readonly int _port = StartTests.FreePort();
        private readonly StringBuilder _output = new StringBuilder();

        /// <summary>
        /// With the user's interaction switched off and the key presses redirected, a press of the tare key is sent to
        /// the client and not executed; the program keeps running.
        /// </summary>
        [Fact]
        public void TheKeysOfTheScreenAreRedirectedToTheClient()
        {
            using (var terminal = Start())
            {
                var session = DosingJobListTests.OpenSession(_web, Url, terminal);
                Assert.Equal("Success", Outcome(Call("SetUserInteractionOnUiRequest", session, new XElement(Ns + "EnableUserInteractionOnUi", false))));
                Assert.Equal("Success", Outcome(Call("RedirectUiKeyPressEventsAsyncRequest", session)));
                terminal.StandardInput.WriteLine("key Tare");

                var notifications = Call("GetNotificationsRequest", session, new XElement(Ns + "LongPollingTimeout", 10000));
                Assert.Equal("Tare", notifications.Descendants(Ns + "KeyId").Single().Value);
                Assert.Equal("0.0000000", Call("GetWeightRequest", session).Descendants(Ns + "TareWeight").Single().Element(Ns + "Value").Value);
                Quit(terminal);
            }
        }

        /// <summary>
        /// A unit the client sets is used and named in the contract's unit names by the weight, a result added to the
        /// task's protocol and the factory tolerance profile's settings.
        /// </summary>
        [Fact]
        public void AUnitSetByTheClientIsUsedAndNamedByTheLaterRequests()
        {
            using (var terminal = Start())
            {
                var session = DosingJobListTests.OpenSession(_web, Url, terminal);
                Assert.Equal("Success", Outcome(Call("StartTaskRequest", session, new XElement(Ns + "MethodName", "General Weighing"))));
                Assert.Equal("Success", Outcome(Call("SetUnitRequest", session, new XElement(Ns + "DisplayUnit", "Milligram"))));

                Assert.Equal("Milligram", Call("GetWeightRequest", session, new XElement(Ns + "TimeoutInSeconds", 10)).Descendants(Ns + "Unit").First().Value);
                var added = Call("AddToProtocolRequest", session);
                Assert.Equal("Success", Outcome(added));
                Assert.Equal("Milligram", added.Descendants(Ns + "Unit").First().Value);
                var settings = Call("GetSettingsRequest", session, new XElement(Ns + "ToleranceProfileName", "ToleranceProfileFactoryName"));
                Assert.Contains("Milligram", settings.Descendants(Ns + "AllowedUnits").Elements().Select(unit => unit.Value));
                Quit(terminal);
            }
        }

        /// <summary>
        /// The radial door of the default balance is read and moved by its contract name; a door it does not have is
        /// left out of the positions.
        /// </summary>
        [Fact]
        public void TheDraftShieldsOfTheBalanceAreReadAndMovedByTheirContractNames()
        {
            using (var terminal = Start())
            {
                var session = DosingJobListTests.OpenSession(_web, Url, terminal);
                Func<XElement> radial = () => Call("GetPositionRequest", session, new XElement(Ns + "DraftShieldIds",
                    new XElement(Ns + "DraftShieldIdentifier", "Radial"), new XElement(Ns + "DraftShieldIdentifier", "LeftOuter"))).Descendants(Ns + "DraftShieldInformation").Single();
                Assert.Equal("Radial", radial().Element(Ns + "DraftShieldId").Value);
                Assert.Equal("0", radial().Element(Ns + "OpeningWidth").Value);

                Assert.Equal("Success", Outcome(Call("SetPositionRequest", session, new XElement(Ns + "DraftShieldsPositions", new XElement(Ns + "DraftShieldPosition",
                    new XElement(Ns + "DraftShieldId", "Radial"), new XElement(Ns + "OpeningWidth", 100), new XElement(Ns + "OpeningSide", "OpenLeft"))))));
                Assert.Equal("100", radial().Element(Ns + "OpeningWidth").Value);
                Quit(terminal);
            }
        }

        /// <summary>
        /// An immediate tare, a beep and an immediately captured weight are answered with Success; the tare is taken.
        /// </summary>
        [Fact]
        public void AnImmediateTareABeepAndAnImmediateWeightAnswerSuccess()
        {
            using (var terminal = Start())
            {
                var session = DosingJobListTests.OpenSession(_web, Url, terminal);
                Assert.Equal("Success", Outcome(Call("TareRequest", session, new XElement(Ns + "TareImmediately", true))));
                Assert.Equal("Success", Outcome(Call("BeepRequest", session)));

                var weight = Call("GetWeightRequest", session, new XElement(Ns + "WeighingCaptureMode", "Immediate"));
                Assert.Equal("Success", Outcome(weight));
                // The mock draws a new net weight now and then, so the gross may have moved since the tare.
                Assert.NotEqual(0m, decimal.Parse(weight.Descendants(Ns + "TareWeight").Single().Element(Ns + "Value").Value, System.Globalization.CultureInfo.InvariantCulture));
                Quit(terminal);
            }
        }

        /// <summary>
        /// The sensitivity test with the built-in weight starts and runs unattended on the mocks to its result, which the
        /// client is notified of; once the finished test is left (the screen asks to cancel it), the test history lists
        /// the run, nothing was left unhandled, and after a restart the list of routine tests holds no test of it.
        /// </summary>
        [Fact]
        public void TheTestWithTheBuiltInWeightRunsToItsResultAndShowsInTheTestHistory()
        {
            var root = StartTests.MakeTerminalRoot();
            using (var terminal = Start(root))
            {
                var session = DosingJobListTests.OpenSession(_web, Url, terminal);
                Assert.Equal("Success", Outcome(Call("StartTestWithBuiltInWeightAsyncRequest", session)));
                var notifications = Call("GetNotificationsRequest", session, new XElement(Ns + "LongPollingTimeout", 60000));
                Assert.Single(notifications.Descendants(Ns + "StartTestWithBuiltInWeightAsyncNotification"));

                terminal.StandardInput.WriteLine("key LeftFlyIn\npress TestHistoryCommand");
                Assert.True(SpinWait.SpinUntil(() => Output.Contains("[view] MainPageMessageBox:"), 30000), "The finished test is not offered to be canceled.");
                terminal.StandardInput.WriteLine("press PrimaryWorkactionViewModel.Command\nwait 4\nshow ShownItems[0].Title");
                Assert.True(SpinWait.SpinUntil(() => Output.Contains("ShownItems[0].Title:"), 60000), "The test history does not show.");
                Assert.Contains("[show] ShownItems[0].Title: SE1", Output);
                Quit(terminal);
            }

            using (var terminal = Start(root))
            {
                terminal.StandardInput.WriteLine("key TopFlyIn\ncheck IsRoutineTestsListSelected\nwait 2\nshow RoutineTests");
                Assert.True(SpinWait.SpinUntil(() => Output.Contains("RoutineTests:"), 60000), "The routine tests do not show.");
                Assert.Contains("[show] RoutineTests: 0 rows", Output);
                Quit(terminal);
            }

            Assert.DoesNotContain("Unhandled exception", Output);
        }

        /// <summary>The door key of the weighing screen opens the radial door.</summary>
        [Fact]
        public void TheDoorKeyOfTheWeighingScreenOpensTheDoor()
        {
            string output;
            StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[] { "key Door", "wait 5", "quit" }, out output);

            Assert.Matches(new Regex(@"OnDoorStatusUpdate: \w+: Open \("), output);
        }

        public void Dispose()
        {
            _web.Dispose();
        }

        /// <summary>What the terminals started printed: their log (standard output) and their screens (standard error).</summary>
        private string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        private string Url
        {
            get { return "http://127.0.0.1:" + _port + "/WebService"; }
        }

        private Process Start(string root = null)
        {
            var terminal = StartTests.Start(root ?? StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:WebServiceMode=1 /s:WebServicePort=" + _port + " /s:WebServiceSessionClientPassword=secret12");
            terminal.OutputDataReceived += (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            terminal.ErrorDataReceived += (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            terminal.BeginOutputReadLine();
            terminal.BeginErrorReadLine();
            return terminal;
        }

        private XElement Call(string request, string session, params object[] content)
        {
            return DosingJobListTests.Call(_web, Url, request, session, content);
        }

        private static string Outcome(XElement answer)
        {
            return answer.Element(Ns + "Outcome").Value;
        }

        private static void Quit(Process terminal)
        {
            terminal.StandardInput.WriteLine("quit");
            Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
        }
    }
}
