using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's WS command action moving the doors of an instrument whose only door is the radial one.
    /// </summary>
    public sealed class WsActionTests
    {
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

        private static List<string> Ws(IDoorService doorService, string argument)
        {
            var answers = new List<string>();
            new WsAction(doorService).Execute(new SicsCommand("WS", argument), (name, arguments) => answers.Add(name + " " + arguments));
            return answers;
        }
    }
}
