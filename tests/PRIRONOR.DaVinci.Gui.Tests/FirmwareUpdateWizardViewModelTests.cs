using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The firmware update wizard after an automatic rollback: the start that completes it shows the
    /// update's five stages and the finished installation on the progress page.
    /// </summary>
    public class FirmwareUpdateWizardViewModelTests
    {
        [Fact]
        public void AnAutomaticRollbackShowsItsFinishedInstallation()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(key => key);
            var service = new Mock<IFirmwareUpdateService>();
            service.Setup(s => s.CurrentScenario).Returns(FirmwareUpdateScenario.AutomaticRollback);
            service.Setup(s => s.CurrentState).Returns(FirmwareUpdateState.InstallationFinished);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(service.Object);
            container.RegisterStaticInstance(new Mock<IProductSoftwareInfo>().Object);
            var bridge = new Mock<IBridgeInfo>();
            bridge.Setup(b => b.InternalDevicesInfo).Returns(new DeviceInfo[0]);
            container.RegisterStaticInstance(bridge.Object);
            container.RegisterStaticInstance(Mock.Of<ISerialRpcDevice>(d => d.Disabled), "DlcDevice");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("Overlay");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("FirmwareUpdateWizard");
            context.Setup(c => c.Scope).Returns(scope.Object);
            int stage = 0, stages = 0;
            bool finished = false;

            BridgeRunner.Run(() =>
            {
                var wizard = new FirmwareUpdateWizardViewModel(context.Object, new Mock<INavigationRoot>().Object);
                wizard.OnEnterContext(new NavigationTicket());
                stage = wizard.WizardStagesViewModel.SelectedStageNumber;
                stages = wizard.WizardStagesViewModel.WizardStages.Count;
                finished = wizard.ProgressViewModel.IsInstallationFinished;
            });

            Assert.Equal(4, stage);
            Assert.Equal(5, stages);
            Assert.True(finished);
        }
    }
}
