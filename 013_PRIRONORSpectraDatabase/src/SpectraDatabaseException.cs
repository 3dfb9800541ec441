/*
 * Signals database failures. It derives from SpectraOperationFailedException, so handlers for that
 * base type also catch it.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
namespace PRIRONOR.Spectra.Database
{
  public class SpectraDatabaseException : SpectraOperationFailedException
  {
    #region Constructor

    public SpectraDatabaseException()
    {
    }

    public SpectraDatabaseException(string message)
      : base(message)
    {
    }

    public SpectraDatabaseException(string message, Exception exception)
      : base(message, exception)
    {
    }

    #endregion
  }
}
