/*
 * Routes header properties and commands to one of two implementations, picked by whether the
 * application's operation state is a LabX state; a null implementation answers until Start runs.
 * Configure stores a configuration, and Start, which needs one, builds both implementations,
 * registers the LabX one as ILabXGuiContentService and subscribes to operation-state changes and
 * to both implementations' PropertyChanged. It then configures and starts whichever implementation
 * is active. On each operation-state change the active implementation is reconfigured and
 * restarted and every property is announced as changed, while change events from the inactive
 * implementation are dropped. One lock guards the LabX flag and every read through the active
 * implementation.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation;
using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    internal class HeaderGuiService : IHeaderGuiService
    {
        private readonly IBalanceSettings       _balanceSettings;
        private readonly IDaVinciApplication    _daVinciApplication;
        private readonly IApplicationGuiStateProvider   _applicationGuiStateProvider;
        private readonly ISystemMessageGuiService       _systemMessageGuiService;

        /// <summary>
        /// Used by Start to register the LabX implementation and by ReleaseResources to remove that
        /// registration again.
        /// </summary>
        private readonly IocContainer                   _iocContainer;
        /// <summary>
        /// Answers every property and command while the service is not started, both before Start
        /// and after ReleaseResources; it is disposed whether or not Start ever ran.
        /// </summary>
        private readonly HeaderGuiServiceNull           _nullDelegate = new HeaderGuiServiceNull();

        /// <summary>
        /// Null until Configure is called; Start refuses to run without it, and it is passed again
        /// to the active implementation on every operation-state change.
        /// </summary>
        private HeaderGuiServiceConfiguration   _configuration;
        /// <summary>
        /// Both implementations stay null until Start; ReleaseResources touches them only when
        /// _isStarted is set.
        /// </summary>
        private IHeaderGuiService               _standaloneDelegate;
        private HeaderGuiServiceLabX            _labXDelegate;
        /// <summary>
        /// Refreshed from the application's operation state in Start and under the lock on each
        /// state change; it selects the active implementation and filters forwarded change events.
        /// </summary>
        private bool                            _isLabXState;
        /// <summary>
        /// Makes Start run once; ReleaseResources clears it, which sends callers back to the null
        /// implementation.
        /// </summary>
        private bool                            _isStarted;
        private readonly object                 _lock = new object();

        #region IHeaderGuiService members

        /// <summary>
        /// Only checks and stores dependencies; nothing is built or subscribed until Configure and
        /// then Start are called.
        /// </summary>
        internal HeaderGuiService(IocContainer iocContainer, IDaVinciApplication daVinciApplication, IApplicationGuiStateProvider applicationGuiStateProvider, ISystemMessageGuiService systemMessageGuiService, IBalanceSettings balanceSettings)
        {
            _iocContainer                   = ParameterHelper.ThrowIfNull(iocContainer, "iocContainer");
            _daVinciApplication             = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _applicationGuiStateProvider    = ParameterHelper.ThrowIfNull(applicationGuiStateProvider, "applicationGuiStateProvider");
            _systemMessageGuiService        = ParameterHelper.ThrowIfNull(systemMessageGuiService, "systemMessageGuiService");
            _balanceSettings                = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
        }

        /// <summary>
        /// Stores without locking and without restarting anything; a configuration set after Start
        /// reaches an implementation only on the next operation-state change.
        /// </summary>
        public void Configure(HeaderGuiServiceConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            // Configure must have supplied a non-null configuration before Start gets past this
            // point.
            ParameterHelper.ThrowIfNull(_configuration, "The service has to be configured before it is started");

            // Both implementations are built up front, so a later state switch only changes which
            // one Delegate returns.
            _standaloneDelegate = new HeaderGuiServiceStandalone(_applicationGuiStateProvider, _systemMessageGuiService);
            _labXDelegate = new HeaderGuiServiceLabX(_balanceSettings);

            // We also want to inject the LabX header service in the LabX module
            _iocContainer.RegisterStaticInstance<ILabXGuiContentService>(_labXDelegate);

            _daVinciApplication.OperationStateChanged += DaVinciApplicationOnOperationStateChanged;

            _labXDelegate.PropertyChanged += LabXDelegateOnPropertyChanged;
            _standaloneDelegate.PropertyChanged += StandaloneDelegateOnPropertyChanged;

            // Decides which implementation Delegate returns from here on.
            _isLabXState = _daVinciApplication.OperationState.IsLabXState();
            // Must be set before Delegate is read below, otherwise Delegate would return the null
            // implementation and only that would be configured and started.
            _isStarted = true;

            // Only the active implementation is configured and started here; the other one first
            // receives the configuration when a state change selects it.
            Delegate.Configure(_configuration);
            Delegate.Start();

            // Bindings re-read every property, now answered by the started implementation instead
            // of the null one.
            OnPropertyChanged(String.Empty);
        }


        private void DaVinciApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs operationStateChangedEventArgs)
        {
            // When called from a thread without dispatcher access, the handler re-queues itself on
            // the dispatcher and returns, so the switch always runs on that dispatcher.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => DaVinciApplicationOnOperationStateChanged(sender, operationStateChangedEventArgs)));
                return;
            }

            // Holding the lock makes property getters on other threads wait until the flag and the
            // restarted implementation are both in place. Handlers of the event raised inside the
            // lock may read properties on the same thread, because C# locks are re-entrant.
            lock (_lock)
            {
                // Runs for every state change, including changes that leave the LabX flag as it
                // was.
                _isLabXState = _daVinciApplication.OperationState.IsLabXState();
                Delegate.Configure(_configuration);
                Delegate.Start();

                OnPropertyChanged(String.Empty);
            }
        }

        /// <summary>
        /// Forwards a change only while LabX is active. For example, a Line1 change from the LabX
        /// implementation during standalone state is dropped, since bindings then read Line1 from
        /// the standalone implementation.
        /// </summary>
        private void LabXDelegateOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            lock (_lock)
            {
                if (_isLabXState)
                {
                    OnPropertyChanged(propertyChangedEventArgs.PropertyName);
                }
            }
        }

        /// <summary>
        /// Mirror of the LabX handler: standalone changes pass only while the LabX flag is false.
        /// </summary>
        private void StandaloneDelegateOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            lock (_lock)
            {

                if (!_isLabXState)
                {
                    OnPropertyChanged(propertyChangedEventArgs.PropertyName);
                }
            }
        }
        #endregion

     

        #region Bring together the different implementations

        /// <summary>
        /// Selection: not started returns the null implementation, started with the LabX flag
        /// returns the LabX one, and otherwise the standalone one. The property getters, commands
        /// and the state-change handler read it under _lock.
        /// </summary>
        private IHeaderGuiService Delegate
        {
            get
            {
                if (!_isStarted)
                {
                    return _nullDelegate;
                }
                if (_isLabXState)
                {
                    return _labXDelegate;
                }
                return _standaloneDelegate;
            }
        }

     

        #endregion


        #region "Header Gui Service Properties Members"

        /// <summary>
        /// Each property below reads the value from the active implementation through
        /// IHeaderGuiServiceProperties while holding the lock, so a read never straddles an
        /// implementation switch.
        /// </summary>
        public string Line1
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).Line1;
                }
                return result;
            }
        }

        public string Line2
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).Line2;
                }
                return result;
            }
        }

        public bool IsTwoLineLayout
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).IsTwoLineLayout;
                }
                return result;
            }
        }

        public bool IsBalanceInLevel
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).IsBalanceInLevel;
                }
                return result;
            }
        }

        public int SystemMessageCount
        {
            get
            {
                int result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties)Delegate).SystemMessageCount;
                }
                return result;
            }
        }


        public SystemMessageState SystemMessageState
        {
            get
            {
                SystemMessageState result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties)Delegate).SystemMessageState;
                }
                return result;
            }
        }

        public DateOverlayState DateOverlayState
        {
            get
            {
                DateOverlayState result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties)Delegate).DateOverlayState;
                }
                return result;
            }
        }

        public bool IsTopFlyInCollapsed
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).IsTopFlyInCollapsed;
                }
                return result;
            }
        }
    
        public bool IsRightFlyInCollapsed
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).IsRightFlyInCollapsed;
                }
                return result;                
            }
        }

        

        public string TaskState
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).TaskState;
                }
                return result;
            }
        }

        public string TaskStateIconPath
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties)Delegate).TaskStateIconPath;
                }
                return result;
            }
        }

        public string DateNow
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).DateNow;
                }
                return result;
            }
        }

        public string TimeNow
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).TimeNow;
                }

                return result;
            }
        }

        public string TimeNowWithoutAmPm
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).TimeNowWithoutAmPm;
                }
                return result;
            }
        }

        public string AmPm
        {
            get
            {
                string result;
                lock (_lock)
                {
                    result = ((IHeaderGuiServiceProperties) Delegate).AmPm;
                }
                return result;
            }
        }

        /// <summary>
        /// Commands go to whichever implementation is active under the lock; before Start they
        /// reach the null implementation.
        /// </summary>
        public void ShowSystemMessages()
        {
            lock (_lock)
            {
                Delegate.ShowSystemMessages();
            }
        }

        public void ShowDateOverlay()
        {
            lock (_lock)
            {
                Delegate.ShowDateOverlay();
            }
        }

        public void ShowInclinometerWizard()
        {
            lock (_lock)
            {
                Delegate.ShowInclinometerWizard();
            }
        }

      
        #endregion

        #region "INotifyPropertyChanged Members"

        #region EventPropertyChanged

        /// <summary>
        /// Raised with String.Empty after Start and after each state switch, and with a single
        /// property name when the active implementation reports a change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Passing String.Empty is to transfer a notification that all properties have been changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a subscriber detaches in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #endregion


        #region Dispose Pattern

        /// <summary>
        /// Set only on a disposing call, so a call with false leaves later disposal possible.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Releases unmanaged and, optionally, managed resources used by this instance.
        /// </summary>
        /// <param name="disposing">
        ///     true to release both managed and unmanaged resources; 
        ///     false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // With disposing false nothing is released and the instance is not marked disposed.
            if (disposing)
            {
                ReleaseResources();

                _disposed = true;
            }
        }


        /// <summary>
        /// Undoes Start in order: first the event subscriptions, so nothing the implementations
        /// raise while they are disposed is forwarded, then the container registration, so the
        /// disposed LabX implementation is no longer handed out, then the implementations
        /// themselves.
        /// </summary>
        private void ReleaseResources()
        {
            if (_isStarted)
            {
                _daVinciApplication.OperationStateChanged -= DaVinciApplicationOnOperationStateChanged;

                _labXDelegate.PropertyChanged -= LabXDelegateOnPropertyChanged;
                _standaloneDelegate.PropertyChanged -= StandaloneDelegateOnPropertyChanged;

                _iocContainer.UnregisterEntries<ILabXGuiContentService>();

                _labXDelegate.Dispose();
                _standaloneDelegate.Dispose();

                // From here on, Delegate returns the null implementation, which is disposed next.
                _isStarted = false;
            }

            _nullDelegate.Dispose();
        }

        #endregion
    }
}
