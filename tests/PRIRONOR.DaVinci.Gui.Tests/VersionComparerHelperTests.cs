using Moq;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Gui.Helpers;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// 007's firmware package list compares the offered version with the installed one; a version string that
    /// does not parse counts as an upgrade instead of failing the screen.
    /// </summary>
    public class VersionComparerHelperTests
    {
        [Fact]
        public void AVersionWithALetterCountsAsUpgrade()
        {
            var offered = new Mock<IProductSoftwareInfo>();
            offered.Setup(i => i.Version).Returns("2.1.0b");
            var installed = new Mock<IProductSoftwareInfo>();
            installed.Setup(i => i.Version).Returns("2.0.0");

            var helper = new VersionComparerHelper(offered.Object, installed.Object);

            Assert.True(helper.IsUpgrade);
            Assert.False(helper.IsDowngrade);
        }
    }
}
