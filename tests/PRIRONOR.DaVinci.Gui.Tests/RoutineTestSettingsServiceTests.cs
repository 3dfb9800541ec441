using System;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The routine test settings operation runs while its overlay is shown: another overlay context that
    /// leaves (one the settings replace) keeps it running; leaving the settings context ends it.
    /// </summary>
    public class RoutineTestSettingsServiceTests
    {
        [Fact]
        public void OnlyLeavingTheSettingsOverlayEndsTheSettingsOperation()
        {
            var navigationRoot = new Mock<INavigationRoot>();
            var controller = new Mock<IOperationControllerGuiService>();
            IOperation operation = null;
            controller.Setup(c => c.Start(It.IsAny<IOperation>(), true)).Callback<IOperation, bool>((o, exclusive) => operation = o);
            var worker = new Mock<ISyncWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            int finishedAfterOtherLeft = -1, finishedAfterSettingsLeft = -1;

            BridgeRunner.Run(() =>
            {
                var service = new RoutineTestSettingsService(controller.Object, navigationRoot.Object, worker.Object);
                service.ShowWizard();
                int finished = 0;
                operation.Finished += (sender, args) => finished++;
                Action<string> leave = contextKey => navigationRoot.Raise(n => n.ContextNavigated += null, new NavigatedEventArgs(null,
                    Mock.Of<IScope>(s => s.Key == ScopeKeys.Overlay), Mock.Of<IContext>(c => c.Key == contextKey), null, NavigationType.LeaveContext));

                leave(ContextKeys.BalanceInfo);
                finishedAfterOtherLeft = finished;
                leave(ContextKeys.RoutineTestSettings);
                finishedAfterSettingsLeft = finished;
            });

            Assert.Equal(0, finishedAfterOtherLeft);
            Assert.Equal(1, finishedAfterSettingsLeft);
        }
    }
}
