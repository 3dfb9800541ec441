using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// Names that the callers of the first commit use for key modes, the draft shield and the info unit, through the
    /// running terminal: its web service, and its LabX port with the LabX stand-in's client.
    /// </summary>
    public sealed class WebServiceAndLabXNamesTests : IClassFixture<LabXTerminal>
    {
        private static readonly XNamespace Ns = DosingJobListTests.Ns;
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LabXTerminal _terminal;

        public WebServiceAndLabXNamesTests(LabXTerminal terminal)
        {
            _terminal = terminal;
        }

        /// <summary>
        /// With the user's interaction on (a new terminal, and again after it is switched on) the redirected tare and
        /// zero keys are reported to the client and carried out.
        /// </summary>
        [Fact]
        public void RedirectedKeysAreReportedAndCarriedOutWhileTheUserInteractionIsOn()
        {
            int port = StartTests.FreePort();
            string url = "http://127.0.0.1:" + port + "/WebService";
            using (var web = new WebClient())
            using (Process terminal = StartTests.Start(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:WebServiceMode=1 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=secret12"))
            {
                terminal.BeginOutputReadLine();
                terminal.BeginErrorReadLine();
                var session = DosingJobListTests.OpenSession(web, url, terminal);
                Func<string, object[], XElement> call = (request, content) => DosingJobListTests.Call(web, url, request, session, content);
                Func<string> tare = () => call("GetWeightRequest", new object[] { new XElement(Ns + "WeighingCaptureMode", "Immediate") }).Descendants(Ns + "TareWeight").Single().Element(Ns + "Value").Value;

                Assert.Equal("Success", call("RedirectUiKeyPressEventsAsyncRequest", new object[0]).Element(Ns + "Outcome").Value);
                terminal.StandardInput.WriteLine("key Tare");
                Assert.Equal("Tare", call("GetNotificationsRequest", new object[] { new XElement(Ns + "LongPollingTimeout", 10000) }).Descendants(Ns + "KeyId").Single().Value);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => tare() != "0.0000000", 10000), "The tare key was not carried out.");

                Assert.Equal("Success", call("SetUserInteractionOnUiRequest", new object[] { new XElement(Ns + "EnableUserInteractionOnUi", true) }).Element(Ns + "Outcome").Value);
                terminal.StandardInput.WriteLine("key Zero");
                Assert.Equal("Zero", call("GetNotificationsRequest", new object[] { new XElement(Ns + "LongPollingTimeout", 10000) }).Descendants(Ns + "KeyId").Single().Value);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => tare() == "0.0000000", 10000), "The zero key was not carried out.");

                terminal.StandardInput.WriteLine("quit");
                Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
            }
        }

        /// <summary>
        /// LabX reads the radial door of the default balance and opens it; a tare key pressed on the terminal is reported
        /// to LabX.
        /// </summary>
        [Fact]
        public void LabXReadsAndOpensTheRadialDoorAndIsToldOfTheTareKey()
        {
            using (var labX = _terminal.Connect())
            {
                Assert.Equal(DoorState.Closed, labX.Data.GetDraftShieldState().DraftShieldState.RightOuterDoorState);
                labX.Data.OpenDraftShield(new OpenDraftShieldRequest { DrafShieldConfiguration = new DraftShieldConfiguration { OpenRightDoor = true } });
                Assert.Equal(DoorState.Open, ((DraftShieldStateChangedNotification)labX.Await("OnDraftShieldStateChangedNotification", Wait).Argument).DraftShieldState.RightOuterDoorState);
                labX.Data.CloseDraftShield(new CloseDraftShieldRequest());

                // The key is typed on the terminal; the screen shows nothing to wait for.
                _terminal.Shows("key Tare", string.Empty);
                Assert.Equal(HardKey.Tare, ((HardKeyNotification)labX.Await("OnHardKey", Wait).Argument).HardKey);
            }
        }

        /// <summary>LabX sets a display unit without an info unit, and with the info unit Any.</summary>
        [Fact]
        public void LabXSetsADisplayUnitWithoutAnInfoUnit()
        {
            using (var labX = _terminal.Connect())
            {
                labX.Data.SetDisplayUnit(new SetDisplayUnitRequest { BalanceDisplayUnit = MassUnit.Milligram });
                labX.Weighing.GetWeightMeasurement(new GetWeightMeasurementRequest { Immediate = true });
                Assert.Equal(MassUnit.Milligram, ((GetWeightMeasurementAnswer)labX.Await("OnGetWeightMeasurement", Wait).Argument).Measurement.NetWeight.Value.Unit);

                labX.Data.SetDisplayUnit(new SetDisplayUnitRequest { BalanceDisplayUnit = MassUnit.Gram, InfoDisplayUnit = MassUnit.Any });
                labX.Weighing.GetWeightMeasurement(new GetWeightMeasurementRequest { Immediate = true });
                Assert.Equal(MassUnit.Gram, ((GetWeightMeasurementAnswer)labX.Await("OnGetWeightMeasurement", Wait).Argument).Measurement.NetWeight.Value.Unit);
            }
        }
    }
}
