/*
 * Tracks how long terminal input has been idle and reports each change of that minute count
 * through the Inactivity event. Start hands setup to the worker dispatcher, and setup subscribes
 * to load cell weight deflections, power status broadcasts and date-time ticks;
 * AddActivityNotifier subscribes notifiers directly. Every handler routes its work through the
 * same dispatcher. Weight deflection and notifier activity reset the count, power messages switch
 * the idle state, and time ticks count up while idle. Dispose unhooks everything.
 */
using System;
using System.Collections.Generic;

using log4net;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
    public class InactivityService : IInactivityService
    {
        /// <summary>
        /// Produces the weight observer registered at start; the internal constructor takes it so
        /// another observer can be supplied, while the public one builds a new WeightObserver.
        /// </summary>
        internal delegate IWeightObserver WeightObserverFactory();

        private static readonly ILog Logger = LogManager.GetLogger(typeof(InactivityService));

        /// <summary>
        /// Both limits are handed to the weight observer in StartInactivityService.
        /// </summary>
        private const int UpperDeflectionLimit = 100;
        private const int LowerDeflectionLimit = 100;

        /// <summary>
        /// Written to the power control service's StandbyTimeout when the service starts.
        /// </summary>
        private const int PowerControlIdleTimeout = 30;
        private readonly ISerialRpcDevice _dlc;
        private readonly ILoadcell _loadcell;
        private readonly IPowerControlService _powerControlService;
        private readonly IList<IActivityNotifier> _activityNotifiers;
        private readonly IDateTimeService _dateTimeService;
        /// <summary>
        /// Stays null when the device is disabled at start, and is set back to null on release;
        /// ReleaseResources checks for that.
        /// </summary>
        private IWeightObserver _weightObserver;
        private readonly WorkerDispatcher _dispatcher;
        /// <summary>
        /// Starts false, so time ticks are ignored until a power setting message marks input as
        /// idle.
        /// </summary>
        private bool _terminalInputIdle;
        /// <summary>
        /// Read through the delegate handed to the dispatcher; volatile makes the write in Dispose
        /// visible to readers on other threads.
        /// </summary>
        private volatile bool _disposed;
        private int _inactivityTimeInMinutes;
        /// <summary>
        /// True right after a reset, so the next time tick while idle is skipped instead of
        /// counted.
        /// </summary>
        private bool _firstTimeChangeAfterReset = true;
        private readonly WeightObserverFactory _weightObserverFactory;

        public InactivityService(
            IPowerControlService powerControlService, 
            ISerialRpcDevice dlc, 
            ILoadcell loadcell,
            IWorker worker,
            IDateTimeService dateTimeService)
            : this(
            powerControlService,
            dlc,
            loadcell,
            worker,
            dateTimeService,
            () => new WeightObserver())
        {
        }

        internal InactivityService(
            IPowerControlService powerControlService, 
            ISerialRpcDevice dlc, 
            ILoadcell loadcell,
            IWorker worker,
            IDateTimeService dateTimeService,
            WeightObserverFactory weightObserverFactory)
        {
            _powerControlService = powerControlService;
            _activityNotifiers = new List<IActivityNotifier>();
            _dlc = ParameterHelper.ThrowIfNull(dlc, "dlc");
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _dateTimeService = dateTimeService;
            // The dispatcher gets a delegate that reports the current disposed state, not a copy
            // of the flag.
            _dispatcher = new WorkerDispatcher(worker, () => _disposed);
            _weightObserverFactory = ParameterHelper.ThrowIfNull(weightObserverFactory, "weightObserverFactory");
        }

        /// <summary>
        /// Only queues setup; the subscriptions exist once the worker has run
        /// StartInactivityService.
        /// </summary>
        public void Start()
        {
            _dispatcher.DispatchToWorker(StartInactivityService);
        }

        public event EventHandler<InactivityEventArgs> Inactivity;

        public int InactivityTimeInMinutes
        {
            get { return _inactivityTimeInMinutes;}
            // Raises Inactivity only when the value changes, so resetting an already-zero count is
            // silent, while each increment from a time tick raises the event with the new count.
            private set
            {
                Logger.DebugFormat("InactivityTimeInMinutes before {0} => after {1}", _inactivityTimeInMinutes, value);
                if (_inactivityTimeInMinutes != value)
                {
                    _inactivityTimeInMinutes = value;
                    RaiseInactiveEvent();
                }
            }
        }

        /// <summary>
        /// Subscribes on the caller's thread; adding the same notifier twice lists it twice and
        /// subscribes twice, and ReleaseResources unhooks once per list entry.
        /// </summary>
        public void AddActivityNotifier(IActivityNotifier activityNotifier)
        {
            _activityNotifiers.Add(activityNotifier);
            activityNotifier.ActivityOccurred += ActivityOccurred;
        }

        public void RemoveActivityNotifier(IActivityNotifier activityNotifier)
        {
            activityNotifier.ActivityOccurred -= ActivityOccurred;
            _activityNotifiers.Remove(activityNotifier);
        }


        /// <summary>
        /// Registers the observer before setting its limits and subscribing to deflections. The
        /// load cell is skipped entirely when the device reports Disabled, leaving only power and
        /// time inputs.
        /// </summary>
        private void StartInactivityService()
        {
            if(!_dlc.Disabled)
            {
                _weightObserver = _weightObserverFactory();
                _loadcell.RegisterWeightObserver(_weightObserver);
                _weightObserver.UpperDeflectionLimit = UpperDeflectionLimit;
                _weightObserver.LowerDeflectionLimit = LowerDeflectionLimit;
                _weightObserver.WeightDeflection += HandleWeightDeflection;
            }
            _powerControlService.PowerStatusChanged += HandlePowerStatusChanged;
            _powerControlService.StartListener();
            _powerControlService.StandbyTimeout = PowerControlIdleTimeout;
            _dateTimeService.TimeChanged += HandleTimeChanged;

            Logger.Debug("StartInactivityService called");
        }

        /// <summary>
        /// Zeroing goes through the property, so Inactivity fires with 0 only if the count was
        /// above zero; the flag then keeps the first following tick from counting.
        /// </summary>
        private void ResetInactivityTime()
        {
            InactivityTimeInMinutes = 0;
            _firstTimeChangeAfterReset = true;
        }

        private bool TerminalInputIdle
        {
            get { return _terminalInputIdle; }
            // Only a change from idle to active resets the count; becoming idle leaves the count
            // untouched.
            set
            {
                if (_terminalInputIdle != value)
                {
                    _terminalInputIdle = value;
                    if (!_terminalInputIdle)
                    {
                        ResetInactivityTime();
                    }
                }
            }
        }

        private void HandleWeightDeflection(object sender, EventArgs e)
        {
            _dispatcher.DispatchToWorker(ResetInactivityTime);
        }

        private void ActivityOccurred(object sender, EventArgs e)
        {
            _dispatcher.DispatchToWorker(ResetInactivityTime);
        }

        /// <summary>
        /// Only power-setting-change messages matter. The two flag checks are independent: if both
        /// bits are set, input first becomes active, which resets the count if it was idle, and
        /// then idle again.
        /// </summary>
        private void HandlePowerStatusChanged(object sender, PowerStatusChangedEventArgs e)
        {
            _dispatcher.DispatchToWorker(
                () =>
                    {
                        Logger.DebugFormat("HandlePowerStatusChanged e.Flags {0}", e.Flags);
                        if (e.Message == PowerBroadcastType.PBT_POWERSETTINGCHANGE)
                        {
                            if ((((uint)e.Flags) & 0x10000) == 0x10000)
                            {
                                TerminalInputIdle = false;
                            }
                            if ((((uint)e.Flags) & 0x1000000) == 0x1000000)
                            {
                                TerminalInputIdle = true;
                            }
                        }
                    });
        }

        /// <summary>
        /// Ticks count only while idle. After a reset the first tick just clears the skip flag:
        /// ticks 1, 2 and 3 after a reset leave the count at 0, 1 and 2, raising Inactivity for 1
        /// and 2.
        /// </summary>
        private void HandleTimeChanged(object sender, EventArgs e)
        {
            _dispatcher.DispatchToWorker(
                () =>
                    {
                        if (!TerminalInputIdle) return;
                        if (_firstTimeChangeAfterReset)
                        {
                            _firstTimeChangeAfterReset = false;
                            return;
                        }
                        InactivityTimeInMinutes++;
                    });
        }

        /// <summary>
        /// Copies the delegate before the null check, so an unsubscription between check and call
        /// cannot leave a null delegate to invoke.
        /// </summary>
        private void RaiseInactiveEvent()
        {
            Logger.Debug("RaiseInactiveEvent");
            var eventArgs = new InactivityEventArgs {Minutes = InactivityTimeInMinutes};
            EventHandler<InactivityEventArgs> handler = Inactivity;
            if (handler != null) handler(this, eventArgs);
        }

        /// <summary>
        /// Undoes every subscription made in StartInactivityService and AddActivityNotifier, then
        /// clears the Inactivity subscribers so nothing further reaches them.
        /// </summary>
        private void ReleaseResources()
        {
            _dateTimeService.TimeChanged -= HandleTimeChanged;
            _powerControlService.StopListener();
            _powerControlService.PowerStatusChanged -= HandlePowerStatusChanged;
            if (_weightObserver != null)
            {
                _weightObserver.WeightDeflection -= HandleWeightDeflection;
                _loadcell.ReleaseWeightObserver(_weightObserver);
                _weightObserver = null;
            }
            foreach (var activityNotifier in _activityNotifiers)
            {
                activityNotifier.ActivityOccurred -= ActivityOccurred;
            }
            _activityNotifiers.Clear();
            Inactivity = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases at most once; a call with disposing false only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            if (disposing)
            {
                ReleaseResources();
            }
        }

    }
}
