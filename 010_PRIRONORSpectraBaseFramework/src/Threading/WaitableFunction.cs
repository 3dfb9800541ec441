namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;
  using System.Threading;

  /// <summary>
  /// Wraps an <see cref="Func{T}" /> to fit it into the <see cref="IActiveObjectTask" />
  /// </summary>
  public class WaitableFunction<T> : IActiveObjectTask
  {
    private readonly object _lock = new object();
    private readonly Func<T> _task;
    private T _result;
    private volatile Exception _taskException;

    /// <summary>
    /// Initializes a new instance of the <see cref="WaitableFunction{T}"/> class.
    /// </summary>
    /// <param name="task">The task to wrap and execute.</param>
    /// <param name="waitHandle">The wait handle to use.</param>
    public WaitableFunction(Func<T> task, AutoResetEvent waitHandle)
    {
      _task = task;
      WaitHandle = waitHandle;
    }

    /// <summary>
    /// Defines the execution code.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exception gets re thrown on the caller thread.")]
    public void Execute()
    {
      Exception ex = null;
      T result;
      try
      {
        // Any exception is caught so it can be handed to the waiting caller instead of ending the
        // worker thread.
        result = _task();
      }
      catch (Exception exp)
      {
        ex = exp;
        result = default(T);
      }

      // Result and exception are written under one lock so a reader never sees one of them without
      // the other.
      lock (_lock)
      {
        _taskException = ex;
        _result = result;
      }
    }

    /// <summary>
    /// Is called when the execution should be interrupted.
    /// </summary>
    public void SignalDone()
    {
      // A null handle means no caller is waiting, so there is nothing to signal.
      if (WaitHandle != null)
      {
        WaitHandle.Set();
      }
    }

    /// <summary>
    /// Gets the wait handle.
    /// </summary>
    public AutoResetEvent WaitHandle { get; private set; }

    /// <summary>
    /// Gets the result.
    /// </summary>
    public T Result
    {
      get
      {
        lock (_lock)
        {
          return _result;
        }
      }
    }

    /// <summary>
    /// Gets the task exception.
    /// </summary>
    public Exception TaskException
    {
      get
      {
        lock (_lock)
        {
          return _taskException;
        }
      }
    }
  }
}
