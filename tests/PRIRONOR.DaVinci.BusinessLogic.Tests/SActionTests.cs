using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's S command action on mocked weighing services.
    /// </summary>
    public sealed class SActionTests
    {
        [Fact]
        public void AnSIsAnsweredAgainAfterACancelDuringTheWeightCheck()
        {
            var weighing = new Mock<IBasicRemoteWeighingService>();
            var action = new SAction(new Mock<IHostResultStrategy>().Object, weighing.Object, new Mock<ILoadcellSettings>().Object);
            var answers = new List<string>();
            var noWeight = new HostWeightUpdateEventArgs(StreamState.Running, null, null);

            action.Execute(new SicsCommand("S", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));
            var cancelled = false;
            action.RequestCancel(() => cancelled = true);
            weighing.Raise(w => w.HostWeightUpdate += null, noWeight);
            Assert.True(cancelled);

            answers.Clear();
            action.Execute(new SicsCommand("S", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));
            weighing.Raise(w => w.HostWeightUpdate += null, noWeight);
            Assert.Equal(new[] { "S I" }, answers);
        }
    }
}
