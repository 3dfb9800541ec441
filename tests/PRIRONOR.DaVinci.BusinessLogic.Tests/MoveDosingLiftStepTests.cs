using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class MoveDosingLiftStepTests
    {
        [Fact]
        public void AFailedLiftMovementRevertsTheDoorsOpenedForPressureEqualization()
        {
            var doors = new Mock<IDoorAutomationService>();
            var lift = new Mock<IDosingLiftService>();
            var failure = new SpectraOperationFailedException("lift");
            lift.Setup(l => l.GoToPosition(It.IsAny<Guid>(), It.IsAny<decimal>(), It.IsAny<AsyncCallback<DosingLiftResult>>()))
                .Callback<Guid, decimal, AsyncCallback<DosingLiftResult>>((id, position, done) => AsyncResult<DosingLiftResult>.NotifyFaulted(done, failure));
            var step = new MoveDosingLiftStep(doors.Object, lift.Object, new Mock<IReservationProvider<Guid>>().Object, 5, true);
            var outcomes = new List<ProcessOutcome>();

            step.Execute(outcomes.Add);

            Assert.Equal(ProcessOutcome.Exception, Assert.Single(outcomes));
            Assert.Same(failure, step.Exception);
            doors.Verify(d => d.MoveDoorsForPressureEqualization(true), Times.Once());
            doors.Verify(d => d.RevertDoorMovementsForPressureEqualization(), Times.Once());
        }
    }
}
