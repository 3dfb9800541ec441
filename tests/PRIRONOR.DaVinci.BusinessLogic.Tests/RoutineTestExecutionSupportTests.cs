using System;
using Moq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class RoutineTestExecutionSupportTests
    {
        [Fact]
        public void APowderTestAfterAFailedHeadReservationReservesItsOwnHead()
        {
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback((Action task) => task());
            var heads = new Mock<IPowderDosingTestHeadDataService>();
            heads.Setup(h => h.ReserveDosingHeadDataSource(It.IsAny<Guid>(), It.IsAny<int>(), It.IsAny<AsyncCallback<Guid>>()))
                .Callback((Guid id, int timeout, AsyncCallback<Guid> done) => AsyncResult<Guid>.NotifyFaulted(done, new SpectraException("head in use")));
            var support = new RoutineTestExecutionSupport(worker.Object, new Mock<IDoorAutomationService>().Object,
                new Mock<IDosingLiftService>().Object, new Mock<IDosingModuleService>().Object, new Mock<IDosingProcessFactory>().Object,
                new DosingHeadReserverFactory(new Mock<IPowderDosingHeadDataService>().Object, heads.Object, new Mock<ILiquidDosingHeadDataService>().Object),
                new Mock<IMinWeighTestHeadDataService>().Object, new Mock<ISampleChangerService>().Object,
                new Mock<IDosingProcessBuilderFactory>().Object, new Mock<IModulesDosingSettings>().Object);
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();

            foreach (var head in new[] { first, second })
            {
                PowderDosingTestProcessAbortReason? reason = null;
                support.DosePowderTest(head, result =>
                {
                    result.RethrowException();
                    reason = result.Result.AbortReason;
                });
                Assert.Equal(PowderDosingTestProcessAbortReason.DosingHeadReservationFailed, reason);
                support.CleanupAfterTestExecution(result => result.RethrowException());
            }

            heads.Verify(h => h.ReserveDosingHeadDataSource(second, -1, It.IsAny<AsyncCallback<Guid>>()), Times.Once());
        }
    }
}
