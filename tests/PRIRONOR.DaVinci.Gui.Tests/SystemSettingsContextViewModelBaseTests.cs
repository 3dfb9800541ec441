using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The system settings pages: on its own the balance lets the user edit them, while LabX operates
    /// the balance only LabX's settings permission does.
    /// </summary>
    public class SystemSettingsContextViewModelBaseTests
    {
        [Theory]
        [InlineData(OperationState.User, true, true)]
        [InlineData(OperationState.LabX, false, false)]
        public void OnlyLabXAsksForItsSettingsPermission(OperationState state, bool standalone, bool permitted)
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var application = new Mock<IDaVinciApplication>();
            application.Setup(a => a.OperationState).Returns(state);
            var settingsGuiService = new Mock<ISystemSettingsGuiService>();
            settingsGuiService.Setup(s => s.LabXPermissions).Returns(new Permission[0]);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(application.Object);
            container.RegisterStaticInstance(settingsGuiService.Object);
            container.RegisterStaticInstance(new Mock<IPermissionService>().Object);
            container.RegisterStaticInstance(new Mock<IBusyIndicatorService>().Object);
            container.RegisterStaticInstance(new Mock<IDaVinciBluetoothAdapter>().Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("SystemSettings");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("SystemSettingsInterfaces");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var root = new Mock<INavigationRoot>();
            bool isStandaloneMode = !standalone;
            bool hasPermission = !permitted;

            BridgeRunner.Run(() =>
            {
                var viewModel = new SystemSettingsInterfacesViewModel(context.Object, root.Object, new Mock<ILockTransactionScopeFactory>().Object);
                viewModel.OnEnterContext(new NavigationTicket());
                isStandaloneMode = viewModel.IsStandaloneMode;
                hasPermission = viewModel.HasLabXUserSettingsPermissions;
            });

            Assert.Equal(standalone, isStandaloneMode);
            Assert.Equal(permitted, hasPermission);
        }
    }
}
