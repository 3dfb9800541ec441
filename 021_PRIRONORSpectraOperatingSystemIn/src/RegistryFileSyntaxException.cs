using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents a registry file syntax exception.
    /// </summary>
    public class RegistryFileSyntaxException : RegistryFileFatalException
    {
        /// <summary>
        /// Constructor for RegistryFileSyntaxException
        /// </summary>
        public RegistryFileSyntaxException()
        {
        }

        /// <summary>
        /// Constructor for RegistryFileSyntaxException
        /// </summary>
        /// <param name="message">Error message</param>
        public RegistryFileSyntaxException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for RegistryFileSyntaxException
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Exception that caused this exception</param>
        public RegistryFileSyntaxException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
