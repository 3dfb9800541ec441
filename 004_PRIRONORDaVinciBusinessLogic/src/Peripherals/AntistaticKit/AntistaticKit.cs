using System;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit
{
    /// <summary>
    /// The USB antistatic kit: its ionizer is switched through a digital output of the kit's USB
    /// device (1 discharges, 0 stops). A timed discharge stops by itself after the given time, on the
    /// business worker. Activation and the run time after the door closed are stored settings.
    /// </summary>
    public class AntistaticKit : Peripheral, IAntistaticKit
    {
        private const int OutputId = 1;
        private const int OutputSize = 4;
        private const int DischargeValue = 1;
        private const int StopValue = 0;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(AntistaticKit));

        private readonly object _lock = new object();
        private readonly IDigitalIODeviceFactory _digitalIODeviceFactory;
        private readonly IWorker _businessWorker;
        private ITimer _maxDurationTimer;
        private IDigitalOutputDevice _outputDevice;
        private bool _isDischarging;

        public AntistaticKit(PeripheralEntity entity, IDigitalIODeviceFactory digitalIODeviceFactory)
            : base(entity)
        {
            _digitalIODeviceFactory = digitalIODeviceFactory.ThrowIfNull("digitalIODeviceFactory");
            _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            _maxDurationTimer = ServiceLocator.Default.GetInstance<ITimerFactory>().CreateTimer(MaxDurationElapsedCallback, this, Timeout.Infinite, Timeout.Infinite);
        }

        public int VendorId => Entity.UsbVendorId ?? int.MinValue;

        public int ProductId => Entity.UsbProductId ?? int.MinValue;

        public string SerialNumber => Entity.UsbSerialNumber;

        public AntistaticKitActivation Activation
        {
            get
            {
                return Entity.AntiStaticActivation == null
                    ? AntistaticKitActivation.NoInstallation
                    : (AntistaticKitActivation)Entity.AntiStaticActivation.Value;
            }

            set
            {
                var oldValue = Activation;
                if (value != oldValue)
                {
                    Entity.AntiStaticActivation = (int)value;
                    RegisterChange("AntiStaticActivation", oldValue, value);
                }
            }
        }

        public bool IsDischarging
        {
            get
            {
                return _isDischarging;
            }

            private set
            {
                if (value != _isDischarging)
                {
                    _isDischarging = value;
                    OnPropertyChanged(nameof(IsDischarging));
                }
            }
        }

        public int AfterDoorClosedDuration
        {
            get
            {
                return Entity.AntiStaticAfterDoorClosedDuration ?? 0;
            }

            set
            {
                var oldValue = AfterDoorClosedDuration;
                if (value != oldValue)
                {
                    if (value < 0 || value > 1000)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value restricted to 0 - 1000.");
                    }

                    Entity.AntiStaticAfterDoorClosedDuration = value;
                    RegisterChange("AntiStaticAfterDoorClosedDuration", oldValue, value);
                }
            }
        }

        public void StartTimedDischarging(int maxDurationInMilliseconds)
        {
            lock (_lock)
            {
                if (_maxDurationTimer != null)
                {
                    _maxDurationTimer.Change(maxDurationInMilliseconds, Timeout.Infinite);
                }
            }

            StartDischarging();
        }

        public void StartDischarging()
        {
            if (SetOutput(DischargeValue))
            {
                IsDischarging = true;
            }
        }

        public void StopDischarging()
        {
            SetOutput(StopValue);
            IsDischarging = false;
        }

        protected override bool OnReconnect()
        {
            if (!IsUsbPlugged(this))
            {
                return false;
            }

            lock (_lock)
            {
                if (_outputDevice == null)
                {
                    var usbDescriptor = new UsbDeviceDescriptor(DeviceName, VendorId, ProductId, SerialNumber);
                    try
                    {
                        _outputDevice = _digitalIODeviceFactory.CreateDigitalOutputDevice(usbDescriptor, DigitalInputDeviceType.AntistaticKit, OutputId, OutputSize);
                    }
                    catch (FtdiException ex)
                    {
                        Logger.WarnFormat("OnReconnect() Failed to create digital output device. {0}", ex.Message);
                        return false;
                    }
                }
            }

            return true;
        }

        protected override void OnDisconnect()
        {
            lock (_lock)
            {
                if (_maxDurationTimer != null)
                {
                    _maxDurationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }

                if (_outputDevice != null)
                {
                    var device = _outputDevice;
                    _outputDevice = null;
                    device.Dispose();
                }
            }

            IsDischarging = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDisconnect();
                lock (_lock)
                {
                    if (_maxDurationTimer != null)
                    {
                        _maxDurationTimer.Dispose();
                        _maxDurationTimer = null;
                    }
                }
            }

            base.Dispose(disposing);
        }

        private bool SetOutput(int value)
        {
            lock (_lock)
            {
                if (_outputDevice == null)
                {
                    Logger.Warn("Antistatic kit is not connected.");
                    return false;
                }

                _outputDevice.SetValue(value);
                return true;
            }
        }

        private void MaxDurationElapsedCallback(object state)
        {
            lock (_lock)
            {
                if (_maxDurationTimer == null)
                {
                    return;
                }
            }

            _businessWorker.DoTask(StopDischarging);
        }
    }
}
