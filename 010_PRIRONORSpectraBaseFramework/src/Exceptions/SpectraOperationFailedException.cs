/*
 * Exception for a failed operation; catching SpectraException also catches it, and each
 * constructor passes its arguments unchanged to SpectraException.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    [Serializable]
    public class SpectraOperationFailedException : SpectraException
    {
        public SpectraOperationFailedException()
        {
        }

        public SpectraOperationFailedException(string message) : base(message)
        {
        } 

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public SpectraOperationFailedException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
