namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System.Threading;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using Xunit;

  /// <summary>
  /// 010's SingleThreadedWorker: a synchronous call returns the result of its own task.
  /// </summary>
  public sealed class SingleThreadedWorkerTests
  {
    [Fact]
    public void AfterATimedOutCallTheNextCallGetsItsOwnResult()
    {
      using (var worker = new SingleThreadedWorker("LateTask"))
      {
        worker.Start();
        Assert.Throws<SpectraTimeoutException>(() => worker.DoSyncTask(() => { Thread.Sleep(300); return 1; }, 50));
        Thread.Sleep(500);

        Assert.Equal(2, worker.DoSyncTask(() => 2, 5000));
      }
    }

    [Fact]
    public void AfterAStopAndAStartTheNextCallGetsItsOwnResult()
    {
      using (var worker = new SingleThreadedWorker("Restarted"))
      {
        worker.Start();
        worker.Stop();
        worker.Start();

        Assert.Equal(2, worker.DoSyncTask(() => { Thread.Sleep(100); return 2; }, 5000));
      }
    }
  }
}
