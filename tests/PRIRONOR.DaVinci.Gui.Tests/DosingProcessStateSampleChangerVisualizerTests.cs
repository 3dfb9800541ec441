using Moq;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A failed move to home of the sample changer ends the shown run: the status bar shows the process as
    /// not running and the failure of its abort reason is shown.
    /// </summary>
    public class DosingProcessStateSampleChangerVisualizerTests
    {
        [Fact]
        public void AFailedMoveToHomeShowsTheRunEndedWithItsFailure()
        {
            var provider = new Mock<IDosingProcessStateProvider>();
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var steps = new Mock<IDosingProcessStepVisualizer>();
            var failures = new Mock<IDosingProcessFailureVisualizer>();
            new DosingProcessStateSampleChangerVisualizer(provider.Object, worker.Object, steps.Object, failures.Object);

            provider.Raise(p => p.DosingProcessStateChanged += null, new StateChangedEventArgs<DosingProcessState>(
                null, new DosingProcessState(DosingProcessStep.MoveToHomeFailed, DosingProcessAbortReason.DosingLiftLowPowerError)));

            steps.Verify(s => s.VisualizeProcessNotRunning(), Times.Once());
            failures.Verify(f => f.ShowDosingLiftBlockedWarningMessage(null), Times.Once());
        }
    }
}
