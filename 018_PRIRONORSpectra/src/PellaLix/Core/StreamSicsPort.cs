using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    /// <summary>
    /// Provides a Sics specific interface to Stream objects.
    /// </summary>
    public class StreamSicsPort : ISicsPort, IDisposable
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
        /// The length of read buffer.
        /// </summary>
        private const uint ReadBufferLength = 1024;

        /// <summary>
        /// Logging.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof (StreamSicsPort));

        /// <summary>
        /// Used to build sics commands out of received data.
        /// </summary>
        private readonly SicsParser _sicsParser;

        /// <summary>
        /// Stream passed into constructor, used to receive data.
        /// </summary>
        private Stream _inputStream;

        /// <summary>
        /// Stream passed into constructor, used to send data.
        /// </summary>
        private Stream _outputStream;

        /// <summary>
        /// Read buffer.
        /// </summary>
        private readonly byte[] _readBuffer = new byte[ReadBufferLength];

        /// <summary>
        /// Lock object for writing of sics commands.
        /// </summary>
        private readonly object _writeLock = new object();

        /// <summary>
        /// Lock object for reading of sics commands.
        /// </summary>
        private readonly object _readLock = new object();

        #region Events
        /// <summary>
        /// Event handler for the CommandReceived event of a SicsPort.
        /// </summary>
        private SicsCommandReceivedEventHandler _commandReceived;
        #endregion Events

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="StreamSicsPort"/> class.
        /// </summary>
        public StreamSicsPort(Stream stream, bool writeOnly) : this(stream, stream, writeOnly, 0)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StreamSicsPort"/> class.
        /// </summary>
        public StreamSicsPort(Stream stream, bool writeOnly, int maxAllowedCommandLength) : this(stream, stream, writeOnly, maxAllowedCommandLength)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StreamSicsPort"/> class.
        /// </summary>
        public StreamSicsPort(Stream inputStream, Stream outputStream, bool writeOnly, int maxAllowedCommandLength)
        {
            _inputStream = ParameterHelper.ThrowIfNull(inputStream, "inputStream");
            _outputStream = ParameterHelper.ThrowIfNull(outputStream, "outputStream");

            WriteOnly = writeOnly;

            // The parser must exist before Encoding and NewLine are set, because both setters
            // forward their value to it.
            _sicsParser = new SicsParser(maxAllowedCommandLength);
            _sicsParser.CommandComplete += SicsParserOnCommandComplete;

            Encoding = Encoding.UTF8;
            NewLine = NewLine.CrLf;
        }
        #endregion Constructors

        #region ISpectraStream Members
        /// <summary>
        /// Start actively receiving commands if <see cref="WriteOnly" /> is <c>false</c>.
        /// </summary>
        public void Start()
        {
            if (!WriteOnly)
            {
                StartReading();
            }
        }

        /// <summary>
        /// Start reading from stream.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "More specific handling is in handler method implementation")]
        private void StartReading()
        {
            // For a stream that cannot be read, the error is only logged. No read is ever started
            // and CommandReceived never fires.
            if (!_inputStream.CanRead)
            {
                Logger.Error("Not possible to read on current input stream");
                return;
            }

            lock (_readLock)
            {
                try
                {
                    _readBuffer.Initialize();
                    _inputStream.BeginRead(_readBuffer, 0, _readBuffer.Length, AsyncReadCallBack, _inputStream);
                }
                catch (Exception exception)
                {
                    HandleReadException(exception);
                }
            }
        }

        /// <summary>
        /// Used as a callback method for started async reading process.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "More specific handling is in handler method implementation")]
        private void AsyncReadCallBack(IAsyncResult result)
        {
            // AsyncState is the input stream passed to BeginRead. Any other state ends the
            // callback without starting a new read.
            var stream = result.AsyncState as Stream;
            if (stream == null)
            {
                return;
            }

            var bytesRead = 0;
            lock (_readLock)
            {
                try
                {
                    bytesRead = stream.EndRead(result);
                }
                catch (Exception exception)
                {
                    HandleReadException(exception);
                }

                if (bytesRead > 0)
                {
                    for (var i = 0; i < bytesRead; )
                    {
                        // HandleCommandData moves i forward itself. When it returns false, the
                        // partial command is dropped with Reset and one byte is skipped, so the
                        // loop always advances and cannot stall on the same index.
                        if (!_sicsParser.HandleCommandData(_readBuffer, bytesRead, ref i))
                        {
                            _sicsParser.Reset();
                            i++;
                        }
                    }

                    // start next asynchronous read
                    StartReading();
                }
                else
                {
                    // EndRead also leaves bytesRead at 0 when it threw and HandleReadException
                    // swallowed the error. That case ends up here as well, and no further read is
                    // started.
                    HandleEndOfStream();
                }
            }
        }
        #endregion ISpectraStream Members

        /// <summary>
        /// Event handler called when sics command is complete (result of CommandComplete event of SicsParser).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="sicsCommandEventArgs"></param>
        private void SicsParserOnCommandComplete(object sender, SicsCommandEventArgs sicsCommandEventArgs)
        {
            // The local copy keeps the delegate from changing between the null check and the call.
            var handler = _commandReceived;
            if (handler != null)
            {
                // The handler runs on the read callback thread while _readLock is still held. The
                // next read is not started until every subscriber returns.
                handler(sicsCommandEventArgs.Command);
            }
        }

        /// <summary>
        /// Called when an exception is thrown in reading process.
        /// </summary>
        protected virtual void HandleReadException(Exception exception)
        {
            // Disposed and I/O errors are expected when the stream is closed, for example during
            // Dispose. They are logged at debug level and swallowed. Any other exception is
            // rethrown.
            if (exception is ObjectDisposedException || exception is IOException)
            {
                Logger.Debug("Reading from stream failed.", exception);
                return;
            }

            throw exception;
        }

        /// <summary>
        /// Called when an exception is thrown in writing process.
        /// </summary>
        protected virtual void HandleWriteException(Exception exception)
        {
            if (exception is IOException)
            {
                // I/O failures reach callers as SpectraCommunicationException. Any other exception
                // is rethrown unchanged.
                throw new SpectraCommunicationException("Exception sending data", exception);
            }

            throw exception;
        }

        /// <summary>
        /// Called when end of stream is received.
        /// </summary>
        protected virtual void HandleEndOfStream() { }

        #region ISicsPort Members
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
        /// Gets or sets value of new line.
        /// </summary>
        public NewLine NewLine
        {
            get
            {
                return _newLine;
            }
            set
            {
                _newLine = value;
                _sicsParser.NewLine = value;

                // Maps the enum to the literal appended to every sent command: CrLf gives two
                // bytes, Cr and Lf give one.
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
        /// Gets a value indicating whether this port supports only sending <see cref="ISicsCommand"/> elements or receiving as well.
        /// </summary>
        /// <remarks>
        /// If this instance supports receiving, register for the event named <see cref="CommandReceived"/> in order to receive
        /// all commands already present in an input buffer and all subsequent received ones.
        /// </remarks>
        public bool WriteOnly { get; private set; }

        /// <summary>
        /// Sends a <see cref="SicsCommand"/> to the port connected device.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "More specific handling is in handler method implementation")]
        public void SendCommand(string commandName, string commandArgs)
        {
            ParameterHelper.ThrowIfNullOrEmpty(commandName, "commandName");
            
            if (!_outputStream.CanWrite)
            {
                throw new NotSupportedException("Current stream does not support writing");
            }

            // Holding the lock keeps each command's bytes contiguous when several threads send at
            // once.
            lock (_writeLock)
            {
                try
                {
                    // Name and arguments are separated by one space. Null or empty arguments send
                    // the name alone; for example, "AB" with CrLf sends "AB\r\n".
                    var arguments = string.IsNullOrEmpty(commandArgs) ? commandName : commandName + " " + commandArgs;
                    byte[] bytes = Encoding.GetBytes(arguments + _newLineString);
                    _outputStream.Write(bytes, 0, bytes.Length);
                    // Flush pushes the command out now instead of leaving it in a buffered output
                    // stream.
                    _outputStream.Flush();

                    Logger.DebugFormat("Command sent: CommandName: {0}, CommandArguments: {1}", commandName, commandArgs);
                }
                catch (Exception exception)
                {
                    HandleWriteException(exception);
                }
            }
        }

        /// <summary>
        /// Receives a <see cref="SicsCommand"/> from the port connected device, if any.
        /// </summary>
        public event SicsCommandReceivedEventHandler CommandReceived
        {
            add
            {
                // A write-only port never starts reading, so a subscription would never be called.
                if (WriteOnly)
                {
                    throw new NotSupportedException("Write only stream sics port");
                }
                _commandReceived += value;
            }
            remove
            {
                if (WriteOnly)
                {
                    throw new NotSupportedException("Write only stream sics port");
                }
                _commandReceived -= value;
            }
        }
        #endregion

        #region IDisposable members
        private bool _disposed;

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
            if (!_disposed)
            {
                if (disposing)
                {
                    // The two single-stream constructors pass one stream as both input and output,
                    // so it may be disposed twice. An ObjectDisposedException from either call is
                    // ignored.
                    try
                    {
                        _inputStream.Dispose();
                    }
                    catch (ObjectDisposedException) { }
                    try
                    {
                        _outputStream.Dispose();
                    }
                    catch (ObjectDisposedException) { }
                    _inputStream = null;
                    _outputStream = null;

                    // unregister from sics parser complete command event
                    _sicsParser.CommandComplete -= SicsParserOnCommandComplete;
                }
            }
            _disposed = true;
        }
        #endregion
    }
}
