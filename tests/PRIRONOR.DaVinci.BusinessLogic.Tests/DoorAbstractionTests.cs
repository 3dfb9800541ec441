using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DoorAbstractionTests
    {
        [Fact]
        public void TheResultOfACanceledDoorMovementIsNotReportedToTheNextOne()
        {
            var pending = new List<AsyncCallback<bool>>();
            var doors = new Mock<IDoorAutomationService>();
            doors.Setup(d => d.OpenAllLinearAutoDoors(It.IsAny<AsyncCallback<bool>>())).Callback<AsyncCallback<bool>>(pending.Add);
            doors.Setup(d => d.CloseAllLinearDoorsIfAnyAutoDoor(It.IsAny<AsyncCallback<bool>>())).Callback<AsyncCallback<bool>>(pending.Add);
            var doorAbstraction = new DoorAbstraction(doors.Object);
            var finished = new List<string>();

            doorAbstraction.TryOpenDoors(() => finished.Add("first open"), error => finished.Add("first open error"));
            doorAbstraction.Cancel(() => { });
            doorAbstraction.TryOpenDoors(() => finished.Add("second open"), error => finished.Add("second open error"));
            AsyncResult<bool>.NotifyCompleted(pending[0], true);

            Assert.Empty(finished);
            AsyncResult<bool>.NotifyCompleted(pending[1], true);
            Assert.Equal(new[] { "second open" }, finished);

            doorAbstraction.TryCloseDoors(() => finished.Add("first close"), error => finished.Add("first close error"));
            doorAbstraction.Cancel(() => { });
            doorAbstraction.TryCloseDoors(() => finished.Add("second close"), error => finished.Add("second close error"));
            AsyncResult<bool>.NotifyCompleted(pending[2], true);
            AsyncResult<bool>.NotifyCompleted(pending[3], true);

            Assert.Equal(new[] { "second open", "second close" }, finished);
        }
    }
}
