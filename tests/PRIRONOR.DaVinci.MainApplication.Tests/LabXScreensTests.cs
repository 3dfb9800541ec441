using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// The terminal's screens with LabX, through the LabX stand-in's client on the running terminal's LabX port and the
    /// lines typed on the screen: a box of a LabX input screen answers LabX, and LabX chosen on the screens
    /// listens at once and is left and taken again from the screens.
    /// </summary>
    public sealed class LabXScreensTests : IClassFixture<LabXTerminal>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LabXTerminal _terminal;

        public LabXScreensTests(LabXTerminal terminal)
        {
            _terminal = terminal;
        }

        /// <summary>A value typed into an enabled text box of the input screen answers LabX; again once LabX has shown the screen anew.</summary>
        [Fact]
        public void AValueTypedIntoALabXInputScreenAnswersLabXEachTimeLabXShowsTheScreen()
        {
            var request = new ShowInputScreenRequest
            {
                WindowId = "Input",
                Context = new LabXScreenContext(),
                InputItems = new LabXPropertyEditor { Items = new LabXInputBox[] { new LabXTextInputBox { Label = "Lot", State = ButtonState.Enabled } } },
            };
            using (var labX = _terminal.Connect())
            {
                for (int shown = 0; shown < 2; shown++)
                {
                    labX.Gui.ShowInputScreen(request);
                    Assert.True(_terminal.Shows(null, "[view] MainPageLabXContent: PRIRONOR.DaVinci.Gui.LabXInputView"));
                    // The window shows already: the line is typed and the answer awaited.
                    _terminal.Shows("type InputItems[0].ValueString lot-" + shown, "LabXInputView");
                    Notification input = labX.Await("OnInput", Wait);
                    Assert.NotNull(input);
                    Assert.Equal("lot-" + shown, ((InputNotification)input.Argument).ChangedValue);
                    Assert.Equal("Input", ((InputNotification)input.Argument).WindowId);
                }
            }
        }

        /// <summary>
        /// A terminal started without LabX: LabX on the network saved on the services page, the left fly-in's switch
        /// opens the port; LabX's login screen switches back to standalone (the port closes), the fly-in to LabX again.
        /// </summary>
        [Fact]
        public void LabXSavedOnTheServicesPageListensOnceSwitchedToAndTheScreensSwitchBothWays()
        {
            int port = StartTests.FreePort();
            var screen = new StringBuilder();
            using (var process = StartTests.Start(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:LabXServicePort=" + port))
            {
                process.ErrorDataReceived += (sender, e) => { lock (screen) screen.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                try
                {
                    Func<string, bool> shows = text => SpinWait.SpinUntil(() => { lock (screen) return screen.ToString().Contains(text); }, 30000);
                    foreach (var line in new[] { "wait 18", "key LeftFlyIn", "press SettingsCommand", "check IsServicesSelected", "press LabXServiceCommand",
                        "check ItemViewModels[1].IsSelected", "press SelectCommand", "press FinishedCommand", "wait 3", "key LeftFlyIn", "press SwitchToLabXCommand" })
                    {
                        process.StandardInput.WriteLine(line);
                    }

                    using (var rsa = new RSACryptoServiceProvider(1024))
                    using (var labX = LabXTerminal.Connect(process, port))
                    {
                        RSAParameters key = rsa.ExportParameters(false);
                        labX.Common.RegisterClientPublicKey(new RegisterClientPublicKeyRequest { ClientType = "LabXWs", ClientPublicKeyModulus = key.Modulus, ClientPublicKeyExponent = key.Exponent });
                        labX.Gui.ShowLoginScreen(new ShowLoginScreenRequest { WindowId = "LabXLogin", UserList = new[] { "Analyst" }, IsPasswordNeeded = true });
                        Assert.True(shows("[view] MainPageLabXLogin: PRIRONOR.DaVinci.Gui.LabXLoginView"));
                        process.StandardInput.WriteLine("press ModeCommand");
                        Assert.True(shows("[view] MainPageLabXMessageBox"));
                        process.StandardInput.WriteLine("press PrimaryWorkactionViewModel.Command");
                        Notification offline = labX.Await("OnLoginScreen", Wait);
                        Assert.NotNull(offline);
                        Assert.Equal(LogOnButton.Offline, ((LoginScreenNotification)offline.Argument).Button);
                    }

                    Assert.True(SpinWait.SpinUntil(() => { Thread.Sleep(500); return !Listens(port); }, 30000), "The LabX port stays open in standalone.");
                    process.StandardInput.WriteLine("wait 3");
                    process.StandardInput.WriteLine("key LeftFlyIn");
                    process.StandardInput.WriteLine("press SwitchToLabXCommand");
                    using (var labX = LabXTerminal.Connect(process, port))
                    {
                        Assert.Equal("XPR6U", labX.Common.GetInstrumentInfo().InstrumentType);
                    }

                    process.StandardInput.WriteLine("quit");
                    Assert.True(process.WaitForExit(60000), "The terminal application did not end.");
                    Assert.Equal(0, process.ExitCode);
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }

        private static bool Listens(int port)
        {
            using (var tcp = new TcpClient())
            {
                try
                {
                    tcp.Connect(IPAddress.Loopback, port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
