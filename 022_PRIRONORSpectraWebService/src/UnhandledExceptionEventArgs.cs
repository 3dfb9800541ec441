/*
 * Event data that carries a single exception, set once at construction.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;

  public class UnhandledExceptionEventArgs : EventArgs
  {
    public UnhandledExceptionEventArgs(Exception exception)
    {
      Exception = exception;
    }

    public Exception Exception { get; private set; }
  }
}
