/*
 * Queues printed lines and writes them to a serial port one per timer tick, pacing output to the
 * printer. PrintLine enqueues a line and starts the timer if it is stopped; each tick dequeues one
 * line and writes it, and stops the timer once the queue is empty. A write failure clears the
 * queue, stops the timer and stores the exception, which every later PrintLine call rethrows. SICS
 * commands go through a separate wrapper over the same serial port and share a write lock with
 * line writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    /// <summary>
    /// Class with a buffer to prevent the printer from crashing of too many commands.
    /// </summary>
    public class SerialPrinterBufferPort : IPrinterPort
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (SerialPrinterBufferPort));

        private ISerialPort _serialPort;
        private readonly object _writeLock = new object();
        private SerialSicsPort _sicsPort;

        /// <summary>
        /// Used as both the due time and the period of the polling timer, so it sets the gap
        /// between consecutive line writes.
        /// </summary>
        private readonly int _writeLineSpeedInMs;
        private readonly int _numberOfQueuedLinesBeforePrintLineIsBlocking;
        private ITimer _pollingTimer;
        /// <summary>
        /// True while the timer is running; it is set and cleared under _lock together with the
        /// queue contents.
        /// </summary>
        private volatile bool _pollingActivated;

        private readonly object _lock = new object();
        /// <summary>
        /// 2000 is only the initial capacity; the queue grows beyond it.
        /// </summary>
        private readonly Queue<String> _queue = new Queue<string>(2000);

        private volatile Boolean _disposed;
        /// <summary>
        /// Signalled after each write attempt; PrintLine waits on it when the queue is longer than
        /// the blocking threshold.
        /// </summary>
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Once set, every later PrintLine throws it; the shown code never clears it.
        /// </summary>
        private SystemException _systemException;

        public SerialPrinterBufferPort(ISerialPort serialPort, int writeLineSpeedInMs,
            int numberOfQueuedLinesBeforePrintLineIsBlocking)
        {
            _serialPort = ParameterHelper.ThrowIfNull(serialPort, "serialPort");
            _writeLineSpeedInMs = writeLineSpeedInMs;
            _numberOfQueuedLinesBeforePrintLineIsBlocking = numberOfQueuedLinesBeforePrintLineIsBlocking;
            _sicsPort = new SerialSicsPort(_serialPort);
            // Created stopped, with infinite due time and period; PrintLine starts it on the first
            // queued line.
            _pollingTimer = BlUtilities.Task.CreateBackgroundTaskTimer(OnSerialPrinterBufferPollingTimer,
                Timeout.Infinite, Timeout.Infinite, "OnSerialPrinterBufferPollingTimer");

            // The property forwards to the serial port, so this sets UTF-8 on the port itself.
            Encoding = Encoding.UTF8;
            NewLine = NewLine.Lf;
        }

        private void OnSerialPrinterBufferPollingTimer()
        {
            // Timer callbacks can still arrive after disposal has torn down the port.
            if (_disposed)
            {
                return;
            }

            String line;
            lock (_lock)
            {
// ReSharper disable ConditionIsAlwaysTrueOrFalse
                if (_queue.Count > 0)
// ReSharper restore ConditionIsAlwaysTrueOrFalse
                {
                    line = _queue.Dequeue();
                }
                else
                {
                    // Stopping under the same lock that PrintLine uses to enqueue means a
                    // concurrently added line is either dequeued here or restarts the timer.
                    _pollingActivated = false;
                    _pollingTimer.Change(Timeout.Infinite, Timeout.Infinite); // stop timer
                    return;
                }
            }

            // Written outside _lock so PrintLine callers are not held up during the serial write.
            WriteLine(line);
        }

        public bool IsWriteTimeoutSupported
        {
            get { return true; }
        }

        public int WriteTimeout
        {
            get { return _serialPort.WriteTimeout; }
            set { _serialPort.WriteTimeout = value; }
        }

        public ISerialPort SerialPort
        {
            get { return _serialPort; }
        }

        public void SendCommand(string commandName, string commandArgs)
        {
            // Shares _writeLock with WriteLine so a command and a printed line never interleave on
            // the port.
            lock (_writeLock)
            {
                _sicsPort.SendCommand(commandName, commandArgs);
            }
        }

        public event SicsCommandReceivedEventHandler CommandReceived
        {
            add { _sicsPort.CommandReceived += value; }
            remove{ _sicsPort.CommandReceived -= value; }
        }

        /// <summary>
        /// Gets or sets the encoding used to convert the text messages
        /// from unicode strings to byte strings and vice versa.
        /// </summary>
        public Encoding Encoding
        {
            get { return _serialPort.Encoding; }
            set { _serialPort.Encoding = value; }
        }

        public NewLine NewLine
        {
            get { return _sicsPort.NewLine; }
            set { _sicsPort.NewLine = value; }
        }

        public void PrintLine(string line)
        {
            int queueCount;
            lock (_lock)
            {
                // A stored write failure is reported before anything new is queued.
                if (_systemException != null)
                {
                    throw _systemException;
                }

                _queue.Enqueue(line);
                queueCount = _queue.Count;
                if (!_pollingActivated)
                {
                    _pollingActivated = true;
                    _pollingTimer.Change(_writeLineSpeedInMs, _writeLineSpeedInMs);
                }
            }

            // With a threshold of 50, the call that makes the count 51 waits up to 10 seconds for
            // the next write attempt, then returns whether or not one happened.
            if (queueCount > _numberOfQueuedLinesBeforePrintLineIsBlocking)
            {
                _waitHandle.WaitOne(10000, false); // wait for max.10 seconds until one line is printed.
            }
        }

        private void WriteLine(string line)
        {
            try
            {
                lock (_writeLock)
                {
                    _serialPort.WriteLine(line);
                }
                Logger.InfoFormat("Printed line: {0}", line);
            }
            catch (IOException ex)
            {
                ClearQueueAndStopDequeueing(ex);
                Logger.Error(ex);
            }
            catch (TimeoutException ex)
            {
                ClearQueueAndStopDequeueing(ex);
                Logger.Error(ex);
            }

            // The wait handle is disposed in Dispose, so it is only signalled while the instance
            // is alive.
            if (!_disposed)
            {
                _waitHandle.Set();
            }
        }

        private void ClearQueueAndStopDequeueing(SystemException systemException)
        {
            lock (_lock)
            {
                // The exception is stored even after disposal, but the queue and timer are only
                // touched while alive because Dispose sets the timer to null.
                _systemException = systemException;
                if (!_disposed)
                {
                    _queue.Clear();
                    _pollingActivated = false;
                    _pollingTimer.Change(Timeout.Infinite, Timeout.Infinite); // stop timer
                }
            }
        }

        public override string ToString()
        {
            return SerialPort.PortName;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitHandle")]
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Set first so the timer callback and WriteLine stop using the members that
                    // are disposed and nulled below.
                    _disposed = true;
                    lock (_lock)
                    {
                        _queue.Clear();
                    }
                    _pollingTimer.Dispose();
                    _pollingTimer = null;
                    _sicsPort.Dispose();
                    _sicsPort = null;
                    _serialPort.Dispose();
                    _serialPort = null;
                    DisposeHelper.Dispose(_waitHandle);
                }
            }
        }

        #endregion
    }
}
