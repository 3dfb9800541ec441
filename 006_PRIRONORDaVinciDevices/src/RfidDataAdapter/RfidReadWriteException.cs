using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    /// <summary>
    /// An exception that is thrown when there is a problem
    /// with the RFID read or write command.
    /// </summary>
    [SpectraExceptionDescriptor(
        description: "General RFID read or write exception",
        solution: "Contact PRIRONOR for assistance",
        title: "RFID read or write Exception",
        type: SpectraExceptionType.Failure,
        source: SpectraExceptionSource.Equipment)]
    public class RfidReadWriteException : SpectraException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReadWriteException"/> class.
        /// </summary>
        public RfidReadWriteException()
        {
            // With no device status given, the failure is reported as a communication error, so
            // CommandState is never left at the enum's default.
            CommandState = CommandState.CommunicationError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReadWriteException "/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RfidReadWriteException(string message) : base(message)
        {
            // A message alone carries no device status, so this also falls back to a communication
            // error.
            CommandState = CommandState.CommunicationError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReadWriteException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public RfidReadWriteException(string message, System.Exception innerException) : base(message, innerException)
        {
            // The inner exception does not supply a status either; callers that have the device's
            // real command state should use the constructor that takes it.
            CommandState = CommandState.CommunicationError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReadWriteException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="commandState">Command state returned by the RFID device</param>
        public RfidReadWriteException(string message, CommandState commandState) : base(message)
        {
            // Only this constructor records the status the RFID device actually returned, which
            // may be any CommandState value.
            CommandState = commandState;
        }

        /// <summary>
        /// Gets the RFID Reader Command State
        /// </summary>
        public CommandState CommandState { get; private set; }
    }
}
