using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// 006's MinWeighLimits as read from the load cell: an empty slot and a pair with a tare of 0.
    /// </summary>
    public sealed class MinWeighLimitsTests
    {
        [Fact]
        public void APairWithATareOf0CountsAndAnEmptySlotDoesNot()
        {
            var limits = new MinWeighLimits(new[] { 0f, 5f, 0f }, new[] { 0.01f, 0.02f, 0f }, WeightUnit.Gram, new LoadcellServiceTests.NoConversion());

            Assert.Equal(2, limits.MinWeighLimitsCount);
            Assert.Null(limits.TareWeight3);
        }
    }
}
