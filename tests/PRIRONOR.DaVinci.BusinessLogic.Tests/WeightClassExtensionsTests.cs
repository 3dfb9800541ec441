using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Database;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WeightClassExtensionsTests
    {
        [Fact]
        public void AnUnspecifiedClassIsAcceptableOnlyWhereNoClassIsRequired()
        {
            Assert.True(WeightClass.None.IsAcceptable(WeightClass.None));
            Assert.False(WeightClass.F2.IsAcceptable(WeightClass.None));
            Assert.True(WeightClass.F2.IsAcceptable(WeightClass.F1));
        }
    }
}
