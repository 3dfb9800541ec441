/*
 * Presents an injected serial port as a printer port. Plain lines are written straight to the
 * serial port with WriteLine, while SendCommand and the CommandReceived event go through a
 * SerialSicsPort built over the same port. One write lock serializes PrintLine and SendCommand, so
 * a line and a command never interleave on the port. Encoding and WriteTimeout pass straight
 * through to the serial port, and NewLine passes to the SICS wrapper. The constructor sets UTF-8
 * and CR LF.
 */
using System;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class SerialPrinterPort : IPrinterPort
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SerialPrinterPort));

        #region Attributes

        private readonly ISerialPort _serialPort;
        private readonly SerialSicsPort _sicsPort;
        /// <summary>
        /// Shared by PrintLine and SendCommand so that writes from different threads reach the port
        /// one whole message at a time.
        /// </summary>
        private readonly object _writeLock = new object();

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serialPort"></param>
        public SerialPrinterPort(ISerialPort serialPort)
        {
            ParameterHelper.ThrowIfNull(serialPort, "serialPort");
            _serialPort = serialPort;

            // The SICS wrapper must exist before NewLine is set below, because the NewLine setter
            // writes through to it.
            _sicsPort = new SerialSicsPort(_serialPort);

            Encoding = Encoding.UTF8;
            NewLine = NewLine.CrLf;
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.SendCommand"
        /// </summary>
        /// <param name="commandName">The command name.</param>
        /// <param name="commandArgs">The command args.</param>
        public void SendCommand(string commandName, string commandArgs)
        {
            lock (_writeLock)
            {
                // Holding the same lock as PrintLine keeps a command from landing in the middle of
                // a printed line.
                _sicsPort.SendCommand(commandName, commandArgs);
            }
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.CommandReceived"
        /// </summary>
        public event SicsCommandReceivedEventHandler CommandReceived
        {
            // Handlers are attached directly to the SICS wrapper, which is the object that raises
            // them.
            add { _sicsPort.CommandReceived += value; }
            remove { _sicsPort.CommandReceived -= value; }
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.Encoding"
        /// </summary>
        public Encoding Encoding
        {
            // Stored on the serial port itself, so PrintLine output uses the same encoding.
            get { return _serialPort.Encoding; }
            set { _serialPort.Encoding = value; }
        }

        /// <summary>
        /// @See PRIRONOR.Spectra.MtSics.Core.ISicsPort.NewLine
        /// </summary>
        public NewLine NewLine
        {
            get { return _sicsPort.NewLine; }
            set { _sicsPort.NewLine = value; }
        }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.IsWriteTimeoutSupported"
        /// </summary>
        public bool IsWriteTimeoutSupported { get { return true; } }

        /// <summary>
        ///   See "PRIRONOR.Spectra.MtSics.Core.ISicsPort.WriteTimeout"
        /// </summary>
        public int WriteTimeout
        {
            get { return _serialPort.WriteTimeout; }
            set { _serialPort.WriteTimeout = value; }
        }

        /// <summary>
        /// See IPrinterPort.SerialPort
        /// </summary>
        public ISerialPort SerialPort
        {
            get { return _serialPort; }
        }

        /// <summary>
        /// Prints a single line to port
        /// </summary>
        /// <param name="line">the line to print to port</param>
        public void PrintLine(string line)
        {
            ParameterHelper.ThrowIfNull(line, "line");

            lock (_writeLock)
            {
                _serialPort.WriteLine(line);
            }

            // Logged after the lock is released, so logging does not hold up other writers.
            Logger.InfoFormat("Printed line: {0}", line);
        }

        /// <summary>
        /// Display the port name
        /// </summary>
        /// <returns>Port Name</returns>
        public override string ToString()
        {
            return SerialPort.PortName;
        }
        #endregion Public Methods

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the SICS wrapper is disposed here; this method does not dispose the
                // injected serial port directly.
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
