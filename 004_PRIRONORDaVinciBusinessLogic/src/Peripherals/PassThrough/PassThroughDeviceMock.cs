/*
 * Implements the pass-through device interface without any serial port, keeping the same
 * entity-backed RS232, end-of-line, enable and character-set settings as the real device, with the
 * same defaults and change recording. Reconnect always succeeds and disconnect does nothing. Text
 * given to SendToDevice is appended to an in-memory log, readable through Message, and reported at
 * once as SendOk. ReceiveFromDevice lets a caller inject an incoming line that is raised as
 * MessageReceived. Reads and writes of the log lock on the StringBuilder itself.
 */
using System;
using System.Text;
using PRIRONOR.DaVinci.Database;
using System.IO.Ports;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough {
    public class PassThroughDeviceMock: Peripheral, IPassThroughDevice {

        #region Fields
        private const int DefaultBaudrate = 9600;
        private const int DefaultBits = 8;
        private const Parity DefaultParity = Parity.None;
        private const StopBits DefaultStopBits = StopBits.One;
        private const Handshake DefaultHandshake = Handshake.XOnXOff;
        private const EndOfLine DefaultEndOfLine = EndOfLine.None;
        private const CharacterSet DefaultCharacterSet = CharacterSet.Ascii;

        /// <summary>
        /// Sent messages, one per line, kept until ClearMessage starts a new builder.
        /// </summary>
        private StringBuilder _messageText = new StringBuilder();
        #endregion

        #region Constructor
        public PassThroughDeviceMock(PeripheralEntity entity)
            : base(entity) {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// When overridden in a derived class, connects to the device.
        /// </summary>
        protected override bool OnReconnect() {
            // Reports a successful connection without opening anything.
            return true;
        }

        /// <summary>
        /// When overridden in a derived class, releases the connection with the device.
        /// </summary>
        protected override void OnDisconnect() {
        }

        /// <summary>
        /// Holds nothing of its own to release and defers to the base.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
        #endregion

        #region PassThrough Mock specific Methods
        /// <summary>
        /// Unlike the real device's factory, writes every RS232, end-of-line and character-set
        /// column explicitly with the defaults, and uses the name as both the display name and the
        /// USB serial number.
        /// </summary>
        public static PassThroughDeviceMock CreateUsbDevice(string name) {
            PeripheralEntity entity = new PeripheralEntity {
                Name = name,
                UsbVendorId = 0xEB8,
                UsbProductId = 0,
                UsbSerialNumber = name,
                Rs232BaudRate = DefaultBaudrate,
                Rs232Bits = DefaultBits,
                Rs232Parity = (Int32)DefaultParity,
                Rs232StopBits = (Int32)DefaultStopBits,
                Rs232Handshake = (Int32)DefaultHandshake,
                EndOfLine = (Int32)DefaultEndOfLine,
                CharacterSet = (Int32)DefaultCharacterSet,
                PeripheralType = (int)PeripheralType.PassThrough,
                ConnectionType = (int)ConnectionType.Usb,
                Model = 42,
            };
            return new PassThroughDeviceMock(entity);
        }

        public string Message {
            get {
                // Locks the builder that SendToDevice appends to and returns a string copy of
                // everything sent since the last ClearMessage.
                lock(_messageText) {
                    return _messageText.ToString();
                }
            }
        }

        #endregion

        #region Usb-specific part of peripheral device
        public int VendorId {
            // A missing id reads as 0 here, whereas the real device returns Int32.MinValue.
            get { return !Entity.UsbVendorId.HasValue ? 0 : Entity.UsbVendorId.Value; }
        }

        public int ProductId {
            get { return !Entity.UsbProductId.HasValue ? 0 : Entity.UsbProductId.Value; }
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
                // Same rules as the real device: default 9600, check before write, and
                // RegisterChange only when the effective value changes.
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
        /// <summary>
        /// Gets or sets rs232 current mode.
        /// </summary>
        public Rs232Mode Mode {
            get {
                // Derived from Bits and Parity: 7 bits with Even, None or Odd parity, or 8 bits
                // with None; any other pair, such as 7 bits with Mark parity, throws.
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
            set {
                // Sets Bits first, then Parity, so switching from No8 to Odd7 records two separate
                // changes.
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
                var before = Handshake;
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
            // A null column counts as enabled, and changes pass the extra true argument, as in the
            // real device.
            get { return Entity.IsEnabled ?? true; }
            set {
                bool pendingValue = IsEnabled;
                if(value != pendingValue) {
                    Entity.IsEnabled = value;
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

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public void ClearMessage() {
            lock(_messageText) {
                // Starts a new empty log; earlier text is dropped.
                _messageText = new StringBuilder();
            }
        }

        /// <summary>
        /// Raises MessageReceived synchronously on the caller's thread with the text unchanged; no
        /// buffering or line splitting happens here.
        /// </summary>
        public void ReceiveFromDevice(string message) {
            if(MessageReceived != null) {
                MessageReceived(this, new MessageReceivedEventArgs(message));
            }
        }

        public void SendToDevice(string message) {
            // AppendLine adds a line break after each message, so sending "A" and then "B" makes
            // Message "A", newline, "B", newline.
            lock(_messageText) {
                _messageText.AppendLine(message);
            }
            // Always reports SendOk, synchronously and after the log is updated, so a MessageSent
            // handler already finds the message in Message.
            if(MessageSent != null) {
                MessageSent(this, new MessageSentEventArgs(MessageSentEvent.SendOk));
            }
        }
        #endregion
    }
}
