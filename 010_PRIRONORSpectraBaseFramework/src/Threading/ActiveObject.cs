namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;
  using System.Collections.Generic;
  using System.Threading;

  /// <summary>
  /// Base of the workers: owns one named thread that runs the queued <see cref="IActiveObjectTask"/>s in order.
  /// Tasks queued before <see cref="Start"/> wait until the thread runs.
  /// </summary>
  public abstract class ActiveObject : IDisposable
  {
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ActiveObject));
    private static readonly List<ActiveObject> Instances = new List<ActiveObject>();

    private readonly Queue<IActiveObjectTask> _queue = new Queue<IActiveObjectTask>();
    private readonly object _lock = new object();
    private Thread _thread;
    private bool _stopRequested;

    protected ActiveObject(string name)
    {
      Name = name;
      lock (Instances)
      {
        Instances.Add(this);
      }
    }

    public string Name { get; private set; }

    public int TaskQueueSize
    {
      get
      {
        lock (_lock)
        {
          return _queue.Count;
        }
      }
    }

    public event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException;

    public event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException;

    /// <summary>
    /// Stops the threads of all active objects not yet disposed.
    /// </summary>
    public static void StopAll()
    {
      ActiveObject[] all;
      lock (Instances)
      {
        all = Instances.ToArray();
      }

      foreach (ActiveObject activeObject in all)
      {
        activeObject.Stop();
      }
    }

    /// <summary>
    /// Starts the worker thread; does nothing while it runs.
    /// </summary>
    public virtual void Start()
    {
      lock (_lock)
      {
        if (_thread != null)
        {
          return;
        }

        _stopRequested = false;
        _thread = new Thread(DoTaskLoop) { Name = Name, IsBackground = true };
        _thread.Start();
      }
    }

    /// <summary>
    /// Ends the worker thread after the running task; queued tasks stay for a later start.
    /// </summary>
    public virtual void Stop()
    {
      Thread thread;
      lock (_lock)
      {
        thread = _thread;
        _thread = null;
        _stopRequested = true;
        Monitor.PulseAll(_lock);
      }

      if (thread != null && thread != Thread.CurrentThread)
      {
        thread.Join();
      }
    }

    protected void QueueTask(IActiveObjectTask task)
    {
      lock (_lock)
      {
        _queue.Enqueue(task);
        Monitor.Pulse(_lock);
      }
    }

    protected bool CheckAccess()
    {
      return _thread == Thread.CurrentThread;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      Stop();
      lock (Instances)
      {
        Instances.Remove(this);
      }
    }

    private void DoTaskLoop()
    {
      try
      {
        while (true)
        {
          IActiveObjectTask task;
          lock (_lock)
          {
            while (!_stopRequested && _queue.Count == 0)
            {
              Monitor.Wait(_lock);
            }

            if (_stopRequested)
            {
              return;
            }

            task = _queue.Dequeue();
          }

          try
          {
            task.Execute();
          }
          catch (Exception ex)
          {
            var args = new WorkerUnhandledExceptionEventArgs(ex);
            var handler = TaskUnhandledException;
            if (handler != null)
            {
              handler(this, args);
            }

            if (!args.Handled)
            {
              Log.Error(string.Format("Unhandled exception in task of worker {0}", Name), ex);
            }
          }
          finally
          {
            task.SignalDone();
          }
        }
      }
      catch (Exception ex)
      {
        Log.Fatal(string.Format("Worker thread {0} exits on an unhandled exception", Name), ex);
        var handler = ThreadExitUnhandledException;
        if (handler != null)
        {
          handler(this, new WorkerUnhandledExceptionEventArgs(ex));
        }
      }
    }
  }
}
