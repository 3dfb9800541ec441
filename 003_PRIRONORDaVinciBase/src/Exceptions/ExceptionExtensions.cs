/*
 * Classifies exceptions: a SpectraException or TimeoutException, including subclasses, counts as
 * non-fatal, while any other exception, and a null reference, counts as fatal.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Base.Exceptions
{
    public static class ExceptionExtensions
    {
        public static bool IsFatal(this Exception exception)
        {
            return !exception.IsLogicalException();
        }

        private static bool IsLogicalException(this Exception e)
        {
            return (e is SpectraException) || (e is TimeoutException);
        }
    }
}
