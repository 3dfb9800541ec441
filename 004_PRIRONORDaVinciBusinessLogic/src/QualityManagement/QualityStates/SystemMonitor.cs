/*
 * Tracks memory and storage usage levels and turns each level change into a PropertyChanged
 * notification and a matching info system message, plus a log entry for memory. For memory, three
 * percentage observers are registered with the diagnostics service at construction, one per band:
 * [0,80), [80,90) and [90,100]. For storage, a single observer reports a state, but only between
 * Activate and Deactivate. Every report is queued on the business worker, so the state setters,
 * message updates and notifications run there. Dispose deactivates, unregisters the memory
 * observers and disposes the storage observer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Diagnostics;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Internal system monitor that compares value to predefined threshold and raises the corresponding events.
    /// </summary>
    public class SystemMonitor: ISystemMonitor
    {
        #region static members

        /// <summary>
        /// Lower bound of the High band and upper, exclusive, bound of the Normal band; the
        /// comparisons treat it as a percentage.
        /// </summary>
        private const int HighMemoryUsageThreshold = 80;
        private const int CriticalMemoryUsageThreshold = 90;

        #endregion

        #region private members

        private MemoryUsageState _memoryUsageState;
        private StorageUsageState _storageUsageState;
        private PercentUsedMemoryObserver _normalMemoryUsageObserver;
        private PercentUsedMemoryObserver _highMemoryUsageObserver;
        private PercentUsedMemoryObserver _criticalMemoryUsageObserver;
        private readonly SystemStorageObserver _storageObserver;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IDiagnosticsService _diagnosticsService;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Tracks whether OnStorageObserverUsageNotify is subscribed, so Activate and Deactivate
        /// stay balanced.
        /// </summary>
        private bool _isStorageObserverUsageNotifyRegistered;

        #endregion

        #region constructor

        public SystemMonitor(ISystemMessageService systemMessageService, IDiagnosticsService diagnosticsService, IWorker businessWorker)
        {
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _diagnosticsService = ParameterHelper.ThrowIfNull(diagnosticsService, "diagnosticService");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");

            // The diagnostics service must already be assigned, because the setter reads its data.
            // If Normal is the enum's default value, the equality check makes this a no-op;
            // otherwise it runs the full change path.
            MemoryUsageState = MemoryUsageState.Normal;
            RegisterMemoryUsageDiagnostics();

            _storageObserver = new SystemStorageObserver();
        }

        #endregion
         
        #region public members

        /// <summary>
        /// Activates the service after login
        /// </summary>
        public void Activate()
        {
            // Repeated Activate calls would otherwise subscribe the handler twice, and each
            // storage report would queue two tasks.
            if (_isStorageObserverUsageNotifyRegistered)
            {
                return;
            }
            _storageObserver.UsageNotify += OnStorageObserverUsageNotify;
            _storageObserver.Activate();
            _isStorageObserverUsageNotifyRegistered = true;
        }

        /// <summary>
        /// Resets the service after logout
        /// </summary>
        public void Deactivate()
        {
            // Only unsubscribes; the storage observer itself is disposed in Dispose.
            if (_isStorageObserverUsageNotifyRegistered)
            {
                _storageObserver.UsageNotify -= OnStorageObserverUsageNotify;
                _isStorageObserverUsageNotifyRegistered = false;
            }
        }

        #endregion

        #region ISystemMonitor implementation
        
        public MemoryUsageState MemoryUsageState
        {
            get
            {
                return _memoryUsageState;
            }
            private set
            {
                // A repeated report of the same band causes no notification, message churn or log
                // entry.
                if (_memoryUsageState == value)
                {
                    return;
                }
                _memoryUsageState = value;

                // Snapshot taken at change time; only the High and Critical log lines use it.
                var data = _diagnosticsService.DiagnosticData;

                OnPropertyChanged("MemoryUsageState");

                // When the setting is off, no messages are added or removed, so messages posted
                // while it was on stay in place.
                if (SystemSettings.General.MemoryUsageSystemMessagesEnabled)
                {
                    UpdateMemoryUsageSystemMessages();
                }

                switch (_memoryUsageState)
                {
                    case MemoryUsageState.Normal:
                        Log.Info("Memory Usage: Normal");
                        break;
                    case MemoryUsageState.High:
                        Log.WarnFormat("Memory Usage: High ({0}KB/{1}KB, {2}%)", data.MemoryUsageInKilobytes, data.TotalMemoryInKilobytes, data.MemoryUsageInPercent);
                        break;
                    case MemoryUsageState.Critical:
                        Log.ErrorFormat("Memory Usage: Critical ({0}KB/{1}KB, {2}%)", data.MemoryUsageInKilobytes, data.TotalMemoryInKilobytes, data.MemoryUsageInPercent);
                        break;
                    default:
                        // Reached after the field is stored and PropertyChanged is raised, so the
                        // new value is already visible.
                        throw new InvalidOperationException("Unknown memory usage state: " + value);
                }
            }
        }

        public StorageUsageState StorageUsageState
        {
            get
            {
                return _storageUsageState;
            }
            private set
            {
                if (_storageUsageState == value)
                {
                    return;
                }
                _storageUsageState = value;
                OnPropertyChanged("StorageUsageState");

                // Unlike memory, storage messages are updated regardless of any setting.
                CreateStorageUsageSystemMessages();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region private methods

        private void RegisterMemoryUsageDiagnostics()
        {
            // The predicates are disjoint, so a reading matches at most one observer. For example,
            // 85 passes only the High predicate and leads to OnHighMemoryUsageEvent. A reading
            // below 0 or above 100 matches none, and the state stays as it was.
            _normalMemoryUsageObserver = new PercentUsedMemoryObserver(x => x >= 0 && x < HighMemoryUsageThreshold);
            _normalMemoryUsageObserver.OnDiagnosticEvent += OnNormalMemoryUsageEvent;

            _highMemoryUsageObserver = new PercentUsedMemoryObserver(x => x >= HighMemoryUsageThreshold && x < CriticalMemoryUsageThreshold);
            _highMemoryUsageObserver.OnDiagnosticEvent += OnHighMemoryUsageEvent;

            _criticalMemoryUsageObserver = new PercentUsedMemoryObserver(x => x >= CriticalMemoryUsageThreshold && x <= 100);
            _criticalMemoryUsageObserver.OnDiagnosticEvent += OnCriticalMemoryUsageEvent;

            _diagnosticsService.Register(_normalMemoryUsageObserver);
            _diagnosticsService.Register(_highMemoryUsageObserver);
            _diagnosticsService.Register(_criticalMemoryUsageObserver);
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler unsubscribing between the null check and the call
            // cannot cause a null invocation.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnNormalMemoryUsageEvent(object sender, EventArgs e)
        {
            // The state change runs as a worker task rather than in the diagnostics event, so the
            // setter's side effects happen on the business worker.
            _businessWorker.DoTask(() => { MemoryUsageState = MemoryUsageState.Normal; });
        }

        private void OnHighMemoryUsageEvent(object sender, EventArgs e)
        {
            _businessWorker.DoTask(() => { MemoryUsageState = MemoryUsageState.High; });
        }

        private void OnCriticalMemoryUsageEvent(object sender, EventArgs e)
        {
            _businessWorker.DoTask(() => { MemoryUsageState = MemoryUsageState.Critical; });
        }

        private void UpdateMemoryUsageSystemMessages()
        {
            // Each level removes the other level's message and adds its own only if it is absent.
            // For example, High to Critical removes HighMemoryUsage and adds CriticalMemoryUsage,
            // while Normal removes both and adds nothing.
            switch (MemoryUsageState)
            {
                case MemoryUsageState.Normal:
                    RemoveSystemMessage(InfoSystemMessageType.HighMemoryUsage);
                    RemoveSystemMessage(InfoSystemMessageType.CriticalMemoryUsage);
                    break;
                case MemoryUsageState.High:
                    RemoveSystemMessage(InfoSystemMessageType.CriticalMemoryUsage);
                    AddSystemMessageIfNotContained(InfoSystemMessageType.HighMemoryUsage);
                    break;
                case MemoryUsageState.Critical:
                    RemoveSystemMessage(InfoSystemMessageType.HighMemoryUsage);
                    AddSystemMessageIfNotContained(InfoSystemMessageType.CriticalMemoryUsage);
                    break;
                default:
                    throw new InvalidOperationException("Unexpected memory usage state: " + _memoryUsageState);
            }
        }

        private void OnStorageObserverUsageNotify(object sender, StorageUsageEventArgs e)
        {
            // The args are captured, and e.State is read when the queued task runs.
            _businessWorker.DoTask(() => { StorageUsageState = e.State; });
        }

        private void CreateStorageUsageSystemMessages()
        {
            // Follows the same scheme as the memory messages: Normal clears both, and High or
            // Critical keeps exactly its own message.
            switch (StorageUsageState)
            {
                case StorageUsageState.Normal:
                    RemoveSystemMessage(InfoSystemMessageType.HighSystemStorageUsage);
                    RemoveSystemMessage(InfoSystemMessageType.CriticalSystemStorageUsage);
                    break;
                case StorageUsageState.High:
                    RemoveSystemMessage(InfoSystemMessageType.CriticalSystemStorageUsage);
                    AddSystemMessageIfNotContained(InfoSystemMessageType.HighSystemStorageUsage);
                    break;
                case StorageUsageState.Critical:
                    RemoveSystemMessage(InfoSystemMessageType.HighSystemStorageUsage);
                    AddSystemMessageIfNotContained(InfoSystemMessageType.CriticalSystemStorageUsage);
                    break;
                default:
                    throw new InvalidOperationException("Unexpected storage usage state: " + _memoryUsageState);
            }
        }

        private void AddSystemMessageIfNotContained(InfoSystemMessageType type)
        {
            // Only InfoSystemMessage entries are considered, and any existing message of the same
            // type blocks a duplicate.
            if (_systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Any(m => m.InfoSystemMessageType == type))
            {
                return;
            }
            _systemMessageService.Add(new InfoSystemMessage(type));
        }

        private void RemoveSystemMessage(InfoSystemMessageType type)
        {
            // ToList takes the matches first, so removing them does not change the sequence while
            // it is being enumerated, and every duplicate of the type is removed.
            var messages = _systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Where(m => m.InfoSystemMessageType == type).ToList();
            foreach (var message in messages)
            {
                _systemMessageService.Remove(message);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released; only the public Dispose passes true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Unsubscribing first stops storage reports from queuing work during teardown.
            Deactivate();

            _diagnosticsService.Unregister(_normalMemoryUsageObserver);
            _diagnosticsService.Unregister(_highMemoryUsageObserver);
            _diagnosticsService.Unregister(_criticalMemoryUsageObserver);

            // The storage observer is owned by this instance, since it was created in the
            // constructor.
            _storageObserver.Dispose();
        }

        #endregion

        private static readonly ILog Log = LogManager.GetLogger(typeof(SystemMonitor));
    }
}
