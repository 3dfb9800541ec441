using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class SetPositionCommandTests
    {
        /// <summary>
        /// SetPosition for the radial door and the top door makes two door service calls; the answer waits for
        /// both and carries the top door's failure although the radial door succeeded first, and the next
        /// request waits for its own door again.
        /// </summary>
        [Fact]
        public void SetPositionOfTheRadialAndAnotherDoorWaitsForBothDoors()
        {
            AsyncCallback<bool> radial = null, linear = null;
            var doors = new Mock<IDoorService>();
            doors.Setup(d => d.AvailableDoors).Returns(new[] { DoorIdentifier.Radial, DoorIdentifier.Top });
            doors.Setup(d => d.OpenRadialLeft(It.IsAny<AsyncCallback<bool>>())).Callback<AsyncCallback<bool>>(c => radial = c);
            doors.Setup(d => d.Open(It.IsAny<IDictionary<DoorIdentifier, int>>(), It.IsAny<AsyncCallback<bool>>()))
                 .Callback<IDictionary<DoorIdentifier, int>, AsyncCallback<bool>>((ds, c) => linear = c);
            var command = new SetPositionCommand(doors.Object);

            var both = Task.Run(() => command.Execute(new SetPositionRequest { DraftShieldsPositions = new[]
            {
                new DraftShieldPosition { DraftShieldId = DraftShieldIdentifier.Radial2, OpeningWidth = 100, OpeningSide = OpeningSide.OpenLeft },
                new DraftShieldPosition { DraftShieldId = DraftShieldIdentifier.Top, OpeningWidth = 100 }
            } }));
            Assert.True(SpinWait.SpinUntil(() => radial != null && linear != null, 5000));
            AsyncResult<bool>.NotifyCompleted(radial, true);
            Assert.False(both.Wait(300), "answered before the top door called back");
            AsyncResult<bool>.NotifyCompleted(linear, false);
            Assert.True(both.Wait(5000));
            Assert.Equal(Outcome.Error, both.Result.Outcome);

            linear = null;
            var next = Task.Run(() => command.Execute(new SetPositionRequest { DraftShieldsPositions = new[]
            {
                new DraftShieldPosition { DraftShieldId = DraftShieldIdentifier.Top, OpeningWidth = 100 }
            } }));
            Assert.True(SpinWait.SpinUntil(() => linear != null, 5000));
            Assert.False(next.Wait(300), "answered before the top door called back");
            AsyncResult<bool>.NotifyCompleted(linear, true);
            Assert.True(next.Wait(5000));
            Assert.Equal(Outcome.Success, next.Result.Outcome);
        }

        /// <summary>
        /// Opening the radial door needs the side to open it to: a request without one is refused by validation and
        /// no door is moved.
        /// </summary>
        [Fact]
        public void SetPositionRefusesToOpenTheRadialDoorWithoutASide()
        {
            var doors = new Mock<IDoorService>();
            doors.Setup(d => d.AvailableDoors).Returns(new[] { DoorIdentifier.Radial, DoorIdentifier.Top });

            var response = new SetPositionCommand(doors.Object).Execute(new SetPositionRequest { DraftShieldsPositions = new[]
            {
                new DraftShieldPosition { DraftShieldId = DraftShieldIdentifier.Radial2, OpeningWidth = 100 },
                new DraftShieldPosition { DraftShieldId = DraftShieldIdentifier.Top, OpeningWidth = 100 }
            } });

            Assert.Equal(Outcome.Error, response.Outcome);
            Assert.Contains("OpeningSide", response.ErrorMessage);
            doors.Verify(d => d.Open(It.IsAny<IDictionary<DoorIdentifier, int>>(), It.IsAny<AsyncCallback<bool>>()), Times.Never());
        }
    }
}
