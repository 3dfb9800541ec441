using System;
using System.Threading.Tasks;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WakeupFromStandbyCommandTests
    {
        /// <summary>
        /// The balance went to standby through the web service; then the standby service stops and drops the
        /// wake-up without calling back, and the request answers Timeout instead of blocking for ever.
        /// </summary>
        [Fact]
        public void WakeupAnswersTimeoutWhenTheServiceNeverCallsBack()
        {
            var worker = new SingleThreadedWorker("standby");
            worker.Start();
            try
            {
                var service = new StandbyService(new Mock<IInactivityService>().Object, new Mock<IDaVinciApplication>().Object, worker);
                Assert.Equal(Outcome.Success, new GoToStandbyCommand(service).Execute(new GoToStandbyRequest()).Outcome);
                service.Dispose();

                var execute = Task.Run(() => new WakeupFromStandbyCommand(service).Execute(new WakeupFromStandbyRequest()));

                Assert.True(execute.Wait(TimeSpan.FromSeconds(30)), "the request still waits");
                Assert.Equal(Outcome.Timeout, execute.Result.Outcome);
            }
            finally
            {
                worker.Stop();
            }
        }
    }
}
