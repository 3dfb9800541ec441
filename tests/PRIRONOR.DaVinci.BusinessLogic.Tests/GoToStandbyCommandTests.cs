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
    public class GoToStandbyCommandTests
    {
        /// <summary>
        /// A stopped standby service drops the switch and never calls back; the web service request
        /// answers Timeout instead of blocking for ever.
        /// </summary>
        [Fact]
        public void GoToStandbyAnswersTimeoutWhenTheServiceNeverCallsBack()
        {
            var worker = new SingleThreadedWorker("standby");
            worker.Start();
            try
            {
                var service = new StandbyService(new Mock<IInactivityService>().Object, new Mock<IDaVinciApplication>().Object, worker);
                service.Dispose();

                var execute = Task.Run(() => new GoToStandbyCommand(service).Execute(new GoToStandbyRequest()));

                Assert.True(execute.Wait(TimeSpan.FromSeconds(30)), "the request still waits");
                Assert.Equal(Outcome.Timeout, execute.Result.Outcome);
                Assert.False(execute.Result.IsStandbyActive);
            }
            finally
            {
                worker.Stop();
            }
        }
    }
}
