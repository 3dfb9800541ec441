using System;
using PRIRONOR.DaVinci.Base.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class MultipleAsyncActionExecutorTests
    {
        [Fact]
        public void AFailureThatIsNoSpectraExceptionIsReportedToTheAggregatedCallback()
        {
            Exception reported = null;

            Record.Exception(() => MultipleAsyncActionExecutor.Execute(
                result =>
                {
                    try
                    {
                        result.RethrowException();
                    }
                    catch (Exception ex)
                    {
                        reported = ex;
                    }
                },
                callback => AsyncResult<bool>.NotifyFaulted(callback, new TimeoutException("no answer")),
                callback => AsyncResult<bool>.NotifyCompleted(callback, true)));

            Assert.IsType<TimeoutException>(reported);
        }
    }
}
