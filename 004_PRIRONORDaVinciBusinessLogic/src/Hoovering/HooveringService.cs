/*
 * Bridges a client SICS connection to a DLC serial port: commands from the client are written to
 * the DLC as text lines, and bytes arriving from the DLC are copied back to the client. Plug and
 * unplug notifications from the peripheral manager run on the business worker and set or clear the
 * DLC port. StartHoovering then binds a client port and sets the running flag. The first
 * SendCommand after that opens the port, attaches the receive handler and writes an XM0000 line
 * whose reply is marked to be hidden. Received data is forwarded on the output worker with leading
 * XM0000 and "I4 A " reply lines stripped, and StopHoovering writes the locking XM0000 line and
 * closes the port.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.Hoovering
{
    public class HooveringService : IHooveringService, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Subscribes to DLC plug events right away; Dispose removes the subscription.
        /// </summary>
        public HooveringService(IPeripheralManager peripheralManager, IWorker outputWorker, IWorker businessWorker)
        {
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _outputWorker = outputWorker.ThrowIfNull("outputWorker");
            _businessWorker = businessWorker.ThrowIfNull("businessWorker");

            _peripheralManager.DlcInfo += PeripheralManagerOnDlcInfo;
        }

        #endregion

        #region Implementation of IHooveringService

        /// <summary>
        /// Three cases under the lock. The same client restarts a stopped session and forces
        /// re-initialization on the next SendCommand. A different client replaces the current one
        /// but leaves the running and initialized flags as they are. With no client yet, a known
        /// DLC port is required. Returns false only when no client is bound and no DLC port is
        /// known.
        /// </summary>
        public bool StartHoovering(IWritableSicsPort clientPort)
        {
            lock (_portsLock)
            {
                if (_clientPort == clientPort)
                {
                    Logger.Info("Hoover is already started with this clientPort");
                    if (!_hooveringIsRunning)
                    {
                        _hooveringIsRunning = true;
                        _dlcPortInitialized = false;
                    }
                    return true;
                }

                if (_clientPort != null)
                {
                    Logger.Warn("Hoovering was started on another connection. ClientPort changed");
                    _clientPort = clientPort;
                    return true;
                }

                if (_dlcSerialPort != null)
                {
                    _clientPort = clientPort;
                    _hooveringIsRunning = true;
                    _dlcPortInitialized = false;
                    return true;
                }
            }

            Logger.Warn("Tried to start hoovering but there is no connection to Dlc.");
            return false;
        }

        /// <summary>
        /// The locking line is sent and the port closed only when both a client and a DLC port
        /// exist; clearing the initialized flag makes the next SendCommand reconnect.
        /// </summary>
        public void StopHoovering()
        {
            lock (_portsLock)
            {
                if (_clientPort != null && _dlcSerialPort != null)
                {
                    DisconnectDlc();
                }
                _clientPort = null;
            }
            _hooveringIsRunning = false;
            _dlcPortInitialized = false;

            Logger.Debug("Hoovering is stopped.");
        }

        /// <summary>
        /// Initialization is lazy: the first call after a start or replug runs ConnectDlc. If there
        /// is no DLC port or it fails, the client binding is dropped, so StartHoovering must be
        /// called again. Initialization runs even when hoovering is not running, but the command is
        /// only written while running.
        /// </summary>
        public bool SendCommand(SicsCommand command)
        {
            lock (_portsLock)
            {
                if (!_dlcPortInitialized)
                {
                    if (_dlcSerialPort != null && ConnectDlc())
                    {
                        Logger.Debug("DLC port initialized.");
                    }
                    else
                    {
                        Logger.Debug("Cannot initialize DLC port.");
                        _clientPort = null;
                        return false;
                    }
                }

                if (_dlcSerialPort != null && _hooveringIsRunning && _dlcPortInitialized)
                {
                    if(!_dlcSerialPort.IsOpen)
                        _dlcSerialPort.Open();

                    // Name and arguments are joined by one space using invariant culture, e.g.
                    // name "X" with arguments "1" gives "X 1".
                    _dlcSerialPort.WriteLine( string.Format(CultureInfo.InvariantCulture, "{0} {1}", command.CommandName, command.CommandArguments));
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Others methods

        /// <summary>
        /// Opens the port if needed and marks it initialized before writing the XM0000 line, so the
        /// receive handler strips that reply rather than forwarding it. Failures of the two caught
        /// kinds return false, and SendCommand then drops the client.
        /// </summary>
        private bool ConnectDlc()
        {
            try
            {
                if (!_dlcSerialPort.IsOpen)
                    _dlcSerialPort.Open();

                // Attached on every successful connect, after removing any earlier attachment.
                // The lock reply also detaches it.
                _dlcSerialPort.DataReceived -= DlcPortOnDataReceived;
                _dlcSerialPort.DataReceived += DlcPortOnDataReceived;
                _dlcPortInitialized = true;

                _hideXm0000Answer = true;
                // Keeps the receive handler from closing the port when this reply arrives.
                _closePortAfterReceivedXm0000Answer = false;
                _dlcSerialPort.WriteLine("XM0000 4713");
                Logger.Debug("XM commands are unlocked.");
                return true;
            }
            catch (InvalidOperationException)
            {
                Logger.Warn("The DLC port is not open.");
            }
            catch (TimeoutException)
            {
                Logger.Warn("The operation did not complete before the time-out period ended.");
            }

            Logger.Debug("Could not lock/unlock XM commands.");
            return false;
        }

        /// <summary>
        /// Both flags are set before writing so that a reply the handler still reads is stripped
        /// and triggers close and detach; the port is also closed here directly.
        /// </summary>
        private void DisconnectDlc()
        {
            try
            {
                if (!_dlcSerialPort.IsOpen)
                    _dlcSerialPort.Open();

                _hideXm0000Answer = true;
                _closePortAfterReceivedXm0000Answer = true;
                _dlcSerialPort.WriteLine("XM0000 0");
                Logger.Debug("XM commands are locked.");

                _dlcSerialPort.Close();
            }
            catch (InvalidOperationException)
            {
                Logger.Warn("The DLC port is not open.");
            }
            catch (TimeoutException)
            {
                Logger.Warn("The operation did not complete before the time-out period ended.");
            }
            
        }

        #endregion

        #region Events

        /// <summary>
        /// Work is queued to the business worker. A plug stores the new port and marks the I4 reply
        /// for hiding; an unplug clears the port and stops the session. Either way the running flag
        /// ends false, so StartHoovering must be called again after a replug.
        /// </summary>
        private void PeripheralManagerOnDlcInfo(object sender, DlcInfoEventArgs args)
        {
            _businessWorker.DoTask(() =>
                {
                    if (args.Plugged)
                    {
                        Logger.Debug("Dlc is plugged.");
                        lock (_portsLock)
                        {
                            _dlcSerialPort = args.Port;
                        }
                        _hideI4Answer = true;
                    }
                    else
                    {
                        Logger.Error("Dlc is unplugged.");
                        lock (_portsLock)
                        {
                            _dlcSerialPort = null;
                        }
                        StopHoovering();
                    }

                    _hooveringIsRunning = false;
                });
        }

        /// <summary>
        /// Runs on the output worker. Port references are copied under the lock and then used
        /// outside it, so the lock is not held during reads and writes.
        /// </summary>
        private void DlcPortOnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            _outputWorker.DoTask(() =>
                {
                    IWritableSicsPort clientPort;
                    ISerialPort dlcSerialPort;

                    lock (_portsLock)
                    {
                        clientPort = _clientPort;
                        dlcSerialPort = _dlcSerialPort;
                    }

                    if (clientPort != null && dlcSerialPort != null)
                    {
                        try
                        {
                            if (_hooveringIsRunning)
                            {
                                // BytesToRead is taken once, then read in chunks of at most
                                // HooveringBufferSize: 1500 pending bytes give reads of 1024 then
                                // 476, stopping early if running turns false.
                                int bytesToRead = dlcSerialPort.BytesToRead;
                                bool firstRead = true;
                                do
                                {
                                    int bytesRead = dlcSerialPort.Read(_hooveringBuffer, 0, (bytesToRead < HooveringBufferSize) ? bytesToRead : HooveringBufferSize);
                                    bytesToRead -= bytesRead;

                                    // Trimming is tried only on the first chunk that is read while
                                    // a hide flag is set, so a reply is matched only at the start
                                    // of that chunk.
                                    if (firstRead)
                                    {
                                        if (_hideXm0000Answer || _hideI4Answer)
                                        {
                                            TrimDefaultAnswers(dlcSerialPort, ref _hooveringBuffer, ref bytesRead);
                                            firstRead = false;
                                        }
                                    }

                                    // A chunk fully consumed by trimming leaves bytesRead at 0,
                                    // and nothing is written.
                                    if (bytesRead > 0)
                                        clientPort.Write(_hooveringBuffer, 0, bytesRead);
                                }
                                while (_hooveringIsRunning && bytesToRead > 0);
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            Logger.Warn("The client or the DLC port is not open.");
                        }
                        catch (TimeoutException)
                        {
                            Logger.Warn("The operation did not complete before the time-out period ended or no bytes were read.");
                        }
                    }
                });
        }

        /// <summary>
        /// Repeatedly strips a leading XM0000 or "I4 A " line while a trim succeeds, so
        /// back-to-back replies are all removed. A line is removed only once its CR LF lies within
        /// bufferSize.
        /// </summary>
        private void TrimDefaultAnswers(ISerialPort dlcSerialPort, ref byte[] buffer, ref int bufferSize)
        {
            bool goOn;
            byte[] xm0000 = Encoding.ASCII.GetBytes("XM0000");
            byte[] answerI4 = Encoding.ASCII.GetBytes("I4 A ");
            do
            {
                goOn = false;
                if (_hideXm0000Answer && ByteArrayStartsWith(buffer, xm0000))
                {
                    goOn = TrimFirstLine(ref buffer, ref bufferSize);

                    // After the locking reply the port is closed and the handler detached, and the
                    // method returns without checking for an I4 line.
                    if (_closePortAfterReceivedXm0000Answer)
                    {
                        dlcSerialPort.Close();
                        dlcSerialPort.DataReceived -= DlcPortOnDataReceived;
                        return;
                    }
                }
                if (_hideI4Answer && ByteArrayStartsWith(buffer, answerI4))
                {
                    goOn = TrimFirstLine(ref buffer, ref bufferSize);
                }
            }
            while (goOn);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Removes bytes up to and including the first CR LF by shifting the rest to the front and
        /// zeroing the vacated tail. Example: bufferSize 20 with CR LF at index 10 removes 12
        /// bytes, moves 8 bytes to positions 0..7, zeroes 8..19 and leaves bufferSize 8.
        /// </summary>
        private static bool TrimFirstLine(ref byte[] buffer, ref int bufferSize)
        {
            if (bufferSize <= 0)
                return false;

            // Locate scans the whole array, not just the first bufferSize bytes, so a match past
            // the valid data is ignored.
            int index = Locate(buffer, new[] { (byte)13, (byte)10 });
            // If the first CR LF lies beyond the valid bytes, nothing is removed and false is
            // returned.
            if (index != -1 && index + 2 <= bufferSize)
            {
                int oldBufferSize = bufferSize;
                bufferSize -= (index + 2);
                Buffer.BlockCopy(buffer, index + 2, buffer, 0, bufferSize);
                for (int i = oldBufferSize - (index + 2); i < oldBufferSize; i++)
                    Buffer.SetByte(buffer, i, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first index at which candidate occurs, or -1 when it is not found or the
        /// inputs fail IsEmptyLocate.
        /// </summary>
        private static int Locate(byte[] self, byte[] candidate)
        {
            if (IsEmptyLocate(self, candidate))
                return -1;

            for (int i = 0; i < self.Length; i++)
                if (IsMatch(self, i, candidate))
                    return i;
            return -1;
        }

        private static bool IsMatch(byte[] array, int position, byte[] candidate)
        {
            // Rejects a match that would run past the end of the array.
            if (candidate.Length > (array.Length - position))
                return false;

            for (int i = 0; i < candidate.Length; i++)
                if (array[position + i] != candidate[i])
                    return false;

            return true;
        }

        private static bool IsEmptyLocate(byte[] array, byte[] candidate)
        {
            // True for null or empty inputs, or for a candidate longer than the array.
            return array == null || candidate == null || array.Length == 0 || candidate.Length == 0 || candidate.Length > array.Length;
        }

        /// <summary>
        /// Compares against the start of the whole array, however many bytes are valid; false when
        /// the array is shorter than the prefix.
        /// </summary>
        private static bool ByteArrayStartsWith(byte[] byteArray, byte[] subByteArray)
        {
            if (byteArray.Length < subByteArray.Length)
            {
                return false;
            }

            for (int index = 0; index < subByteArray.Length; index++)
            {
                if (subByteArray[index] != byteArray[index])
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Runs once; later calls do nothing. Stopping first locks and closes the DLC port, then
        /// the plug subscription is removed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    StopHoovering();
                    _peripheralManager.DlcInfo -= PeripheralManagerOnDlcInfo;
                }

                _disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(HooveringService));

        /// <summary>
        /// Caps a single serial read and sets the size of _hooveringBuffer.
        /// </summary>
        private const int HooveringBufferSize= 1024;

        private readonly IWorker _outputWorker;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Guards _clientPort and _dlcSerialPort; SendCommand also holds it while initializing and
        /// writing.
        /// </summary>
        private readonly object _portsLock = new object();

        private readonly IPeripheralManager _peripheralManager;
        private IWritableSicsPort _clientPort;
        private ISerialPort _dlcSerialPort;
        
        /// <summary>
        /// Set when an XM0000 line is written; the receive handler then strips a leading XM0000
        /// reply.
        /// </summary>
        private bool _hideXm0000Answer;
        /// <summary>
        /// When set, the stripped XM0000 reply closes the DLC port and detaches the receive
        /// handler.
        /// </summary>
        private bool _closePortAfterReceivedXm0000Answer;
        /// <summary>
        /// Set on plug; makes the receive handler strip a leading "I4 A " line.
        /// </summary>
        private bool _hideI4Answer;
        private bool _hooveringIsRunning;
        /// <summary>
        /// False makes the next SendCommand run ConnectDlc first.
        /// </summary>
        private bool _dlcPortInitialized;
        private bool _disposedValue;
        /// <summary>
        /// Scratch buffer for relayed bytes, used only inside the output worker task and trimmed in
        /// place.
        /// </summary>
        private byte[] _hooveringBuffer = new byte[HooveringBufferSize];
        #endregion
    }
}
