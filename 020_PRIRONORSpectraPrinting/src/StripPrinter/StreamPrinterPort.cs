/*
 * Presents a FileStream or NetworkStream as a printer port. PrintLine encodes the text plus the
 * chosen line ending and writes it straight to the stream, while commands and received-command
 * events go through a StreamSicsPort over the same stream. That SICS port is started in the
 * constructor. Both public constructors mark write timeouts unsupported, so the WriteTimeout
 * setter throws for every instance they create. A write-only port refuses any change to
 * CommandReceived. One write lock serializes PrintLine and SendCommand.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StreamPrinterPort : IPrinterPort
    {
        private const string CrLf = "\r\n";
        private const string Cr = "\r";
        private const string Lf = "\n";

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(StreamPrinterPort));

        private readonly Stream _outputStream;
        private readonly StreamSicsPort _sicsPort;
        private readonly object _writeLock = new object();

        /// <summary>
        /// Kept in step with _newLineString by the NewLine setter; PrintLine appends the string
        /// form.
        /// </summary>
        private NewLine _newLine;
        private string _newLineString;

        public StreamPrinterPort(FileStream stream, bool writeOnly)
            : this((Stream) stream, writeOnly)
        {
            // Runs after the private constructor below has finished, so the SICS port is already
            // started when this flag is set.
            IsWriteTimeoutSupported = false;
        }

        public StreamPrinterPort(NetworkStream stream, bool writeOnly)
            : this((Stream) stream, writeOnly)
        {
            IsWriteTimeoutSupported = false;
        }

        private StreamPrinterPort(Stream stream, bool writeOnly)
        {
            _outputStream = stream;

            // Created before Encoding and NewLine are set, because both setters write through to
            // it.
            _sicsPort = new StreamSicsPort(stream, writeOnly);

            Encoding = Encoding.UTF8;
            NewLine = NewLine.CrLf;

            // Started only after encoding and line ending are configured, so it begins with the
            // final settings.
            _sicsPort.Start();
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.IsWriteTimeoutSupported"
        /// </summary>
        public bool IsWriteTimeoutSupported { get; private set; }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.WriteTimeout"
        /// </summary>
        public int WriteTimeout
        {
            get { return _outputStream.WriteTimeout; }
            set
            {
                // With the public constructors this is always false, so assigning a timeout throws
                // InvalidOperationException.
                if (!IsWriteTimeoutSupported)
                {
                    throw new InvalidOperationException("WriteTimeout is not supported");
                }

                _outputStream.WriteTimeout = value;
            }
        }

        #region  ISicsPort implementation
        /// <summary>
        /// @See PRIRONOR.Spectra.MtSics.Core.ISicsPort.NewLine
        /// </summary>
        public NewLine NewLine
        {
            get { return _newLine; }
            set
            {
                _newLine = value;

                // The SICS port gets the same setting, so commands and printed lines end the same
                // way.
                _sicsPort.NewLine = value;

                // Maps the setting to the text PrintLine appends; for example Lf gives "\n", and
                // PrintLine("A") with UTF-8 writes the two bytes 0x41 0x0A.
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

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.SendCommand"
        /// </summary>
        /// <param name="commandName">The command name.</param>
        /// <param name="commandArgs">The command args.</param>
        public void SendCommand(string commandName, string commandArgs)
        {
            lock (_writeLock)
            {
                _sicsPort.SendCommand(commandName, commandArgs);
            }
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.CommandReceived"
        /// </summary>
        public event SicsCommandReceivedEventHandler CommandReceived
        {
            add
            {
                // Both add and remove throw on a write-only port, because that SICS port does not
                // read.
                if (_sicsPort.WriteOnly)
                {
                    throw new NotSupportedException("This stream printer port does not support reading");
                }

                _sicsPort.CommandReceived += value;
            }
            remove
            {
                if (_sicsPort.WriteOnly)
                {
                    throw new NotSupportedException("This stream printer port does not support reading");
                }

                _sicsPort.CommandReceived -= value;
            }
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.Encoding"
        /// </summary>
        public Encoding Encoding
        {
            get { return _sicsPort.Encoding; }
            // Stored on the SICS port, and PrintLine reads the same property, so lines and
            // commands share one encoding.
            set { _sicsPort.Encoding = value; }
        }
        #endregion

        #region  IPrinterPort implementation
        /// <summary>
        /// Prints a single line to port stream
        /// </summary>
        /// <param name="line">the line to print to port</param>
        public void PrintLine(string line)
        {
            ParameterHelper.ThrowIfNull(line, "line");

            // Checked before taking the lock, so a stream that cannot write fails without blocking
            // other writers.
            if (!_outputStream.CanWrite)
            {
                throw new NotSupportedException("Current stream does not support writing");
            }

            byte[] lineWithNDataBytes;

            lock (_writeLock)
            {
                // Encoding.GetBytes emits no byte-order mark, so each line is just the encoded
                // text and ending.
                lineWithNDataBytes = Encoding.GetBytes(line + _newLineString);

                _outputStream.Write(lineWithNDataBytes, 0, lineWithNDataBytes.Length);
                // Flushing after every line pushes it out to the file or socket at once instead of
                // leaving it in a buffer.
                _outputStream.Flush();

                Logger.DebugFormat("Printed line: {0}", line);
            }
        }

        public override string ToString()
        {
            // A fixed label, since a raw stream has no port name to show.
            return "Stream";
        }
        #endregion  IPrinterPort implementation

        #region IDisposable Members

        /// <summary>
        /// Dispose all internal members
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the SICS port is disposed here; this method does not close _outputStream
            // directly.
            if (disposing && _sicsPort != null)
            {
                _sicsPort.Dispose();
            }
        }

        /// <summary>
        /// Dispose all internal members
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
