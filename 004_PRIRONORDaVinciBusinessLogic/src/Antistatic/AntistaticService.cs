namespace PRIRONOR.DaVinci.BusinessLogic.Antistatic
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.InternalIonizer;
    using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Discharges samples with the external antistatic kit (a USB peripheral) and the internal
    /// ionizer of the balance. The callbacks of the internal discharging run when the ionizer
    /// reports that it is off again (switched off or timed out).
    /// </summary>
    internal sealed class AntistaticService : IAntistaticService, IDisposable
    {
        private const string InternalIonizerModuleName = "InternalIonizer";
        private static readonly ILog Log = LogManager.GetLogger(typeof(AntistaticService));

        private readonly IPeripheralManager _peripheralManager;
        private readonly IInternalIonizerRpcDevice _internalIonizer;
        private readonly IWorker _worker;
        private readonly object _lock = new object();
        private Action _onDischargingInternalFinished;
        private bool _isDischargingInternal;
        private bool _isActive;

        public AntistaticService(IPeripheralManager peripheralManager, IInternalIonizerRpcDevice internalIonizer, IWorker worker)
        {
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _internalIonizer = internalIonizer.ThrowIfNull("internalIonizer");
            _worker = worker.ThrowIfNull("worker");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsAntistaticKitConnected
        {
            get { return AntistaticKit != null; }
        }

        public bool IsAntistaticModuleAvailable
        {
            get { return _internalIonizer.IsInternalIonizerAvailable; }
        }

        public bool IsDischargingExternal
        {
            get
            {
                var kit = AntistaticKit;
                return kit != null && kit.IsDischarging;
            }
        }

        public bool IsDischargingInternal
        {
            get { return _isDischargingInternal; }
        }

        public IEnumerable<OptionalModuleInfo> OptionalModuleInfos
        {
            get
            {
                return IsAntistaticModuleAvailable
                    ? new[] { new OptionalModuleInfo(InternalIonizerModuleName, false, null, null) }
                    : new OptionalModuleInfo[0];
            }
        }

        private IAntistaticKit AntistaticKit
        {
            get { return _peripheralManager.ConnectedUsbPeripherals.OfType<IAntistaticKit>().FirstOrDefault(); }
        }

        public void Activate()
        {
            if (_isActive)
            {
                return;
            }

            _isActive = true;
            _peripheralManager.DeviceAdded += OnPeripheralChanged;
            _peripheralManager.DeviceRemoved += OnPeripheralChanged;
            _internalIonizer.InternalIonizerStatusChanged += OnInternalIonizerStatusChanged;
            _internalIonizer.PropertyChanged += OnInternalIonizerPropertyChanged;
        }

        public void Deactivate()
        {
            if (!_isActive)
            {
                return;
            }

            _isActive = false;
            _peripheralManager.DeviceAdded -= OnPeripheralChanged;
            _peripheralManager.DeviceRemoved -= OnPeripheralChanged;
            _internalIonizer.InternalIonizerStatusChanged -= OnInternalIonizerStatusChanged;
            _internalIonizer.PropertyChanged -= OnInternalIonizerPropertyChanged;
        }

        public void StartTimedDischargingExternal(int maxDurationInSeconds)
        {
            var kit = AntistaticKit;
            if (kit == null)
            {
                Log.Warn("StartTimedDischargingExternal: no antistatic kit connected.");
                return;
            }

            kit.StartTimedDischarging(maxDurationInSeconds * 1000);
            OnPropertyChanged("IsDischargingExternal");
        }

        public void StartTimedDischargingInternal(int maxDurationInSeconds)
        {
            StartTimedDischargingInternal(maxDurationInSeconds, null);
        }

        public void StartTimedDischargingInternal(int maxDurationInSeconds, Action onDischargingInternalFinished)
        {
            lock (_lock)
            {
                _onDischargingInternalFinished = onDischargingInternalFinished;
                _isDischargingInternal = true;
            }

            _internalIonizer.SwitchOn((uint)Math.Max(0, maxDurationInSeconds) * 1000);
            OnPropertyChanged("IsDischargingInternal");
        }

        public void StartDischargingExternal()
        {
            var kit = AntistaticKit;
            if (kit == null)
            {
                Log.Warn("StartDischargingExternal: no antistatic kit connected.");
                return;
            }

            kit.StartDischarging();
            OnPropertyChanged("IsDischargingExternal");
        }

        public void StopDischarging()
        {
            StopDischargingExternal();
            StopDischargingInternal();
        }

        public void StopDischargingExternal()
        {
            StopDischargingExternal(null);
        }

        public void StopDischargingExternal(Action onStopDischargingExternalFinished)
        {
            var kit = AntistaticKit;
            if (kit != null)
            {
                kit.StopDischarging();
                OnPropertyChanged("IsDischargingExternal");
            }

            if (onStopDischargingExternalFinished != null)
            {
                onStopDischargingExternalFinished();
            }
        }

        public void StopDischargingInternal()
        {
            StopDischargingInternal(null);
        }

        public void StopDischargingInternal(Action onStopDischargingInternalFinished)
        {
            if (_isDischargingInternal)
            {
                _internalIonizer.SwitchOff();
            }

            FinishDischargingInternal();
            if (onStopDischargingInternalFinished != null)
            {
                onStopDischargingInternalFinished();
            }
        }

        public void Dispose()
        {
            Deactivate();
        }

        private void OnInternalIonizerStatusChanged(object sender, InternalIonizerStatusChangedEventArgs e)
        {
            if (e.InternalIonizerStatus != InternalIonizerStatus.On)
            {
                _worker.DoTask(FinishDischargingInternal);
            }
        }

        private void FinishDischargingInternal()
        {
            Action onFinished;
            lock (_lock)
            {
                if (!_isDischargingInternal)
                {
                    return;
                }

                _isDischargingInternal = false;
                onFinished = _onDischargingInternalFinished;
                _onDischargingInternalFinished = null;
            }

            OnPropertyChanged("IsDischargingInternal");
            if (onFinished != null)
            {
                onFinished();
            }
        }

        private void OnInternalIonizerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsInternalIonizerAvailable" || string.IsNullOrEmpty(e.PropertyName))
            {
                OnPropertyChanged("IsAntistaticModuleAvailable");
            }
        }

        private void OnPeripheralChanged(object sender, PluggedDeviceInfoEventArgs e)
        {
            if (e.Device is IAntistaticKit)
            {
                OnPropertyChanged("IsAntistaticKitConnected");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
