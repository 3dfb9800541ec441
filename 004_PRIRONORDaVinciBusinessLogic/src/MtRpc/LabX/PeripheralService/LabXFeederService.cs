/*
 * Exposes one feeder peripheral to LabX. It tracks the first IFeeder the peripheral manager lists,
 * passes feed, stop and discharge commands to it, and turns the device's StatusChanged events into
 * StatusUpdateLV12Notification messages. The constructor sets the FeederDevice property, and after
 * Activate the manager's Peripherals change handler sets it again. Its setter moves the
 * StatusChanged subscription from the old device to the new one. _lockObj guards the device
 * reference together with _currentStatus and _isDischarging, which Discharge and the status
 * handler share.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    internal class LabXFeederService : IActivatableService, IDisposable
    {
        #region Fields

        private readonly object _lockObj = new Object();

        private readonly IPeripheralManager _peripheralManager;
        private readonly ILabXPeripheralNotifier _peripheralNotifier;
        private IFeeder _activeFeederDevice;
        private FeedStatus _currentStatus;
        private readonly IWorker _businessWorker;

        /// <summary>
        /// Set by Discharge and read by the status handler, which clears it once the converted
        /// status is anything other than Feeding.
        /// </summary>
        private bool _isDischarging;

        #endregion

        #region Constructors

        public LabXFeederService(IPeripheralManager peripheralManager, ILabXPeripheralNotifier peripheralNotifier, IWorker businessWorker)
        {
            _peripheralManager = ParameterHelper.ThrowIfNull(peripheralManager, "peripheralManager");
            _peripheralNotifier = ParameterHelper.ThrowIfNull(peripheralNotifier, "peripheralNotifier");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _currentStatus = FeedStatus.Ready;
            // Picks up a feeder that already exists at construction; changes to the peripheral
            // list are only seen after Activate.
            FeederDevice = _peripheralManager.Peripherals.OfType<IFeeder>().FirstOrDefault();
        }

        #endregion

        #region Methods

        public void Activate()
        {
            _peripheralManager.PropertyChanged += HandlePeripheralManagerOnPropertyChanged;
        }

        public void Deactivate()
        {
            _peripheralManager.PropertyChanged -= HandlePeripheralManagerOnPropertyChanged;
        }

        public void Stop()
        {
            IFeeder device = FeederDevice;
            if (device == null)
            {
                throw new PlugAndPlayDeviceException();
            }
            // In Ready or any cancelling state the device's Stop is not called; LabX instead gets
            // a CancellingFeeding status, queued on the business worker.
            if (_currentStatus == FeedStatus.Ready || _currentStatus == FeedStatus.CancellingFeeding ||
                _currentStatus == FeedStatus.Cancelling || _currentStatus == FeedStatus.CancellingDischarging)
            {
                _businessWorker.DoTask(() =>
                    {
                        var notification = new StatusUpdateLV12Notification
                            {Status = FeedStatus.CancellingFeeding};
                        _peripheralNotifier.SendStatusUpdateLV12Notification(notification);
                    });
            }
            else
            {
                device.Stop();
            }
        }

        /// <summary>
        /// Commands the feeder to start feeding
        /// </summary>
        public void Feed(FeedRateLevel feedRateLevel)
        {
            IFeeder device = FeederDevice;
            if (device == null)
            {
                throw new PlugAndPlayDeviceException();
            }
            // The rate is set before Feed so the feed starts at the requested level.
            device.SetFeedRate(feedRateLevel);
            device.Feed();
        }

        public void Discharge()
        {
            lock (_lockObj)
            {
                IFeeder device = FeederDevice;
                if (device == null)
                {
                    throw new PlugAndPlayDeviceException();
                }

                // Set under the lock before the device call, so a StatusChanged event handled
                // after this converts with the discharge flag already set.
                _isDischarging = true;
                device.Discharge();
            }
        }

        /// <summary>
        /// Cancels all actions of the feeder and aborts all remaining actions.
        /// </summary>        
        public void CancelAll()
        {
            // Unlike Stop, this does nothing when no attached feeder exists, and it ignores
            // _currentStatus.
            IFeeder device = FeederDevice;
            if (device != null)
            {
                device.Stop();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void FeederDeviceOnStatusChanged(object sender, FeederStatusEventArgs args)
        {
            lock (_lockObj)
            {
                // The raw device status is mapped with the discharge flag as a second input.
                _currentStatus = LabXPeripheralValueConverter.ToFeedStatus(args.Status, _isDischarging);
                if (_currentStatus != FeedStatus.Feeding)
                {
                    _isDischarging = false;
                }
                var notification = new StatusUpdateLV12Notification {Status = _currentStatus};
                // Sent while the lock is held, so two status events are converted and reported one
                // after the other.
                _peripheralNotifier.SendStatusUpdateLV12Notification(notification);
            }
        }

        private void HandlePeripheralManagerOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName.Equals("Peripherals"))
            {
                // Selects the first feeder again on every change to the peripheral list; the
                // setter rewires events only when the instance differs.
                FeederDevice = _peripheralManager.Peripherals.OfType<IFeeder>().FirstOrDefault();
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
                // Setting null detaches StatusChanged from the current feeder, which Deactivate
                // alone does not do.
                FeederDevice = null;
            }
        }

        #endregion

        #region Properties

        private IFeeder FeederDevice
        {
            // Always use the getter and setter of the Property! Do not access the _activeFeederDevice directly.
            get
            {
                lock (_lockObj)
                {
                    // A device that is still referenced but no longer attached reads as null, so
                    // every command path treats it as missing.
                    if (_activeFeederDevice != null && _activeFeederDevice.IsAttached)
                    {
                        return _activeFeederDevice;
                    }
                }
                return null;
            }
            set
            {
                lock (_lockObj)
                {
                    // Assigning the same instance does nothing, which keeps StatusChanged from
                    // being subscribed twice.
                    if (value != _activeFeederDevice)
                    {
                        if (_activeFeederDevice != null)
                        {
                            _activeFeederDevice.StatusChanged -= FeederDeviceOnStatusChanged;
                        }
                        _activeFeederDevice = value;
                        if (_activeFeederDevice != null)
                        {
                            _activeFeederDevice.StatusChanged += FeederDeviceOnStatusChanged;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
