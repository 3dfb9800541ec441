using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WeighingInConfigurationImmutableTests
    {
        [Fact]
        public void SnapshotWithoutTolerancesCanBeHashed()
        {
            var configuration = new Mock<IWeighingInConfiguration>();
            configuration.Setup(c => c.TargetWeight).Returns(Weight.Create(100m, WeightUnit.Gram));
            var snapshot = new WeighingInConfigurationImmutable(configuration.Object);

            Assert.Equal(snapshot.GetHashCode(), new WeighingInConfigurationImmutable(configuration.Object).GetHashCode());
        }
    }
}
