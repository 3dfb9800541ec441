/*
 * A SpectraException that carries a Limit value. Both constructors need the limit: one with a
 * custom message, the other wrapping an inner exception under the message "Out of limit". The
 * limit is set only in the constructors, so catch blocks can read it as given.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.Spectra.BaseFramework.Exceptions;

  [SuppressMessageAttribute("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
  public class OutOfLimitException : SpectraException
  {
    public OutOfLimitException(string message, Limit limit)
      : base(message)
    {
      this.Limit = limit;
    }

    public OutOfLimitException(Exception exception, Limit limit)
      : base("Out of limit", exception)
    {
      this.Limit = limit;
    }

    public Limit Limit { get; private set; }
  }
}
