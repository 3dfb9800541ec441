/*
 * A SpectraException for a refused operation. One constructor takes a custom message; the other
 * wraps an inner exception under the fixed message "Operation refused". Only these two
 * constructors exist, so the analysis rule for standard constructors is suppressed.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.Spectra.BaseFramework.Exceptions;

  [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
  public class OperationRefusedException : SpectraException
  {
    public OperationRefusedException(string message)
      : base(message)
    {
    }

    public OperationRefusedException(Exception exception)
      : base("Operation refused", exception)
    {
    }
  }
}
