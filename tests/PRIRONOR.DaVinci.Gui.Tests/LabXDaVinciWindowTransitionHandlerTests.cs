using Moq;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A DaVinci window shown by its id replaces the LabX window: the reply for it names the LabX window,
    /// and the next reply names the DaVinci window.
    /// </summary>
    public class LabXDaVinciWindowTransitionHandlerTests
    {
        [Fact]
        public void ADaVinciWindowShownByIdReplacesTheLabXWindow()
        {
            var labXWindow = new Mock<ILabXWindowViewModel>();
            labXWindow.Setup(w => w.CreateReply()).Returns(() => new ShowLabXWindowReply { PreviousWindowId = "LabXWindow" });
            var handler = new LabXDaVinciWindowTransitionHandler(new Mock<INavigationRoot>().Object);

            handler.SetLabXWindowVisibleAndGetReplyForPreviousWindow(labXWindow.Object);
            ShowLabXWindowReply replacing = handler.SetDaVinciWindowVisibleAndGetReplyForPreviousWindow("DaVinciWindow");
            ShowLabXWindowReply next = handler.GetReplyForVisibleWindow();

            Assert.Equal("LabXWindow", replacing.PreviousWindowId);
            Assert.Equal("DaVinciWindow", next.PreviousWindowId);
        }
    }
}
