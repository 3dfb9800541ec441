using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's XM0056 dosing command with a powder head on the dosing module.
    /// </summary>
    public sealed class XM0056ActionTests
    {
        /// <summary>
        /// A cancel that comes while the dosing process is still being created finds no job, is answered at once and
        /// the job then starts.
        /// </summary>
        [Fact]
        public void ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts()
        {
            var powder = new Mock<IPowderDosingHeadDataService>();
            powder.Setup(p => p.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule)).Returns(Guid.NewGuid());
            var process = new Mock<IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier>>();
            var factory = new Mock<IDosingProcessFactory>();
            XM0056Action action = null;
            var cancelAnswered = false;
            factory.Setup(f => f.CreateDosingProcess(It.IsAny<DosingProcessParameters>()))
                   .Callback(() => action.RequestCancel(() => cancelAnswered = true))
                   .Returns(process.Object);
            action = new XM0056Action(factory.Object, powder.Object, new Mock<ILiquidDosingHeadDataService>().Object, new Mock<IDosingLiftService>().Object);
            var answers = new List<string>();

            action.Execute(new SicsCommand("XM0056", "1.5 0 10 0 0 0 0 0 0 1 0"), (name, arguments) => answers.Add(name + " " + arguments));

            Assert.True(cancelAnswered);
            Assert.Equal(new[] { "XM0056 B" }, answers);
            process.Verify(p => p.Execute(It.IsAny<Action<ProcessOutcome>>()), Times.Once());
        }
    }
}
