using System;
using System.ComponentModel;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A weighing view model disposed while it is shown stops listening to the loadcell, as it does when
    /// it is deactivated first.
    /// </summary>
    public class WeighingViewModelTests
    {
        [Fact]
        public void DisposingAnActiveViewModelStopsListeningToTheLoadcell()
        {
            var loadcell = new Mock<ILoadcell>();
            var container = new IocContainer();
            container.RegisterStaticInstance(loadcell.Object);
            container.RegisterStaticInstance(new Mock<IDisplay>().Object);
            container.RegisterStaticInstance(new Mock<IStaticChargeAvoidanceGuiService>().Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);

            BridgeRunner.Run(() =>
            {
                var viewModel = new WeighingViewModel(new Mock<IGuiWeightStream>().Object, new Mock<ILoadcellSettings>().Object,
                    new Mock<IDaVinciWeighingService>().Object, new Mock<IWeighingTaskApplicationFacade>().Object,
                    () => new Mock<IGwpIconStatus>().Object, worker.Object);
                viewModel.Activate();
                viewModel.Dispose();
            });

            loadcell.VerifyAdd(l => l.PropertyChanged += It.IsAny<PropertyChangedEventHandler>(), Times.Once());
            loadcell.VerifyRemove(l => l.PropertyChanged -= It.IsAny<PropertyChangedEventHandler>(), Times.Once());
        }
    }
}
