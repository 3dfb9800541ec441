namespace PRIRONOR.DaVinci.Devices.Inclinometer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Diagnostics;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Inclinometer class for accessing inclinometer functionality
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class Inclinometer : RpcDeviceServiceBase, IInclinometer
    {
        #region Fields
        /// <summary>
        /// Timeout for each GetCurrentStatus call, in milliseconds. It is longer than either
        /// polling interval. Overlapping ticks are dropped by _waitingForPoll.
        /// </summary>
        private const int DefaultTimeout = 2 * 1000;

        // Used if InFastMode == true, in milliseconds
        private const int FastModeIntervalMs = 100;

        // Used if InFastMode == false, in milliseconds
        private const int SlowModeIntervalMs = 1000;

        // The inclinometer is in bounds when the angle is no more than 2 degrees
        private const float ThresholdInLegalLimits = 2.0f;
        
        // The inclinometer is in level when the angle is no more than 1 degrees
        private const float ThresholdInLevel = 1.0f;

        // Is perfectly in level when the angle is less than 0.25 degrees
        private const float ThresholdPerfectlyInLevel = 0.25f;

        // public events

        /// <summary>
        /// StatusChanged is triggered when the tilt or level of the inclinometer changes.
        /// The event is triggered as soon as a change has occurred.
        /// </summary>
        public event EventHandler<DataEventArgs<InclinometerStatus>> StatusChanged;
        
        private readonly object _lock = new object();
        private readonly object _rpcLock = new object();

        // private fields for properties
        private ITimer _pollingTimer;
        private readonly IWorker _pollingWorker;
        private InclinometerStatus _status = InclinometerStatus.Unknown;
        private Generated.IInclinometerProxy _proxy;

        /// <summary>
        /// Volatile because it is written on the worker thread outside _lock and read on later
        /// polls.
        /// </summary>
        private volatile bool _inError;
        private bool _inFastMode;

        private readonly ProxyFactory<Generated.IInclinometerProxy> _inclinometerProxyFactory;
        private readonly IRpcDispatcher _dispatcher;
        private bool _waitingForPoll;
        private bool _started;
        #endregion

        #region Construction & disposal

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxyFactory">A ProxyFactory to use for creating proxies</param>
        /// <param name="pollingWorker">A worker to use when polling</param>
        /// <param name="timerFactory">A timer factory to use when polling</param>
        /// <param name="dispatcher">The dispatcher</param>
        public Inclinometer(ProxyFactory<Generated.IInclinometerProxy> proxyFactory, IWorker pollingWorker, ITimerFactory timerFactory, IRpcDispatcher dispatcher)
        {
            _inclinometerProxyFactory = proxyFactory.ThrowIfNull("proxyFactory");
            _pollingTimer = timerFactory.ThrowIfNull("timerFactory").CreateTimer(OnPollingTimer, null, Timeout.Infinite, Timeout.Infinite);
            _pollingWorker = pollingWorker.ThrowIfNull("worker");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
        }
        #endregion

        #region Properties

        /// <summary>Gets the inclinometer status</summary>
        public InclinometerStatus Status
        {
            get 
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _status;
                }
            }
            private set
            {
                DataEventArgs<InclinometerStatus> args;
                bool isLevelStatus;
                bool isTiltX;
                bool isTiltY;

                lock (_lock)
                {
                    // Equal statuses return early, so no event fires for a repeated reading.
                    if (value.Equals(_status))
                    {
                        return;
                    }

                    InclinometerStatus oldStatus = _status;
                    _status = value;

                    // Create arguments
                    args = new DataEventArgs<InclinometerStatus>(_status);

                    // Fire property changed events for all obsolete properties
                    isLevelStatus = _status.LevelStatus != oldStatus.LevelStatus;
                    isTiltX = !_status.TiltX.Equals(oldStatus.TiltX);
                    isTiltY = !_status.TiltY.Equals(oldStatus.TiltY);
                }

                // The events are raised outside _lock, so a handler that reads Status or other
                // locked properties on another thread cannot deadlock with this setter.
                OnStatusChanged(args);

                if (isLevelStatus)
                {
                    FireObsoletePropertyChanged("LevelStatus");
                }

                if (isTiltX)
                {
                    FireObsoletePropertyChanged("TiltX");
                }

                if (isTiltY)
                {
                    FireObsoletePropertyChanged("TiltY");
                }
            }
        }

        /// <summary>Gets or sets if the device is in fast mode or normal mode</summary>
        public bool InFastMode
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _inFastMode;
                }
            }

            set
            {
                lock (_lock)
                {
                    CheckDisposed();
                    if (_inFastMode != value)
                    {
                        _inFastMode = value;
                        // The timer starts at the new interval only while the service is started.
                        // When it is stopped, the mode is just stored and takes effect at the next
                        // start.
                        UpdateTimer(false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the tilt threshold value that reflects how much a system can tilt
        /// before it is flagged as "In Limits" from an initial "out of legal limits" (In degrees)
        /// </summary>
        public float TiltThresholdInLegalLimits
        {
            get
            {
                return GetThresholdInLegalLimits();
            }
        }

        /// <summary>
        /// Gets the tilt threshold value that reflects how much a system can tilt
        /// before it is flagged as "In Level" from an initial "out of legal limits" (In degrees)
        /// </summary>
        public float TiltThresholdInLevel
        {
            get
            {
                return GetThresholdInLevel();
            }
        }

        /// <summary>
        /// Gets the tilt threshold value that reflects how much a system can tilt
        /// before it is flagged as "Perfectly In Level" (In degrees)
        /// </summary>
        public float TiltThresholdPerfectlyInLevel
        {
            get
            {
                return GetThresholdPerfectlyInLevel();
            }
        }

        internal static float GetThresholdInLegalLimits()
        {
            return ThresholdInLegalLimits;
        }

        internal static float GetThresholdInLevel()
        {
            return ThresholdInLevel;
        }

        internal static float GetThresholdPerfectlyInLevel()
        {
            return ThresholdPerfectlyInLevel;
        }
        #endregion

        #region RpcDeviceServiceBase Members

        /// <summary>
        /// Called when the service is starting
        /// </summary>
        /// <param name="rpcDeviceLookup">A RPC device lookup helper</param>
        /// <returns>The result of the starting process</returns>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // Asks for interface 81 at version 0. If that is not found but another version of 81
            // exists, the result is IncompatibleInterfaceVersion rather than MissingInterface.
            var device = rpcDeviceLookup.LookupSingle((short)81, (byte)0);
            if (device == null)
            {
                if (rpcDeviceLookup.LookupSingle((short)81) != null)
                {
                    return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
                }

                return RpcDeviceServiceStartResult.MissingInterface;
            }

            lock (_rpcLock)
            {
                _proxy = _inclinometerProxyFactory(device.NodeId, _dispatcher);
            }

            // Start timer and let it run in slow mode
            lock (_lock)
            {
                _started = true;
                UpdateTimer(true, false);
            }

            // Polls once at once, so Status is set before the first timer tick.
            Update();

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Called when the service is shutting down
        /// </summary>
        protected override void OnShuttingDown()
        {
            lock (_lock)
            {
                _started = false;
                // The timer stops before the proxy is released, so fewer ticks reach a proxy that
                // is going away. Update also checks for a null proxy under _rpcLock.
                UpdateTimer(false, true);
            }

            lock (_rpcLock)
            {
                ReleaseResources();
            }

            // With the proxy gone, this sets Status to Unknown and raises the change events.
            Update();
        }

        private void Update()
        {
            Generated.Status status = null;

            try
            {
                lock (_rpcLock)
                {
                    if (_proxy != null)
                    {
                        status = _proxy.GetCurrentStatus(DefaultTimeout);
                        // Cleared on success, so the next failure after a recovery is logged
                        // again.
                        _inError = false;
                    }
                }
            }
            catch (TimeoutException ex)
            {
                LogExceptionIfNotConsecutive(ex);
            }
            catch (SpectraException ex)
            {
                LogExceptionIfNotConsecutive(ex);
            }

            // Runs even when the call failed or no proxy exists. In that case status is null, so
            // Status becomes Unknown and subscribers see the loss of data.
            Status = GetInclinometerStatus(status, LevelStatus);

            // Cleared only after Status is set, so OnPollingTimer queues no second Update while
            // this one is still running, however slow the call.
            lock(_lock)
            {
                _waitingForPoll = false;
            }
        }

        /// <summary>
        /// Logs only the first error of a run of failures, so a device that stays offline does not
        /// flood the log once per poll.
        /// </summary>
        private void LogExceptionIfNotConsecutive(Exception e)
        {
            if (!_inError)
            {
                Logger.Error("Exception caught while polling status from inclinometer. Not logging consecutive errors.", e);
                _inError = true;
            }
        }

        /// <summary>
        /// Sorts one reading into a level band, using the previous band for hysteresis. A null
        /// status, a missing tilt or a set error flag always yields Unknown. Each threshold is
        /// inclusive: a tilt exactly equal to it falls in the tighter band.
        /// </summary>
        internal static InclinometerStatus GetInclinometerStatus(Generated.Status status, LevelStatus previousLevelStatus)
        {
            if (status == null || status.Tilt == null || status.ErrorFlag == true)
            {
                return InclinometerStatus.Unknown;
            }

            // Calculate absolute tilt value
            float tilt = (float)Math.Sqrt((status.Tilt.X * status.Tilt.X) + (status.Tilt.Y * status.Tilt.Y));

            var thresholdPerfectlyInLevel = ThresholdPerfectlyInLevel;
            var thresholdInLevel = ThresholdInLevel;
            var thresholdInLegalLimits = ThresholdInLegalLimits;

            switch (previousLevelStatus)
            {
                case LevelStatus.PerfectlyInLevel:
                    // From PerfectlyInLevel no threshold shrinks, so the status falls back to a
                    // looser band only once tilt passes the full 0.25.
                    break;
                case LevelStatus.InLevel:
                    // Hysteresis: the band the status is already in keeps its full threshold,
                    // while the next tighter band shrinks by 0.04761905 degrees. Entering a
                    // tighter band needs a lower tilt than leaving it, so a reading sitting on a
                    // boundary does not flip the status on every poll.
                    thresholdPerfectlyInLevel -= 0.04761905F;
                    break;
                case LevelStatus.InLegalLimits:
                    // Example: coming from InLegalLimits, the InLevel band starts only at tilt <=
                    // 0.95238095. Coming back out of InLevel, it is left only above 1.0.
                    thresholdInLevel -= 0.04761905F;
                    break;
                case LevelStatus.Unknown:
                case LevelStatus.OutOfLevel:
                    // Unknown is handled like OutOfLevel, so after an error or at start-up a
                    // reading must be at or below about 1.952 degrees to count as InLegalLimits.
                    thresholdInLegalLimits -= 0.04761905F;
                    break;
                default:
                    // Throwing here means a newly added LevelStatus value cannot be sorted
                    // silently. A case must be added for it.
                    throw new InvalidOperationException("Unexpected level status: " + previousLevelStatus);
            }

            LevelStatus newStatus;

            if (tilt <= thresholdPerfectlyInLevel)
            {
                newStatus = LevelStatus.PerfectlyInLevel;
            }
            else if (tilt <= thresholdInLevel)
            {
                newStatus = LevelStatus.InLevel;
            }
            else if (tilt <= thresholdInLegalLimits)
            {
                newStatus = LevelStatus.InLegalLimits;
            }
            else
            {
                newStatus = LevelStatus.OutOfLevel;
            }

            return new InclinometerStatus(newStatus, status.Tilt.X, status.Tilt.Y, tilt);
        }

        private void OnPollingTimer(object state)
        {
            lock (_lock)
            {
                // Drops timer ticks while a poll is queued or running, so work on the polling
                // worker never piles up when a call takes up to DefaultTimeout.
                if (_waitingForPoll)
                {
                    return;
                }

                _waitingForPoll = true;
            }

            // The call to the device runs on the worker and not on the timer thread.
            _pollingWorker.DoTask(Update);
        }
        #endregion

        #region Obsolete properties

        #region TiltX

        /// <summary>Gets the X-axis level to flat</summary>
        public float TiltX
        {
            get 
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _status.TiltX;
                }
            }
        }

        private void FireObsoletePropertyChanged(string propertyName)
        {
            // Fire normally, this is enough.
            FirePropertyChanged(propertyName);
        }
        #endregion

        #region TiltY

        /// <summary>Gets the Y-axis level to flat</summary>
        public float TiltY
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _status.TiltY;
                }
            }
        }
        #endregion

        #region LevelStatus

        /// <summary>Gets the tilt level</summary>
        public LevelStatus LevelStatus
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _status.LevelStatus;
                }
            }
        }
        #endregion

        #endregion

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        private void UpdateTimer(bool forceStart, bool forceShutdown)
        {
            if (!forceShutdown && (_started || forceStart))
            {
                int time = _inFastMode ? FastModeIntervalMs : SlowModeIntervalMs;
                _pollingTimer.Change(time, time);
            }

            if (!forceStart && (!_started || forceShutdown))
            {
                _pollingTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Releases the resources
        /// </summary>
        protected override void ReleaseResources()
        {
            if (_proxy != null)
            {
                IDisposable dispose = _proxy as IDisposable;
                if (dispose != null)
                {
                    dispose.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The INodeProxy implementation should derive from ProxyBase!");
                }
                
                _proxy = null;
            }
        }

        /// <summary>
        /// Removes resources
        /// </summary>
        protected override void OnDisposing()
        {
            // _rpcLock is always taken inside _lock here, never the other way round. Update takes
            // _rpcLock without holding _lock.
            lock (_lock)
            {
                _pollingTimer.Dispose();
                _pollingTimer = null;

                lock (_rpcLock)
                {
                    ReleaseResources();
                }
            }

            base.OnDisposing();
        }

        #region Event raising methods

        /// <summary>
        /// Raises the StatusChanged event
        /// </summary>
        /// <param name="e">Event information to send to registered event handlers.</param>
        protected virtual void OnStatusChanged(DataEventArgs<InclinometerStatus> e)
        {
            // The handler is copied first, so a subscriber that leaves between the null check and
            // the call cannot cause a NullReferenceException.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
