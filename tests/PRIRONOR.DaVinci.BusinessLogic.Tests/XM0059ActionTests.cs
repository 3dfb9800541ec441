using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's XM0059 powder test dosing command with a powder test head on the dosing module.
    /// </summary>
    public sealed class XM0059ActionTests
    {
        /// <summary>
        /// A cancel that comes while the dosing process is still being created finds no job, is answered at once and
        /// the job then starts.
        /// </summary>
        [Fact]
        public void ACancelWhileTheDosingProcessIsCreatedIsAnsweredAndTheJobStarts()
        {
            var head = new Mock<IPowderDosingTestHeadDataService>();
            head.Setup(p => p.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule)).Returns(Guid.NewGuid());
            var process = new Mock<IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier>>();
            var factory = new Mock<IDosingProcessFactory>();
            XM0059Action action = null;
            var cancelAnswered = false;
            factory.Setup(f => f.CreateDosingProcess(It.IsAny<DosingProcessParameters>()))
                   .Callback(() => action.RequestCancel(() => cancelAnswered = true))
                   .Returns(process.Object);
            action = new XM0059Action(factory.Object, head.Object, new Mock<IAntistaticService>().Object);
            var answers = new List<string>();

            action.Execute(new SicsCommand("XM0059", "10 0 0 0"), (name, arguments) => answers.Add(name + " " + arguments));

            Assert.True(cancelAnswered);
            Assert.Equal(new[] { "XM0059 B" }, answers);
            process.Verify(p => p.Execute(It.IsAny<Action<ProcessOutcome>>()), Times.Once());
        }
    }
}
