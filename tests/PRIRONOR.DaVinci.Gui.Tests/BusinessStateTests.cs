using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.AdjustmentGuiService;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// GUI jobs that wait on the business logic's block state and request results read them under the business
    /// logic's names: an Unblocked balance lets jobs show, an Executed cancel tells LabX it is done.
    /// </summary>
    public class BusinessStateTests
    {
        [Fact]
        public void OnlyAnUnblockedBalanceLetsJobsShow()
        {
            var application = new Mock<IDaVinciApplication>();
            var conditions = new UiJobDisplayConditions(application.Object, new Mock<INavigationRoot>().Object);

            application.Setup(a => a.BlockState).Returns(BlockState.Unblocked);
            Assert.False(conditions.IsBlocked());
            application.Setup(a => a.BlockState).Returns(BlockState.BlockedManually);
            Assert.True(conditions.IsBlocked());
        }

        [Fact]
        public void ACancelOfAllOperationsThatWasExecutedIsReportedToLabX()
        {
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<ISyncWorker>().Object, "GuiWorker");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var controller = new Mock<IOperationController>();
            controller.Setup(c => c.Cancel(It.IsAny<OperationControllerCallbackWithoutPrecondition>(), true))
                .Callback<OperationControllerCallbackWithoutPrecondition, bool>((callback, force) => callback(RequestState.Executed));
            var canceled = false;

            new LabXGuiOperationService(controller.Object, new Mock<IRoutineTestGuiService>().Object, new Mock<IAdjustmentGuiService>().Object)
                .CancelAll(() => canceled = true);

            Assert.True(canceled);
        }
    }
}
