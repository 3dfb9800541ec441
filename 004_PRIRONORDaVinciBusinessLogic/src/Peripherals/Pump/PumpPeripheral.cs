using System;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Pump;
using PRIRONOR.DaVinci.Devices.Pump.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    /// <summary>
    /// The pump of the liquid dosing on USB: once its RPC device is connected, the pressure
    /// commands go to the pump device service and its status updates are passed on (states and
    /// triggers of the device map to the ones of the same name). The device software can be
    /// updated through Update.
    /// </summary>
    public class PumpPeripheral : UsbRpcPeripheral, IPump
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PumpPeripheral));

        private readonly object _lock = new object();
        private readonly IDeviceFactory _deviceFactory;
        private readonly Guid _pumpId = Guid.NewGuid();
        private IPumpDeviceService _pumpDevice;

        public PumpPeripheral(PeripheralEntity entity, IDeviceFactory deviceFactory)
            : base(entity, SoftwareUpdateStrategy.DoNotUpdate)
        {
            _deviceFactory = deviceFactory.ThrowIfNull("deviceFactory");
        }

        public event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        public event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged
        {
            add { OverallDeviceUpdateProgressChanged += value; }
            remove { OverallDeviceUpdateProgressChanged -= value; }
        }

        public override string DeviceTypeName
        {
            get { return "Pump"; }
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

        public Guid PumpId
        {
            get { return _pumpId; }
        }

        public PumpModel Model
        {
            get { return (PumpModel)Entity.Model; }
        }

        public bool IsDeviceReadyToUse
        {
            get { return _pumpDevice != null; }
        }

        public string DeviceVersion
        {
            get
            {
                var nodeInformation = NodeInformation;
                return nodeInformation != null ? nodeInformation.SoftwareVersion : null;
            }
        }

        public DeviceSoftwareStatus SoftwareStatus
        {
            get
            {
                switch (DeviceSoftwareStatus)
                {
                    case Devices.SerialRpcDevice.SoftwareStatus.UpToDate:
                        return Peripherals.DeviceSoftwareStatus.UpToDate;
                    case Devices.SerialRpcDevice.SoftwareStatus.Outdated:
                        return Peripherals.DeviceSoftwareStatus.Outdated;
                    default:
                        return Peripherals.DeviceSoftwareStatus.Unknown;
                }
            }
        }

        public bool IsSoftwareUpdateOptional
        {
            get { return false; }
        }

        public void Update()
        {
            lock (_lock)
            {
                ReleasePumpDevice();
            }

            UpdateRpcDevice();
        }

        public void BuildPressure(decimal pressure, AsyncCallback<PumpStatus> finishedCallback)
        {
            PumpDevice.BuildPressure(pressure, result => result.NotifyInherit(finishedCallback, ToPumpStatus));
        }

        public void ReleasePressure(AsyncCallback<PumpStatus> finishedCallback)
        {
            PumpDevice.ReleasePressure(result => result.NotifyInherit(finishedCallback, ToPumpStatus));
        }

        public void SetPressureHoldDuration(int duration)
        {
            PumpDevice.SetPressureHoldDuration(duration);
        }

        public void ResetPressureHoldTimeout()
        {
            PumpDevice.ResetPressureHoldTimeout();
        }

        public PumpStatus GetCurrentStatus()
        {
            var device = _pumpDevice;
            return device == null ? PumpStatus.NoPumpAvailable : ToPumpStatus(device.GetCurrentStatus());
        }

        protected override void OnConnected(ISerialRpcDevice serialRpcDevice)
        {
            lock (_lock)
            {
                _pumpDevice = _deviceFactory.CreatePumpDeviceService(serialRpcDevice.RpcDispatcher);
                _pumpDevice.PumpStatusUpdate += OnPumpDeviceStatusUpdate;
                _pumpDevice.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));
            }
        }

        protected override void OnDisconnect()
        {
            lock (_lock)
            {
                ReleasePumpDevice();
                base.OnDisconnect();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    ReleasePumpDevice();
                }
            }

            base.Dispose(disposing);
        }

        private IPumpDeviceService PumpDevice
        {
            get
            {
                var device = _pumpDevice;
                if (device == null)
                {
                    throw new SpectraOperationRefusedException("The pump is not connected.");
                }

                return device;
            }
        }

        private static PumpStatus ToPumpStatus(State state)
        {
            PumpStatus status;
            return Enum.TryParse(state.ToString(), out status) ? status : PumpStatus.Error;
        }

        private static PumpTrigger ToPumpTrigger(Trigger trigger)
        {
            PumpTrigger pumpTrigger;
            return Enum.TryParse(trigger.ToString(), out pumpTrigger) ? pumpTrigger : PumpTrigger.Command;
        }

        private void ReleasePumpDevice()
        {
            if (_pumpDevice != null)
            {
                _pumpDevice.PumpStatusUpdate -= OnPumpDeviceStatusUpdate;
                _pumpDevice.Shutdown();
                _pumpDevice.Dispose();
                _pumpDevice = null;
                Logger.Debug("Pump device released");
            }
        }

        private void OnPumpDeviceStatusUpdate(object sender, Devices.Pump.PumpStatusUpdateEventArgs e)
        {
            var handler = PumpStatusUpdate;
            if (handler != null)
            {
                handler(this, new PumpStatusUpdateEventArgs(PumpId, Name, ToPumpStatus(e.PumpStatus), ToPumpTrigger(e.Trigger)));
            }
        }
    }
}
