using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's WS command action answering the door status from the states the door devices report, and moving the doors.
    /// </summary>
    public sealed class WsActionStatusTests
    {
        [Theory]
        [InlineData(Status.Closed, "WS A 0")]
        [InlineData(Status.OpenRight, "WS A 1")]
        [InlineData(Status.OpenLeft, "WS A 2")]
        [InlineData(Status.Error, "WS A 8")]
        public void WSAnswersTheSideTheRadialDoorIsOpenOn(Status status, string expected)
        {
            var doors = new Mock<IDoorService>();
            doors.Setup(d => d.AvailableDoors).Returns(new[] { DoorIdentifier.Radial });
            doors.Setup(d => d.GetDoorStatus(DoorIdentifier.Radial)).Returns(status);

            Assert.Equal(new[] { expected }, Ws(doors.Object));
        }

        [Fact]
        public void WSAnswersNotDeterminedWhileALinearDoorOpens()
        {
            var doors = new Mock<IDoorService>();
            doors.Setup(d => d.AvailableDoors).Returns(new[] { DoorIdentifier.LeftOuter, DoorIdentifier.RightOuter });
            doors.Setup(d => d.GetDoorStatus(DoorIdentifier.LeftOuter)).Returns(Status.OpeningToApert);
            doors.Setup(d => d.GetDoorStatus(DoorIdentifier.RightOuter)).Returns(Status.Closed);

            Assert.Equal(new[] { "WS A 9" }, Ws(doors.Object));
        }

        [Fact]
        public void WSOpensTheRadialDoorToOneSideAndRefusesBothSides()
        {
            var doors = new Mock<IDoorService>();
            doors.Setup(d => d.AvailableDoors).Returns(new[] { DoorIdentifier.Radial });

            Assert.Equal(new[] { "WS A" }, Ws(doors.Object, "1"));
            doors.Verify(d => d.OpenRadialRight(), Times.Once());

            Assert.Equal(new[] { "WS L" }, Ws(doors.Object, "4"));
            doors.Verify(d => d.OpenRadialLeft(), Times.Never());
        }

        private static List<string> Ws(IDoorService doorService, string argument = "")
        {
            var answers = new List<string>();
            new WsAction(doorService).Execute(new SicsCommand("WS", argument), (name, arguments) => answers.Add(name + " " + arguments));
            return answers;
        }
    }
}
