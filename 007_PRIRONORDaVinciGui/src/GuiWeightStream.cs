/*
 * Relays main-weight updates from a loadcell to GUI subscribers, raising the event through the GUI
 * worker rather than on the device thread. Each device update becomes a WeightStreamSample. The
 * Sample setter stores it and queues a GUI task only when none is pending, so a burst of updates
 * collapses into the newest sample. A one-shot timer replaces the sample with an Invalid one if a
 * running stream goes quiet. Suspend and Resume gate the event, and Dispose unsubscribes and stops
 * the timer, after which incoming updates are dropped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Loadcell", Justification = "Because ILoadcell is disposed via IDeviceComposition!")]
    public class GuiWeightStream : IGuiWeightStream
    {
        /// <summary>
        /// Milliseconds a running stream may go without an update before the sample is invalidated.
        /// </summary>
        private const int WeightInvalidTimeout = 800;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GuiWeightStream));
        private static readonly ILog PerformanceLogger = LogManager.GetLogger(typeof(GuiWeightStream).GetAssembly(), "Performance.GuiWeightStream");
        private readonly IWorker _guiWorker;
        private readonly object _lock = new object();
        private readonly ITimer _mainWeightTimeoutTimer;
        private ILoadcell _loadcell;
        private WeightStreamSample _sample;
        private bool _pendingUpdate;
        private bool _disposed;

        public GuiWeightStream(ILoadcell loadcell)
        {
            // The timer starts disarmed (infinite due time and period) and is armed only by
            // running updates.
            _mainWeightTimeoutTimer = ServiceLocator.Default.GetInstance<ITimerFactory>().CreateTimer(OnMainWeightTimeout, null, Timeout.Infinite, Timeout.Infinite);
            _guiWorker = ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker");
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _loadcell.MainWeightUpdate += LoadcellMainWeightUpdate;
            // The initial sample has no weights and an Undefined stream, but it carries the
            // loadcell's current states.
            _sample = new WeightStreamSample(null, null, StreamState.Undefined, _loadcell.MainResultCreationState, _loadcell.OperatingState, null);
        }

        /// <summary>
        /// This may be called from any thread, but invokes the
        /// WeightStreamUpdate event on the GUI thread.
        /// </summary>
        public event EventHandler WeightStreamUpdate;

        protected virtual void OnWeightStreamUpdate()
        {
            EventHandler handler;

            // While suspended, this returns with _pendingUpdate still true, so the setter queues
            // nothing until ResumeUpdates calls this method directly. Clearing the flag before the
            // handlers run means a sample that arrives during them schedules a fresh update.
            lock (_lock)
            {
                if (IsSuspended)
                {
                    return;
                }
                _pendingUpdate = false;
            }

            // Handlers run outside the lock, so the device thread is not blocked while subscribers
            // work or read Sample.
            handler = WeightStreamUpdate;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public WeightStreamSample Sample
        {
            get
            {
                WeightStreamSample result;
                lock (_lock)
                {
                    result = _sample;
                }
                return result;
            }
            private set
            {
                // Every assignment is counted, including ones that do not change the sample.
                if (PerformanceLogger.IsWarnEnabled)
                {
                    MeasurePerformance();
                }

                // A sample equal to the current one, by the type's == operator, raises nothing.
                if ((value == _sample) == false)
                {
                    var wasPendingUpdate = false;

                    // Callers already hold _lock here, and Monitor locks are reentrant on the same
                    // thread.
                    lock (_lock)
                    {
                        _sample = value;
                        wasPendingUpdate = _pendingUpdate;
                        _pendingUpdate = true;
                    }

                    // Only the first change since the last delivery queues a GUI task. Later
                    // changes just overwrite _sample, so the handler always reads the newest one.
                    if (wasPendingUpdate == false)
                    {
                        _guiWorker.DoTask(OnWeightStreamUpdate);
                    }
                    else
                    {
                        Logger.Debug("GUI weight update skipped, already pending");
                    }
                }
            }
        }

        private DateTime _performanceLastMeasurement = DateTime.Now;
        private int _performanceWeightUpdatesSinceLastMeasurement;

        private void MeasurePerformance()
        {
            // Counts assignments in whole-second windows. For example, 5 updates over 1.3 s gives
            // seconds = 1 and logs at Debug, while 3 updates, or any gap of 2 s or more, logs at
            // Warn. The window start moves forward by whole seconds only, so the leftover 0.3 s
            // carries into the next window, and the current update is counted in that new window.
            TimeSpan diff = DateTime.Now - _performanceLastMeasurement;
            int seconds = (int)diff.TotalSeconds;
            if (seconds > 0)
            {
                log4net.Core.Level level = _performanceWeightUpdatesSinceLastMeasurement >= 4 && seconds <= 1 ? log4net.Core.Level.Debug : log4net.Core.Level.Warn;
                PerformanceLogger.LogFormat(level, "{0} updates in {1} seconds", _performanceWeightUpdatesSinceLastMeasurement, seconds);

                _performanceWeightUpdatesSinceLastMeasurement = 0;
                _performanceLastMeasurement = _performanceLastMeasurement.AddSeconds(seconds);
            }
            _performanceWeightUpdatesSinceLastMeasurement++;
        }

        public void SuspendUpdates()
        {
            lock (_lock)
            {
                IsSuspended = true;
            }
        }

        public void ResumeUpdates()
        {
            lock (_lock)
            {
                // Resuming after disposal throws, whereas suspending does not check.
                if (_disposed)
                {
                    throw new ObjectDisposedException("GuiWeightStream");
                }

                IsSuspended = false;
            }

            // Raises the event at once, so the GUI receives any sample that arrived while updates
            // were suspended.
            OnWeightStreamUpdate();
        }

        public bool IsSuspended { get; private set; }

        /// <summary>
        /// This is called on the device (communication) thread,
        /// converts weight data to loadcell-independent data
        /// structures and thus frees the device up to perform
        /// other tasks (e.g. weighing) while updates are handled
        /// on the GUI thread.
        /// In addition, updates are skipped.
        /// </summary>
        private void LoadcellMainWeightUpdate(object sender, MainWeightUpdateEventArgs args)
        {
            // Each running update restarts the countdown, and any other state cancels it, so only
            // a running stream can time out.
            if (args.StreamState == StreamState.Running)
            {
                _mainWeightTimeoutTimer.Change(GuiWeightStream.WeightInvalidTimeout, Timeout.Infinite);
            }
            else
            {
                _mainWeightTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            lock (_lock)
            {
                // Drops updates that race with Dispose.
                if (_disposed)
                {
                    return;
                }
                // The loadcell states are read at event time and stored together with the weights.
                Sample = new WeightStreamSample(args.DisplayWeight, args.InfoWeight, args.StreamState, _loadcell.MainResultCreationState, _loadcell.OperatingState, args.CustomUnit);
            }
        }

        private void OnMainWeightTimeout(object state)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                // The timer is one-shot, so this fires once and does not fire again until the next
                // running update re-arms it.
                Sample = new WeightStreamSample(null, null, StreamState.Invalid, _loadcell.MainResultCreationState, _loadcell.OperatingState, null);
                Logger.Info("Invalidated main weight due to timeout.");
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_loadcell", Justification = "Because ILoadcell is disposed via IDeviceComposition!")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    // The flag is set under the same lock the handlers check, so once this block
                    // finishes, they publish no new samples.
                    _disposed = true;
                    _mainWeightTimeoutTimer.Dispose();
                    if (_loadcell != null)
                    {
                        // This only detaches the handler; the loadcell itself is left undisposed
                        // here.
                        _loadcell.MainWeightUpdate -= LoadcellMainWeightUpdate;
                        _loadcell = null;
                    }
                }
            }
        }
    }
}
