namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// A exception that is thrown when a error occurs during executing of a <see cref="ISicsCommandAction"/> 
    /// and the command prescribes that this error must be responded.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Constructors not needed.")]
    public class SicsCommandErrorException : Exception
    {
        /// <summary>
        /// Message if the parameter of the entry doesn't exist
        /// </summary>
        public const string MessageEntryDoesNotExist = "Entry does not exist.";

        /// <summary>
        /// Message if the number of parameters is invalid
        /// </summary>
        public const string MessageInvalidNumberOfParameters = "Invalid number of parameters specified.";

        /// <summary>
        /// Constructs a message for an invalid parameter value.
        /// </summary>
        /// <param name="parameterName">The name of the parameter having the invalid value.</param>
        /// <returns>The created message.</returns>
        public static string MessageInvalidParameterValue(string parameterName)
        {
            // Throws for a null or empty parameter name instead of producing a message with an
            // empty name.
            ParameterHelper.ThrowIfNullOrEmpty(parameterName, "parameterName");
            return string.Format(CultureInfo.InvariantCulture, "Invalid '{0}' parameter value specified.", parameterName);
        }

        /// <summary>
        /// Constructs a message for an invalid parameter value with an additional message.
        /// </summary>
        /// <param name="parameterName">The name of the parameter having the invalid value.</param>
        /// <param name="additionalMessageFormat">The composite format string containing zero or more replacements fields.</param>
        /// <param name="args">Replacement values used ny the composite format string.</param>
        /// <returns>The created message.</returns>
        /// <seealso cref="MessageInvalidParameterValue(string)"/>
        public static string MessageInvalidParameterValue(
            string parameterName,
            string additionalMessageFormat,
            params object[] args)
        {
            var onlyParameterMessage = MessageInvalidParameterValue(parameterName);

            // A null or empty format gives just the base message, without the trailing space.
            if (string.IsNullOrEmpty(additionalMessageFormat))
            {
                return onlyParameterMessage;
            }

            // Appended text is formatted with the invariant culture; braces in the format string
            // must match args or Format throws.
            return onlyParameterMessage + " " + string.Format(CultureInfo.InvariantCulture, additionalMessageFormat, args);
        }

        /// <summary>
        /// Constructs a message for an operation that failed.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The created message.</returns>
        public static string MessageOperationFailed(string message)
        {
            // A null message yields "Operation failed. " with nothing after it.
            return string.Format(CultureInfo.InvariantCulture, "Operation failed. {0}", message);
        }

        /// <summary>
        /// Creates an <see cref="SicsCommandErrorException"/> with the specified <paramref name="errorCode"/> and a <paramref name="message"/>.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="message">The message.</param>
        /// <returns>The <see cref="SicsCommandErrorException"/>.</returns>
        public static SicsCommandErrorException Create(Enum errorCode, string message)
        {
            // An empty message is rejected, so every error sent back carries text.
            ParameterHelper.ThrowIfNullOrEmpty(message, "message");
            // The enum value must fit in a byte; Convert.ToByte throws OverflowException for
            // values outside 0 to 255.
            return new SicsCommandErrorException(Convert.ToByte(errorCode, CultureInfo.InvariantCulture), message);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SicsCommandErrorException"/> class.
        /// </summary>
        /// <param name="errorCode">The specific error code.</param>
        /// <param name="message">The message that is responded to the command action.</param>
        private SicsCommandErrorException(byte errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets the specific error code.
        /// </summary>
        public byte ErrorCode { get; private set; }
    }
}
