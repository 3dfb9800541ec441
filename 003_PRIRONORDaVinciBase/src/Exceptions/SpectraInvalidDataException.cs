/*
 * Defines an exception type derived from SpectraException that adds no state of its own, so
 * callers can catch it separately by its type.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.Base.Exceptions
{
    public class SpectraInvalidDataException : SpectraException
    {
        #region Construction and destruction

        public SpectraInvalidDataException()
        {
        }

        public SpectraInvalidDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes the inner exception to the base constructor so the original cause stays attached.
        /// </summary>
        public SpectraInvalidDataException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
