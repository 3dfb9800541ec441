namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;
  using System.Threading;

  using PRIRONOR.Spectra.BaseFramework.Exceptions;

  /// <summary>
  /// Single threaded worker for working thread is allowed.
  /// </summary>
  public sealed class SingleThreadedWorker : ActiveObject, ISyncWorker
  {
    /// <summary>
    /// Indicates whether dispose was called.
    /// </summary>
    private bool _disposed;

    private readonly AutoResetEvent _event = new AutoResetEvent(false);

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleThreadedWorker"/> class.
    /// </summary>
    public SingleThreadedWorker(string name)
      : base(name)
    {
    }

    /// <summary>
    /// Asynchronously executes a task in the worker thread.
    /// Exceptions during execution of the task are passed to the unhandled exception event of the TaskHelper.
    /// </summary>
    /// <param name="task">The task to execute </param>
    public void DoTask(Action task)
    {
      if (task == null)
      {
        throw new ArgumentNullException("task");
      }

      QueueTask(new ActiveObjectAction(task));
    }

    /// <summary>
    /// Synchronously executes a task in the worker thread and returns the result.
    /// </summary>
    /// <typeparam name="T">Return type of task.</typeparam>
    /// <param name="task">The task to execute.</param>
    /// <param name="timeout">The maximum wait time for the result.</param>
    /// <returns>The task result.</returns>
    public T DoSyncTask<T>(Func<T> task, int timeout)
    {
      if (task == null)
      {
        throw new ArgumentNullException("task");
      }

      // A worker thread waiting on its own queue would block until the timeout, because the queued
      // task could never run while the thread waits.
      if (Name == Thread.CurrentThread.Name)
      {
        throw new InvalidOperationException("DoSyncTask not allowed to be called from worker thread.");
      }

      // Each call waits on its own completion event; the shared event only signals a stop.
      var done = new AutoResetEvent(false);
      var waitable = new WaitableFunction<T>(task, done);
      QueueTask(waitable);
      // The event is set by SignalDone, which runs after Execute, so Result and TaskException are
      // already stored when the wait returns.
      if (WaitHandle.WaitAny(new WaitHandle[] { done, _event }, timeout, false) == WaitHandle.WaitTimeout)
      {
        throw new SpectraTimeoutException(StringHelper.Format("The synchronous task with return type {0} on the worker {1} has timed out.", typeof(T).ToString(), Name));
      }

      if (waitable.TaskException != null)
      {
        // Rethrowing here resets the stack trace to this line; the original trace from the worker
        // thread is lost.
        throw waitable.TaskException;
      }

      return waitable.Result;
    }

    /// <summary>
    /// Starts the worker thread.
    /// </summary>
    public override void Start()
    {
      // A stop signal that released no caller must not end the next DoSyncTask early.
      if (!_disposed)
      {
        _event.Reset();
      }

      base.Start();
    }

    /// <summary>
    /// Stops the worker thread.
    /// </summary>
    public override void Stop()
    {
      // A bad thing can happen:
      // - the thread is sleeping in the DoTaskLoop because there is no object in the queue
      // - a waitable is waiting for the result
      // - no object comes to the queue
      // - the waitHandle will wait until it times out
      // -> thats why we set the wait handle here to force a leaving of the DoTaskLoop.
      if (!_disposed)
      {
        // Setting the event releases any caller blocked in DoSyncTask, which would otherwise wait
        // out its full timeout once the loop stops.
        _event.Set();
        base.Stop();
      }
    }

    /// <summary>
    /// Releases all ressources used.
    /// </summary>
    /// <param name="disposing">Indicates whether dispose called the method.</param>
    protected override void Dispose(bool disposing)
    {
      // Repeated Dispose calls are ignored so the event is never closed twice.
      if (_disposed)
      {
        return;
      }

      base.Dispose(disposing);

      if (disposing)
      {
        _event.Close();
      }

      _disposed = true;
    }

    /// <summary>
    /// Verifies if the calling thread is allowed to access the current object.
    /// </summary>
    /// <returns><c>True</c> if the calling thread has access to this object; otherwise, <c>false</c>.</returns>
    public bool CheckAccess()
    {
      return base.CheckAccess();
    }
  }
}
