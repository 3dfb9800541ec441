namespace PRIRONOR.Spectra.MtRpc
{
    using System;

    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// Exception is thrown if the port can't be used for sending. Reason is most likely, that the backing socket was already closed.
    /// </summary>
    [Serializable]
    public class PortNotAvailableAnymoreException : SpectraException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PortNotAvailableAnymoreException"/> class. 
        /// </summary>
        public PortNotAvailableAnymoreException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortNotAvailableAnymoreException"/> class.
        /// </summary>
        /// <param name="message">
        /// error message
        /// </param>
        public PortNotAvailableAnymoreException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortNotAvailableAnymoreException"/> class.
        /// </summary>
        /// <param name="message">
        /// error message
        /// </param>
        /// <param name="innerException">
        /// inner exception
        /// </param>
        public PortNotAvailableAnymoreException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
