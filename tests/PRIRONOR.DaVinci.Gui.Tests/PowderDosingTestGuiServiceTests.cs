using System;
using System.ComponentModel;
using Moq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A powder dosing test queued while another routine test runs: the end of that other test leaves the
    /// queued powder dosing job in place; the job is released once the powder dosing test itself has run.
    /// </summary>
    public class PowderDosingTestGuiServiceTests
    {
        [Fact]
        public void TheEndOfAnotherTestKeepsTheQueuedPowderDosingJob()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var routineTestService = new Mock<IRoutineTestService>();
            var job = new Mock<IPowderDosingTestUiJob>();
            var jobFactory = new Mock<IPowderDosingTestUiJobFactory>();
            jobFactory.Setup(f => f.CreateUiJob(It.IsAny<IPowderDosingTestGuiService>(), It.IsAny<PowderDosingTest>())).Returns(job.Object);
            var queue = new Mock<IUiJobQueue>();
            var powderDosingTest = new PowderDosingTest(localization.Object, new PowderDosingTestParameters(
                Weight.Create(10m, WeightUnit.Milligram), Weight.Create(1m, WeightUnit.Milligram), Weight.Create(1m, WeightUnit.Milligram),
                60, Guid.NewGuid(), "QH002", "H1", "Salt", DateTime.Today.AddYears(1), 20, false, 1000m), new Mock<ISampleChangerService>().Object);
            var service = new PowderDosingTestGuiService(new Mock<INavigationRoot>().Object, localization.Object, queue.Object, worker.Object,
                routineTestService.Object, new Mock<IRoutineTestGuiService>().Object, new Mock<IPowderDosingTestFactory>().Object,
                jobFactory.Object, new Mock<IMessageBoxGuiService>().Object);
            Action<BaseRoutineTest> executing = test =>
            {
                routineTestService.Setup(s => s.ExecutingTest).Returns(test);
                routineTestService.Raise(s => s.PropertyChanged += null, new PropertyChangedEventArgs("ExecutingTest"));
            };

            routineTestService.Raise(s => s.RoutineTestQueued += null, new QueuedRoutineTestEventArgs(powderDosingTest));
            queue.Verify(q => q.Enqueue(job.Object), Times.Once());
            executing(null);

            job.Verify(j => j.Dispose(), Times.Never());
            routineTestService.Verify(s => s.RemoveQueuedTest(It.IsAny<BaseRoutineTest>()), Times.Never());

            executing(powderDosingTest);
            executing(null);

            job.Verify(j => j.Dispose(), Times.Once());
            routineTestService.Verify(s => s.RemoveQueuedTest(powderDosingTest), Times.Once());
        }
    }
}
