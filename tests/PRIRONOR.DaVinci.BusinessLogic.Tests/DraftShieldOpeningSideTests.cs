using PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DraftShieldOpeningSideTests
    {
        /// <summary>
        /// The web service's GetPosition reads the radial door's opening side from the side it is open to; a door open
        /// without a side, or another door, has none.
        /// </summary>
        [Fact]
        public void TheRadialDoorOpenToASideReportsThatSide()
        {
            Assert.Equal(OpeningSide.OpenLeft, DoorIdentifier.Radial.OpeningSideForOpenDoors(Status.OpenLeft));
            Assert.Equal(OpeningSide.OpenRight, DoorIdentifier.Radial.OpeningSideForOpenDoors(Status.OpenRight));
            Assert.Null(DoorIdentifier.Radial.OpeningSideForOpenDoors(Status.Open));
            Assert.Null(DoorIdentifier.Top.OpeningSideForOpenDoors(Status.OpenLeft));
        }
    }
}
