using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DosingStepsTests
    {
        private static IWorker SynchronousWorker()
        {
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(task => task());
            worker.Setup(w => w.CheckAccess()).Returns(true);
            return worker.Object;
        }

        private class TestHeadDataService : BaseHeadDataService
        {
            public TestHeadDataService(IRfidReaderService readerService)
                : base(readerService, new Mock<IRfidTagEventSource>().Object, new Mock<ISystemMessageService>().Object, new Mock<IDosingModuleService>().Object, SynchronousWorker())
            {
            }

            protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule { get { return default(DosingHeadModuleCompatibility); } }

            protected override DataBlockDefinition HeadTypeBlock { get { return null; } }

            protected override DosingHeadType HeadType { get { return default(DosingHeadType); } }

            protected override bool IsSupportedDosingHead(string headTypeDesignation)
            {
                return true;
            }

            public void Write(string data)
            {
                WriteData(Guid.Empty, data, result => { }, new Mock<ITagDataConverter<string>>().Object);
            }
        }

        [Fact]
        public void WritingATagReportsTheWritingState()
        {
            var reader = new Mock<IRfidReaderService>();
            reader.Setup(r => r.GetReaderType(It.IsAny<Guid>())).Returns(RfidReaderType.Dosing);
            var service = new TestHeadDataService(reader.Object);
            var states = new List<DosingHeadDataReadWriteState>();
            service.DosingHeadDataReadWriteStateChanged += (sender, e) => states.Add(e.State);
            service.Activate();

            service.Write("data");

            Assert.Equal(DosingHeadDataReadWriteState.Writing, Assert.Single(states));
        }

        [Fact]
        public void ACanceledLiftMoveAfterDosingStillWritesTheTag()
        {
            var strategy = new Mock<IDoseStepStrategy>();
            strategy.Setup(s => s.ReadRfidData(It.IsAny<AsyncCallback>())).Callback<AsyncCallback>(AsyncResult.NotifyCompleted);
            strategy.Setup(s => s.StartDosing(It.IsAny<decimal>(), It.IsAny<decimal>(), It.IsAny<decimal>(), It.IsAny<bool>(), It.IsAny<AsyncCallback<DosingResult>>()))
                .Callback<decimal, decimal, decimal, bool, AsyncCallback<DosingResult>>((t, l, u, s, done) => AsyncResult<DosingResult>.NotifyCompleted(done, DosingResult.Finished));
            var lift = new Mock<IDosingLiftService>();
            lift.Setup(l => l.GoToPositionWithReducedVelocity(It.IsAny<Guid>(), It.IsAny<decimal>(), It.IsAny<AsyncCallback<DosingLiftResult>>()))
                .Callback<Guid, decimal, AsyncCallback<DosingLiftResult>>((id, position, done) => AsyncResult<DosingLiftResult>.NotifyCanceled(done));
            var configuration = new DosingPositionConfiguration(new Mock<IDosingPositionConfigurationDefaultsProvider>().Object, false, false, true, 20m, null);
            var step = new DoseStep(strategy.Object, new Mock<IWeighingService>().Object, lift.Object, new Mock<IReservationProvider<Guid>>().Object, new Mock<IDosingModuleService>().Object,
                new Mock<IReservationProvider<Guid>>().Object, new Mock<IDateTimeAccess>().Object, 10m, 1m, 1m, configuration, new DosingProcessInfo(), AlgorithmType.Liquid,
                new Mock<IDosingStreamHelper>().Object, new Mock<IAlibiMemoryService>().Object, false, false);

            step.Execute(outcome => { });

            strategy.Verify(s => s.UpdateAndWriteRfidData(10m, false, It.IsAny<AsyncCallback>()), Times.Once());
        }

        [Fact]
        public void AnIonizerThatFailsToStopIsAskedOnceAndTheFailureIsReported()
        {
            var ionizer = new Mock<IAntistaticService>();
            ionizer.Setup(i => i.StartDischargingExternal()).Throws(new SpectraException("start"));
            int stopCalls = 0;
            ionizer.Setup(i => i.StopDischargingExternal()).Callback(() =>
            {
                if (++stopCalls == 1)
                {
                    throw new SpectraException("stop");
                }
            });
            var ionizerProvider = new Mock<IReservationProvider<IAntistaticService>>();
            ionizerProvider.Setup(p => p.Reservation).Returns(ionizer.Object);
            var step = new PreparationStep(new Mock<IDoorAutomationService>().Object, new Mock<IDosingLiftService>().Object, new Mock<IReservationProvider<Guid>>().Object, ionizerProvider.Object,
                new Mock<ITimerFactory>().Object, SynchronousWorker(), true,
                new DosingPositionConfiguration(new Mock<IDosingPositionConfigurationDefaultsProvider>().Object, false, false, false, 20m, null), false, new DosingProcessInfo());
            var outcomes = new List<ProcessOutcome>();

            step.Execute(outcomes.Add);

            Assert.Equal(1, stopCalls);
            Assert.Equal(ProcessOutcome.Exception, Assert.Single(outcomes));
            Assert.Equal("stop", step.Exception.Message);
        }

        [Fact]
        public void AFailedSuspendOrResumeOfThePressureReleaseIsReportedAsAbortedWithPumpError()
        {
            var pump = new Mock<IPumpService>();
            pump.Setup(p => p.SuspendAutomaticPressureRelease(It.IsAny<Guid>())).Throws(new SpectraOperationFailedException("pump"));
            var step = new SuspendAutomaticPressureReleaseStep(pump.Object, new Mock<IReservationProvider<Guid>>().Object, SynchronousWorker());
            var outcomes = new List<ProcessOutcome>();

            step.Execute(outcomes.Add);

            Assert.Equal(ProcessOutcome.Abort, Assert.Single(outcomes));
            Assert.Equal(DosingProcessAbortReason.PumpError, step.AbortReason);

            pump.Setup(p => p.ResumeAutomaticPressureRelease(It.IsAny<Guid>())).Throws(new SpectraOperationFailedException("pump"));
            var resume = new ResumeAutomaticPressureReleaseStep(pump.Object, new Mock<IReservationProvider<Guid>>().Object, SynchronousWorker());
            outcomes.Clear();

            resume.Execute(outcomes.Add);

            Assert.Equal(ProcessOutcome.Abort, Assert.Single(outcomes));
            Assert.Equal(DosingProcessAbortReason.PumpError, resume.AbortReason);
        }

        [Fact]
        public void ACanceledMoveToHomeRevertsTheDoorsOpenedForPressureEqualization()
        {
            var doors = new Mock<IDoorAutomationService>();
            var lift = new Mock<IDosingLiftService>();
            lift.Setup(l => l.GoToPosition(It.IsAny<Guid>(), It.IsAny<decimal>(), It.IsAny<AsyncCallback<DosingLiftResult>>()))
                .Callback<Guid, decimal, AsyncCallback<DosingLiftResult>>((id, position, done) => AsyncResult<DosingLiftResult>.NotifyCanceled(done));
            var step = new MoveDosingLiftStep(doors.Object, lift.Object, new Mock<IReservationProvider<Guid>>().Object, 5, true);
            var outcomes = new List<ProcessOutcome>();

            step.Execute(outcomes.Add);

            Assert.Equal(ProcessOutcome.Canceled, Assert.Single(outcomes));
            doors.Verify(d => d.RevertDoorMovementsForPressureEqualization(), Times.Once());
        }
    }
}
