using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    /// <summary>
    /// The USB RFID reader: once its RPC device is connected, the reader calls go to the RFID
    /// reader RPC service of that device and its tag and status events are passed on. While not
    /// connected the reader is not available.
    /// </summary>
    public class RfidReaderPeripheral : UsbRpcPeripheral, IRfidReaderPeripheral
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RfidReaderPeripheral));

        private readonly object _lock = new object();
        private readonly IDeviceFactory _deviceFactory;
        private IRfidReaderCallbackProvider _callbackProvider;
        private IRfidReaderRpcService _rfidReader;

        public RfidReaderPeripheral(PeripheralEntity entity, IDeviceFactory deviceFactory)
            : base(entity, SoftwareUpdateStrategy.DoNotUpdate)
        {
            _deviceFactory = deviceFactory.ThrowIfNull("deviceFactory");
        }

        public event EventHandler<TagInfoEventArgs> TagInfoReceived;

        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        public override string DeviceTypeName
        {
            get { return "RfidReader"; }
        }

        public override int VendorId
        {
            get { return Entity.UsbVendorId ?? int.MinValue; }
        }

        public override int ProductId
        {
            get { return Entity.UsbProductId ?? int.MinValue; }
        }

        public override string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
        }

        public override string ModelDesignation
        {
            get { return Helpers.ValueTranslator.DeclaredName(Model).ToString(); }
        }

        /// <summary>
        /// Gets the number of the reader: its peripheral id (0 while not saved).
        /// </summary>
        public byte DeviceNumber
        {
            get { return Entity.EntityId == null ? (byte)0 : checked((byte)Entity.EntityId.Value); }
        }

        public RfidReaderModel Model
        {
            get { return (RfidReaderModel)Entity.Model; }
        }

        public string SoftwareVersion
        {
            get
            {
                var nodeInformation = NodeInformation;
                return nodeInformation != null ? nodeInformation.SoftwareVersion : null;
            }
        }

        public bool IsAvailable
        {
            get
            {
                var reader = _rfidReader;
                return reader != null && reader.IsAvailable;
            }
        }

        public ServiceStatus ServiceStatus
        {
            get
            {
                var reader = _rfidReader;
                return reader != null ? reader.ServiceStatus : default(ServiceStatus);
            }
        }

        public DeviceInfo DeviceInfo
        {
            get { return Reader.DeviceInfo; }
        }

        public int NumberOfDrivers
        {
            get { return Reader.NumberOfDrivers; }
        }

        private IRfidReaderRpcService Reader
        {
            get
            {
                var reader = _rfidReader;
                if (reader == null)
                {
                    throw new SpectraOperationRefusedException("The RFID reader is not connected.");
                }

                return reader;
            }
        }

        public IEnumerable<DriverInfo> GetDriverInfos()
        {
            return Reader.GetDriverInfos();
        }

        public void ScanningStart(IEnumerable<int> drivers)
        {
            Reader.ScanningStart(drivers);
        }

        public void ScanningStop(IEnumerable<int> drivers)
        {
            Reader.ScanningStop(drivers);
        }

        public void TagReadData(byte driver, byte[] uid, uint address, byte size, AsyncCallback<TagReadData> onTagDataRead)
        {
            Reader.TagReadData(driver, uid, address, size, onTagDataRead);
        }

        public void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData, AsyncCallback<TagWriteState> onTagDataWritten)
        {
            Reader.TagWriteData(driver, uid, address, tagData, onTagDataWritten);
        }

        protected override void OnConnected(ISerialRpcDevice serialRpcDevice)
        {
            lock (_lock)
            {
                _callbackProvider = _deviceFactory.CreateRfidReaderCallbackProvider(serialRpcDevice.RpcDispatcher);
                _rfidReader = _deviceFactory.CreateRfidReaderRpcService(serialRpcDevice.RpcDispatcher, new[] { serialRpcDevice.Device.DeviceType }, _callbackProvider);
                _rfidReader.TagInfoReceived += OnReaderTagInfoReceived;
                _rfidReader.ServiceStatusChanged += OnReaderServiceStatusChanged;
                _rfidReader.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));
            }
        }

        protected override void OnDisconnect()
        {
            lock (_lock)
            {
                ReleaseReader();
                base.OnDisconnect();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    ReleaseReader();
                }
            }

            base.Dispose(disposing);
        }

        private void ReleaseReader()
        {
            if (_rfidReader != null)
            {
                _rfidReader.TagInfoReceived -= OnReaderTagInfoReceived;
                _rfidReader.ServiceStatusChanged -= OnReaderServiceStatusChanged;
                _rfidReader.Shutdown();
                _rfidReader.Dispose();
                _rfidReader = null;
            }

            if (_callbackProvider != null)
            {
                _callbackProvider.Dispose();
                _callbackProvider = null;
            }

            Logger.Debug("RFID reader released");
        }

        private void OnReaderTagInfoReceived(object sender, TagInfoEventArgs e)
        {
            var handler = TagInfoReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnReaderServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs e)
        {
            var handler = ServiceStatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
