/*
 * Throws ArgumentNullException for a null receiver, passing the given string as the exception's
 * parameter name; callers pass their argument names.
 */
using System;

namespace PRIRONOR.Spectra.Cryptography
{
    internal static class NullCheckingExtension
    {
        /// <exception cref="ArgumentNullException">errorMessage</exception>
        internal static void CheckNotNull(this object value, string errorMessage)
        {
            if (value == null)
            {
                throw new ArgumentNullException(errorMessage);
            }
        }
    }
}
