using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DosingLiftPositionHelperTests
    {
        [Fact]
        public void VialRimLiesOnePointFiveMillimetresAboveTheDetectedPosition()
        {
            Assert.Equal(11.5m, DosingLiftPositionHelper.CalculateVialRimPosition(10.0m));
        }
    }
}
