namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// This exception is raised when the module refuses to process the command.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class OperationRefusedException : SpectraException
    {
        /// <summary>
        /// Use this when the module refuses a command and only a text reason is available.
        /// </summary>
        public OperationRefusedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps a lower-level failure as the inner exception, so its type and stack trace stay
        /// reachable.
        /// </summary>
        public OperationRefusedException(Exception exception)
            : base("Operation refused", exception)
        {
        }
    }
}
