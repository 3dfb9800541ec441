using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The login views host the frames their core views are placed in, for the normal and the
    /// elevated permission login.
    /// </summary>
    public class RegistrationTests
    {
        [Fact]
        public void LoginViewsDeclareTheFramesOfTheirCoreViews()
        {
            NavigatableViewDescription login = null, elevated = null;

            BridgeRunner.Run(() =>
            {
                var root = new NavigationRoot(new FactoryMethodViewModelRepository());
                new Registration(root, new Mock<IViewModelFactoryMethodRegistry>().Object).Load(false);
                login = root.GetViewDescription(ViewKeys.Login);
                elevated = root.GetViewDescription(ViewKeys.ElevatedPermissionLogin);
            });

            Assert.Equal(new[] { FrameKeys.LoginCore }, login.SubFrameKeys.ToArray());
            Assert.Null(login.ViewModelPropertyName);
            Assert.Equal(new[] { FrameKeys.ElevatedPermissionLoginCore }, elevated.SubFrameKeys.ToArray());
        }
    }
}
