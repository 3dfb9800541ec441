using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Tapping the continuous mode update rate offers the rates the loadcell streams to the host, 1 to 10
    /// updates per second.
    /// </summary>
    public class SystemSettingsAutomaticWeightValueViewModelTests
    {
        [Fact]
        public void TheUpdateRateSelectionOffersOneToTenUpdatesPerSecond()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            IEnumerable<string> offered = null;
            var selection = new Mock<ISelectionService>();
            selection.Setup(s => s.ShowSelection(It.IsAny<string>(), It.IsAny<IEnumerable<string>>(), It.IsAny<string>(), It.IsAny<Action<string, bool>>()))
                .Callback<string, IEnumerable<string>, string, Action<string, bool>>((title, items, current, callback) => offered = items);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(selection.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");

            BridgeRunner.Run(() =>
            {
                var viewModel = new SystemSettingsAutomaticWeightValueViewModel(new Mock<INavigationRoot>().Object);
                viewModel.ContinuousModeUpdatesPerSecondCommand.Execute(null);
            });

            Assert.NotNull(offered);
            Assert.Equal(Enumerable.Range(1, 10).Select(rate => rate.ToString()), offered);
        }
    }
}
