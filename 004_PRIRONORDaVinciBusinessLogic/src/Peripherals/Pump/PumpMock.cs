/*
 * Simulates a pressure pump in software with four System.Threading timers. BuildPressure and
 * ReleasePressure set a target pressure and start a 500 ms ramp timer that moves CurrentPressure
 * toward it. They also arm a one-shot 3 s timer whose expiry completes the pending callback and
 * publishes a status. A hold timer runs while a positive hold duration is set. When it expires and
 * leakage detection is active, it releases the pressure. Timer callbacks run on thread-pool
 * threads, so shared state is guarded by _lockObj, and status events fire only when the status
 * changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    public class PumpMock : Peripheral, IPump, IUsbPeripheral
    {
        /// <summary>
        /// StartTimerUpdateCurrentPressure also uses these durations to split the ramp into 500 ms
        /// steps, so 3000 gives six steps.
        /// </summary>
        private const int TimerBuildPressureDuration = 3000; // in milliseconds
        private const int TimerReleasePressureDuration = 3000; // in milliseconds
        /// <summary>
        /// One-shot timer whose expiry completes a build with Pressurized.
        /// </summary>
        private readonly Timer _pressureBuildupTimer;
        /// <summary>
        /// One-shot timer that releases pressure after the hold duration if leakage detection is
        /// active.
        /// </summary>
        private readonly Timer _pressureHoldTimer;
        /// <summary>
        /// One-shot timer whose expiry completes a release with NoPressure.
        /// </summary>
        private readonly Timer _pressureReleaseTimer;
        /// <summary>
        /// Periodic timer that steps _currentPressure toward _targetPressure and disables itself
        /// when the target is reached.
        /// </summary>
        private readonly Timer _currentPressureUpdateTimer;
        private readonly IProductSoftwareInfo _productSoftwareInfo;

        private int _pressureHoldDurationInSeconds;
        private PumpStatus _pumpStatus;
        /// <summary>
        /// Holds only one pending command. A newer command cancels it, it is cleared when
        /// completed, and OnDisconnect drops it.
        /// </summary>
        private AsyncCallback<PumpStatus> _finishedCallback;
        /// <summary>
        /// Set when the hold timer started the release, so PressureReleaseReached reports
        /// HoldDurationExceeded instead of Command and clears the flag.
        /// </summary>
        private bool _isPressureReleasedByHoldDurationTimeout;
        private bool _isDeviceReadyToUse;
        private bool _isLeakageDetectionActive;
        /// <summary>
        /// Lets the duration setter avoid restarting a countdown that is already running.
        /// </summary>
        private bool _isPressureHoldTimerRunning;
        /// <summary>
        /// Signed step added per ramp tick: positive while building, negative while releasing.
        /// </summary>
        private decimal _pressureOffsetPerUpdate;
        private decimal _targetPressure;
        private decimal _currentPressure;

        public event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;
        public event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged;
        public event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        /// <summary>
        /// Guards every mutable field against concurrent timer callbacks. Monitor locks are
        /// reentrant, so property setters and getters can be used while it is held.
        /// </summary>
        private readonly object _lockObj = new object();

        public PumpMock(PeripheralEntity entity, IProductSoftwareInfo productSoftwareInfo)
            : base(entity)
        {
            _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            // A due time and period of -1 leave each timer disabled until Change arms it.
            _pressureBuildupTimer = new Timer(PressureBuildupReached, null, -1, -1);
            _pressureHoldTimer = new Timer(PressureHoldTimeoutReached, null, -1, -1);
            _pressureReleaseTimer = new Timer(PressureReleaseReached, null, -1, -1);
            _currentPressureUpdateTimer = new Timer(UpdateCurrentPressure, null, -1, -1);
            PumpId = Guid.Empty;
            _isLeakageDetectionActive = true;
            DeviceTypeName = "ModulusPump";
        }

        public PumpStatus GetCurrentStatus()
        {
            PumpStatus result;
            lock (_lockObj)
            {
                result = _pumpStatus;
            }
            return result;
        }

        public int PressureHoldDurationInSeconds
        {
            get
            {
                int result;
                lock (_lockObj)
                {
                    result = _pressureHoldDurationInSeconds;
                }

                return result;
            }
            private set
            {
                lock (_lockObj)
                {
                    // An equal value returns without an event, and a running hold countdown is
                    // left as it is.
                    if (value == _pressureHoldDurationInSeconds) return;

                    _pressureHoldDurationInSeconds = value;
                    // Zero or a negative value disables the hold. A positive value arms the timer
                    // only if it is not running, so changing one positive value to another takes
                    // effect at the next ResetPressureHoldTimeout.
                    if (_pressureHoldDurationInSeconds <= 0)
                    {
                        StopPressureHoldTimer();
                    }
                    else if (!_isPressureHoldTimerRunning)
                    {
                        RestartPressureHoldTimer();
                    }
                }
                // Raised after the lock is released.
                OnPropertyChanged("PressureHoldDurationInSeconds");
            }
        }

        public decimal CurrentPressure
        {
            get
            {
                decimal result;
                lock (_lockObj)
                {
                    result = _currentPressure;
                }

                return result;
            }
            private set
            {
                lock (_lockObj)
                {
                    if (value == _currentPressure) return;

                    _currentPressure = value;
                }
                OnPropertyChanged("CurrentPressure");
                // PressureInfo is derived from CurrentPressure, so its change is announced too.
                OnPropertyChanged("PressureInfo");
            }
        }

        public string PressureInfo
        {
            get
            {
                string result;
                lock (_lockObj)
                {
                    // For example, a current pressure of 1.25 and a target of 1.5 give "1.25 /
                    // 1.5". CurrentPressure takes the lock again, which the reentrant lock allows.
                    result = "{0:0.00} / {1:0.0}"
                        .FormatInvariant(CurrentPressure, _targetPressure);
                }

                return result;
            }
        }

        [SuppressMessage( "Microsoft.Design", "CA1030:UseEventsWhereAppropriate" )]
        public void FireConnectionStateChanged(UsbRpcPeripheralConnectionState connectionState)
        {
            var handlers = ConnectionStateChanged;
            if (handlers != null)
            {
                handlers(this, new StateChangedEventArgs<UsbRpcPeripheralConnectionState>(connectionState));
            }
        }

        public DeviceSoftwareStatus SoftwareStatus
        {
            get { return DeviceSoftwareStatus.UpToDate; }
        }

        public void Update()
        {
            // Finds the software entry named like DeviceTypeName. Without one, no progress event
            // is raised.
            var softwareInfo  = _productSoftwareInfo.DeviceSoftware.FirstOrDefault(d => d.Name == DeviceTypeName);
            if (softwareInfo == null) return;

            // Copies the entry and reports 100 percent Succeeded at once, without simulating any
            // transfer.
            var updatedInfo = new DeviceSoftwareInfo(
                softwareInfo.Name,
                softwareInfo.Id,
                softwareInfo.Version,
                softwareInfo.HardwareId, 
                softwareInfo.Date,
                softwareInfo.FilePath);
            UpdateProgressChanged.Raise(this,
                new UpdateProgressEventArgs(100, SoftwareUpdateProgressStatus.Succeeded, updatedInfo));
        }

        public bool IsDeviceReadyToUse
        {
            get
            {
                bool result;
                lock (_lockObj)
                {
                    result = _isDeviceReadyToUse;
                }

                return result;
            }
            private set
            {
                lock (_lockObj)
                {
                    if ( value == _isDeviceReadyToUse ) return;

                    _isDeviceReadyToUse = value;
                    // Becoming ready always switches leakage detection back on.
                    if ( _isDeviceReadyToUse )
                    {
                        _isLeakageDetectionActive = true;
                    }
                }

                // Becoming not ready sets the hold duration to 0, which stops the hold timer
                // through that setter. This runs outside this lock.
                if ( !value )
                {
                    PressureHoldDurationInSeconds = 0;
                }
                
                OnPropertyChanged("IsDeviceReadyToUse");
            }
        }

        public bool IsLeakageDetectionActive
        {
            get
            {
                bool result;
                lock (_lockObj)
                {
                    result = _isLeakageDetectionActive;
                }

                return result;
            }
            private set
            {
                lock (_lockObj)
                {
                    if (value == _isLeakageDetectionActive) return;

                    _isLeakageDetectionActive = value;
                }
                OnPropertyChanged("IsLeakageDetectionActive");
            }
        }

        #region Implementation of IUsbPeripheral

        public Guid PumpId { get; private set; }

        public PumpModel Model
        {
            get { return PumpModel.WP99; }
        }

        public int VendorId
        {
            get
            {
                // A missing USB id is reported as int.MinValue.
                return Entity.UsbVendorId ?? int.MinValue;
            }
        }

        public int ProductId
        {
            get
            {
                return Entity.UsbProductId ?? int.MinValue;
            }
        }

        public string SerialNumber
        {
            get
            {
                return Entity.UsbSerialNumber;
            }
        }

        #endregion Implementation of IUsbPeripheral

        #region IUpdateableDevice

        public string DeviceTypeName { get; private set; }

        public string DeviceVersion
        {
            get
            {
                var softwareInfo  = _productSoftwareInfo.DeviceSoftware.FirstOrDefault(d => d.Name == DeviceTypeName);
                if (softwareInfo == null) return null;

                return softwareInfo.Version;
            }
        }

        public bool IsSoftwareUpdateOptional { get { return true; } }
        #endregion IUpdateableDevice

        public void BuildPressure(decimal pressure, AsyncCallback<PumpStatus> finishedCallback)
        {
            var newStatus = PumpStatus.Pressurized;
            var buildupDuration = TimerBuildPressureDuration;
            lock (_lockObj)
            {
                // Returns false when the target already equals the current pressure. The status
                // then stays Pressurized, and the buildup timer still completes after 3000 ms.
                // Otherwise the direction picks the status: for example, current 2.0 and target
                // 1.0 give ReleasingPressure.
                if ( StartTimerUpdateCurrentPressure(pressure) )
                {
                    var isBuildingUp = (_currentPressure < _targetPressure);
                    newStatus = isBuildingUp ? PumpStatus.Pumping : PumpStatus.ReleasingPressure;
                    buildupDuration = isBuildingUp ? TimerBuildPressureDuration : TimerReleasePressureDuration;   
                }

                // A still-pending earlier command is notified as canceled before it is replaced.
                if ( _finishedCallback != null )
                {
                    AsyncResult<PumpStatus>.NotifyCanceled(_finishedCallback);
                }
                _finishedCallback = finishedCallback;
            }

            // Restarts the hold countdown for the new pressure when a positive hold duration is
            // set.
            ResetPressureHoldTimeout();
            FireStatusUpdate(newStatus, PumpTrigger.Command);

            // Arming the buildup timer and disabling the release timer means only the latest
            // command's completion fires.
            _pressureBuildupTimer.Change(buildupDuration, -1);
            _pressureReleaseTimer.Change(-1, -1);
        }

        public void ReleasePressure(AsyncCallback<PumpStatus> finishedCallback)
        {
            lock (_lockObj)
            {
                // At zero pressure no ramp starts, but the release timer still completes the
                // command after 3000 ms.
                StartTimerUpdateCurrentPressure(0M);

                if ( _finishedCallback != null )
                {
                    AsyncResult<PumpStatus>.NotifyCanceled(_finishedCallback);
                }
                _finishedCallback = finishedCallback;
            }

            FireStatusUpdate(PumpStatus.ReleasingPressure, PumpTrigger.Command);

            // Disabling the buildup timer stops an earlier build from reporting Pressurized after
            // this release.
            _pressureBuildupTimer.Change(-1, -1);
            _pressureReleaseTimer.Change(TimerReleasePressureDuration, -1);
        }

        public void SuspendLeakageDetection()
        {
            IsLeakageDetectionActive = false;
        }

        public void ResumeLeakageDetection()
        {
            IsLeakageDetectionActive = true;
            // Counts the hold period again from the moment detection resumes.
            ResetPressureHoldTimeout();
        }

        public void SetPressureHoldDuration(int duration)
        {
            PressureHoldDurationInSeconds = duration;
        }

        public void ResetPressureHoldTimeout()
        {
            lock(_lockObj)
            {
                // With a hold duration of zero or less, this does nothing.
                if (_pressureHoldDurationInSeconds > 0)
                {
                    RestartPressureHoldTimer();
                }
            }
        }

        public override string ModelDesignation
        {
            get { return Helpers.ValueTranslator.DeclaredName(Model).ToString(); }
        }

        protected override bool OnReconnect()
        {
            // Marks the pump ready, sets NoPressure, raises Connecting then Connected, and always
            // reports success.
            IsDeviceReadyToUse = true;
            FireStatusUpdate(PumpStatus.NoPressure, PumpTrigger.Command);
            FireConnectionStateChanged(UsbRpcPeripheralConnectionState.Connecting);
            FireConnectionStateChanged(UsbRpcPeripheralConnectionState.Connected);
            return true;
        }

        protected override void OnDisconnect()
        {
            lock (_lockObj)
            {
                // The pending callback is dropped without notification, so its caller gets neither
                // completion nor cancellation.
                _finishedCallback = null;
                _targetPressure = 0M;
            }

            // Through the IsDeviceReadyToUse setter this also zeroes the hold duration and stops
            // the hold timer.
            IsDeviceReadyToUse = false;
            StopTimerUpdateCurrentPressure();
            CurrentPressure = 0M;

            // PressureReleaseReached checks NoPumpAvailable so that a release timer still running
            // publishes no status.
            FireStatusUpdate(PumpStatus.NoPumpAvailable, PumpTrigger.Command);
            FireConnectionStateChanged(UsbRpcPeripheralConnectionState.Disconnecting);
            FireConnectionStateChanged(UsbRpcPeripheralConnectionState.Disconnected);
        }

        protected override void Dispose(bool disposing)
        {
            // Timers are disposed only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                _pressureBuildupTimer.Dispose();
                _pressureHoldTimer.Dispose();
                _pressureReleaseTimer.Dispose();
                _currentPressureUpdateTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void OnUpdateProgressChanged(UpdateProgressEventArgs e)
        {
            var handlers = UpdateProgressChanged; 
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        private void RestartPressureHoldTimer()
        {
            lock (_lockObj)
            {
                _isPressureHoldTimerRunning = true;
                // The checked multiplication throws OverflowException instead of wrapping for
                // durations above int.MaxValue milliseconds. For example, 2,147,484 seconds gives
                // 2,147,484,000.
                _pressureHoldTimer.Change(checked(_pressureHoldDurationInSeconds * 1000), -1);
            }
        }

        private void StopPressureHoldTimer()
        {
            lock (_lockObj)
            {
                _pressureHoldTimer.Change(-1, -1);
                _isPressureHoldTimerRunning = false;
            }
        }

        private void PressureHoldTimeoutReached(object state)
        {
            // Clears the running flag so that later resets arm the one-shot timer again.
            StopPressureHoldTimer();
            
            var leakageDetectionActive = IsLeakageDetectionActive;
            // While leakage detection is suspended, expiry only stops the timer.
            // ResumeLeakageDetection arms it again.
            if (leakageDetectionActive)
            {
                lock (_lockObj)
                {
                    _isPressureReleasedByHoldDurationTimeout = true;
                }
                
                // Passing null replaces any pending command's callback after cancelling it.
                ReleasePressure(null);
            }
        }

        private void FireStatusUpdate(PumpStatus status, PumpTrigger trigger)
        {
            EventHandler<PumpStatusUpdateEventArgs> handlers = null;
            lock (_lockObj)
            {
                // Returns early when the status is unchanged, so a repeated BuildPressure while
                // Pumping raises no second event.
                if ( _pumpStatus == status ) return;

                _pumpStatus = status;
            }
            // The handler is read and invoked after the lock is released.
            handlers = PumpStatusUpdate;
            
            if ( handlers != null )
            {
                handlers(this, new PumpStatusUpdateEventArgs(PumpId, Name, status, trigger));    
            }
        }

        private void FireFinishedCallback(PumpStatus status)
        {
            AsyncCallback<PumpStatus> finishedCallback = null;
            lock (_lockObj)
            {
                // Taking and clearing the callback under the lock means it is completed at most
                // once, even if a new command races with a timer expiry.
                finishedCallback = _finishedCallback;
                _finishedCallback = null;
            }

            if (finishedCallback != null)
            {
                AsyncResult<PumpStatus>.NotifyCompleted(finishedCallback, status);    
            }
        }

        private void PressureBuildupReached(object state)
        {
            _pressureBuildupTimer.Change(-1, -1);
            // The callback is completed before the Pressurized status event is raised.
            FireFinishedCallback(PumpStatus.Pressurized);
            FireStatusUpdate(PumpStatus.Pressurized, PumpTrigger.ReachedPressure);
        }

        private void PressureReleaseReached(object state)
        {
            StopPressureHoldTimer();
            
            _pressureReleaseTimer.Change(-1, -1);
            // The callback is completed even after a disconnect, because this comes before the
            // NoPumpAvailable check.
            FireFinishedCallback(PumpStatus.NoPressure);

            var trigger = PumpTrigger.Command;
            lock (_lockObj)
            {
                // After a disconnect the status stays NoPumpAvailable, and no NoPressure update is
                // published.
                if (_pumpStatus == PumpStatus.NoPumpAvailable)
                {
                    return;
                }

                if (_isPressureReleasedByHoldDurationTimeout)
                {
                    _isPressureReleasedByHoldDurationTimeout = false;
                    trigger = PumpTrigger.HoldDurationExceeded;
                }
            }

            FireStatusUpdate(PumpStatus.NoPressure, trigger);
        }

        private void UpdateCurrentPressure(object state)
        {
            decimal currentPressure;
            lock (_lockObj)
            {
                // Each step moves toward the target and is clamped so it never overshoots. For
                // example, current 1.4, target 1.5 and step 0.25 give 1.5. Otherwise the value
                // snaps to the target.
                if ( _currentPressure < _targetPressure &&
                     _pressureOffsetPerUpdate > 0M )
                {
                    currentPressure = Math.Min(_targetPressure, _currentPressure + _pressureOffsetPerUpdate);     
                }
                else if ( _currentPressure > _targetPressure &&
                          _pressureOffsetPerUpdate < 0M )
                {
                    currentPressure = Math.Max(_targetPressure, _currentPressure + _pressureOffsetPerUpdate);   
                }
                else
                {
                    currentPressure = _targetPressure;       
                }
                CurrentPressure = currentPressure;

                // Once the target is reached, the periodic timer is disabled.
                if ( currentPressure == _targetPressure )
                {
                    StopTimerUpdateCurrentPressure();
                }
            }
        }

        private bool StartTimerUpdateCurrentPressure(decimal targetPressure)
        {
            // Callers hold _lockObj. The target is stored even when it equals the current
            // pressure.
            _targetPressure = targetPressure;

            if ( _targetPressure == CurrentPressure ) return false;

            const int updateInterval = 500;
            // For example, current 0 and target 1.5 give a duration of 3000, updateCount 6 and an
            // offset of 0.25, which is six ticks over 3 s. Releasing from 1.5 to 0 gives -0.25.
            var duration = _currentPressure < _targetPressure ? TimerBuildPressureDuration : TimerReleasePressureDuration;
            var updateCount = duration / updateInterval;
            _pressureOffsetPerUpdate = ( _targetPressure - _currentPressure ) / updateCount;

            // The first tick comes after 500 ms, then one every 500 ms until UpdateCurrentPressure
            // stops it.
            _currentPressureUpdateTimer.Change(updateInterval, updateInterval);
            return true;
        }

        private void StopTimerUpdateCurrentPressure()
        {
            _currentPressureUpdateTimer.Change(-1, -1);
        }
    }
}
