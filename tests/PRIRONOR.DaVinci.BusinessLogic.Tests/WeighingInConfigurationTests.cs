using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WeighingInConfigurationTests
    {
        [Fact]
        public void AChangedTargetOrToleranceReachesTheCalculator()
        {
            using (new SimulatedBalance())
            {
                var configuration = new WeighingInConfiguration { TargetWeight = Weight.Create(10m, WeightUnit.Gram) };
                var changed = new List<string>();
                configuration.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                var calculator = new WeighingInCalculator(200m) { Configuration = configuration };
                Assert.Equal(10m, calculator.TargetWeight);

                configuration.TargetWeight = Weight.Create(20m, WeightUnit.Gram);
                configuration.UpperTargetTolerance = Weight.Create(1m, WeightUnit.Gram);
                configuration.LowerTargetTolerance = Weight.Create(2m, WeightUnit.Gram);

                Assert.Equal(new[] { "TargetWeight", "UpperTargetTolerance", "LowerTargetTolerance" }, changed);
                Assert.Equal(20m, calculator.TargetWeight);
                Assert.Equal(21m, calculator.UpperToleranceAbsolute);
            }
        }
    }
}
