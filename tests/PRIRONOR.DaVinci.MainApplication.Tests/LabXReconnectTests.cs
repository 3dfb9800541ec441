using System;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// LabX connecting again to the running terminal, through the LabX stand-in's client on its LabX port and the
    /// lines typed on the screen: a window shown in the first session answers the second.
    /// </summary>
    public sealed class LabXReconnectTests : IClassFixture<LabXTerminal>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LabXTerminal _terminal;

        public LabXReconnectTests(LabXTerminal terminal)
        {
            _terminal = terminal;
        }

        /// <summary>The input screen answers the first session, and after LabX connects again, the second.</summary>
        [Fact]
        public void AnInputScreenShownInTheFirstLabXSessionAnswersTheNextSession()
        {
            var request = new ShowInputScreenRequest
            {
                WindowId = "Input",
                Context = new LabXScreenContext(),
                InputItems = new LabXPropertyEditor { Items = new LabXInputBox[] { new LabXTextInputBox { Label = "Lot", State = ButtonState.Enabled } } },
            };
            for (int session = 0; session < 2; session++)
            {
                using (var labX = _terminal.Connect())
                {
                    labX.Gui.ShowInputScreen(request);
                    Assert.True(_terminal.Shows(null, "[view] MainPageLabXContent: PRIRONOR.DaVinci.Gui.LabXInputView"));
                    _terminal.Shows("type InputItems[0].ValueString lot-" + session, "LabXInputView");
                    Notification input = labX.Await("OnInput", Wait);
                    Assert.True(input != null, "No OnInput in LabX session " + (session + 1) + ".");
                    Assert.Equal("lot-" + session, ((InputNotification)input.Argument).ChangedValue);
                }
            }
        }
    }
}
