namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using Xunit;

  public class WorkerTests
  {
    [Fact]
    public void DoSyncTask_RunsOnTheWorkerThreadAfterQueuedTasks()
    {
      using (var worker = new SingleThreadedWorker("TestWorker"))
      {
        var order = new List<int>();
        worker.DoTask(() => order.Add(1));
        worker.Start();

        string threadName = worker.DoSyncTask(() => { order.Add(2); return Thread.CurrentThread.Name; }, 5000);

        Assert.Equal("TestWorker", threadName);
        Assert.Equal(new[] { 1, 2 }, order);
      }
    }

    [Fact]
    public void DoSyncTask_RethrowsTheTaskExceptionOnTheCaller()
    {
      using (var worker = new SingleThreadedWorker("Throwing"))
      {
        worker.Start();
        Assert.Throws<FormatException>(() => worker.DoSyncTask<int>(() => { throw new FormatException(); }, 5000));
      }
    }

    [Fact]
    public void DoSyncTask_TimesOutWhileTheWorkerIsNotStarted()
    {
      using (var worker = new SingleThreadedWorker("Idle"))
      {
        Assert.Throws<SpectraTimeoutException>(() => worker.DoSyncTask(() => 1, 50));
      }
    }

    [Fact]
    public void DoSyncTask_FromTheWorkerThreadIsRefused()
    {
      using (var worker = new SingleThreadedWorker("Self"))
      {
        worker.Start();
        Exception inner = worker.DoSyncTask(() =>
        {
          try { worker.DoSyncTask(() => 1, 1000); return null; }
          catch (Exception e) { return e; }
        }, 5000);
        Assert.IsType<InvalidOperationException>(inner);
      }
    }

    [Fact]
    public void FailingTask_IsReportedAndTheWorkerGoesOn()
    {
      using (var worker = new SingleThreadedWorker("Reporting"))
      {
        Exception reported = null;
        worker.TaskUnhandledException += (s, e) => { reported = e.ExceptionObject; e.Handled = true; };
        worker.Start();
        worker.DoTask(() => { throw new InvalidTimeZoneException(); });

        Assert.Equal(5, worker.DoSyncTask(() => 5, 5000));
        Assert.IsType<InvalidTimeZoneException>(reported);
      }
    }

    [Fact]
    public void Handled_CannotBeResetByALaterHandler()
    {
      var args = new WorkerUnhandledExceptionEventArgs(new Exception());
      args.Handled = true;
      args.Handled = false;
      Assert.True(args.Handled);
    }

    [Fact]
    public void SpectraTimer_SingleShotRunsTheCallbackOnceOnTheWorker()
    {
      using (var worker = new SingleThreadedWorker("TimerWorker"))
      using (var fired = new SemaphoreSlim(0))
      {
        worker.Start();
        string thread = null;
        int count = 0;
        using (var timer = new SpectraTimer(() => { thread = Thread.CurrentThread.Name; Interlocked.Increment(ref count); fired.Release(); }, true, worker))
        {
          timer.StartSingleShot(10);
          Assert.True(fired.Wait(5000));
          Thread.Sleep(100);
        }

        Assert.Equal("TimerWorker", thread);
        Assert.Equal(1, count);
      }
    }
  }
}
