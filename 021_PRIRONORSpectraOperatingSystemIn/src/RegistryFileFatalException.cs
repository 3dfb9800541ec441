using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents a registry file fatal exception.
    /// </summary>
    public class RegistryFileFatalException : Exception
    {
        /// <summary>
        /// Constructor for RegistryFileFatalException
        /// </summary>
        public RegistryFileFatalException()
        {
        }

        /// <summary>
        /// Constructor for RegistryFileFatalException
        /// </summary>
        /// <param name="message">Error message</param>
        public RegistryFileFatalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for RegistryFileFatalException
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Exception that caused this exception</param>
        public RegistryFileFatalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
