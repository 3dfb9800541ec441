using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's XM0056 dosing and XM0059 powder test dosing commands with a head on the dosing module: a cancel that
    /// comes while the dosing process is still being created finds no job, is answered at once and the job then starts.
    /// </summary>
    public sealed class DosingCommandCancelTests
    {
        [Fact]
        public void XM0056ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts()
        {
            var powder = new Mock<IPowderDosingHeadDataService>();
            powder.Setup(p => p.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule)).Returns(Guid.NewGuid());
            ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts(
                factory => new XM0056Action(factory, powder.Object, new Mock<ILiquidDosingHeadDataService>().Object, new Mock<IDosingLiftService>().Object),
                new SicsCommand("XM0056", "1.5 0 10 0 0 0 0 0 0 1 0"));
        }

        [Fact]
        public void XM0059ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts()
        {
            var head = new Mock<IPowderDosingTestHeadDataService>();
            head.Setup(p => p.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule)).Returns(Guid.NewGuid());
            ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts(
                factory => new XM0059Action(factory, head.Object, new Mock<IAntistaticService>().Object),
                new SicsCommand("XM0059", "10 0 0 0"));
        }

        private static void ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts(
            Func<IDosingProcessFactory, CancelableSicsCommandActionBase> createAction, SicsCommand command)
        {
            var process = new Mock<IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier>>();
            var factory = new Mock<IDosingProcessFactory>();
            CancelableSicsCommandActionBase action = null;
            var cancelAnswered = false;
            factory.Setup(f => f.CreateDosingProcess(It.IsAny<DosingProcessParameters>()))
                   .Callback(() => action.RequestCancel(() => cancelAnswered = true))
                   .Returns(process.Object);
            action = createAction(factory.Object);
            var answers = new List<string>();

            action.Execute(command, (name, arguments) => answers.Add(name + " " + arguments));

            Assert.True(cancelAnswered);
            Assert.Equal(new[] { command.CommandName + " B" }, answers);
            process.Verify(p => p.Execute(It.IsAny<Action<ProcessOutcome>>()), Times.Once());
        }
    }
}
