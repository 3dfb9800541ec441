using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    /// <summary>
    /// Used to inform user interface about process, cpu and memory diagnostics (see <see cref="IDiagnosticDataObserver"/>).
    /// </summary>
    public class DiagnosticsService : IDiagnosticsService, IDiagnosticDataSubject, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DiagnosticsService));

        /// <summary>
        /// A due time of 0 makes the first notification fire as soon as Start is called, then every
        /// 60 s.
        /// </summary>
        private const int NotifyTimerDueTimeInMilliseconds = 0;
        private const int NotifyTimerIntervalInMilliseconds = 60000;

        private readonly object _accessLock = new object();

        private readonly List<IDiagnosticDataObserver> _observers;
        private readonly IDiagnosticDataSubject _subject;
        private readonly Timer _timer;
        private bool _timerStarted;
        private bool _disposed;
        private readonly ValueChangeLogger<DiagnosticData, short> _memoryUsageChangeLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticsService"/> class.
        /// </summary>
        /// <param name="subject">The subject for the update notification.</param>
        /// <param name="timerFactory">Service used to create timer instances.</param>
        public DiagnosticsService(IDiagnosticDataSubject subject, ITimerFactory timerFactory)
        {
            _observers = new List<IDiagnosticDataObserver>();

            // Created disarmed; only Start arms it, so no callbacks run until then.
            _timer = new Timer(OnTimerTickEvent, null, Timeout.Infinite, Timeout.Infinite);

            _subject = subject;

            // The subject is used without a check, but the timer factory must be non-null.
            ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            // The delta is the absolute difference of the memory percentages, e.g. last 55 and
            // current 62 give 7. It is compared with the threshold of 5. For values between 0 and
            // 100 the checked cast to short cannot overflow.
            _memoryUsageChangeLogger = new ValueChangeLogger<DiagnosticData, short>(timerFactory, TimeSpan.FromHours(1), 5,
              (lastLogValue, currentValue) => checked((short)Math.Abs(lastLogValue.MemoryUsageInPercent - currentValue.MemoryUsageInPercent)),
              CreateMemoryUsageLogEntry);
        }

        /// <summary>
        /// Registers the specified observer. Because of recommendations from Framework and Design guidelines,
        /// this method doesn't have a return value (see http://msdn.microsoft.com/en-us/library/czyt3txz.aspx and
        /// http://msdn.microsoft.com/en-us/library/ms229042.aspx):
        /// <blockquote>
        ///   Method: CONSIDER using a Boolean return value to inform the caller that the method was ineffective,
        ///   rather than throwing an exception or ignoring the request. However, using a return value for error reporting
        ///   is acceptable only when method failure is an expected situation and is likely to occur during regular operation.
        /// </blockquote>
        /// </summary>
        /// <param name="observer">The observer to register.</param>
        public void Register(IDiagnosticDataObserver observer)
        {
            lock (_accessLock)
            {
                // Duplicates are ignored, so each observer is notified at most once per tick.
                if (SubscriptionIsActive(observer))
                {
                    Logger.Info("Observer already subscribed.");
                }
                else
                {
                    _observers.Add(observer);
                }
            }
        }

        /// <summary>
        /// Unregisters the specified observer. Because of recommendations from Framework and Design guidelines,
        /// this method doesn't have a return value (see http://msdn.microsoft.com/en-us/library/czyt3txz.aspx and
        /// http://msdn.microsoft.com/en-us/library/ms229042.aspx):
        /// <blockquote>
        ///   Method: CONSIDER using a Boolean return value to inform the caller that the method was ineffective,
        ///   rather than throwing an exception or ignoring the request. However, using a return value for error reporting
        ///   is acceptable only when method failure is an expected situation and is likely to occur during regular operation.
        /// </blockquote>
        /// </summary>
        /// <param name="observer">The observer to un-register.</param>
        public void Unregister(IDiagnosticDataObserver observer)
        {
            lock (_accessLock)
            {
                if (SubscriptionIsActive(observer))
                {
                    _observers.Remove(observer);
                }
                else
                {
                    // Unregistering an unknown or null observer is not an error; it is only
                    // logged.
                    Logger.Info("Observer cannot be unsubscribed, since it was never subscribed.");
                }
            }
        }

        /// <summary>
        /// Starts the timer that periodically notifies the registered observers.
        /// </summary>
        public void Start()
        {
            // Repeated calls do nothing while the timer is already started.
            StartTimer();
        }

        /// <summary>
        /// Gets the diagnostic data containing information about process, cpu and memory diagnostics.
        /// </summary>
        public DiagnosticData DiagnosticData
        {
            get
            {
                return _subject.DiagnosticData;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, concurrently with Register and Unregister on other
        /// threads.
        /// </summary>
        private void OnTimerTickEvent(object state)
        {
            NotifyAll();
        }

        private void NotifyAll()
        {
            // Holding the lock while notifying keeps the list from changing during iteration. A
            // slow observer therefore also delays Register, Unregister and Dispose.
            lock (_accessLock)
            {
                // Reading DiagnosticData recomputes the values on the subject. The change logger
                // sees each reading before observers are told about it.
                _memoryUsageChangeLogger.UpdateCurrentValue(DiagnosticData);

                _observers.DoForEach(observer =>
                {
                    observer.Notify();
                });
            }
        }

        private void StartTimer()
        {
            lock (_accessLock)
            {
                if (!_timerStarted)
                {
                    _timer.Change(NotifyTimerDueTimeInMilliseconds, NotifyTimerIntervalInMilliseconds);
                    _timerStarted = true;
                }
            }
        }

        private void StopTimer()
        {
            lock (_accessLock)
            {
                if (_timerStarted)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _timerStarted = false;
                }
            }
        }

        private bool SubscriptionIsActive(IDiagnosticDataObserver observer)
        {
            return _observers.Contains(observer);
        }

        private static void CreateMemoryUsageLogEntry(DiagnosticData data)
        {
            Logger.InfoFormat("Memory Usage: {0}KB/{1}KB, {2}%", data.MemoryUsageInKilobytes, data.TotalMemoryInKilobytes, data.MemoryUsageInPercent);
        }

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Set first so that a second Dispose call does nothing.
                _disposed = true;
                _memoryUsageChangeLogger.Dispose();

                if (_timer != null)
                {
                    // Stopping first keeps further ticks from firing. A tick that is already
                    // running may still finish after this.
                    StopTimer();
                    _timer.Dispose();
                }

                // The subject belongs to this service and is disposed with it.
                _subject.Dispose();
            }
        }

        #endregion
    }
}
