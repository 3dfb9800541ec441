using System;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Stopping the DLC communication for the service transition goes on at once when no GUI part has
    /// asked to be told of it.
    /// </summary>
    public class ApplicationGuiStateProviderTests
    {
        [Fact]
        public void WithoutTransitionHandlersTheStopOfTheDlcCommunicationGoesOn()
        {
            var application = new Mock<IDaVinciApplication> { DefaultValue = DefaultValue.Mock };
            application.SetupProperty(a => a.StopDlcCommunicationHandler);
            var container = new IocContainer();
            container.RegisterStaticInstance<IDaVinciApplication>(application.Object);
            container.RegisterStaticInstance<IAdjustmentService>(new Mock<IAdjustmentService>().Object);
            container.RegisterStaticInstance<ILevelingMonitor>(new Mock<ILevelingMonitor>().Object);
            container.RegisterStaticInstance<IServiceModeController>(new Mock<IServiceModeController>().Object);
            container.RegisterStaticInstance<IQualityStateService>(new Mock<IQualityStateService>().Object);
            container.RegisterStaticInstance<ILicenseService>(new Mock<ILicenseService>().Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var stopped = false;

            BridgeRunner.Run(() =>
            {
                var provider = new ApplicationGuiStateProvider(new Mock<IBusyIndicatorService>().Object);
                provider.Start();
                application.Object.StopDlcCommunicationHandler(() => stopped = true);
            });

            Assert.True(stopped);
        }
    }
}
