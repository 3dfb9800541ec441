/*
 * Decides when the balance enters or leaves standby and tells listeners about each change. Every
 * request is queued onto one worker through the dispatcher, so the condition lists and cached
 * settings are read and written from that worker: manual triggers, added conditions, settings
 * changes and inactivity reports. Activate copies the current standby settings and subscribes to
 * setting changes and inactivity reports, and Deactivate unsubscribes both. When inactivity
 * reaches the timeout, automatic standby is enabled and every automatic condition passes, the
 * normal trigger path runs and checks the standby conditions again. A real state change raises a
 * door automation request, except in LabX operation, and then the Standby event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
    public class StandbyService : IStandbyService, IDisposable, IActivatableService, IDoorAutomationTrigger
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (StandbyService));
        private volatile bool _isStandbyActive;
        private readonly List<Func<bool>> _conditions = new List<Func<bool>>();
        private readonly List<Func<bool>> _automaticStandbyConditions = new List<Func<bool>>();
        private readonly WorkerDispatcher _dispatcher;
        private readonly IInactivityService _inactivityService;
        private readonly IDaVinciApplication _daVinciApplication;
        private volatile bool _disposed;

        public StandbyService(IInactivityService inactivityService, IDaVinciApplication daVinciApplication, IWorker worker)
        {
            _inactivityService = inactivityService;
            _daVinciApplication = daVinciApplication;
            _dispatcher = new WorkerDispatcher(worker, () => _disposed);
        }

        public event EventHandler<StandbyEventArgs> Standby;

        public void Activate()
        {
            ((INotifyPropertyChanged)SystemSettings.Balance).PropertyChanged += HandleSystemSettingsChanged;
            // The settings handler only reacts to later changes, so the current values are copied
            // here when the service is activated.
            IsAutomaticStandbyEnabled = SystemSettings.Balance.StandbyEnabled;
            StandbyTimeout = SystemSettings.Balance.StandbyTimeout;

            _inactivityService.Inactivity += InactivityServiceOnInactivity;
        }

        public void Deactivate()
        {
            ((INotifyPropertyChanged)SystemSettings.Balance).PropertyChanged -= HandleSystemSettingsChanged;
            _inactivityService.Inactivity -= InactivityServiceOnInactivity;
        }

        public void AddStandbyCondition(Func<bool> condition)
        {
            _dispatcher.DispatchToWorker(() => _conditions.Add(condition));
        }

        public void AddAutomaticStandbyCondition(Func<bool> condition)
        {
            _dispatcher.DispatchToWorker(() => _automaticStandbyConditions.Add(condition));
        }

        public bool IsStandbyActive
        {
            get { return _isStandbyActive; }
            private set
            {
                // Events and logging happen only on a real change, so asking for the state that is
                // already active raises nothing.
                if (_isStandbyActive != value)
                {
                  _isStandbyActive = value;
                    Logger.InfoFormat("IsStandbyActive = {0}", value);
                    RaiseStandbyEvent();
                }
            }
        }

        private void RaiseStandbyEvent()
        {
            Logger.Debug("RaiseStandbyEvent");
            // In LabX operation no door request is sent, but the Standby event below is still
            // raised.
            if (_daVinciApplication.OperationState != OperationState.LabX)
            {
                // The handler is copied to a local so that an unsubscribe between the null check
                // and the call cannot leave a null delegate.
                var doorHandler = DoorAutomationRequested;
                if (doorHandler != null)
                {
                    doorHandler(this, new DoorAutomationTriggerEventArgs(IsStandbyActive ? DoorTrigger.StandbyOn : DoorTrigger.StandbyOff));
                }
            }

            var handler = Standby;
            if (handler != null)
            {
                handler(this, new StandbyEventArgs {IsStandbyActive = IsStandbyActive});
            }
        }

        public void TriggerStandby(bool active)
        {
            TriggerStandbyWithFeedback(active, null);
        }

        public void TriggerStandbyWithFeedback(bool active, Action<bool> changedCallback)
        {
            _dispatcher.DispatchToWorker(() =>
            {
                bool changed = false;
                // Entering standby needs every standby condition to return true, while leaving it
                // is always allowed. With no conditions added, All returns true and standby is
                // entered.
                if (IsStandbyActive != active)
                {
                    if (!active || _conditions.All(c => c()))
                    {
                        IsStandbyActive = active;
                        changed = true;
                    }
                }

                // The callback receives false when the state was already as requested or a
                // condition blocked the change.
                if (changedCallback != null)
                {
                    changedCallback(changed);
                }
            });
        }

        private bool IsAutomaticStandbyEnabled { get; set; }

        private int StandbyTimeout { get; set; }

        private void HandleSystemSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            _dispatcher.DispatchToWorker(() =>
            {
                // Property names other than these two are ignored.
                switch (e.PropertyName)
                {
                    case "StandbyEnabled":
                        IsAutomaticStandbyEnabled = SystemSettings.Balance.StandbyEnabled;
                        break;
                    case "StandbyTimeout":
                        StandbyTimeout = SystemSettings.Balance.StandbyTimeout;
                        break;
                }
            });
        }

        private void InactivityServiceOnInactivity(object sender, InactivityEventArgs inactivityEventArgs)
        {
            _dispatcher.DispatchToWorker(() =>
            {
                // For example, with a timeout of 10, a report of 12 minutes qualifies and a report
                // of 9 minutes does nothing. A timeout of 0 makes every report qualify while
                // automatic standby is enabled.
                if (IsAutomaticStandbyEnabled &&
                    inactivityEventArgs.Minutes >= StandbyTimeout)
                {
                    // TriggerStandby queues one more work item, so the standby conditions are
                    // checked in a later step on the worker.
                    if(_automaticStandbyConditions.All(c => c()))
                      TriggerStandby(true);
                }
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do nothing.
            if (_disposed)
                return;

            _disposed = true;

            // Clearing Standby drops its subscribers so that later state changes notify no one
            // through it.
            if (disposing)
            {
                // Free other state (managed objects).
                Standby = null;
            }
        }
        /// <summary>
        /// Raised from RaiseStandbyEvent with StandbyOn or StandbyOff to match the new state.
        /// </summary>
        public event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;
    }
}
