using System;
using Moq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class SampleChangerAdjustmentApplicationFacadeTests
    {
        [Fact]
        public void TerminatingBeforeConfirmationCancelsTheStartAndAllowsANewAdjustment()
        {
            var facade = new SampleChangerAdjustmentApplicationFacade(
                new Mock<IRfidReaderService>().Object,
                new Mock<ISampleChangerAdjustmentService>().Object,
                new Mock<IOperationController>().Object,
                () => new Mock<ISampleChangerAdjustmentOperation>().Object,
                id => new Mock<IDosingLiftConfigurationService>().Object);
            AsyncResultStatus? firstStart = null;
            AsyncResultStatus? secondStart = null;

            facade.StartAdjustment(result => firstStart = Handle(result));
            facade.FinishAdjustment(false, result => Handle(result));
            facade.StartAdjustment(result => secondStart = Handle(result));

            Assert.Equal(AsyncResultStatus.Canceled, firstStart);
            Assert.Null(secondStart);
        }

        private static AsyncResultStatus Handle(AsyncResult result)
        {
            try
            {
                result.RethrowException();
            }
            catch (Exception)
            {
            }
            return result.Status;
        }
    }
}
