using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    /// <summary>
    /// Provide RfidReaderPeripheral functionality
    /// </summary>
    public class RfidReaderPeripheralMock :
        Peripheral, IRfidReaderPeripheral
    {
        #region Members

        /// <summary>
        /// Simulated reader that every call of this peripheral forwards to; set only through the
        /// RfidReader property so the tag event subscription follows it.
        /// </summary>
        private RfidReaderMock _rfidReader;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderPeripheralMock" /> class.
        /// </summary>
        /// <param name="entity">The peripheral entity.</param>
        /// <param name="rfidReader">The simulated RFID reader.</param>
        public RfidReaderPeripheralMock(PeripheralEntity entity, RfidReaderMock rfidReader) : base(entity)
        {
            // Assigning through the property subscribes to the reader's tag events, so a null
            // reader is rejected here rather than failing later on every forwarded call.
            RfidReader = ParameterHelper.ThrowIfNull(rfidReader, "rfidReader");
            DeviceName = "Virtual Rfid Reader";
            DeviceTypeName = "RfidReader";
            // The simulated reader has no link to lose, so it is reported connected from the
            // start; this setter also raises ConnectionStateChanged, though no handler can be
            // attached yet.
            ConnectionState = UsbRpcPeripheralConnectionState.Connected;
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Setting the same reader again is a no-op, and replacing it first unhooks the old one, so
        /// a handler is never attached twice and a dropped reader does not keep raising events
        /// through this peripheral.
        /// </summary>
        private RfidReaderMock RfidReader
        {
            get { return _rfidReader; }
            set
            {
                if (_rfidReader == value)
                    return;
                if (_rfidReader != null)
                    _rfidReader.TagInfoReceived -= OnRfidReaderTagInfoReceived;
                _rfidReader = value;
                if (_rfidReader != null)
                    _rfidReader.TagInfoReceived += OnRfidReaderTagInfoReceived;
            }
        }

        /// <summary>
        /// Provides the model name of the peripheral
        /// </summary>
        public override string ModelDesignation
        {
            // Gives the enum member name of the entity's model code, or the bare number when the
            // code has no named member.
            get { return Helpers.ValueTranslator.DeclaredName(Model).ToString(); }
        }

        #endregion

        #region Disconnecting/Reconnecting

        /// <summary>
        /// Reconnect
        /// </summary>
        protected override bool OnReconnect()
        {
            // There is no connection to restore, so reconnecting always succeeds.
            return true;
        }

        /// <summary>
        /// Disconnects.
        /// </summary>
        protected override void OnDisconnect()
        {
            // Stops scanning on drivers 0, 1 and 2 so that no scan is left running after
            // disconnect; any further drivers are not stopped here.
            ScanningStop(new[] { 0, 1, 2 });
        }

        #endregion Disconnnecting/Reconnecting

        /// <summary>
        /// Gets the serial numnber.
        /// </summary>
        public string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
        }

        /// <summary>
        /// Gets the drivers.
        /// </summary>
        /// <value> The drivers. </value>
        public IEnumerable<DriverInfo> Drivers
        {
            get
            {
                // Gives back whatever collection the reader exposes; the lock covers only getting
                // it, not later enumeration by the caller.
                lock (_lockObj)
                    return RfidReader.Drivers;
            }
        }

        /// <summary>
        /// Gets the tags.
        /// </summary>
        /// <value> The tags. </value>
        public IEnumerable<RfidTagMock> Tags
        {
            get
            {
                lock (_lockObj)
                    return RfidReader.Tags;
            }
        }

        /// <summary>
        /// Builds an enabled USB entity whose serial number equals its name, with vendor id 3768
        /// and product id 0, paired with a fresh simulated reader that uses the given worker.
        /// </summary>
        public static RfidReaderPeripheralMock CreateUsbDevice(string name, IWorker blockWorker)
        {
            var entity =
                new PeripheralEntity
                {
                    Name = name,
                    UsbVendorId = 3768,
                    UsbProductId = 0x00,
                    UsbSerialNumber = name,
                    PeripheralType = (int)PeripheralType.RfidReader,
                    ConnectionType = (int)ConnectionType.Usb,
                    Model = (int)RfidReaderModel.PeripheralMock,
                    IsEnabled = true
                };

            var rfidReader = new RfidReaderMock(blockWorker);
            return new RfidReaderPeripheralMock(entity, rfidReader);
        }

        /// <summary>
        /// Connects a RFID tag.
        /// </summary>
        /// <param name="driver">Driver to connect the tag to.</param>
        /// <param name="tagFile">Content file of the tag</param>
        public void ConnectTag(int driver, string tagFile)
        {
            lock (_lockObj)
                RfidReader.ConnectTag(driver, tagFile);
        }

        /// <summary>
        /// Disconnects a tag.
        /// </summary>
        /// <param name="driver">Driver to disconnect.</param>
        public void DisconnectTag(int driver)
        {
            lock (_lockObj)
                RfidReader.DisconnectTag(driver);
        }

        /// <value> The device number. </value>
        public byte DeviceNumber
        {
            get
            {
                if (Entity.EntityId == null)
                    return 0;
                // Checked cast: an entity id above 255 throws OverflowException instead of
                // wrapping to a wrong device number; an unsaved entity with no id reports 0.
                return checked((byte)Entity.EntityId.Value);
            }
        }

        /// <summary>
        /// Forwarded without the lock, unlike the other reader members; the reader decides how a
        /// forced command state is used.
        /// </summary>
        public CommandState? EnforcedCommandState
        {
            get { return RfidReader.EnforcedCommandState; }
            set { RfidReader.EnforcedCommandState = value; }
        }

        public RfidReaderModel Model
        {
            get { return (RfidReaderModel)Entity.Model; }
        }

        /// <summary>
        /// Gets the version number of the software.
        /// </summary>
        /// <value> The version number of the software. </value>
        public string SoftwareVersion
        {
            // Fixed value for the simulated device; it is also passed on through NodeInformation.
            get { return "1.1.0.0"; }
        }

        #region overrides of Device

        /// <summary>
        /// Gets a value indicating whether the device is available.
        /// </summary>
        /// <value> <c>True</c> if the device is available; otherwise <c>false</c> . </value>
        public bool IsAvailable { get { return true; } }

        /// <summary>
        /// Gets the computer's connectivity state to the device.
        /// </summary>
        /// <value> The state of the connectivity. </value>
        public ServiceStatus ServiceStatus
        {
            get { lock (_lockObj) return RfidReader.ServiceStatus; }
            set { lock (_lockObj) RfidReader.ServiceStatus = value; }
        }

        /// <summary>
        /// Event raised when the service status changed.
        /// </summary>
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged
        {
            // Handlers are attached straight to the reader, so the sender they receive is the
            // reader, not this peripheral.
            add { RfidReader.ServiceStatusChanged += value; }
            remove { RfidReader.ServiceStatusChanged -= value; }
        }

        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <value> The device information. </value>
        public DeviceInfo DeviceInfo
        {
            get { lock (_lockObj) return RfidReader.DeviceInfo; }
        }

        /// <summary>
        /// Gets the number of drivers.
        /// </summary>
        /// <value> The number of drivers. </value>
        public int NumberOfDrivers
        {
            get { lock (_lockObj) return RfidReader.NumberOfDrivers; }
        }

        /// <summary>
        /// Gets the driver infos.
        /// </summary>
        /// <value> The driver infos. </value>
        public IEnumerable<DriverInfo> GetDriverInfos()
        {
            lock (_lockObj)
                return RfidReader.GetDriverInfos();
        }

        /// <summary>
        /// Scannings the start.
        /// </summary>
        /// <param name="drivers"> The drivers. </param>
        public void ScanningStart(IEnumerable<int> drivers)
        {
            lock (_lockObj)
            {
                RfidReader.ScanningStart(drivers);
                // Raised while still holding the lock, so a handler that reads Drivers on another
                // thread waits until this call returns.
                OnPropertyChanged("Drivers");
            }
        }

        /// <summary>
        /// Scannings the stop.
        /// </summary>
        /// <param name="drivers"> The drivers. </param>
        public void ScanningStop(IEnumerable<int> drivers)
        {
            lock (_lockObj)
            {
                RfidReader.ScanningStop(drivers);
                OnPropertyChanged("Drivers");
            }
        }

        /// <summary>
        /// Reads the tag data.
        /// </summary>
        /// <param name="driver"> The driver. </param>
        /// <param name="uid"> The UID. </param>
        /// <param name="address"> The address. </param>
        /// <param name="size"> The size. </param>
        /// <param name="onTagDataRead"> The on tag data read. </param>
        public void TagReadData(byte driver, byte[] uid, uint address, byte size, AsyncCallback<TagReadData> onTagDataRead)
        {
            // The callback is handed on to the reader inside the lock; whether it runs under the
            // lock depends on the reader.
            lock (_lockObj)
                RfidReader.TagReadData(driver, uid, address, size, onTagDataRead);
        }

        /// <summary>
        /// Tags the write data.
        /// </summary>
        /// <param name="driver"> The driver. </param>
        /// <param name="uid"> The UID. </param>
        /// <param name="address"> The address. </param>
        /// <param name="tagData"> The tag data. </param>
        /// <param name="onTagDataWritten"> The on tag data written. </param>
        public void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData, AsyncCallback<TagWriteState> onTagDataWritten)
        {
            lock (_lockObj)
                RfidReader.TagWriteData(driver, uid, address, tagData, onTagDataWritten);
        }

        /// <summary>
        /// Raised when a tag was connected
        /// </summary>
        public event EventHandler<TagInfoEventArgs> TagInfoReceived;

        /// <summary>
        /// Raises the event again with this peripheral as sender, so subscribers never see the
        /// inner reader.
        /// </summary>
        private void OnRfidReaderTagInfoReceived(object sender, TagInfoEventArgs e)
        {
            var handler = TagInfoReceived;
            if (handler == null)
                return;
            handler(this, e);
        }

        #endregion overrides of Device

        #region overrides of Device

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"> true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion overrides of Device

        #region overrides of Peripheral

        /// <summary>
        /// Guards every forwarded reader call that takes it; some members reach the reader without
        /// it.
        /// </summary>
        private readonly object _lockObj = new object();

        #endregion

        #region new IUsbRpcPeripheral

        /// <summary> Raised when [connection state changed]. </summary>
        public event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;

        public string DeviceTypeName { get; set; }

        private UsbRpcPeripheralConnectionState _connectionState;

        public UsbRpcPeripheralConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                // Raises the event on every set, even when the state has not changed.
                _connectionState = value;
                var handler = ConnectionStateChanged;
                if (handler != null)
                    handler(this,
                            new StateChangedEventArgs<UsbRpcPeripheralConnectionState>(_connectionState));
            }
        }

        public PRIRONOR.Spectra.MineZo.Node.NodeInformation NodeInformation
        {
            get
            {
                // A new instance on each get; hardware and software numbers are fixed values for
                // the simulated node.
                return new PRIRONOR.Spectra.MineZo.Node.NodeInformation
                {
                    Name = Name,
                    SerialNumber = SerialNumber,
                    HardwareNumber = 1234,
                    SoftwareVersion = SoftwareVersion,
                    SoftwareNumber = "1234"
                };
            }
        }

        public int VendorId
        {
            // int.MinValue stands for an entity without a USB vendor id, so callers do not need to
            // deal with a nullable.
            get { return Entity.UsbVendorId ?? int.MinValue; }
        }

        public int ProductId
        {
            get { return Entity.UsbProductId ?? int.MinValue; }
        }

        #endregion new IUsbRpcPeripheral
    }
}
