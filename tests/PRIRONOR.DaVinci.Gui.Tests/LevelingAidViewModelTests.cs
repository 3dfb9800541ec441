using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The leveling aid reports OK as accepted leveling and the exit command as not accepted.
    /// </summary>
    public class LevelingAidViewModelTests
    {
        [Fact]
        public void OkReportsTrueAndExitReportsFalse()
        {
            var trigger = new Mock<IAdjustmentTriggerHandler>();
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<IWorker>().Object, "GuiWorker");
            container.RegisterStaticInstance(trigger.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("Overlay");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("LevelingAid");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var root = new Mock<INavigationRoot>();
            bool? afterOk = null, afterExit = null;

            BridgeRunner.Run(() =>
            {
                var viewModel = new LevelingAidViewModel(context.Object, root.Object);
                viewModel.OkCommand.Execute(null);
                afterOk = viewModel.Result;
                viewModel.ExitCommand.Execute(null);
                afterExit = viewModel.Result;
            });

            trigger.Verify(t => t.TriggerAfterLeveling(), Times.Once());
            Assert.True(afterOk);
            Assert.False(afterExit);
        }
    }
}
