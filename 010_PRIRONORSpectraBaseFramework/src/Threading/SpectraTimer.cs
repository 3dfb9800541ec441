namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;
  using System.Threading;

  /// <summary>
  /// Calls <see cref="TimerCallback"/> after a delay and/or periodically (times in milliseconds): on a thread-pool
  /// thread, or queued on a worker when one is given.
  /// </summary>
  public sealed class SpectraTimer : ISpectraTimer
  {
    private readonly Timer _timer;
    private readonly IWorker _worker;
    private readonly bool _skipIfPending;
    private int _pending;
    private bool _disposed;

    public SpectraTimer(Action timerCallback)
      : this(timerCallback, false, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpectraTimer"/> class.
    /// </summary>
    /// <param name="timerCallback">The callback.</param>
    /// <param name="skipIfPending">If <c>true</c>, a tick is dropped while the callback of the previous tick still waits or runs on the worker.</param>
    /// <param name="worker">The worker the callback is queued on; <c>null</c> runs it on the timer thread.</param>
    public SpectraTimer(Action timerCallback, bool skipIfPending, IWorker worker)
    {
      TimerCallback = timerCallback;
      _skipIfPending = skipIfPending;
      _worker = worker;
      _timer = new Timer(OnTick, null, Timeout.Infinite, Timeout.Infinite);
    }

    public Action TimerCallback { get; set; }

    public void StartSingleShot(int startDelay)
    {
      Start(startDelay, Timeout.Infinite);
    }

    public void StartPeriodic(int period)
    {
      Start(period, period);
    }

    public void Start(int startDelay, int period)
    {
      if (_disposed)
      {
        throw new ObjectDisposedException("SpectraTimer");
      }

      _timer.Change(startDelay, period);
    }

    public void Stop()
    {
      if (!_disposed)
      {
        _timer.Change(Timeout.Infinite, Timeout.Infinite);
      }
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;
        _timer.Dispose();
      }
    }

    private void OnTick(object state)
    {
      Action callback = TimerCallback;
      if (callback == null || _disposed)
      {
        return;
      }

      if (_worker == null)
      {
        callback();
        return;
      }

      if (Interlocked.Exchange(ref _pending, 1) == 1 && _skipIfPending)
      {
        return;
      }

      _worker.DoTask(() =>
      {
        try
        {
          callback();
        }
        finally
        {
          Interlocked.Exchange(ref _pending, 0);
        }
      });
    }
  }
}
