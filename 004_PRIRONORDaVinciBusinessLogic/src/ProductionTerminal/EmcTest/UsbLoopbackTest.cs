using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest
{
    /// <summary>
    /// EMC test of the USB connection: a thread writes a pattern to the serial port of the USB
    /// device plugged into the terminal (HostPortName) and reads it back from the loopback at the
    /// other end, reporting the transfer rate of each round. Rounds whose read-back differs or times
    /// out are counted and logged; a port that cannot be opened or written is reported as hardware
    /// not available.
    /// </summary>
    public sealed class UsbLoopbackTest : IDisposable
    {
        private const int PatternLength = 4096;
        private const int BaudRate = 115200;
        private const int ReadTimeoutInMilliseconds = 2000;

        private static readonly ILog Log = LogManager.GetLogger(typeof(UsbLoopbackTest));

        private readonly object _readWriteLock = new object();
        private readonly byte[] _writePattern;
        private volatile bool _keepWriting;
        private long _roundCounter;
        private long _errorCounter;

        public UsbLoopbackTest()
        {
            // Same printable ASCII cycle of 32 to 126 as the other EMC tests.
            _writePattern = new byte[PatternLength];
            var nextChar = 32;
            for (var idx = 0; idx < PatternLength; idx++)
            {
                _writePattern[idx] = (byte)nextChar;
                nextChar++;
                if (nextChar >= 127)
                {
                    nextChar = 32;
                }
            }
        }

        public event EventHandler<HardwareUnavailableEventArgs> OnHardwareNotAvailable;

        public event EventHandler<TransferRateChangedEventArgs> OnTransferRateChanged;

        /// <summary>
        /// Gets or sets the name of the serial port of the plugged USB device (without ':').
        /// </summary>
        public string HostPortName { get; set; }

        public void StartTest()
        {
            var portName = HostPortName;
            if (string.IsNullOrEmpty(portName))
            {
                Log.Error("USB loopback not connected.");
                RaiseHardwareNotAvailable("USB loopback not connected.");
                return;
            }

            Log.Info("Starting USB loopback test on " + portName);
            _roundCounter = 0;
            _errorCounter = 0;
            _keepWriting = true;
            var thread = new Thread(() => ReadWriteThread(portName)) { Priority = ThreadPriority.Lowest, IsBackground = true };
            thread.Start();
        }

        public void StopTest()
        {
            _keepWriting = false;
            Log.Info("Stopping USB loopback test.");
            LogCounters();
        }

        public void Dispose()
        {
            _keepWriting = false;
        }

        private void ReadWriteThread(string portName)
        {
            lock (_readWriteLock)
            {
                try
                {
                    using (var port = new SerialPort(portName, BaudRate) { ReadTimeout = ReadTimeoutInMilliseconds, WriteTimeout = ReadTimeoutInMilliseconds })
                    {
                        port.Open();
                        while (_keepWriting)
                        {
                            RunRound(port);
                        }
                    }
                }
                catch (IOException exception)
                {
                    Log.Error("USB loopback port not available.", exception);
                    RaiseHardwareNotAvailable("Port " + portName + " not available.");
                }
                catch (UnauthorizedAccessException exception)
                {
                    Log.Error("USB loopback port not available.", exception);
                    RaiseHardwareNotAvailable("Port " + portName + " not available.");
                }
            }

            Log.Info("Leaving USB loopback loop.");
            LogCounters();
        }

        private void RunRound(SerialPort port)
        {
            var watch = Stopwatch.StartNew();
            port.DiscardInBuffer();
            port.Write(_writePattern, 0, PatternLength);
            var readData = new byte[PatternLength];
            var read = 0;
            try
            {
                while (read < PatternLength)
                {
                    read += port.Read(readData, read, PatternLength - read);
                }
            }
            catch (TimeoutException)
            {
                Log.WarnFormat("USB loopback read timed out after {0} of {1} bytes.", read, PatternLength);
            }

            watch.Stop();
            _roundCounter++;
            if (read < PatternLength || !IsPattern(readData))
            {
                _errorCounter++;
            }

            var handler = OnTransferRateChanged;
            if (handler != null && watch.ElapsedMilliseconds > 0)
            {
                handler(this, new TransferRateChangedEventArgs(read / (watch.ElapsedMilliseconds / 1000.0), TransferDirection.Read));
            }
        }

        private bool IsPattern(byte[] data)
        {
            for (var i = 0; i < PatternLength; i++)
            {
                if (data[i] != _writePattern[i])
                {
                    return false;
                }
            }

            return true;
        }

        private void RaiseHardwareNotAvailable(string reason)
        {
            var handler = OnHardwareNotAvailable;
            if (handler != null)
            {
                handler(this, new HardwareUnavailableEventArgs("USB", reason));
            }
        }

        private void LogCounters()
        {
            Log.Info(string.Concat("USB loopback rounds: ", _roundCounter, " errors: ", _errorCounter));
        }
    }
}
