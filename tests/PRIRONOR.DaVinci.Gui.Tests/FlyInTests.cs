using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Gui.GuiServices.ApplicationGuiService;
using PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The standalone fly-ins at start: the left fly-in (balance info, settings, user settings, log off) is there,
    /// hidden, so that its hard key, which only changes its state, opens it on every screen, the error screen too.
    /// </summary>
    public class FlyInTests
    {
        [Fact]
        public void TheLeftFlyInIsNavigatedHiddenAtStart()
        {
            var root = new Mock<INavigationRoot>();
            var flyIns = new FlyInGuiService(root.Object);
            new FlyInController(flyIns, Mock.Of<IApplicationGuiStateProvider>(), Mock.Of<IDaVinciApplication>()).Start();

            root.Verify(r => r.NavigateToContext(ScopeKeys.LeftFlyIn, ContextKeys.LeftFlyIn));
            root.Verify(r => r.NavigateToContext(ScopeKeys.LeftFlyInContent, ContextKeys.LeftFlyInStandaloneContent));
            Assert.Equal(FlyInState.Hidden, flyIns.LeftFlyInState);
        }
    }
}
