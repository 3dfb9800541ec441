/*
 * Repeatedly writes a 2 MiB byte pattern to a file in the catalog's temp directory, reads it back
 * and compares it, reporting each round's write and read rates through OnTransferSpeedChanged.
 * StartTest checks that the card root and temp directory are available, then starts one
 * lowest-priority thread that runs rounds until StopTest clears _keepWriting. An access failure
 * raises OnHardwareNotAvailable and ends the thread. The round and mismatch counters are logged on
 * stop, and the file also holds the event-argument types raised by this test and the Ethernet
 * loopback test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using log4net;

using PRIRONOR.DaVinci.Base.FileSystem;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest
{
    public class SdCardTest
    {
        /// <summary>
        /// 2,097,152 bytes is 2 × 1024 × 1024, written and read whole in each round.
        /// </summary>
        private const int PatternLength = 2097152;
        private static readonly ILog Log = LogManager.GetLogger(typeof (SdCardTest));
        /// <summary>
        /// If StartTest runs again while an earlier thread is still looping, the new thread waits
        /// here until the earlier one leaves its loop, so two threads never run rounds on the test
        /// file at the same time.
        /// </summary>
        private readonly object readWriteLock = new object();
        
        private byte[] _writePattern;
        private volatile bool _keepWriting;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Rounds written since the last StartTest; _writeErrorCounter counts the rounds whose
        /// read-back did not match.
        /// </summary>
        private long _writeCounter;
        private long _writeErrorCounter;

        /// <summary>
        /// Occurs when the hardware is not available.
        /// </summary>
        public event EventHandler<HardwareUnavailableEventArgs> OnHardwareNotAvailable;

        /// <summary>
        /// Occurs when the transfer speed was changed.
        /// </summary>
        public event EventHandler<TransferRateChangedEventArgs> OnTransferSpeedChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="SdCardTest" /> class.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        public SdCardTest(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
            _writePattern = new byte[PatternLength];
            // The same cycle as the Ethernet pattern: byte values 32 to 126, repeating every 95
            // bytes.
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

        /// <summary>
        /// Starts the SD Card test.
        /// </summary>
        public void StartTest()
        {
            if(CheckDirectoryAvailability())
            {
                Log.Info("Ticks: " + DateTime.Now.Ticks + " Starting SD Card test");
                // The counters are reset before the thread starts, so the logged numbers cover
                // only this run.
                _writeCounter = 0;
                _writeErrorCounter = 0;
                _keepWriting = true;
                // The thread is not kept, so StopTest does not wait for it; the thread ends after
                // finishing its current round.
                var readWriteThread = new Thread(ReadWriteThread) {Priority = ThreadPriority.Lowest};
                readWriteThread.Start();
            }
            else
            {
                Log.Error("Ticks: " + DateTime.Now.Ticks + " SD Card not available!");
                if (OnHardwareNotAvailable != null)
                {
                    OnHardwareNotAvailable(this, new HardwareUnavailableEventArgs("SD Card", "Card not available."));
                }
            }
        }

        /// <summary>
        /// Stops the SD Card test.
        /// </summary>
        public void StopTest()
        {
            // Only clears the flag, so a round in progress still completes. The counters logged
            // here can therefore be lower than the ones logged when the thread leaves its loop.
            _keepWriting = false;
            Log.Info("Ticks: " + DateTime.Now.Ticks + " Stopping SD Card test.");
            LogWriteCounters();
        }
        
        private void ReadWriteThread()
        {
            lock (readWriteLock)
            {
                while (_keepWriting)
                {
                    try
                    {
                        // OpenOrCreate with a write from position 0 overwrites the same file each
                        // round. Every round writes PatternLength bytes, so the file keeps that
                        // length.
                        using (var fs = new FileStream(Path.Combine(_fileSystem.Catalog.TempDirectory, "ReadWriteTest"),
                            FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                        {
                            WriteData(fs);
                        }

                        // Reopened read-only after the write stream is disposed, so reading starts
                        // at the beginning of the file.
                        using (var fs = new FileStream(Path.Combine(_fileSystem.Catalog.TempDirectory, "ReadWriteTest"),
                                FileMode.Open, FileAccess.Read))
                        {
                            ReadData(fs);
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        if (OnHardwareNotAvailable != null)
                        {
                            OnHardwareNotAvailable(this, new HardwareUnavailableEventArgs("SD Card", "Can't write SD Card!"));
                        }
                        // Returning from inside the lock skips the leaving message and the counter
                        // log below.
                        return;
                    }
                    catch (IOException)
                    {
                        // A card removed or failing during a round ends the loop the same way.
                        if (OnHardwareNotAvailable != null)
                        {
                            OnHardwareNotAvailable(this, new HardwareUnavailableEventArgs("SD Card", "Can't access SD Card!"));
                        }
                        return;
                    }
                }
            }
            Log.Info("Ticks: " + DateTime.Now.Ticks + " Leaving SD Card write loop.");
            LogWriteCounters();
        }

        private void WriteData(FileStream fs)
        {
            var watch = new Stopwatch();
            watch.Start();
            // Flush falls inside the timed span, so the write time includes flushing the stream's
            // buffer.
            fs.Write(_writePattern, 0, PatternLength);
            fs.Flush();
            watch.Stop();
            // The round is counted once the write succeeds, before the data is read back.
            _writeCounter++;
            ReadWriteSpeedChanged(watch.ElapsedMilliseconds, TransferDirection.Write);
        }

        private void ReadData(FileStream fs)
        {
            var watch = new Stopwatch();
            watch.Start();
            var readData = new byte[PatternLength];
            fs.Read(readData, 0, PatternLength);
            fs.Flush();
            watch.Stop();
            // The read rate is reported before the data is checked; a mismatch only increments
            // _writeErrorCounter.
            ReadWriteSpeedChanged(watch.ElapsedMilliseconds, TransferDirection.Read);
            if (!VerifySdWrite(readData))
            {
                _writeErrorCounter++;
            }
        }

        private void ReadWriteSpeedChanged(long measuredTime, TransferDirection direction)
        {
            // The rate is in bytes per second: 2,097,152 bytes in 500 ms gives 4,194,304. A 0 ms
            // time gives positive infinity.
            var transferRate = PatternLength/(measuredTime/1000.0);
            if (OnTransferSpeedChanged != null)
            {
                OnTransferSpeedChanged(this, new TransferRateChangedEventArgs(transferRate, direction));
            }
        }

        private bool VerifySdWrite(byte[] readData)
        {
            var isValid = true;
            // Stops at the first differing byte.
            for (int i = 0; i < PatternLength; i++)
            {
                if (readData[i] != _writePattern[i])
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        private void LogWriteCounters()
        {
            Log.Info(string.Concat("Ticks: ", DateTime.Now.Ticks, " Write Counter: ", _writeCounter, " Write error counter: ", _writeErrorCounter));
        }

        private bool CheckDirectoryAvailability()
        {
            // The card root must already exist; the temp directory is created when missing.
            if (!_fileSystem.Directory.Exists(_fileSystem.Catalog.InternalSdCardRoot))
            {
                return false;
            }

            if (!_fileSystem.Directory.Exists(_fileSystem.Catalog.TempDirectory))
            {
                try
                {
                    // Only UnauthorizedAccessException becomes false; any other exception from
                    // creating the directory reaches the caller of StartTest.
                    _fileSystem.Directory.CreateDirectory(_fileSystem.Catalog.TempDirectory);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Event arguments for the TransferRateChanged event.
    /// </summary>
    public class TransferRateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable once constructed. Both tests pass rates in bytes per second, each computed
        /// from a pattern length and a measured time.
        /// </summary>
        private readonly TransferDirection _transferDirection;
        private readonly double _transferRate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferRateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="transferRate">The measured transfer rate.</param>
        /// <param name="transferDirection">The transfer direction.</param>
        public TransferRateChangedEventArgs(double transferRate, TransferDirection transferDirection)
        {
            _transferRate = transferRate;
            _transferDirection = transferDirection;
        }

        /// <summary>
        /// Gets the transfer rate.
        /// </summary>
        /// <value>The transfer rate.</value>
        public double TransferRate
        {
            get { return _transferRate; }
        }

        /// <summary>
        /// Gets the transfer direction.
        /// </summary>
        /// <value>The transfer direction.</value>
        public TransferDirection Direction
        {
            get { return _transferDirection; }
        }
    }

    /// <summary>
    /// Event arguments thrown when hardware is not available.
    /// </summary>
    public class HardwareUnavailableEventArgs : EventArgs
    {
        /// <summary>
        /// Device is a short label, such as "SD Card" or "Ethernet", and Reason is a readable
        /// message; both are set only in the constructor.
        /// </summary>
        private string _device;
        private string _reason;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareUnavailableEventArgs" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="reason">The reason.</param>
        public HardwareUnavailableEventArgs(string device, string reason)
        {
            _device = device;
            _reason = reason;
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        public string Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Gets the reason.
        /// </summary>
        /// <value>The reason.</value>
        public string Reason
        {
            get { return _reason; }
        }
    }
}
