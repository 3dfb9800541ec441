using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    /// <summary>
    /// Exception used to report problems with Sics command parameters.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class SicsCommandArgumentsException : SpectraException
    {
        /// <summary>
        /// Gets a <see cref="SicsCommand"/> instance representing the command that triggered the creation of this exception.
        /// </summary>
        public SicsCommand SicsCommand { get; internal set; }

        /// <summary>
        /// Creates a new instance of the <see cref="SicsCommandArgumentsException"/> class.
        /// </summary>
        public SicsCommandArgumentsException()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SicsCommandArgumentsException"/> class using an exception message.
        /// </summary>
        /// <param name="message">Exception message</param>
        public SicsCommandArgumentsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SicsCommandArgumentsException"/> class using an exception message and an inner exception.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="exception">Inner exception</param>
        public SicsCommandArgumentsException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SicsCommandArgumentsException"/> class taking a <see cref="SicsCommand"/> value as input.
        /// </summary>
        /// <param name="command">Sics command</param>
        public SicsCommandArgumentsException(SicsCommand command) : base(command.CommandName + " " + command.CommandArguments)
        {
            // The message is the command name and its arguments joined by one space; for example,
            // name "AB" with arguments "1 2" gives "AB 1 2". A null command throws
            // NullReferenceException while the message is built, before the base constructor runs.
            SicsCommand = command;
        }
    }
}
