using System;
using log4net;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder
{
    /// <summary>
    /// The automatic feeder on USB: once its RPC device is connected, the commands go to the
    /// feeder device service and its status changes are passed on. While not connected the
    /// commands do nothing and return false.
    /// </summary>
    public class Feeder : UsbRpcPeripheral, IFeeder
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Feeder));

        private readonly object _lock = new object();
        private readonly IDeviceFactory _deviceFactory;
        private IFeederDeviceService _feederDevice;

        public Feeder(PeripheralEntity entity, IDeviceFactory deviceFactory)
            : base(entity, SoftwareUpdateStrategy.DoNotUpdate)
        {
            _deviceFactory = deviceFactory.ThrowIfNull("deviceFactory");
        }

        public event EventHandler<FeederStatusEventArgs> StatusChanged;

        public override string DeviceTypeName
        {
            get { return "Feeder"; }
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
            get { return Model.ToString(); }
        }

        public FeederModel Model
        {
            get { return (FeederModel)Entity.Model; }
        }

        public string SoftwareVersion
        {
            get
            {
                var nodeInformation = NodeInformation;
                return nodeInformation != null ? nodeInformation.SoftwareVersion : null;
            }
        }

        public bool Start()
        {
            return Execute(device => device.Start());
        }

        public bool Stop()
        {
            return Execute(device => device.Stop());
        }

        public bool Feed()
        {
            return Execute(device => device.Feed());
        }

        public bool SetFeedRate(FeedRateLevel level)
        {
            return Execute(device => device.SetFeedRate(level));
        }

        public bool Discharge()
        {
            return Execute(device => device.Discharge());
        }

        protected override void OnConnected(ISerialRpcDevice serialRpcDevice)
        {
            lock (_lock)
            {
                _feederDevice = _deviceFactory.CreateFeederDeviceService(serialRpcDevice.RpcDispatcher);
                _feederDevice.StatusChanged += OnFeederDeviceStatusChanged;
                _feederDevice.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));
            }
        }

        protected override void OnDisconnect()
        {
            lock (_lock)
            {
                ReleaseFeederDevice();
                base.OnDisconnect();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    ReleaseFeederDevice();
                }
            }

            base.Dispose(disposing);
        }

        private bool Execute(Func<IFeederDeviceService, bool> command)
        {
            IFeederDeviceService device;
            lock (_lock)
            {
                device = _feederDevice;
            }

            if (device == null)
            {
                Logger.Warn("Feeder command refused: the feeder is not connected.");
                return false;
            }

            return command(device);
        }

        private void ReleaseFeederDevice()
        {
            if (_feederDevice != null)
            {
                _feederDevice.StatusChanged -= OnFeederDeviceStatusChanged;
                _feederDevice.Shutdown();
                _feederDevice.Dispose();
                _feederDevice = null;
            }
        }

        private void OnFeederDeviceStatusChanged(object sender, FeederStatusEventArgs e)
        {
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
