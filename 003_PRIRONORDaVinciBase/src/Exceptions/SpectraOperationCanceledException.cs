/*
 * Adds a separate exception type on top of SpectraException, so a catch clause can single out this
 * case while any SpectraException handler still receives it.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.Base.Exceptions
{
    public class SpectraOperationCanceledException : SpectraException
    {
        #region Construction and destruction

        public SpectraOperationCanceledException()
        {
        }

        public SpectraOperationCanceledException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the wrapped exception as the inner cause through the base constructor.
        /// </summary>
        public SpectraOperationCanceledException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
