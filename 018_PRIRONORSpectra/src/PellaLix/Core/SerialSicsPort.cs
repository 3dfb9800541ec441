using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.Communication.Serial;
using log4net;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    /// <summary>
    /// Provides a Sics specific interface to a serial port.
    /// </summary>
    public class SerialSicsPort : ISicsPort, IDisposable
    {
        /// <summary>
        /// String representation of default line ending.
        /// </summary>
        private const string CrLf = "\r\n";
        /// <summary>
        /// String representation of CR line ending.
        /// </summary>
        private const string Cr = "\r";
        /// <summary>
        /// String representation of LF line ending.
        /// </summary>
        private const string Lf = "\n";

        /// <summary>
        /// List of all <see cref="ISerialPort"/> instances that are in use.
        /// </summary>
        /// <remarks>
        /// Prevents double attachment of serial port data received event to more than one instances of <see cref="SerialSicsPort"/> class. If detected, a <see cref="SpectraUnavailableResourceException"/> is thrown.
        /// </remarks>
        private static List<ISerialPort> _usedSerialPorts;

        /// <summary>
        /// Logging.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SerialSicsPort));
        /// <summary>
        /// The serial port connecting to a Sics device.
        /// </summary>
        private readonly ISerialPort _serialPort;
        /// <summary>
        /// Used to build sics commands out of received data.
        /// </summary>
        private readonly SicsParser _sicsParser;
        /// <summary>
        /// Object used to lock a thread when accessing the _usedSerialPort field.
        /// </summary>
        private readonly object _usedSerialPortsLock = new object();
        /// <summary>
        /// Object used to lock a thread when writing to a stream.
        /// </summary>
        private readonly object _writeLock = new object();

        #region Constructors
        /// <summary>
        /// Initializes an new instance of the <see cref="SerialSicsPort"/> class.
        /// </summary>
        /// <param name="serialPort"><see cref="ISerialPort"/> instance</param>
        public SerialSicsPort(ISerialPort serialPort) : this(serialPort, 0)
        {
        }

        /// <summary>
        /// Initializes an new instance of the <see cref="SerialSicsPort"/> class.
        /// </summary>
        /// <param name="serialPort"><see cref="ISerialPort" /> instance</param>
        /// <param name="maxAllowedCommandLength">Maximum allowed length of incoming commands. If not <c>0</c>, this value overrides the default value.</param>
        public SerialSicsPort(ISerialPort serialPort, int maxAllowedCommandLength)
        {
            // The list is static and shared by all instances; it is created on first construction.
            if (_usedSerialPorts == null)
            {
                _usedSerialPorts = new List<ISerialPort>();
            }

            _serialPort = ParameterHelper.ThrowIfNull(serialPort, "serialPort");

            // Only one SerialSicsPort may be attached to a given ISerialPort. The port stays
            // listed until Dispose removes it, so the owner must be disposed before another
            // instance can attach.
            if (_usedSerialPorts.Contains(_serialPort))
            {
                throw new SpectraUnavailableResourceException("Another SerialSicsPort is already attached to the DataReceived event of this ISerialPort instance. The other one has to be disposed first.");
            }

            // The parser must exist before Encoding and NewLine are set, because both setters
            // forward their value to it.
            _sicsParser = new SicsParser(maxAllowedCommandLength);
            _sicsParser.CommandComplete += SicsParserOnCommandComplete;

            Encoding = Encoding.UTF8;
            NewLine = NewLine.CrLf;

            lock (_usedSerialPortsLock)
            {
                // Subscribing and listing happen together, so the list matches the attached
                // handlers. They come last, so data already waiting on the open port finds the
                // parser set up.
                _serialPort.DataReceived += SerialPortOnDataReceived;
                _usedSerialPorts.Add(_serialPort);
            }
        }
        #endregion Constructors

        #region Finalizer
        /// <summary>
        /// Frees up any resources used by this object that are not managed by the runtime.
        /// </summary>
        ~SerialSicsPort()
        {
            // Dispose(false) only marks the object disposed. Unsubscribing and removal from the
            // port list happen only through Dispose().
            Dispose(false);
        }
        #endregion

        #region ISicsPort members
        /// <summary>
        /// Gets or sets the encoding used in communications with Sics devices.
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                return _encoding;
            }
            set
            {
                _encoding = value;
                _sicsParser.Encoding = value;
            }
        }
        private Encoding _encoding;

        /// <summary>
        /// Gets or sets new line string that is used with this <see cref="ISicsPort"/> instance.
        /// </summary>
        /// <value>The new line string.</value>
        public NewLine NewLine
        {
            get
            {
                return _newLine;
            }
            set
            {
                _newLine = value;
                _sicsParser.NewLine = _newLine;

                switch (value)
                {
                    case NewLine.CrLf:
                        _newLineString = CrLf;
                        break;
                    case NewLine.Cr:
                        _newLineString = Cr;
                        break;
                    case NewLine.Lf:
                        _newLineString = Lf;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown new line string: " + value);
                }
            }
        }
        private NewLine _newLine;
        private string _newLineString;

        /// <summary>
        /// Event handler called when sics command is complete (result of CommandComplete event of SicsParser).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="sicsCommandEventArgs"></param>
        private void SicsParserOnCommandComplete(object sender, SicsCommandEventArgs sicsCommandEventArgs)
        {
            // The local copy keeps the delegate from changing between the null check and the call.
            // The handler runs on the thread that raised DataReceived.
            SicsCommandReceivedEventHandler handler = CommandReceived;
            if (handler != null)
            {
                handler(sicsCommandEventArgs.Command);
            }
        }

        /// <summary>
        /// Eventhandler for SerialDataReceived event of a serial port instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Incoming messages should not take down application.")]
        private void SerialPortOnDataReceived(object sender, SerialDataReceivedEventArgs serialDataReceivedEventArgs)
        {
            if (_serialPort == null)
            {
                return;
            }

            // This is a snapshot. Bytes arriving after it stay in the port for a later read. With
            // zero bytes the buffer is empty and nothing is parsed.
            var numberOfBytesToRead = _serialPort.BytesToRead;
            var buffer = new byte[numberOfBytesToRead];
            try
            {
                var bytesRead = _serialPort.Read(buffer, 0, numberOfBytesToRead);
                // A short read is only logged; just the bytesRead bytes are parsed.
                if (bytesRead != numberOfBytesToRead)
                {
                    Logger.ErrorFormat("OnDataReceived: Number of bytes read ({0}) doesen't match bytes to read ({1}).", bytesRead, numberOfBytesToRead);
                }
                for (var i = 0; i < bytesRead; )
                {
                    // When HandleCommandData returns false, the partial command is dropped and one
                    // byte is skipped, so the index always advances.
                    if (!_sicsParser.HandleCommandData(buffer, bytesRead, ref i))
                    {
                        _sicsParser.Reset();
                        i++;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is logged and the partial command discarded, so no exception leaves
                // the DataReceived handler.
                Logger.Error("OnDataReceived: Unexpected exception caught", exception);

                _sicsParser.Reset();
            }
        }

        /// <summary>
        /// Sends a <see cref="SicsCommand"/> to the port connected device.
        /// </summary>
        public void SendCommand(string commandName, string commandArgs)
        {
            ParameterHelper.ThrowIfNullOrEmpty(commandName, "commandName");
            // A closed port throws instead of writing.
            if (!_serialPort.IsOpen)
            {
                throw new InvalidOperationException("Serial port is not open.");
            }

            lock (_writeLock)
            {
                // The format matches the stream port: name, a space when arguments are present,
                // then the line ending. There is no flush, and Write exceptions propagate
                // unwrapped.
                string output = string.IsNullOrEmpty(commandArgs) ? commandName + _newLineString : commandName + " " + commandArgs + _newLineString;
                byte[] bytes = Encoding.GetBytes(output);
                _serialPort.Write(bytes, 0, bytes.Length);
                Logger.DebugFormat("Command sent: CommandName: {0}, CommandArguments: {1}", commandName, commandArgs);
            }
        }

        /// <summary>
        /// Receives a <see cref="SicsCommand"/> from the port connected device, if any.
        /// </summary>
        public event SicsCommandReceivedEventHandler CommandReceived;
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases resources held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing.
            if (_disposed)
            {
                return;
            }
            
            if (disposing)
            {
                // unregister from serial port events
                lock (_usedSerialPortsLock)
                {
                    // Once the handler is detached and the port unlisted, another SerialSicsPort
                    // may attach to it.
                    _serialPort.DataReceived -= SerialPortOnDataReceived;
                    _usedSerialPorts.Remove(_serialPort);
                }

                // unregister from sics parser complete command event
                _sicsParser.CommandComplete -= SicsParserOnCommandComplete;
            }

            _disposed = true;
        }
        private bool _disposed;
        #endregion
    }
}
