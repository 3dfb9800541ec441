using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The minimum weighing page of a tolerance profile: after the second tare and net weight pair is
    /// removed from the configuration, a reload no longer shows that pair.
    /// </summary>
    public class ToleranceProfileMinWeighNestedViewModelTests
    {
        [Fact]
        public void AReloadAfterTheSecondPairIsRemovedNoLongerShowsIt()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(key => key.Trim('{', '}'));
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var configuration = new Mock<IMinWeighConfiguration>();
            configuration.SetupProperty(c => c.MinWeighType, MinWeighType.User);
            configuration.SetupProperty(c => c.TareWeight2, Weight.Create(10m, WeightUnit.Gram));
            configuration.SetupProperty(c => c.SmallestNetWeight2, Weight.Create(0.5m, WeightUnit.Gram));
            bool hasSecondPair = true;
            string tareWeight2 = null;

            BridgeRunner.Run(() =>
            {
                var viewModel = new ToleranceProfileMinWeighNestedViewModel(configuration.Object, new Mock<INavigationRoot>().Object);
                configuration.Object.TareWeight2 = null;
                configuration.Object.SmallestNetWeight2 = null;

                viewModel.OnReload();

                hasSecondPair = viewModel.HasSecondSmallestNetWeight;
                tareWeight2 = viewModel.TareWeight2;
            });

            Assert.False(hasSecondPair);
            Assert.Equal(string.Empty, tareWeight2);
        }
    }
}
