namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;

  /// <summary>
  /// Event argument for an unhandled exception of a thread.
  /// </summary>
  public class WorkerUnhandledExceptionEventArgs : EventArgs
  {
    private bool _handled;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkerUnhandledExceptionEventArgs"/> class.
    /// </summary>
    /// <param name="exception">The unhandled exception.</param>
    public WorkerUnhandledExceptionEventArgs(Exception exception)
    {
      ExceptionObject = exception;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the exception has been handled.
    /// </summary>
    public bool Handled
    {
      get
      {
        return _handled;
      }

      set
      {
        // Once set to true, Handled stays true, so a later handler cannot undo an earlier one's
        // decision.
        if (!_handled)
        {
          _handled = value;
        }
      }
    }

    /// <summary>
    /// Gets the exception object.
    /// </summary>
    public Exception ExceptionObject { get; private set; }
  }
}
