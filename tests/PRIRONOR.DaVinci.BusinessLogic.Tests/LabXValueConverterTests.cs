using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base;
using Xunit;
using MidlWeightState = PRIRONOR.DaVinci.LabXContracts.Midl.WeightState;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class LabXValueConverterTests
    {
        [Theory]
        [InlineData(WeightStatus.Startup, MidlWeightState.Startup)]
        [InlineData(WeightStatus.Undefined, MidlWeightState.Undefined)]
        public void LabXGetsTheStateOfASampleThatCarriesNoWeight(WeightStatus status, MidlWeightState expected)
        {
            var service = new LabXWeighingProcessService(new Mock<IRemoteWeighingService>().Object, new Mock<IWeighingService>().Object,
                new Mock<IDateTimeAccess>().Object, new Mock<ILevelingMonitor>().Object, new Mock<IQualityStateService>().Object);
            var sample = new FullWeightSample
            {
                NetValue = new RoundedWeight { Value = "0", Status = status },
                GrossValue = new RoundedWeight { Value = "0", Status = status },
                Properties = new WeightProperties { Unit = WeightUnit.Gram }
            };

            var measurement = service.CreateWeightMeasurement(sample, null);

            Assert.Equal(expected, measurement.State.State);
            Assert.Null(measurement.GrossWeight);
        }
    }
}
