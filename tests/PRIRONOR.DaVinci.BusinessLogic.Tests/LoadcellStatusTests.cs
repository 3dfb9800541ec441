using System;
using System.Collections.Generic;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
using PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;
using MidlTareType = PRIRONOR.DaVinci.LabXContracts.Midl.TareType;
using MidlWeightState = PRIRONOR.DaVinci.LabXContracts.Midl.WeightState;
using WeightSampleStatus = PRIRONOR.DaVinci.WebServiceContracts.Weighing.WeightSampleStatus;
using Contract = PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
using Midl = PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// The jobs that read the load cell's samples read its weight, tare and stream states under the names the
    /// load cell sends: a running stream, Available and Inexact weights, Overload and TypeOver, Underload and
    /// TypeUnder, Undefined and Startup, and the tares TareNo, TareDone and Pretared. The balance's environment,
    /// weighing mode and value release go to LabX and the web service under the same names.
    /// </summary>
    public class LoadcellStatusTests
    {
        private static FullWeightSample Sample(WeightStatus status, TareStatus tare = TareStatus.TareNo)
        {
            return new FullWeightSample
            {
                NetValue = new RoundedWeight { Value = "12.5", Status = status },
                GrossValue = new RoundedWeight { Value = "13.5", Status = status },
                TareValue = new TareWeight { Value = "1.0", Status = tare, Unit = WeightUnit.Gram },
                Properties = new WeightProperties { Unit = WeightUnit.Gram, Stable = true }
            };
        }

        private static NetWeightSample NetSample(WeightStatus status)
        {
            return new NetWeightSample
            {
                NetValue = new RoundedWeight { Value = "12.5", Status = status },
                Properties = new WeightProperties { Unit = WeightUnit.Gram, Stable = true }
            };
        }

        [Theory]
        [InlineData(WeightStatus.Inexact, DetectWeightResult.Ok)]
        [InlineData(WeightStatus.TypeOver, DetectWeightResult.Overload)]
        [InlineData(WeightStatus.TypeUnder, DetectWeightResult.Underload)]
        [InlineData(WeightStatus.Startup, DetectWeightResult.Error)]
        public void WeightDetectionOnARunningStreamEndsWithTheSampleStatus(WeightStatus status, DetectWeightResult expected)
        {
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<ILoadcellSettings>().Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            var stream = new Mock<IWeightStreamProvider>();
            var worker = new SingleThreadedWorker("detect");
            worker.Start();
            var results = new List<DetectWeightResult>();
            var handler = new DetectWeightHandler(stream.Object, worker);
            handler.StartDetection(WeightDetectionMode.AboveOrEqual, status == WeightStatus.Inexact ? 10m : 20m, WeightUnit.Gram,
                DetectWeightReferenceStream.DisplayWeight, (result, sample) => results.Add(result));

            stream.Raise(s => s.MainWeightUpdate += null, new MainWeightUpdateEventArgs(StreamState.Running, Sample(status), null, null, null));

            Assert.True(SpinWait.SpinUntil(() => results.Count > 0, 3000));
            Assert.Equal(expected, results[0]);
            worker.Stop();
        }

        [Fact]
        public void ADeltaDetectionStartedAgainMeasuresFromItsOwnFirstSample()
        {
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<ILoadcellSettings>().Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            var stream = new Mock<IWeightStreamProvider>();
            var worker = new SingleThreadedWorker("detect");
            worker.Start();
            var handler = new DetectWeightHandler(stream.Object, worker);
            Func<string, MainWeightUpdateEventArgs> update = value =>
            {
                var sample = Sample(WeightStatus.Ok);
                sample.NetValue.Value = value;
                return new MainWeightUpdateEventArgs(StreamState.Running, sample, null, null, null);
            };

            handler.StartDetection(WeightDetectionMode.PositiveDelta, 5m, WeightUnit.Gram, DetectWeightReferenceStream.DisplayWeight, (result, sample) => { });
            stream.Raise(s => s.MainWeightUpdate += null, update("100"));
            var canceled = new ManualResetEvent(false);
            handler.CancelDetection(() => canceled.Set());
            Assert.True(canceled.WaitOne(3000));

            var results = new List<DetectWeightResult>();
            handler.StartDetection(WeightDetectionMode.PositiveDelta, 5m, WeightUnit.Gram, DetectWeightReferenceStream.DisplayWeight, (result, sample) => results.Add(result));
            stream.Raise(s => s.MainWeightUpdate += null, update("106"));
            var processed = new ManualResetEvent(false);
            worker.DoTask(() => processed.Set());
            Assert.True(processed.WaitOne(3000));

            Assert.Empty(results);
            worker.Stop();
        }

        [Theory]
        [InlineData(WeightStatus.Overload, "+")]
        [InlineData(WeightStatus.TypeUnder, "-")]
        [InlineData(WeightStatus.Available, null)]
        public void SicsWeightCommandsAnswerOverAndUnderloadBeforeWeighing(WeightStatus status, string answer)
        {
            var weighing = new Mock<IWeighingService>();
            var responses = new List<string>();
            WeightCondition? condition = null;
            UnderloadOverloadPrecondition.CheckHostWeight(weighing.Object, (name, argument) => responses.Add(name + " " + argument), "S", c => condition = c);

            weighing.Raise(w => w.HostWeightUpdate += null, new HostWeightUpdateEventArgs(StreamState.Running, NetSample(status), null));

            Assert.Equal(answer == null ? WeightCondition.Available : WeightCondition.UnderloadOrOverload, condition);
            Assert.Equal(answer == null ? new string[0] : new[] { "S " + answer }, responses);
        }

        [Fact]
        public void ZeroIsRefusedOnAnOverload()
        {
            var zero = new Mock<IZeroStrategy>();
            zero.Setup(z => z.IsZeroPossible).Returns(true);
            var remote = new Mock<IBasicRemoteWeighingService>();
            remote.Setup(r => r.IsTareOrZeroAllowed).Returns(true);
            var weighing = new Mock<IWeighingService>();
            var responses = new List<string>();
            var action = new ZAction(zero.Object, remote.Object, weighing.Object);

            action.Execute(new SicsCommand("Z", string.Empty), (name, argument) => responses.Add(name + " " + argument));
            weighing.Raise(w => w.HostWeightUpdate += null, new HostWeightUpdateEventArgs(StreamState.Running, NetSample(WeightStatus.Overload), null));

            Assert.Equal(new[] { "Z +" }, responses);
            zero.Verify(z => z.StartZero(It.IsAny<Action<AdjustmentState>>()), Times.Never());
        }

        [Theory]
        [InlineData(WeightStatus.TypeOver, "+")]
        [InlineData(WeightStatus.Underload, "-")]
        public void AFailedDynamicWeighingAnswersTheSignOfAnOverOrUnderload(WeightStatus status, string answer)
        {
            var method = new Mock<IGeneralWeighingMethod>();
            method.Setup(m => m.MethodType).Returns(MethodType.GeneralWeighing);
            method.Setup(m => m.CaptureModeConfiguration).Returns(new CaptureModeConfiguration(WeighingCaptureMode.TimeInterval, 1, 2));
            method.Setup(m => m.AutomaticResultTriggerConfiguration).Returns(new AutomaticResultTriggerConfiguration(AutomaticResultTrigger.None, null));
            var task = new Mock<IWeighingTask>();
            task.Setup(t => t.Method).Returns(method.Object);
            var facade = new Mock<IWeighingTaskApplicationFacade>();
            facade.Setup(f => f.IsActivated).Returns(true);
            facade.Setup(f => f.CurrentTask).Returns(task.Object);
            var remote = new Mock<IBasicRemoteWeighingService>();
            remote.Setup(r => r.IsCreateMeanValueResultAvailable).Returns(true);
            var failed = new MainResult { DisplayWeight = Sample(status), Properties = new ResultProperties { State = ResultState.Failed } };
            remote.Setup(r => r.CreateMeanValueResult(It.IsAny<ushort>(), It.IsAny<ushort>(), It.IsAny<Action<MainResultWithState>>()))
                .Callback<ushort, ushort, Action<MainResultWithState>>((delay, duration, callback) => callback(new MainResultWithState(failed)));
            var responses = new List<string>();

            new SM1Action(remote.Object, facade.Object).Execute(new SicsCommand("SM1", string.Empty), (name, argument) => responses.Add(name + " " + argument));

            Assert.Contains("SM " + answer, responses);
        }

        [Theory]
        [InlineData(WeightStatus.TypeOver, "S +")]
        [InlineData(WeightStatus.TypeUnder, "S -")]
        [InlineData(WeightStatus.Inexact, "S S       12.5 g")]
        public void TheContinuousStreamSendsOverloadUnderloadOrTheWeight(WeightStatus status, string line)
        {
            Assert.Equal(line, new ContinuousWeightMtSicsFormatter().CreateResponse(NetSample(status), null));
        }

        [Fact]
        public void TheWebServiceReportsEachLoadcellStatusUnderAContractStatus()
        {
            Func<WeightStatus, WeightSampleStatus> report = status => Sample(status).ToWeightSample(null).Status;

            Assert.Equal(WeightSampleStatus.Ok, report(WeightStatus.Inexact));
            Assert.Equal("12.5", Sample(WeightStatus.Inexact).ToWeightSample(null).NetWeight.Value);
            Assert.Equal(WeightSampleStatus.Underload, report(WeightStatus.Underload));
            Assert.Equal(WeightSampleStatus.Underload, report(WeightStatus.TypeUnder));
            Assert.Equal(WeightSampleStatus.Error, report(WeightStatus.TypeOver));
            Assert.Equal(WeightSampleStatus.Error, report(WeightStatus.Startup));
            Assert.Equal(WeightSampleStatus.Undefined, report(WeightStatus.Undefined));
            Assert.Equal(WeightSampleStatus.Undefined, ((FullWeightSample)null).ToWeightSample(null).Status);
        }

        [Fact]
        public void AnAlibiRecordCountsAsTaredUnlessItsTareStatusIsTareNo()
        {
            using (var balance = new SimulatedBalance())
            {
                balance.Container.RegisterStaticInstance(new Mock<PRIRONOR.DaVinci.Base.Localization.ILocalization>().Object);
                PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings.Provider = new MemoryConfiguration();
                Func<TareStatus, bool> tared = status => new AlibiMemoryReportDataAdapter(new AlibiRecord(1, DateTime.Now, "1.0", "0.5", WeightUnit.Gram, status, true)).IsTared;

                Assert.False(tared(TareStatus.TareNo));
                Assert.True(tared(TareStatus.TareDone));
            }
        }

        [Fact]
        public void APresetTareOnTheSimulatedBalanceReachesTheWebServiceAsPretare()
        {
            using (var balance = new SimulatedBalance())
            {
                balance.Start();
                balance.Put(5m, true);
                balance.Loadcell.SetTare(new WeightValue { Weight = 2.5, Unit = WeightUnit.Gram });
                balance.Put(5m, true);

                Assert.True(SpinWait.SpinUntil(() => balance.WeighingService.DisplayWeight?.TareValue?.Status == TareStatus.Pretared, 3000));
                Assert.True(balance.WeighingService.DisplayWeight.ToWeightSample(null).TareWeight.PreTare);
            }
        }

        [Fact]
        public void TheBalanceSettingsGoOutUnderTheSameNamesAndComeBackFromLabX()
        {
            Assert.Equal(Contract.EnvironmentMode.Standard, EnvironmentMode.Standard.ToWebServiceContract());
            Assert.Equal(Contract.EnvironmentMode.Automatic, EnvironmentMode.Automatic.ToWebServiceContract());
            Assert.Equal(Contract.WeighingMode.Universal, WeighingMode.Universal.ToWebServiceContract());
            Assert.Equal(Contract.ValueReleaseMode.VeryReliable, ValueReleaseMode.VeryReliable.ToWebServiceContract());

            Assert.Equal(Midl.WeighingEnvironment.Standard, EnvironmentMode.Standard.ToWeighingEnvironment());
            Assert.Equal(EnvironmentMode.VeryUnstable, Midl.WeighingEnvironment.VeryUnstable.ToEnvironmentMode());
            Assert.Equal(Midl.WeighingMode.Dosing, WeighingMode.Dosing.ToWeighingMode());
            Assert.Equal(WeighingMode.CheckWeighing, Midl.WeighingMode.CheckWeighing.ToWeighingMode());
            Assert.Equal(Midl.ValueRelease.ReliableFast, ValueReleaseMode.ReliableAndFast.ToValueRelease());
            Assert.Equal(ValueReleaseMode.Reliable, Midl.ValueRelease.Reliable.ToValueRelease());
        }

        [Fact]
        public void LabXGetsTheWeightStateValuesAndThePretareOfAnInexactSample()
        {
            var weighing = new Mock<IWeighingService>();
            weighing.Setup(w => w.GetUnitRangeResolution(It.IsAny<WeightUnit>(), It.IsAny<int>())).Returns(0.1m);
            var service = new LabXWeighingProcessService(new Mock<IRemoteWeighingService>().Object, weighing.Object,
                new Mock<IDateTimeAccess>().Object, new Mock<ILevelingMonitor>().Object, new Mock<IQualityStateService>().Object);

            var measurement = service.CreateWeightMeasurement(Sample(WeightStatus.Inexact, TareStatus.Pretared), null);

            Assert.Equal(MidlWeightState.Available, measurement.State.State);
            Assert.NotNull(measurement.GrossWeight);
            Assert.True(measurement.State.IsPreTare);
            Assert.Equal(MidlWeightState.Available, WeightStatus.Available.ToWeightState());
            Assert.Equal(MidlWeightState.Overload, WeightStatus.Overload.ToWeightState());
            Assert.Equal(MidlTareType.Tare, TareStatus.TareDone.ToTareType());
            Assert.Equal(MidlTareType.Pretare, TareStatus.Pretared.ToTareType());
            Assert.Equal(MidlTareType.None, TareStatus.TareNo.ToTareType());
        }
    }
}
