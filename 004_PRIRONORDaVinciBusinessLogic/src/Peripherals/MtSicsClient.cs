/*
 * Represents a SICS client peripheral whose settings live in a PeripheralEntity. Every USB, RS232
 * and end-of-line property reads from and writes to that entity, and falls back to a default when
 * the stored column is null. OnReconnect opens a virtual serial port and wraps it, together with
 * the EndOfLine setting, into one writable SICS port. It then hands that same port to a newly
 * built SICS server and to a continuous-mode server. OnDisconnect disposes the server, the
 * continuous-mode server and the port in that order and drops the references; both methods run
 * under a lock on the instance. CreateUsbDevice builds a client for a newly detected USB device
 * with every RS232 value stored explicitly.
 */
using System;
using System.IO.Ports;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication.Serial;
using log4net;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// This class holds the configuration for a PRIRONOR-Sics Client.
    /// </summary>
    public class MtSicsClient : Peripheral, IMtSicsClient
    {
        /// <summary>
        /// Takes the open serial port and the EndOfLine value and returns the writable port that
        /// both servers share for one connection.
        /// </summary>
        private readonly Factory<ISerialPort, EndOfLine, IWritableSicsPort> _writableSicsPortFactory;

        /// <summary>
        /// Builds the SICS server from a display name and the writable port; it is invoked once per
        /// successful reconnect.
        /// </summary>
        private readonly PeripheralManager.MtSicsServerFactory _mtSicsServerFactory;

        private readonly Factory<IWritableSicsPort, IContinuousModeServer> _continuousModeServerFactory;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(MtSicsClient));

        /// <summary>
        /// This field and the two below are assigned in OnReconnect and cleared in OnDisconnect, so
        /// they are null while disconnected; the shown code reads and writes them only under the
        /// instance lock.
        /// </summary>
        private MtSicsServer.IMtSicsServer _mtSicsServer;

        private IContinuousModeServer _continuousModeServer;

        private VirtualSerialPort _serialPort;

        internal MtSicsClient(PeripheralEntity entity, Factory<ISerialPort, EndOfLine, IWritableSicsPort> writableSicsPortFactory, PeripheralManager.MtSicsServerFactory mtSicsServerFactory, Factory<IWritableSicsPort, IContinuousModeServer> continuousModeServerFactory)
            : base(entity)
        {
            // Each factory is checked here at construction, before any reconnect can use it.
            _writableSicsPortFactory = writableSicsPortFactory.ThrowIfNull("writableSicsPortFactory");
            _mtSicsServerFactory = mtSicsServerFactory.ThrowIfNull("mtSicsServerFactory");
            _continuousModeServerFactory = continuousModeServerFactory.ThrowIfNull("continuousModeServerFactory");
        }

        /// <summary>
        /// Connects to the peripheral.
        /// </summary>
        protected override bool OnReconnect()
        {
            // OnReconnect and OnDisconnect lock on the same instance, so a connect and a
            // disconnect cannot interleave their updates to the three connection fields.
            lock (this)
            {
                // Connects only when the client is configured as RS232-and-USB, its USB device is
                // plugged in and FriendlyName is non-empty; any other combination returns false
                // without touching the connection fields.
                if (ConnectionType == ConnectionType.Rs232AndUsb &&
                    IsUsbPlugged(this) &&
                    !string.IsNullOrEmpty(FriendlyName))
                {
                    // Only an IOException from creating the port is caught; it is logged as a
                    // warning and the reconnect reports failure before any server is built.
                    try
                    {
                        _serialPort = CreateVirtualSerialPort(this);
                    }
                    catch (System.IO.IOException exception)
                    {
                        Logger.WarnFormat("Unable to create and open serial port {0}: {1}, {2}", FriendlyName, exception.GetType().Name, exception.Message);
                        return false;
                    }

                    // EndOfLine is read once here and passed by value, so a later change to it
                    // takes effect only on the next reconnect.
                    var writableSicsPort = _writableSicsPortFactory.Invoke(_serialPort, EndOfLine);

                    // The server name is the fixed prefix followed by the peripheral Name; for
                    // example, a peripheral named Scale 1 gives "USB Host RS232 - Scale 1".
                    _mtSicsServer = _mtSicsServerFactory.Invoke("USB Host RS232 - " + Name, writableSicsPort);
                    // SendI4 is issued immediately after the server is created, before the
                    // continuous-mode server exists.
                    _mtSicsServer.SendI4();

                    // The continuous-mode server receives the same writable port, so both servers
                    // write to one serial connection.
                    _continuousModeServer = _continuousModeServerFactory.Invoke(writableSicsPort);

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Disconnects from the peripheral.
        /// </summary>
        protected override void OnDisconnect()
        {
            lock (this)
            {
                // If one Dispose throws an IOException, the Dispose calls after it still run,
                // and all fields are still cleared below.
                try
                {
                    // The nested finally blocks dispose the SICS server, then the continuous-mode
                    // server, then the serial port, so both servers are released before the port
                    // they write to.
                    try
                    {
                        if (_mtSicsServer != null)
                        {
                            _mtSicsServer.Dispose();
                        }
                    }
                    finally
                    {
                        try
                        {
                            if (_continuousModeServer != null)
                            {
                                _continuousModeServer.Dispose();
                                // Only this field is cleared inside the nested blocks; the server
                                // and port references are cleared after the catch.
                                _continuousModeServer = null;
                            }
                        }
                        finally
                        {
                            if (_serialPort != null)
                            {
                                _serialPort.Dispose();
                            }
                        }
                    }
                }
                catch (System.IO.IOException exception)
                {
                    // After the warning, execution falls through to the clearing steps, so a
                    // failed dispose still leaves the client with no connection objects.
                    Logger.WarnFormat("Error disposing serial port {0}: {1}, {2}", FriendlyName, exception.GetType().Name, exception.Message);
                }

                _serialPort = null;
                _mtSicsServer = null;
            }
        }

        #region IUsbPeripheral

        /// <summary>
        /// Gets the USB vendor ID which is used to identify the device when plugged into a host computer.
        /// </summary>
        /// <value>
        /// The vendor ID.
        /// </value>
        public int VendorId
        {
            // A missing vendor ID reads as int.MinValue (-2147483648) rather than throwing.
            get { return (Entity.UsbVendorId == null) ? int.MinValue : (int)Entity.UsbVendorId; }
            // Stores the value and raises VendorId only when it differs from the stored one or
            // nothing is stored yet. Unlike the RS232 setters, it calls OnPropertyChanged instead
            // of RegisterChange and performs no validation.
            private set { if (value != Entity.UsbVendorId || Entity.UsbVendorId == null) { Entity.UsbVendorId = value; OnPropertyChanged("VendorId"); } }
        }

        /// <summary>
        /// Gets the USB product ID which is used to identify the device when plugged into a host computer.
        /// </summary>
        /// <value>
        /// The product ID.
        /// </value>
        public int ProductId
        {
            // A missing product ID reads as int.MinValue, the same as VendorId.
            get { return (Entity.UsbProductId == null) ? int.MinValue : (int)Entity.UsbProductId; }
            // Follows the same pattern as the VendorId setter.
            private set { if (value != Entity.UsbProductId || Entity.UsbProductId == null) { Entity.UsbProductId = value; OnPropertyChanged("ProductId"); } }
        }
        
        /// <summary>
        /// Gets the raw USB device serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        /// <remarks>Warning, this may be empty if the serial number is unknown!</remarks>
        public string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
            // Compares against the raw stored string, so null and empty count as different values
            // here.
            private set { if (value != Entity.UsbSerialNumber) { Entity.UsbSerialNumber = value; OnPropertyChanged("SerialNumber"); } }
        }
        #endregion

        #region IRs232Peripheral

        /// <summary>
        /// These defaults serve as read fallbacks when an entity column is null, and as the
        /// explicit values that CreateUsbDevice stores.
        /// </summary>
        private const int DefaultBaudrate = 9600;
        
        private const int DefaultBits = 8;
        
        private const Parity DefaultParity = Parity.None;

        private const StopBits DefaultStopBits = StopBits.One;

        private const Handshake DefaultHandshake = Handshake.XOnXOff;
        
        /// <summary>
        /// Gets or sets the Transfer Rate.
        /// </summary>
        /// <value>
        /// The Transfer Rate.
        /// </value>
        public int Baudrate
        {
            get
            {
                var result = Entity.Rs232BaudRate;
                // A null column reads as 9600.
                return result ?? DefaultBaudrate;
            }
            set
            {
                // The comparison uses the effective value, including the default. Setting 9600 on
                // an entity with no stored baud rate therefore changes nothing and leaves the
                // column null. Any other value is checked by CheckBaudrate, stored, and recorded
                // with its old and new values.
                var oldValue = Baudrate;
                if (value != oldValue)
                {
                    CheckBaudrate(value);
                    Entity.Rs232BaudRate = value;
                    RegisterChange("Baudrate", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of data Bits.
        /// </summary>
        /// <value>
        /// The number of data Bits.
        /// </value>
        public int Bits
        {
            get
            {
                var result = Entity.Rs232Bits;
                return result ?? DefaultBits;
            }
            // The shown code sets Bits only through the Mode setter, which always pairs it with a
            // parity.
            private set
            {
                var oldValue = Bits;
                if (value != oldValue)
                {
                    CheckDataBits(value);
                    Entity.Rs232Bits = value;
                    RegisterChange("Bits", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Parity.
        /// </summary>
        /// <value>
        /// The Parity.
        /// </value>
        public Parity Parity
        {
            get
            {
                Int32? parity = Entity.Rs232Parity;
                var result = (parity == null) ? (Parity?)null : (Parity)parity;
                // A null column reads as Parity.None.
                return result ?? DefaultParity;
            }
            private set
            {
                var oldValue = Parity;
                if (value != oldValue)
                {
                    CheckParity(value);
                    Entity.Rs232Parity = (int)value;
                    RegisterChange("Parity", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the serial port Parity and Databits.
        /// </summary>
        public Rs232Mode Mode
        {
            get
            {
                // Only four bit and parity combinations are accepted: 7 bits with Even, None or
                // Odd parity, and 8 bits with no parity. Anything else, such as 8 bits with Even
                // parity or a stored bit count of 6, throws InvalidOperationException.
                switch (Bits)
                {
                    case 7:
                        if (Parity == Parity.Even)
                        {
                            return Rs232Mode.Even7;
                        }
                        if (Parity == Parity.None)
                        {
                            return Rs232Mode.No7;
                        }
                        if (Parity == Parity.Odd)
                        {
                            return Rs232Mode.Odd7;
                        }
                        break;
                    case 8:
                        if (Parity == Parity.None)
                        {
                            return Rs232Mode.No8;
                        }
                        break;
                }
                throw new InvalidOperationException("Rs232 configuration contains invalid data!");
            }
            set
            {
                // Writes Bits before Parity, each through its own validating setter, and each
                // records a separate change. Switching from Even7 to No8 therefore briefly leaves
                // the entity holding 8 bits with Even parity, a pair the getter above rejects. An
                // unlisted enum value throws NotSupportedException with an invariant-culture
                // message.
                switch (value)
                {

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
                        throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} '{1}' is not supported.", "Rs232Mode", value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of Stop Bits.
        /// </summary>
        /// <value>
        /// The number of Stop Bits.
        /// </value>
        public StopBits StopBits
        {
            get
            {
                var stopBits = Entity.Rs232StopBits;
                var result = stopBits == null ? (StopBits?) null : (StopBits) stopBits;
                // A null column reads as StopBits.One.
                return result ?? DefaultStopBits;
            }
            set
            {
                var oldValue = StopBits;
                if (value != oldValue)
                {
                    CheckStopBits(value);
                    Entity.Rs232StopBits = (int)value;
                    RegisterChange("StopBits", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Handshake.
        /// </summary>
        /// <value>
        /// The Handshake.
        /// </value>
        public Handshake Handshake
        {
            get
            {
                Int32? handshake = Entity.Rs232Handshake;
                var result = (handshake == null) ? (Handshake?)null : (Handshake)handshake;
                // A null column reads as Handshake.XOnXOff.
                return result ?? DefaultHandshake;
            }
            set
            {
                var oldValue = Handshake;
                if (value != oldValue)
                {
                    CheckHandshake(value);
                    Entity.Rs232Handshake = (int)value;
                    RegisterChange("Handshake", oldValue, value);
                }
            }
        }

        #endregion IRs232Peripheral

        #region IEndOfLineConfiguration methods

        /// <summary>
        /// Gets or sets the end of line used when a message is sent.
        /// </summary>
        /// <value>
        /// The end of line.
        /// </value>
        public EndOfLine EndOfLine
        {
            get
            {
                Int32? eol = Entity.EndOfLine;
                var result = (eol == null) ? (EndOfLine?)null : (EndOfLine)eol;
                // With nothing stored, this yields the zero value of the EndOfLine enum.
                return result ?? default(EndOfLine);
            }
            set
            {
                var oldValue = EndOfLine;
                if (value != oldValue)
                {
                    // Unlike the RS232 setters, there is no Check call here; any value is stored
                    // and recorded.
                    Entity.EndOfLine = (int)value;
                    RegisterChange("EndOfLine", oldValue, value);
                }
            }
        }

        #endregion IEndOfLineConfiguration methods

        /// <summary>
        /// Builds the entity for a newly detected USB device. It sets the localized default name,
        /// the USB identifiers, the SICS client type and the RS232-and-USB connection type that
        /// OnReconnect requires. Every RS232 setting is written out from the defaults, so later
        /// reads return stored values rather than fallbacks.
        /// </summary>
        internal static Peripheral CreateUsbDevice(int vendorId, int productId, string serialNumber, Factory<ISerialPort, EndOfLine, IWritableSicsPort> writableSicsPortFactory, PeripheralManager.MtSicsServerFactory mtSicsServerFactory, Factory<IWritableSicsPort, IContinuousModeServer> continuousModeServerFactory)
        {
            var result = new PeripheralEntity
            {
                Name = (LocalizationHelper.Translate("{MtSicsClientDefaultName}")),
                UsbVendorId = vendorId, UsbProductId = productId, UsbSerialNumber = serialNumber, PeripheralType = (int)PeripheralType.MtSicsClient, ConnectionType = (Int32)ConnectionType.Rs232AndUsb, Rs232BaudRate = DefaultBaudrate, Rs232Bits = DefaultBits, Rs232Parity = (Int32)DefaultParity, Rs232StopBits = (int)DefaultStopBits, Rs232Handshake = (Int32)DefaultHandshake
            };
            // The same three factories are passed through unchanged, so clients created here
            // connect exactly like clients loaded from existing entities.
            return new MtSicsClient(result, writableSicsPortFactory, mtSicsServerFactory, continuousModeServerFactory);
        }
    }
}
