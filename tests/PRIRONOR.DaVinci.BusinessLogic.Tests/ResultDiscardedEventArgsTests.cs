using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class ResultDiscardedEventArgsTests
    {
        [Fact]
        public void FailedResultWithOverloadWhileLevelOkReportsOverload()
        {
            var result = new MainResult
            {
                DisplayWeight = new FullWeightSample
                {
                    NetValue = new RoundedWeight { Value = "12.5", Status = WeightStatus.Overload },
                    Properties = new WeightProperties { Unit = WeightUnit.Gram, Stable = true }
                },
                Properties = new ResultProperties { State = ResultState.Failed }
            };

            Assert.Equal(ResultDiscardedReason.Overload, ResultDiscardedEventArgs.GetResultDiscardedReason(result, true));
        }
    }
}
