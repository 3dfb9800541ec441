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
    /// 004's SU command action on mocked weighing services.
    /// </summary>
    public sealed class SUActionTests
    {
        [Fact]
        public void AnSUIsAnsweredAgainAfterACancelDuringTheWeightCheck()
        {
            var weighing = new Mock<IBasicRemoteWeighingService>();
            var action = new SUAction(new Mock<IMainResultStrategy>().Object, weighing.Object, new Mock<ILoadcellSettings>().Object);
            var answers = new List<string>();
            var noWeight = new MainWeightUpdateEventArgs(StreamState.Running, null, null, null, null);

            action.Execute(new SicsCommand("SU", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));
            var cancelled = false;
            action.RequestCancel(() => cancelled = true);
            weighing.Raise(w => w.MainWeightUpdate += null, noWeight);
            Assert.True(cancelled);

            answers.Clear();
            action.Execute(new SicsCommand("SU", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));
            weighing.Raise(w => w.MainWeightUpdate += null, noWeight);
            Assert.Equal(new[] { "S I" }, answers);
        }
    }
}
