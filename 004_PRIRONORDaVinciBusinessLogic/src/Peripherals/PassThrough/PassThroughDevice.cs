/*
 * Bridges a USB-attached serial device to the rest of the program. Settings such as baud rate,
 * data bits, parity, stop bits, handshake, end-of-line, enable flag and character set are read
 * from and written to the peripheral's database entity, falling back to defaults when a column is
 * null, and each real change is recorded through RegisterChange. On reconnect a virtual serial
 * port is built through a replaceable factory and its DataReceived event is hooked; replacing or
 * clearing the SerialPort property releases the previous port. Outgoing text is queued on one
 * worker and its outcome raised as MessageSent, while incoming data is queued on another worker,
 * buffered and split into lines raised as MessageReceived.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough {
    /// <summary>
    /// Implements IPassThroughDevice on top of Peripheral; every persisted setting lives in Entity,
    /// and both worker dispatchers are given the predicate !IsAttached.
    /// </summary>
    public class PassThroughDevice: Peripheral, IPassThroughDevice {
        #region Fields
        private const int DefaultBaudrate = 9600;
        private const int DefaultBits = 8;
        private const Parity DefaultParity = Parity.None;
        private const StopBits DefaultStopBits = StopBits.One;
        private const Handshake DefaultHandshake = Handshake.XOnXOff;
        private const EndOfLine DefaultEndOfLine = EndOfLine.None;
        private const CharacterSet DefaultCharacterSet = CharacterSet.Ascii;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(PassThroughDevice));

        /// <summary>
        /// Current port; assign it only through SerialPort so that the port being replaced is
        /// closed, unhooked and disposed.
        /// </summary>
        private IVirtualSerialPort _serialPort;
        /// <summary>
        /// Holds received text across DataReceived calls until a NewLine sequence completes a
        /// message; the initial capacity of 512 is not a limit.
        /// </summary>
        private readonly StringBuilder _receiveBuffer;
        /// <summary>
        /// Null until a factory is assigned, in which case VirtualSerialPortFactory falls back to
        /// CreateVirtualSerialPort.
        /// </summary>
        private Func<IVirtualSerialPort> _virtualSerialPortFactory;
        /// <summary>
        /// Sends run on the worker resolved as "BlockableBusinessWorker", receives on the one
        /// resolved as "BusinessWorker".
        /// </summary>
        private readonly WorkerDispatcher _sendDispatcher;
        private readonly WorkerDispatcher _receiveDispatcher;
        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _disposed;
        #endregion

        #region Properties

        /// <summary>
        /// Serial port for communication.
        /// </summary>
        private IVirtualSerialPort SerialPort {
            get { return _serialPort; }
            // A different port, or null, is stored before the old one is released, so the field
            // never refers to a port that is being disposed; assigning the same instance does
            // nothing.
            set {
                if(value != _serialPort) {
                    IVirtualSerialPort serialPortBefore = _serialPort;
                    _serialPort = value;
                    Release(serialPortBefore);
                }
            }
        }

        #endregion

        #region Constructor 
        /// <summary>
        /// Initializes a new instance of the <see cref="PassThroughDevice"/> class.
        /// </summary>
        /// <param name="entity">The device entity which encapsulates database information.</param>
        internal PassThroughDevice(PeripheralEntity entity)
            : base(entity) {
            // Workers are resolved by name from the service locator at construction, so both
            // registrations must exist before a device is created.
            IWorker sendWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
            IWorker receiveWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            _sendDispatcher = new WorkerDispatcher(sendWorker, () => !IsAttached);
            _receiveDispatcher = new WorkerDispatcher(receiveWorker, () => !IsAttached);
            _receiveBuffer = new StringBuilder(512);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// When overridden in a derived class, connects to the device.
        /// </summary>
        protected override bool OnReconnect() {
            // Locking the instance keeps reconnect and disconnect from interleaving port creation
            // and release. Only the USB connection type is handled; any other returns false
            // without touching the port.
            lock(this) {
                if(ConnectionType != ConnectionType.Usb) {
                    return false;
                }

                // A port is built only when the USB device is plugged and a FriendlyName is known,
                // otherwise the result is false. Assigning SerialPort releases any earlier port
                // before the handler is attached to the new one.
                if(IsUsbPlugged(this) && !String.IsNullOrEmpty(FriendlyName)) {
                    try {
                        SerialPort = VirtualSerialPortFactory();
                        SerialPort.DataReceived += SerialPortOnDataReceived;
                        return true;
                    } catch(IOException exception) {
                        Logger.WarnFormat("Unable to create and open serial port {0}: {1}, {2}", FriendlyName, exception.GetType().Name, exception.Message);
                    }
                }
                
                return false;
            }
        }

        /// <summary>
        /// When overridden in a derived class, releases the connection with the device.
        /// </summary>
        protected override void OnDisconnect() {
            lock(this) {
                // Setting null releases the current port: close if open, unhook DataReceived,
                // dispose.
                SerialPort = null;
            }
        }
        #endregion

        #region Usb-specific part of peripheral device
        public int VendorId {
            // Returns Int32.MinValue when the entity stores no vendor id; ProductId does the same.
            get { return Entity.UsbVendorId ?? Int32.MinValue; }
        }

        public int ProductId {
            get { return Entity.UsbProductId ?? Int32.MinValue; }
        }

        public string SerialNumber {
            get { return Entity.UsbSerialNumber; }
        }
        #endregion

        #region RS232 communication
        /// <summary>
        /// Gets or sets the baudrate for communication between Da Vinci and device.
        /// </summary>
        public int Baudrate {
            get { return Entity.Rs232BaudRate ?? DefaultBaudrate; }
            set {
                // Compares against the effective value, so setting 9600 on a null column stores
                // nothing and records no change; the check runs before the entity is written.
                int baudrateBefore = Baudrate;
                if(value != baudrateBefore) {
                    CheckBaudrate(value);
                    Entity.Rs232BaudRate = value;
                    RegisterChange("Baudrate", baudrateBefore, value);
                }
            }
        }

        public int Bits {
            get { return Entity.Rs232Bits ?? DefaultBits; }
            private set {
                int bitsBefore = Bits;
                if(value != bitsBefore) {
                    CheckDataBits(value);
                    Entity.Rs232Bits = value;
                    RegisterChange("Bits", bitsBefore, value);
                }
            }
        }

        public Parity Parity {
            // A null column reads as Parity.None; the stored integer is cast back to the enum.
            get { return Entity.Rs232Parity.HasValue ? (Parity)Entity.Rs232Parity : Parity.None; }
            private set {
                Parity parityBefore = Parity;
                if(value != parityBefore) {
                    CheckParity(value);
                    Entity.Rs232Parity = (Int32)value;
                    RegisterChange("Parity", parityBefore, value);
                }
            }
        }

        public Rs232Mode Mode {
            get {
                // Maps the Bits/Parity pair to a mode: 7 bits with Even, None or Odd parity, or 8
                // bits with no parity. Any other pair, such as 8 bits with Even parity or 6 bits,
                // falls through to the exception.
                switch(Bits) {
                    case 7:
                        switch(Parity) {
                            case Parity.Even: return Rs232Mode.Even7;
                            case Parity.None: return Rs232Mode.No7;
                            case Parity.Odd: return Rs232Mode.Odd7;
                        }
                        break;
                    case 8:
                        if(Parity == Parity.None)
                            return Rs232Mode.No8;
                        break;
                }
                throw new InvalidOperationException("Rs232 configuration contains invalid data!");
            }
            // Writes Bits before Parity, each through its own setter, so each field that changes
            // gets its own entry; going from No8 to Even7 records Bits 8 to 7 and then Parity None
            // to Even.
            set {
                switch(value) {
                    case Rs232Mode.Even7:
                        Bits = 7;
                        Parity = Parity.Even;
                        break;
                    case Rs232Mode.No7:
                        Bits = 7;
                        Parity = Parity.None;
                        break;
                    case Rs232Mode.No8:
                        Bits = 8;
                        Parity = Parity.None;
                        break;
                    case Rs232Mode.Odd7:
                        Bits = 7;
                        Parity = Parity.Odd;
                        break;
                    default:
                        throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "Rs232Mode '{0}' is not supported.", value));
                }
            }
        }

        public StopBits StopBits {
            get { return Entity.Rs232StopBits.HasValue ? (StopBits)Entity.Rs232StopBits : StopBits.One; }
            set {
                StopBits bitsBefore = StopBits;
                if(value != bitsBefore) {
                    CheckStopBits(value);
                    Entity.Rs232StopBits = (Int32)value;
                    RegisterChange("StopBits", bitsBefore, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rs232 handshake.
        /// </summary>
        public Handshake Handshake {
            get { return Entity.Rs232Handshake.HasValue ? (Handshake)Entity.Rs232Handshake : Handshake.XOnXOff; }
            set {
                Handshake before = Handshake;
                if(value != before) {
                    CheckHandshake(value);
                    Entity.Rs232Handshake = (int)value;
                    RegisterChange( "Handshake", before, value);
                }
            }
        }
        #endregion

        #region EOL, transmission
        public EndOfLine EndOfLine {
            // EndOfLine, IsEnabled and CharacterSet are stored without any validity check.
            get { return Entity.EndOfLine.HasValue ? (EndOfLine)Entity.EndOfLine : EndOfLine.None; }
            set {
                EndOfLine pendingValue = EndOfLine;
                if(value != pendingValue) {
                    Entity.EndOfLine = (Int32)value;
                    RegisterChange("EndOfLine", pendingValue, value);
                }
            }
        }

        public bool IsEnabled {
            // A null column counts as enabled.
            get { return Entity.IsEnabled ?? true; }
            set {
                bool pendingValue = IsEnabled;
                if(value != pendingValue) {
                    Entity.IsEnabled = value;
                    // Unlike the other settings, passes true as the fourth RegisterChange
                    // argument.
                    RegisterChange("IsEnabled", pendingValue, value, true);
                }
            }
        }

        public CharacterSet CharacterSet {
            get { return Entity.CharacterSet.HasValue ? (CharacterSet)Entity.CharacterSet : CharacterSet.Ascii; }
            set {
                CharacterSet pendingValue = CharacterSet;
                if(value != pendingValue) {
                    Entity.CharacterSet = (Int32)value;
                    RegisterChange("CharacterSet", pendingValue, value);
                }
            }
        }
        #endregion

        #region Transmission
        public event EventHandler<MessageSentEventArgs> MessageSent;

        public void SendToDevice(string message) {
            // Both checks run on the caller's thread before anything is queued; the write happens
            // later on the send worker, and its outcome arrives only through MessageSent.
            ParameterHelper.ThrowIfNull(SerialPort, "SerialPort");
            ParameterHelper.ThrowIfNull(message, "message");

            _sendDispatcher.DispatchToWorker(() => SendMessageToDevice(message));
        }

        private void SendMessageToDevice(string message) {
            try {
                // SerialPort is read when the queued action runs, not when it was queued, so the
                // write goes to whichever port is current at that moment.
                SerialPort.WriteLine(message);
                SendMessageSentNotification(MessageSentEvent.SendOk);
            } catch(TimeoutException) {
                SendMessageSentNotification(MessageSentEvent.SendTimeout);
            } catch(InvalidOperationException) {
                SendMessageSentNotification(MessageSentEvent.SendNotOk);
            }
        }

        private void SendMessageSentNotification(MessageSentEvent eventArg) {
            // Raised on the send worker's thread, not on the thread that called SendToDevice.
            if(MessageSent != null) {
                MessageSent(this, new MessageSentEventArgs(eventArg));
            }
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        private void SerialPortOnDataReceived(object sender, SerialDataReceivedEventArgs e) {
            // The serial port's event only queues the read; reading and splitting happen on the
            // receive worker.
            _receiveDispatcher.DispatchToWorker(ReceiveMessageFromDevice);
        }

        private void ReceiveMessageFromDevice() {
            // Takes whatever text has arrived, which may be part of a line or several lines at
            // once.
            var received = SerialPort.ReadExisting();

            Logger.DebugFormat("Received Message from device {0}: {1}", Name, received);

            _receiveBuffer.Append(received);

            // Emits one complete line per pass and keeps the rest. With NewLine "\n", a buffer
            // "AB\nCD\nE" raises "AB", then "CD", and leaves "E" waiting for more data.
            while(_receiveBuffer.ToString().Contains(SerialPort.NewLine)) {
                string currentBufferText = _receiveBuffer.ToString();
                int position = currentBufferText.IndexOf(SerialPort.NewLine, StringComparison.Ordinal);

                // only the first message is send, the remaining ones is appended to the buffer
                string messageText = currentBufferText.Substring(0, position);
                SendMessageReceivedNotification(messageText.Replace(SerialPort.NewLine, String.Empty));

                // The buffer is rebuilt from the text after the separator so the loop condition
                // sees only unprocessed data.
                _receiveBuffer.Length = 0;
                _receiveBuffer.Append(currentBufferText.Substring(position + SerialPort.NewLine.Length));
            }
        }

        /// <summary>
        /// Sends the data, which device returns to assigned peripherals in PassThroughDevice class.
        /// </summary>
        /// <param name="messageLine">Line of code, which needs to be send.</param>
        private void SendMessageReceivedNotification(string messageLine) {
            Logger.DebugFormat("Sending complete received message from device {0}: {1}", Name , messageLine);

            if(MessageReceived != null) {
                // Raised on the receive worker's thread, once per completed line, with the
                // separator removed.
                MessageReceived(this, new MessageReceivedEventArgs(messageLine));
            }
        }
        #endregion

        public Func<IVirtualSerialPort> VirtualSerialPortFactory {
            // Without an assigned factory, each read returns a new lambda calling
            // CreateVirtualSerialPort for this device; the setter checks the new factory for null.
            get { return _virtualSerialPortFactory ?? (() => CreateVirtualSerialPort(this)); }
            set {
                ParameterHelper.ThrowIfNull(value, "value");
                _virtualSerialPortFactory = value;
            }
        }

        #region Static methods
        /// <summary>
        /// Only name, USB ids, type and connection are set, so every RS232, end-of-line and
        /// character-set setting reads its default until changed.
        /// </summary>
        internal static Peripheral CreateUsbDevice(int vendorId, int productId, string serialNumber) {
            PeripheralEntity entity = new PeripheralEntity {
                Name = LocalizationHelper.Translate("{PassThroughDeviceDefaultName}"),
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.PassThrough,
                ConnectionType = (int)ConnectionType.Usb
            };
            return new PassThroughDevice(entity);
        }
        #endregion

        #region dispose

        protected override void Dispose(bool disposing) {
            // Guarded by _disposed so a second Dispose call does nothing.
            if(_disposed) {
                return;
            }

            _disposed = true;

            if(disposing) {
                // The port is released only on the disposing path; base.Dispose runs either way.
                Release(SerialPort);
            }

            base.Dispose(disposing);
        }

        private void Release(IVirtualSerialPort virtualSerialPort) {
            if(virtualSerialPort == null) {
                return;
            }

            // Closes only an open port, then detaches the handler before disposing so no further
            // data events reach this device. An IOException at any step is logged and the
            // remaining steps are skipped.
            try {
                if(virtualSerialPort.IsOpen) {
                    virtualSerialPort.Close();
                }
                virtualSerialPort.DataReceived -= SerialPortOnDataReceived;
                virtualSerialPort.Dispose();
            } catch(IOException exception) {
                Logger.WarnFormat("Error releasing virtual serial port: {0}: {1}, {2}", FriendlyName, exception.GetType().Name, exception.Message);
            }
        }
        #endregion dispose
    }
}
