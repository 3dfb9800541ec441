using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's Z command action on mocked weighing services.
    /// </summary>
    public sealed class ZActionTests
    {
        [Fact]
        public void AZCancelledBeforeTheFirstWeightUpdateNeitherZeroesNorAnswers()
        {
            var zero = new Mock<IZeroStrategy>();
            zero.Setup(z => z.IsZeroPossible).Returns(true);
            var remote = new Mock<IBasicRemoteWeighingService>();
            remote.Setup(r => r.IsTareOrZeroAllowed).Returns(true);
            var weighing = new Mock<IWeighingService>();
            var answers = new List<string>();
            var action = new ZAction(zero.Object, remote.Object, weighing.Object);

            action.Execute(new SicsCommand("Z", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));
            action.RequestCancel(null);
            var weight = new NetWeightSample { NetValue = new RoundedWeight { Value = "0", Status = WeightStatus.WithinRange } };
            weighing.Raise(w => w.HostWeightUpdate += null, new HostWeightUpdateEventArgs(StreamState.Running, weight, null));

            Assert.Empty(answers);
            zero.Verify(z => z.StartZero(It.IsAny<Action<AdjustmentState>>()), Times.Never());
        }
    }
}
