using System;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class GetWeightCustomUnitTests
    {
        /// <summary>
        /// The balance shows its weight in custom unit 1; GetWeight and GetWeightAsync name that unit as custom
        /// unit 1 is defined, as GetWeightRepeatedAsync does, and keep the weight's value.
        /// </summary>
        [Fact]
        public void AWeightInTheCustomUnitCarriesTheCustomUnitsName()
        {
            using (var balance = new SimulatedBalance())
            {
                balance.Settings.SetCustomUnit(CustomUnit.CustomUnit1, new CustomUnitDefinition("Tabs", new CustomUnitValidator()));
                var weight = new FullWeightSample
                {
                    NetValue = new RoundedWeight { Value = "12.5", Status = WeightStatus.Valid },
                    GrossValue = new RoundedWeight { Value = "12.5", Status = WeightStatus.Valid },
                    Properties = new WeightProperties { Unit = WeightUnit.Custom1, Stable = true }
                };
                var weighing = new Mock<IRemoteWeighingService>();
                weighing.SetupAdd(w => w.MainWeightUpdate += It.IsAny<EventHandler<MainWeightUpdateEventArgs>>())
                        .Callback<EventHandler<MainWeightUpdateEventArgs>>(h => h(weighing.Object, new MainWeightUpdateEventArgs(StreamState.Ok, weight, null, null, null)));
                var worker = new Mock<IWorker>().Object;

                WeightSample async;
                var sync = new GetWeightCommand(weighing.Object, new Mock<IAdjustmentService>().Object, balance.Settings, worker)
                    .Execute(new GetWeightRequest { WeighingCaptureMode = WeighingCaptureMode.Standard, TimeoutInSeconds = 5 }).WeightSample;
                bool isOverrun, isCanceled;
                using (var queue = new NotificationQueue())
                {
                    new GetWeightAsyncCommand(weighing.Object, balance.Settings, worker)
                        .Execute(new GetWeightAsyncRequest { WeighingCaptureMode = WeighingCaptureMode.Standard }, 1, queue, () => { });
                    async = Assert.IsType<GetWeightAsyncNotification>(Assert.Single(queue.DequeueAll(0, out isOverrun, out isCanceled))).WeightSample;
                }

                foreach (var sample in new[] { sync, async })
                {
                    Assert.Equal("12.5", Convert.ToString(sample.NetWeight.Value, System.Globalization.CultureInfo.InvariantCulture));
                    Assert.Equal("Tabs", sample.NetWeight.CustomUnitName);
                }
            }
        }
    }
}
