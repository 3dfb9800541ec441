using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder
{
    /// <summary>
    /// Simulated feeder for runs without the device: Start vibrates until stopped, Feed vibrates
    /// until a piece reaches the light barrier (after a feed time that is shorter at a higher
    /// feed rate), Discharge empties the feeder and stops. Status changes are raised on the
    /// business worker.
    /// </summary>
    public class FeederMock : Peripheral, IFeeder
    {
        private const int FeedTimeAtLevel1InMilliseconds = 4000;
        private const int DischargeTimeInMilliseconds = 2000;
        private const string MockSoftwareVersion = "1.0.0";

        private readonly object _lock = new object();
        private readonly IWorker _businessWorker;
        private ITimer _timer;
        private FeedRateLevel _feedRate = FeedRateLevel.Level1;
        private FeederStatus? _pendingStatus;

        public FeederMock(PeripheralEntity entity)
            : base(entity)
        {
            _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            _timer = ServiceLocator.Default.GetInstance<ITimerFactory>().CreateTimer(OnTimer, this, Timeout.Infinite, Timeout.Infinite);
        }

        public event EventHandler<FeederStatusEventArgs> StatusChanged;

        public FeederModel Model
        {
            get { return (FeederModel)Entity.Model; }
        }

        public override string ModelDesignation
        {
            get { return Model.ToString(); }
        }

        public string SoftwareVersion
        {
            get { return MockSoftwareVersion; }
        }

        public bool Start()
        {
            Schedule(null, 0);
            RaiseStatus(FeederStatus.VibrateUntilStop);
            return true;
        }

        public bool Stop()
        {
            Schedule(null, 0);
            RaiseStatus(FeederStatus.Stopped);
            return true;
        }

        public bool Feed()
        {
            RaiseStatus(FeederStatus.VibrateUntilLightBarrierSignal);
            Schedule(FeederStatus.PieceDetected, FeedTimeAtLevel1InMilliseconds / (int)_feedRate);
            return true;
        }

        public bool SetFeedRate(FeedRateLevel level)
        {
            _feedRate = level;
            return true;
        }

        public bool Discharge()
        {
            RaiseStatus(FeederStatus.Discharging);
            Schedule(FeederStatus.Stopped, DischargeTimeInMilliseconds);
            return true;
        }

        protected override bool OnReconnect()
        {
            return true;
        }

        protected override void OnDisconnect()
        {
            Schedule(null, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                }
            }

            base.Dispose(disposing);
        }

        private void Schedule(FeederStatus? status, int dueTimeInMilliseconds)
        {
            lock (_lock)
            {
                _pendingStatus = status;
                if (_timer != null)
                {
                    _timer.Change(status.HasValue ? dueTimeInMilliseconds : Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        private void OnTimer(object state)
        {
            FeederStatus? status;
            lock (_lock)
            {
                status = _pendingStatus;
                _pendingStatus = null;
            }

            if (status.HasValue)
            {
                RaiseStatus(status.Value);
            }
        }

        private void RaiseStatus(FeederStatus status)
        {
            _businessWorker.DoTask(() =>
            {
                var handler = StatusChanged;
                if (handler != null)
                {
                    handler(this, new FeederStatusEventArgs(status));
                }
            });
        }
    }
}
