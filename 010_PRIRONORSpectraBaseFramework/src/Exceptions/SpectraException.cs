/*
 * Base exception type that adds no state of its own and hands any message and inner exception to
 * Exception.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    public class SpectraException : Exception
    {
        public SpectraException()
        {
        }

        public SpectraException(string message) : base(message)
        {
        }

        /// <summary>
        /// The wrapped exception becomes InnerException, beside the given message.
        /// </summary>
        public SpectraException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
