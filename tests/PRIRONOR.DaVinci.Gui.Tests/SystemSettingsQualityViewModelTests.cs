using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Saving the quality settings while the static detection is held elsewhere fails instead of
    /// passing for saved.
    /// </summary>
    public class SystemSettingsQualityViewModelTests
    {
        [Fact]
        public void SavingWhileTheStaticDetectionIsHeldElsewhereFails()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var settingsGuiService = new Mock<ISystemSettingsGuiService>();
            settingsGuiService.Setup(s => s.LabXPermissions).Returns(new Permission[0]);
            IStaticDetectionService held;
            var staticDetection = new Mock<IResourceManager<IStaticDetectionService>>();
            staticDetection.Setup(r => r.ReadOnlyResource).Returns(new Mock<IStaticDetectionService>().Object);
            staticDetection.Setup(r => r.TryAcquireExclusive(out held)).Returns(false);
            var selection = new Mock<ISelectionService>();
            selection.Setup(s => s.ShowSelection(It.IsAny<string>(), It.IsAny<IEnumerable<string>>(), It.IsAny<string>(), It.IsAny<Action<string, bool>>()))
                .Callback<string, IEnumerable<string>, string, Action<string, bool>>((title, items, current, callback) => callback("Changed", true));
            var transactions = new Mock<ILockTransactionScopeFactory>();
            transactions.Setup(t => t.CreateLockTransactionScope()).Returns(new Mock<ITransactionScope>().Object);
            transactions.Setup(t => t.CurrentTransaction).Returns(new Mock<ITransaction>().Object);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(new Mock<IDaVinciApplication>().Object);
            container.RegisterStaticInstance(settingsGuiService.Object);
            container.RegisterStaticInstance(new Mock<IPermissionService>().Object);
            container.RegisterStaticInstance(new Mock<IBusyIndicatorService>().Object);
            container.RegisterStaticInstance(new Mock<IDaVinciBluetoothAdapter>().Object);
            container.RegisterStaticInstance(new Mock<IScreenInfoService>().Object);
            container.RegisterStaticInstance(new Mock<ILevelingMonitor>().Object);
            container.RegisterStaticInstance(new Mock<IToleranceProfileService>().Object);
            container.RegisterStaticInstance(new Mock<IQualityStateService>().Object);
            container.RegisterStaticInstance(new Mock<ILoadcellSettings>().Object);
            container.RegisterStaticInstance(staticDetection.Object);
            container.RegisterStaticInstance(selection.Object);
            container.RegisterStaticInstance(transactions.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var configuration = new Mock<IConfiguration>();
            configuration.Setup(c => c.GetProperty(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((name, value) => value);
            SystemSettings.Provider = configuration.Object;
            HistorySettings.Provider = configuration.Object;
            Exception failure = null;

            BridgeRunner.Run(() =>
            {
                var viewModel = new SystemSettingsQualityViewModel(Mock.Of<IContext>(c => c.Scope == Mock.Of<IScope>(s => s.Key == "SystemSettings")), new Mock<INavigationRoot>().Object, transactions.Object);
                viewModel.OnEnterContext(new NavigationTicket());
                viewModel.AuditTrailModeCommand.Execute(null);
                failure = Record.Exception(() => viewModel.OnApplyChanges());
            });

            Assert.IsType<InvalidOperationException>(failure);
        }
    }
}
