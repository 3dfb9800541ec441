/*
 * Sends one SICS command over an open serial port and blocks until the first command that comes
 * back or until a timeout, returning that command or null. The SerialPort setter builds a new
 * SerialSicsPort over the given port, so it must be set before Poll. Poll and the receive handler
 * pass the result through _pollResult, the _pollProcessed flag and a ManualResetEvent, all under
 * _pollLock. A reply that arrives after Poll has stopped waiting is dropped. Each Poll resets
 * these fields, so they describe only the latest call.
 */
using System;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    internal class SerialSicsPoller : IDisposable
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SerialSicsPoller));

        /// <summary>
        /// Signalled by the receive handler when a reply is captured, and reset at the start of
        /// each Poll.
        /// </summary>
        private readonly ManualResetEvent _pollFinished;
        private readonly object _pollLock = new object();

        #region Attributes

        private ISerialPort _systemSerialPort;
        private ISicsPort _sicsPort;
        /// <summary>
        /// True once a reply has been captured or Poll has stopped waiting; after that the handler
        /// ignores further replies.
        /// </summary>
        private bool _pollProcessed;
        private SicsCommand _pollResult;

        private bool _disposed;

        #endregion

        #region Constructors

        public SerialSicsPoller()
        {
            _pollFinished = new ManualResetEvent(false);
        }

        /// <summary>
        /// A finalizer run calls Dispose(false), which only marks the object disposed.
        /// </summary>
        ~SerialSicsPoller()
        {
            Dispose(false);
        }

        #endregion Constructors

        #region Properties

        public ISerialPort SerialPort
        {
            get { return _systemSerialPort; }
            set
            {
                ParameterHelper.ThrowIfNull(value, "SerialPort");
                // Only an already open port is accepted; a closed one throws ArgumentException.
                if (!value.IsOpen)
                {
                    throw new ArgumentException("The serial port has to be configured and open before passing it to SerialSicsPoller.");
                }

                _systemSerialPort = value;

                // The previous wrapper is unsubscribed and disposed before a new one is built for
                // the new port.
                if (_sicsPort != null)
                {
                    _sicsPort.CommandReceived -= SicsPortOnCommandReceived;
                    _sicsPort.Dispose();
                }

                _sicsPort = new SerialSicsPort(_systemSerialPort);
            }
        }

        #endregion

        /// <returns>Null if no valid response is received</returns>
        public SicsCommand Poll(SicsCommand command, int timeout)
        {
            ParameterHelper.ThrowIfNull(command, "command");
            // Throws if SerialPort was never assigned.
            ParameterHelper.ThrowIfNull(_systemSerialPort, "SerialPort");

            if (!_systemSerialPort.IsOpen)
            {
                throw new ArgumentException("The serial port has to be configured and open before polling.");
            }

            Logger.DebugFormat("Polling device on {0} with SICS command {1} {2}",
                               _systemSerialPort.PortName, command.CommandName, command.CommandArguments);

            // Clearing the signal, flag and result first keeps a leftover state from an earlier
            // poll from ending this one.
            _pollFinished.Reset();
            _pollProcessed = false;
            _pollResult = null;

            // Subscribing before sending keeps a quick reply from being missed.
            _sicsPort.CommandReceived += SicsPortOnCommandReceived;
            _sicsPort.SendCommand(command.CommandName, command.CommandArguments);
            // Timeout is in milliseconds; Timeout.Infinite (-1) waits without limit.
            bool finished = _pollFinished.WaitOne(timeout, false); // wait for result or timeout

            lock(_pollLock)
            {
                // Setting the flag under the lock closes the window: from here on the handler
                // returns without touching _pollResult.
                _pollProcessed = true;
                _sicsPort.CommandReceived -= SicsPortOnCommandReceived;

                if(finished)
                {
                    Logger.DebugFormat("SICS poller has received response: {0} on {1}", command, _systemSerialPort.PortName);
                }
                else
                {
                    Logger.DebugFormat("Sics polling has timed out for port: {0}", _systemSerialPort.PortName);
                }

                // Null when no reply was captured before the flag was set.
                return _pollResult;
            }
        }

        private void SicsPortOnCommandReceived(SicsCommand command)
        {
            lock (_pollLock)
            {
                // Only the first reply of a poll is taken; later ones and those after Poll stops
                // waiting are ignored.
                if (_pollProcessed)
                {
                    return;
                }

                _pollResult = command;
                _pollProcessed = true;
                _pollFinished.Set();
            }
        }

        #region IDisposable

        /// <summary>
        /// Dispose all internal members
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose all internal members
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Closing the event releases its wait handle; the serial port passed in is not
                // closed here.
                _pollFinished.Close();

                if (_sicsPort != null)
                {
                    _sicsPort.CommandReceived -= SicsPortOnCommandReceived;
                    _sicsPort.Dispose();
                }
            }

            // Note that this is not thread safe.
            // Another thread could start disposing the object
            // after the managed resources are disposed,
            // but before the disposed flag is set to true.
            // If thread safety is necessary, it must be
            // implemented by the client.
            _disposed = true;
        }
        #endregion
    }
}
