namespace PRIRONOR.Spectra.MtRpc
{
	#region Using Directives

	using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    #endregion

    /// <summary>
    /// This exception gets raised when the dispatching of a request to 
    /// the appropriate object type or method fails.
    /// </summary>
    [Serializable]
    public class DispatchingException : SpectraException
    {
        #region Constants

        /// <summary>
        /// Identifies exceptions of this type in a Frame payload.
        /// </summary>
        public const short Id = 0x02;

        #endregion

        #region Methods

        /// <summary>
        /// Initialize a new instance of the DispatchingException.
        /// </summary>
        public DispatchingException()
        {
        }

        /// <summary>
        /// Initialize a new instance of the DispatchingException.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        public DispatchingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the DispatchingException.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="exception">
        /// The exception that is the cause of the current exception.
        /// </param>
        public DispatchingException(string message, Exception exception)
            : base(message, exception)
        {
        }
        #endregion
    }
}
