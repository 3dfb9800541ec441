using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Base of the peripherals: the settings live in a PeripheralEntity that Save writes to the
    /// peripheral database (with audit trail); the connection state (device name, friendly name,
    /// attached) is kept at run time only. Reconnect and Disconnect call the device specific
    /// OnReconnect and OnDisconnect.
    /// </summary>
    public abstract class Peripheral : DatabaseObject<Peripheral, PeripheralEntity>, IPeripheral
    {
        private const int HostReachableTimeoutInMilliseconds = 2000;

        private static readonly int[] ValidBaudrates = { 300, 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        private PeripheralEntity _savedEntity;
        private string _friendlyName;
        private string _deviceName;
        private bool _isAttached;
        private bool _disposed;

        protected Peripheral(PeripheralEntity entity)
            : base(entity)
        {
            _savedEntity = (PeripheralEntity)entity.Clone();
            IsPersistentDevice = false;
        }

        /// <summary>
        /// Gets or sets the data access layer Save writes to; without one, the application's
        /// peripheral data access layer is used.
        /// </summary>
        public PeripheralDal Dal { get; set; }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                var oldValue = SortOrder;
                if (value != oldValue)
                {
                    Entity.SortOrder = value;
                    RegisterChange("SortOrder", oldValue, value);
                }
            }
        }

        public string Name
        {
            get { return Entity.Name; }
            set
            {
                var oldValue = Name;
                if (value != oldValue)
                {
                    Entity.Name = value;
                    RegisterChange("Name", oldValue, value);
                }
            }
        }

        public PeripheralType PeripheralType
        {
            get { return (PeripheralType)Entity.PeripheralType; }
        }

        public virtual string ModelDesignation
        {
            get { return string.Empty; }
        }

        public ConnectionType ConnectionType
        {
            get { return (ConnectionType)Entity.ConnectionType; }
            set
            {
                var oldValue = ConnectionType;
                if (value != oldValue)
                {
                    Entity.ConnectionType = (int)value;
                    RegisterChange("ConnectionType", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the port the device offers (e.g. the COM port of a USB device).
        /// </summary>
        public string FriendlyName
        {
            get { return _friendlyName; }
            set
            {
                if (value != _friendlyName)
                {
                    _friendlyName = value;
                    OnPropertyChanged("FriendlyName", false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the plugged device; empty while the device is not plugged.
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                if (value != _deviceName)
                {
                    _deviceName = value;
                    OnPropertyChanged("DeviceName", false);
                }
            }
        }

        public bool IsAttached
        {
            get { return _isAttached; }
            protected set
            {
                if (value != _isAttached)
                {
                    _isAttached = value;
                    OnPropertyChanged("IsAttached", false);
                }
            }
        }

        public bool IsPersistentDevice { get; protected set; }

        public virtual bool Reconnect()
        {
            IsAttached = OnReconnect();
            return IsAttached;
        }

        public virtual void Disconnect()
        {
            OnDisconnect();
            IsAttached = false;
        }

        /// <summary>
        /// Saves this peripheral; with <paramref name="updateOnly"/> a peripheral that was never
        /// stored is rejected (same convention as the test weights' Save(bool updateOnly)).
        /// </summary>
        public void Save(bool updateOnly)
        {
            if (updateOnly && IsNew)
            {
                throw new InvalidOperationException("Peripheral " + Name + " was never stored and cannot be updated only.");
            }

            Save();
        }

        public void Save()
        {
            var dal = Dal ?? ServiceLocator.Default.GetInstance<DaVinciDatabase>().PeripheralDal;
            using (ITransactionScope transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                SaveAll(new[] { this }, dal.PeripheralEntityRepository);
                transaction.Complete();
            }
        }

        public override void WriteAuditTrail()
        {
            WriteAuditTrail(Helpers.ValueTranslator.DeclaredName(PeripheralType).ToString(), Name);
        }

        public override void Commit()
        {
            base.Commit();
            _savedEntity = (PeripheralEntity)Entity.Clone();
        }

        protected internal override void Reset()
        {
            Reset((PeripheralEntity)_savedEntity.Clone());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} '{1}' ({2})", PeripheralType, Name, DeviceName);
        }

        /// <summary>
        /// Connects the device; returns whether it is attached afterwards.
        /// </summary>
        protected abstract bool OnReconnect();

        protected abstract void OnDisconnect();

        /// <summary>
        /// Derived peripherals release their connection here and call the base last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                IsAttached = false;
            }
        }

        /// <summary>
        /// Opens the virtual serial port that the peripheral's device offers under its friendly name,
        /// with the peripheral's RS232 settings. An IOException tells that the port cannot be opened.
        /// </summary>
        protected VirtualSerialPort CreateVirtualSerialPort(IPeripheral peripheral)
        {
            var serialPort = new VirtualSerialPort(new SerialPort(peripheral.FriendlyName));
            try
            {
                ConfigureVirtualSerialPort(peripheral, serialPort);
                serialPort.Open();
            }
            catch (Exception)
            {
                serialPort.Dispose();
                throw;
            }

            return serialPort;
        }

        /// <summary>
        /// Sets the RS232 settings of the peripheral (if it has any) on the port.
        /// </summary>
        protected void ConfigureVirtualSerialPort(IPeripheral peripheral, ISerialPort serialPort)
        {
            var rs232Peripheral = peripheral as IRs232Peripheral;
            if (rs232Peripheral != null)
            {
                serialPort.Baudrate = rs232Peripheral.Baudrate;
                serialPort.DataBits = rs232Peripheral.Bits;
                serialPort.Parity = rs232Peripheral.Parity;
                serialPort.StopBits = rs232Peripheral.StopBits;
                serialPort.Handshake = rs232Peripheral.Handshake;
            }
        }

        /// <summary>
        /// Gets whether the device of the peripheral is plugged: the peripheral manager gives a
        /// plugged device's name to its peripheral and takes it away when the device is unplugged.
        /// </summary>
        protected static bool IsUsbPlugged(IPeripheral peripheral)
        {
            return !string.IsNullOrEmpty(peripheral.DeviceName);
        }

        protected static void CheckBaudrate(int baudrate)
        {
            if (Array.IndexOf(ValidBaudrates, baudrate) < 0)
            {
                throw new ArgumentOutOfRangeException("baudrate", baudrate, "Baudrate is not supported.");
            }
        }

        protected static void CheckDataBits(int dataBits)
        {
            if (dataBits != 7 && dataBits != 8)
            {
                throw new ArgumentOutOfRangeException("dataBits", dataBits, "Only 7 or 8 data bits are supported.");
            }
        }

        protected static void CheckParity(Parity parity)
        {
            if (parity != Parity.None && parity != Parity.Odd && parity != Parity.Even)
            {
                throw new ArgumentOutOfRangeException("parity", parity, "Parity is not supported.");
            }
        }

        protected static void CheckStopBits(StopBits stopBits)
        {
            if (stopBits != StopBits.One && stopBits != StopBits.Two)
            {
                throw new ArgumentOutOfRangeException("stopBits", stopBits, "Stop bits are not supported.");
            }
        }

        protected static void CheckHandshake(Handshake handshake)
        {
            if (!Enum.IsDefined(typeof(Handshake), handshake))
            {
                throw new ArgumentOutOfRangeException("handshake", handshake, "Handshake is not supported.");
            }
        }

        protected static void CheckPort(int port)
        {
            if (port < 1 || port > 65535)
            {
                throw new ArgumentOutOfRangeException("port", port, "Port must be between 1 and 65535.");
            }
        }
        protected static void CheckHostName(string hostName)
        {
            if (string.IsNullOrEmpty(hostName) || Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
            {
                throw new ArgumentException("Host name is not valid.", "hostName");
            }
        }

        /// <summary>
        /// Gets whether a TCP connection to the peripheral's host and port can be made within
        /// HostReachableTimeoutInMilliseconds.
        /// </summary>
        protected static bool IsHostReachable(INetworkPeripheral peripheral)
        {
            if (string.IsNullOrEmpty(peripheral.HostName))
            {
                return false;
            }

            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.BeginConnect(peripheral.HostName, peripheral.Port, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(HostReachableTimeoutInMilliseconds))
                    {
                        return false;
                    }

                    client.EndConnect(connect);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Connects to the peripheral's host and port; a SocketException tells that it failed.
        /// </summary>
        protected static NetworkStream CreateNetworkStream(INetworkPeripheral peripheral)
        {
            var client = new TcpClient(peripheral.HostName, peripheral.Port);
            return new NetworkStream(client.Client, true);
        }

        /// <summary>
        /// Opens the port of the peripheral's device (its friendly name) for writing.
        /// </summary>
        protected static FileStream CreateFileStream(IPeripheral peripheral)
        {
            return new FileStream(peripheral.FriendlyName, FileMode.Open, FileAccess.Write);
        }

        /// <summary>
        /// Wraps the network stream of a printer into a write-only printer port.
        /// </summary>
        protected static IPrinterPort CreateStreamPrinterPort(IPeripheral peripheral, NetworkStream stream)
        {
            return new StreamPrinterPort(stream, true);
        }
    }
}
