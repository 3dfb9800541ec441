using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess
{
    /// <summary>
    /// The pumps of the connected USB pump peripherals as one reservable resource: a reservation
    /// covers all pumps. Pressure is built on all available pumps together and released on all
    /// of them. While the automatic pressure release is suspended the hold timeout of the pumps is
    /// restarted regularly, so they keep the pressure.
    /// </summary>
    public class PumpService : IPumpService, IDisposable
    {
        private const int DefaultHoldTimeoutRestartIntervalInMilliseconds = 30000;
        private static readonly ILog Log = LogManager.GetLogger(typeof(PumpService));

        private readonly IPeripheralManager _peripheralManager;
        private readonly IReservationManager<IList<IPump>> _reservationManager;
        private readonly IWorker _worker;
        private readonly object _lock = new object();
        private readonly List<IPump> _pumps = new List<IPump>();
        private readonly HashSet<Guid> _suspendingReservations = new HashSet<Guid>();
        private Timer _holdTimeoutTimer;
        private int _pressureHoldDurationInSeconds;
        private bool _isActive;
        private bool _isPumpAvailable;

        public PumpService(IPeripheralManager peripheralManager, IReservationManager<IList<IPump>> reservationManager, IWorker worker)
        {
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _reservationManager = reservationManager.ThrowIfNull("reservationManager");
            _worker = worker.ThrowIfNull("worker");
        }

        public event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        public event EventHandler<PumpAvailableEventArgs> PumpAvailableChanged;

        public bool IsPumpAvailable
        {
            get { return AvailablePumps.Any(); }
        }

        public bool IsPumpAttached
        {
            get { return AttachedPumps.Any(); }
        }

        public int PressureHoldDurationInSeconds
        {
            get
            {
                return _pressureHoldDurationInSeconds;
            }

            set
            {
                _pressureHoldDurationInSeconds = value;
                foreach (var pump in AvailablePumps)
                {
                    pump.SetPressureHoldDuration(value);
                }
            }
        }

        private IEnumerable<IPump> AttachedPumps
        {
            get { return _peripheralManager.ConnectedUsbPeripherals.OfType<IPump>().ToList(); }
        }

        private IEnumerable<IPump> AvailablePumps
        {
            get { return AttachedPumps.Where(pump => pump.IsDeviceReadyToUse).ToList(); }
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_isActive)
                {
                    return;
                }

                _isActive = true;
                _reservationManager.RegisterSubject(_pumps);
                _peripheralManager.DeviceAdded += OnPeripheralChanged;
                _peripheralManager.DeviceRemoved += OnPeripheralChanged;
            }

            UpdatePumps();
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                if (!_isActive)
                {
                    return;
                }

                _isActive = false;
                _peripheralManager.DeviceAdded -= OnPeripheralChanged;
                _peripheralManager.DeviceRemoved -= OnPeripheralChanged;
                _reservationManager.UnregisterSubject(_pumps);
                foreach (var pump in _pumps)
                {
                    pump.PumpStatusUpdate -= OnPumpStatusUpdate;
                }

                _pumps.Clear();
                _suspendingReservations.Clear();
                StopHoldTimeoutTimer();
            }
        }

        public void Reserve(int timeout, AsyncCallback<Guid> onResourceReserved)
        {
            _reservationManager.Reserve(_pumps, timeout, onResourceReserved);
        }

        public void Release(Guid reservationId)
        {
            ResumeAutomaticPressureRelease(reservationId);
            _reservationManager.Release(reservationId);
        }

        public void SuspendAutomaticPressureRelease(Guid reservationId)
        {
            CheckReservation(reservationId);
            lock (_lock)
            {
                if (_suspendingReservations.Add(reservationId) && _holdTimeoutTimer == null)
                {
                    int interval = _pressureHoldDurationInSeconds > 0
                        ? Math.Max(1000, _pressureHoldDurationInSeconds * 1000 / 2)
                        : DefaultHoldTimeoutRestartIntervalInMilliseconds;
                    _holdTimeoutTimer = new Timer(OnHoldTimeoutTimer, null, interval, interval);
                }
            }
        }

        public void ResumeAutomaticPressureRelease(Guid reservationId)
        {
            lock (_lock)
            {
                if (_suspendingReservations.Remove(reservationId) && _suspendingReservations.Count == 0)
                {
                    StopHoldTimeoutTimer();
                }
            }
        }

        public void BuildPressure(Guid reservationId, decimal pressure, AsyncCallback<BuildPressureResult> finishedCallback)
        {
            CheckReservation(reservationId);
            var pumps = AvailablePumps.ToArray();
            if (pumps.Length == 0)
            {
                AsyncResult<BuildPressureResult>.NotifyCompleted(finishedCallback, BuildPressureResult.NoPumpAvailable);
                return;
            }

            var aggregator = new BuildPumpPressureAggregator(pumps, pressure, (sender, result) => result.NotifyInherit(finishedCallback, buildPressureResult => buildPressureResult));
            aggregator.BuildPressure();
        }

        public void ReleasePressure(Guid reservationId, AsyncCallback finishedCallback)
        {
            CheckReservation(reservationId);
            ReleasePressure(AvailablePumps.ToArray(), finishedCallback);
        }

        public void ReleasePressureOnPumpsNotInErrorCondition(Guid reservationId, AsyncCallback finishedCallback)
        {
            CheckReservation(reservationId);
            ReleasePressure(AvailablePumps.Where(pump => pump.GetCurrentStatus() != PumpStatus.Error).ToArray(), finishedCallback);
        }

        public IEnumerable<PumpStatusInfo> GetOverallStatus()
        {
            return AttachedPumps.Select(pump => new PumpStatusInfo(pump.PumpId, pump.Name, pump.GetCurrentStatus())).ToList();
        }

        public void Dispose()
        {
            Deactivate();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the pressure on the pumps one after the other and notifies the callback when all
        /// finished; the first fault or cancellation ends it.
        /// </summary>
        private void ReleasePressure(IPump[] pumps, AsyncCallback finishedCallback)
        {
            ReleaseNext(pumps, 0, finishedCallback);
        }

        private void ReleaseNext(IPump[] pumps, int index, AsyncCallback finishedCallback)
        {
            if (index >= pumps.Length)
            {
                AsyncResult.NotifyCompleted(finishedCallback);
                return;
            }

            pumps[index].ReleasePressure(result => result.HandleWithNotCompleted(
                completed => _worker.DoTask(() => ReleaseNext(pumps, index + 1, finishedCallback)),
                notCompleted => notCompleted.NotifyInherit(finishedCallback)));
        }

        private void CheckReservation(Guid reservationId)
        {
            // Throws for a reservation id the manager does not know.
            _reservationManager.GetReservationSubject(reservationId);
        }

        private void StopHoldTimeoutTimer()
        {
            if (_holdTimeoutTimer != null)
            {
                _holdTimeoutTimer.Dispose();
                _holdTimeoutTimer = null;
            }
        }

        private void OnHoldTimeoutTimer(object state)
        {
            _worker.DoTask(() =>
            {
                foreach (var pump in AvailablePumps)
                {
                    pump.ResetPressureHoldTimeout();
                }
            });
        }

        private void OnPeripheralChanged(object sender, PluggedDeviceInfoEventArgs e)
        {
            if (e.Device is IPump)
            {
                _worker.DoTask(UpdatePumps);
            }
        }

        private void UpdatePumps()
        {
            bool isPumpAvailable;
            lock (_lock)
            {
                if (!_isActive)
                {
                    return;
                }

                var attached = AttachedPumps.ToList();
                foreach (var pump in _pumps.Except(attached).ToList())
                {
                    pump.PumpStatusUpdate -= OnPumpStatusUpdate;
                    _pumps.Remove(pump);
                }

                foreach (var pump in attached.Except(_pumps).ToList())
                {
                    pump.PumpStatusUpdate += OnPumpStatusUpdate;
                    if (_pressureHoldDurationInSeconds > 0 && pump.IsDeviceReadyToUse)
                    {
                        pump.SetPressureHoldDuration(_pressureHoldDurationInSeconds);
                    }

                    _pumps.Add(pump);
                }

                isPumpAvailable = IsPumpAvailable;
                if (isPumpAvailable == _isPumpAvailable)
                {
                    return;
                }

                _isPumpAvailable = isPumpAvailable;
            }

            Log.InfoFormat("Pump available: {0}", isPumpAvailable);
            var handler = PumpAvailableChanged;
            if (handler != null)
            {
                handler(this, new PumpAvailableEventArgs(isPumpAvailable));
            }
        }

        private void OnPumpStatusUpdate(object sender, PumpStatusUpdateEventArgs e)
        {
            var handler = PumpStatusUpdate;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
