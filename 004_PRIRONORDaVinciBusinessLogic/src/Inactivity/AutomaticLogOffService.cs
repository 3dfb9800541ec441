/*
 * Raises an automatic log-off event when the inactivity service reports that the user has been
 * idle for at least the configured timeout. This only happens if both user management and
 * automatic log-off are enabled in the security settings and every registered condition returns
 * true. Activate reads the settings and subscribes to their changes, and the enabled property's
 * setter attaches or detaches the inactivity handler. Settings changes, condition registration and
 * inactivity checks are all dispatched to the worker. Deactivate unsubscribes both handlers, and
 * Dispose clears the event's subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
    public class AutomaticLogOffService : IAutomaticLogOffService, IDisposable, IActivatableService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutomaticLogOffService));
        /// <summary>
        /// Conditions are added only on the worker. With an empty list, All returns true, so
        /// log-off then depends only on the enabled flag and the timeout.
        /// </summary>
        private readonly List<Func<bool>> _conditions = new List<Func<bool>>();
        private bool _isAutomaticLogOffEnabled;
        private readonly IInactivityService _inactivityService;
        private readonly WorkerDispatcher _dispatcher;
        private volatile bool _disposed;

        public AutomaticLogOffService(IInactivityService inactivityService,IWorker worker)
        {
            _inactivityService = inactivityService;
            _dispatcher =new WorkerDispatcher(worker,()=>_disposed);
        }

       

        public void Activate()
        {
            SystemSettings.Security.PropertyChanged += HandleSecuritySettingsChanged;

            // Both settings must be true. For example, UserManagementEnabled true with
            // AutomaticLogOffEnabled false gives false, and the inactivity handler is not
            // attached.
            IsAutomaticAutomaticLogOffEnabled = SystemSettings.Security.UserManagementEnabled &&
                                      SystemSettings.Security.AutomaticLogOffEnabled;

            AutomaticLogOffTimeout = SystemSettings.Security.AutomaticLogOffTimeout;
        }

        public void Deactivate()
        {
            _inactivityService.Inactivity -= InactivityServiceOnInactivity;
            SystemSettings.Security.PropertyChanged -= HandleSecuritySettingsChanged;
            _isAutomaticLogOffEnabled = false;
        }
        public event EventHandler AutomaticLogOff;

        public void AddAutomaticLogOffCondition(Func<bool> condition)
        {
            _dispatcher.DispatchToWorker(()=>_conditions.Add(condition));
        }

        private void RaiseAutomaticLogOffEvent()
        {
            Logger.Debug("RaiseAutomaticLogOffEvent");
            // Copies the delegate to a local so that an unsubscribe, or Dispose nulling the event
            // between the check and the call, cannot cause a null invocation.
            var handler = AutomaticLogOff;
            if (handler != null) handler(this, new EventArgs());
        }
        private bool IsAutomaticAutomaticLogOffEnabled
        {
            get { return _isAutomaticLogOffEnabled; }
            set
            {
                // Returning on an unchanged value keeps repeated settings notifications from
                // attaching the handler more than once.
                if (_isAutomaticLogOffEnabled == value)
                    return;
                _isAutomaticLogOffEnabled = value;
                if (_isAutomaticLogOffEnabled)
                {
                    _inactivityService.Inactivity += InactivityServiceOnInactivity;
                }
                else
                {
                    _inactivityService.Inactivity -= InactivityServiceOnInactivity;
                }
            }
        }

        private int AutomaticLogOffTimeout
        {
            get;
            set;
        }

        private void HandleSecuritySettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, and any other changed property is
            // ignored.
            _dispatcher.DispatchToWorker(() =>
                                         { switch (e.PropertyName)
                                             {
                                                 case "UserManagementEnabled":
                                                 case "AutomaticLogOffEnabled":
                                                     IsAutomaticAutomaticLogOffEnabled = SystemSettings.Security.UserManagementEnabled &&
                                                                               SystemSettings.Security.AutomaticLogOffEnabled;

                                                     break;
                                                 case "AutomaticLogOffTimeout":
                                                     AutomaticLogOffTimeout = SystemSettings.Security.AutomaticLogOffTimeout;
                                                     break;
                                             }

                                                 
                                             });
        }

        private void InactivityServiceOnInactivity(object sender, InactivityEventArgs inactivityEventArgs)
        {
            _dispatcher.DispatchToWorker(() =>
                                         {
                                             // Minutes is compared with the timeout as is. With a
                                             // timeout of 10, Minutes 9 does nothing and Minutes
                                             // 10 goes on to the conditions. All stops at the
                                             // first condition that returns false.
                                             if (IsAutomaticAutomaticLogOffEnabled 
                                                && inactivityEventArgs.Minutes >= AutomaticLogOffTimeout)
                                             {
                                                 if(_conditions.All(c=>c()))
                                                    RaiseAutomaticLogOffEvent();
                                             }
                                            


                                         });
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            // The guard makes repeated Dispose calls no-ops. The field is volatile so the
            // dispatcher's delegate on another thread sees the change.
            _disposed = true;

            if (!disposing)
                return;
            // Subscribers are released only when disposing explicitly, not from a finalizer path.
            AutomaticLogOff = null;
        }

        #endregion IDisposable
    }
}
