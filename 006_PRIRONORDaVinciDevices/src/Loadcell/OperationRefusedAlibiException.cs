/*
 * A SpectraException for a refused operation. It has its own type, apart from
 * OperationRefusedException, so callers can catch the two separately. One constructor takes a
 * custom message; the other wraps an inner exception under the fixed message "Operation refused".
 * The standard constructor set is not provided, and the analysis rule for it is suppressed.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.Spectra.BaseFramework.Exceptions;

  [SuppressMessageAttribute("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
  public class OperationRefusedAlibiException : SpectraException
  {
    public OperationRefusedAlibiException(string message)
      : base(message)
    {
    }

    public OperationRefusedAlibiException(Exception exception)
      : base("Operation refused", exception)
    {
    }
  }
}
