/*
 * Computes the header's display properties (user name line, leveling flag, system message count
 * and severity, fly-in collapse flags, date overlay, and date and time text) and keeps them
 * current by listening to the application, GUI state, fly-in, leveling, service mode,
 * global-property and system-message services. The constructor subscribes to all events, copies
 * the service's messages into a private list and then sets every property once. Afterwards each
 * event handler refreshes only the properties it affects. Several handlers re-post themselves
 * through the worker when called from another thread. Dispose removes every subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
    /// <summary>
    /// This class is used to compute the properties for the header gui service.
    /// Dependent on the mode, the application state and task state the properties have
    /// to be changed. For this purpose this class can be used.
    /// </summary>
    internal class PropertyComputationBase : HeaderGuiServicePropertiesBase, IPropertyComputation
    {
        protected static readonly ILog Log = LogManager.GetLogger(typeof(PropertyComputationBase));
        /// <summary>
        /// Starting values that InitializeProperties assigns to properties which no event here sets
        /// directly at startup.
        /// </summary>
        private const string InitialLine2 = "";
        private const bool InitialIsTwoLineLayout = false;
        private const DateOverlayState InitialDateOverlayState = DateOverlayState.Hidden;
        private const TaskState InitialTaskState = Header.TaskState.Standard;
        private const string InitialTaskStateIconPath = "";
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IApplicationGuiStateProvider _applicationGuiStateProvider;
        private readonly ILevelingMonitor _levelingMonitor;
        private readonly IFlyInGuiService _flyInGuiService;
        private readonly IServiceModeController _serviceModeController;
        private readonly IGlobalProperties _globalProperties;
        /// <summary>
        /// Local mirror of the service's messages, filtered as described in
        /// SynchronizeFromSystemMessageService. Count, severity and FirstSystemMessage are read
        /// from this list, not from the service.
        /// </summary>
        private readonly List<SystemMessage> _systemMessages = new List<SystemMessage>();
        private readonly ISystemMessageService _systemMessageService;
        /// <summary>
        /// Guards against subscribing to the message service and its messages twice, or
        /// unsubscribing when nothing was subscribed.
        /// </summary>
        private bool _registeredToSystemMessageServiceEvents;
        private bool _disposed;

        protected IDaVinciApplication DaVinciApplication
        {
            get { return _daVinciApplication; }
        }

        /// <summary>
        /// When set, UpdateLine1 leaves Line1 untouched, so the property's own setter can manage
        /// it. These flags are still false while the base constructor runs, so the first
        /// InitializeProperties always computes all three values.
        /// </summary>
        protected bool Line1EventBasedUpdateDisabled { get; set; }

        protected bool IsRightFlyInCollapsedEventBasedUpdateDisabled { get; set; }

        protected bool IsTopFlyInCollapsedEventBasedUpdateDisabled { get; set; }

        public PropertyComputationBase(PropertyComputationBaseConfiguration propertyComputationBaseConfiguration,
            IWorker worker)
            : base(worker)
        {
            _daVinciApplication = ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.DaVinciApplication,
                "DaVinciApplication");
            _applicationGuiStateProvider =
                ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.ApplicationGuiStateProvider,
                    "ApplicationGuiStateProvider");
            _systemMessageService =
                ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.SystemMessageService,
                    "SystemMessageService");
            _levelingMonitor =
                ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.LevelingMonitor, "LevelingMonitor");
            _flyInGuiService =
                ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.FlyInGuiService, "FlyInGuiService");
            _serviceModeController =
                ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.ServiceModeController,
                    "ServiceModeController");
            _globalProperties = ParameterHelper.ThrowIfNull(propertyComputationBaseConfiguration.GlobalProperties,
                "GlobalProperties");
            // Subscription comes before the first sync. At this point _systemMessages is empty, so
            // no per-message handlers are attached here; the sync's add callback attaches them to
            // each message it adds.
            RegisterEvents();
            SynchronizeFromSystemMessageService();

            // Runs last so that the count and severity are computed from the list just
            // synchronized.
            InitializeProperties();
        }

        private void InitializeProperties()
        {
            UpdateLine1();
            Line2 = InitialLine2;
            IsTwoLineLayout = InitialIsTwoLineLayout;

            UpdateIsBalanceInLevel();

            SystemMessageCount = _systemMessages.Count;
            SystemMessageState = ComputeSystemMessageState();

            DateOverlayState = InitialDateOverlayState;

            UpdateIsTopFlyInCollapsed();
            UpdateIsRightFlyInCollapsed();

            TaskState = InitialTaskState.ToString();
            TaskStateIconPath = InitialTaskStateIconPath;

            // TimeNow and AmPm start empty and are filled only when _globalProperties raises a
            // change for them. DateNow and TimeNowWithoutAmPm are copied right away.
            TimeNow = string.Empty;
            DateNow = _globalProperties.DateNow;
            TimeNowWithoutAmPm = _globalProperties.TimeNowWithoutAmPm;
            AmPm = string.Empty;
        }


        private void UpdateLine1()
        {
            if (Line1EventBasedUpdateDisabled)
            {
                return;
            }

            // With no GUI user, Line1 is blank. Otherwise it shows the user's name passed through
            // LocalizationHelper.Translate.
            Line1 = _daVinciApplication.GuiUser != null
                ? LocalizationHelper.Translate(_daVinciApplication.GuiUser.Name)
                : string.Empty;
        }

        private void UpdateIsTopFlyInCollapsed()
        {
            if (IsTopFlyInCollapsedEventBasedUpdateDisabled)
            {
                return;
            }

            // The top panel counts as collapsed only when its state is exactly Hidden.
            IsTopFlyInCollapsed = _flyInGuiService.TopFlyInState == FlyInState.Hidden;
        }

        private void UpdateIsRightFlyInCollapsed()
        {
            if (IsRightFlyInCollapsedEventBasedUpdateDisabled)
            {
                return;
            }

            IsRightFlyInCollapsed = _flyInGuiService.RightFlyInState == RightFlyInState.Hidden;
        }

        private void UpdateIsBalanceInLevel()
        {
            IsBalanceInLevel = _levelingMonitor.BalanceInLevel;
        }

        private void UpdateSystemMessageCount()
        {
            SystemMessageCount = _systemMessages.Count;
        }

        private void UpdateSystemMessageState()
        {
            SystemMessageState = ComputeSystemMessageState();
        }

        /// <summary>
        /// Severity is chosen by precedence. Example: an active service mode gives NoMessage even
        /// if a Critical message exists. Without service mode, messages of Warning and Critical
        /// give Error, Warning alone gives Warning, and any other severities give Info. An empty
        /// list gives NoMessage.
        /// </summary>
        private SystemMessageState ComputeSystemMessageState()
        {
            if (_serviceModeController.IsServiceActive || !_systemMessages.Any())
            {
                return SystemMessageState.NoMessage;
            }

            if (_systemMessages.Any(m =>
                m.Severity == SystemMessageSeverity.Critical || m.Severity == SystemMessageSeverity.AutoServiceCritical))
            {
                return SystemMessageState.Error;
            }

            if (_systemMessages.Any(m => m.Severity == SystemMessageSeverity.Warning))
            {
                return SystemMessageState.Warning;
            }

            return SystemMessageState.Info;
        }

        /// <summary>
        /// First entry of the filtered local list, or the default value when the list is empty.
        /// </summary>
        public SystemMessage FirstSystemMessage => _systemMessages.FirstOrDefault();

        private void RegisterEvents()
        {
            _daVinciApplication.GuiUserChanged += OnDaVinciApplicationGuiUserChanged;
            _daVinciApplication.OperationStateChanged += DaVinciApplicationOperationStateChanged;
            _applicationGuiStateProvider.PropertyChanged += OnApplicationGuiStateProviderPropertyChanged;
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;
            _levelingMonitor.PropertyChanged += OnLevelingMonitorPropertyChanged;
            _serviceModeController.IsLarsConnectedChanged += ServiceModeControllerIsLarsConnectedChanged;
            _globalProperties.PropertyChanged += OnGlobalPropertiesChanged;
            // Message-level subscriptions go through the guarded helper so they follow the
            // _registeredToSystemMessageServiceEvents flag.
            RegisterSystemMessageServiceEvents();
        }

        /// <summary>
        /// Each property name is checked on its own, so one event refreshes only the matching
        /// header value.
        /// </summary>
        private void OnGlobalPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("DateNow"))
            {
                DateNow = _globalProperties.DateNow;
            }

            if (e.PropertyName.Equals("TimeNow"))
            {
                TimeNow = _globalProperties.TimeNow;
            }

            if (e.PropertyName.Equals("TimeNowWithoutAmPm"))
            {
                TimeNowWithoutAmPm = _globalProperties.TimeNowWithoutAmPm;
            }

            if (e.PropertyName.Equals("AmPm"))
            {
                AmPm = _globalProperties.AmPm;
            }
        }

        private void RegisterSystemMessageServiceEvents()
        {
            if (_registeredToSystemMessageServiceEvents)
            {
                return;
            }

            _registeredToSystemMessageServiceEvents = true;
            _systemMessageService.PropertyChanged += OnSystemMessageServicePropertyChanged;
            // Attaches to messages already in the local list; later additions are attached by
            // OnSystemMessageServiceSystemMessageAdded.
            foreach (var systemMessage in _systemMessages)
            {
                systemMessage.PropertyChanged += OnSystemMessagePropertyChanged;
            }
        }

        private void UnregisterEvents()
        {
            _daVinciApplication.GuiUserChanged -= OnDaVinciApplicationGuiUserChanged;
            _daVinciApplication.OperationStateChanged -= DaVinciApplicationOperationStateChanged;
            _applicationGuiStateProvider.PropertyChanged -= OnApplicationGuiStateProviderPropertyChanged;
            _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
            _levelingMonitor.PropertyChanged -= OnLevelingMonitorPropertyChanged;
            _serviceModeController.IsLarsConnectedChanged -= ServiceModeControllerIsLarsConnectedChanged;
            _globalProperties.PropertyChanged -= OnGlobalPropertiesChanged;
            UnregisterSystemMessageServiceEvents();
        }

        private void UnregisterSystemMessageServiceEvents()
        {
            if (!_registeredToSystemMessageServiceEvents)
            {
                return;
            }

            // The flag is cleared before detaching, so a second call returns at the guard above.
            _registeredToSystemMessageServiceEvents = false;
            _systemMessageService.PropertyChanged -= OnSystemMessageServicePropertyChanged;
            foreach (var systemMessage in _systemMessages)
            {
                systemMessage.PropertyChanged -= OnSystemMessagePropertyChanged;
            }
        }

        private void OnDaVinciApplicationGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            UpdateLine1();
        }

        /// <summary>
        /// An empty property name is treated as "everything changed" and triggers a full resync, as
        /// does "SystemMessages". Any other name is ignored.
        /// </summary>
        private void OnSystemMessageServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // If CheckAccess reports the wrong thread, the same handler with the same arguments is
            // handed to Worker.DoTask and this call returns without touching any property.
            if (!Worker.CheckAccess())
            {
                Worker.DoTask(() => { OnSystemMessageServicePropertyChanged(sender, args); });
                return;
            }

            if (!String.IsNullOrEmpty(args.PropertyName) && !args.PropertyName.Equals("SystemMessages"))
            {
                return;
            }

            // The sync must come before the count and state updates, because both read
            // _systemMessages.
            SynchronizeFromSystemMessageService();
            UpdateSystemMessageCount();
            UpdateSystemMessageState();
        }

        private void SynchronizeFromSystemMessageService()
        {
            if (_systemMessageService == null)
            {
                return;
            }

            // When at least one AutoServiceCritical message exists, only those are mirrored.
            // Example: the service holds one Info, one Warning and one AutoServiceCritical
            // message; the local list keeps only the last, so the count is 1 and the state is
            // Error.
            var messages = _systemMessageService.SystemMessages.ToList();
            var criticalMessages = messages.Where(message => message.Severity == SystemMessageSeverity.AutoServiceCritical).ToList();

            if(criticalMessages.Any())
            {
               messages = criticalMessages;
            }
            
            // Items are matched with ==. The callbacks attach the per-message handler to each
            // message added and detach it from each message removed, so only mirrored messages are
            // listened to.
            _systemMessages.SynchronizeFrom(messages, (m1, m2) => m1 == m2, OnSystemMessageServiceSystemMessageAdded,
                OnSystemMessageServiceSystemMessageRemoved);
        }

        private SystemMessage OnSystemMessageServiceSystemMessageAdded(SystemMessage newMessage)
        {
            newMessage.PropertyChanged += OnSystemMessagePropertyChanged;
            return newMessage;
        }

        private void OnSystemMessageServiceSystemMessageRemoved(SystemMessage removedMessage)
        {
            removedMessage.PropertyChanged -= OnSystemMessagePropertyChanged;
        }

        /// <summary>
        /// A severity change can add or remove the AutoServiceCritical filter, so the list is
        /// resynchronized before the count and state are recomputed.
        /// </summary>
        private void OnSystemMessagePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (!Worker.CheckAccess())
            {
                Worker.DoTask(() => { OnSystemMessagePropertyChanged(sender, args); });
                return;
            }

            if (!String.IsNullOrEmpty(args.PropertyName) && !args.PropertyName.Equals("Severity"))
            {
                return;
            }

            SynchronizeFromSystemMessageService();
            UpdateSystemMessageCount();
            UpdateSystemMessageState();
        }

        private void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnFlyInStateChange(e.PropertyName);
        }

        /// <summary>
        /// An empty or null property name is handled as a right-panel change only, so the top and
        /// left branches are not run for it.
        /// </summary>
        private void OnFlyInStateChange(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName) || propertyName.Equals("RightFlyInState"))
            {
                // The date overlay is forced hidden unless the right panel is in LowDetail. The
                // top and left branches below do the same whenever those panels are not Hidden.
                // Nothing here shows the overlay again.
                if (_flyInGuiService.RightFlyInState != RightFlyInState.LowDetail)
                {
                    DateOverlayState = DateOverlayState.Hidden;
                }

                UpdateIsRightFlyInCollapsed();
            }
            else if (propertyName.Equals("TopFlyInState"))
            {
                if (_flyInGuiService.TopFlyInState != FlyInState.Hidden)
                {
                    DateOverlayState = DateOverlayState.Hidden;
                }

                UpdateIsTopFlyInCollapsed();
            }
            else if (propertyName.Equals("LeftFlyInState"))
            {
                if (_flyInGuiService.LeftFlyInState != FlyInState.Hidden)
                {
                    DateOverlayState = DateOverlayState.Hidden;
                }
            }
        }

        private void OnLevelingMonitorPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (!Worker.CheckAccess())
            {
                Worker.DoTask(() => { OnLevelingMonitorPropertyChanged(sender, args); });
                return;
            }

            // Only "BalanceInLevel" or an empty name (all properties) refreshes IsBalanceInLevel.
            if (!String.IsNullOrEmpty(args.PropertyName) && !args.PropertyName.Equals("BalanceInLevel"))
            {
                return;
            }

            UpdateIsBalanceInLevel();
        }

        private void ServiceModeControllerIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs e)
        {
            if (!Worker.CheckAccess())
            {
                Worker.DoTask(() => { ServiceModeControllerIsLarsConnectedChanged(sender, e); });
                return;
            }

            // Only the severity state is recomputed; the message list and count stay as they are.
            UpdateSystemMessageState();
        }

        private void DaVinciApplicationOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            if (!Worker.CheckAccess())
            {
                Worker.DoTask(() => { DaVinciApplicationOperationStateChanged(sender, e); });
                return;
            }

            // Other operation states leave SystemMessageState unchanged.
            if (e.CurrentState == OperationState.Idle ||
                e.CurrentState == OperationState.Service)
            {
                UpdateSystemMessageState();
            }
        }

        private void OnApplicationGuiStateProviderPropertyChanged(object sender,
            PropertyChangedEventArgs propertyChangedEventArgs)
        {
            string propertyName = propertyChangedEventArgs.PropertyName;
            // A change of StandaloneContentState, or an empty name, refreshes all the event-driven
            // header values at once.
            if (String.IsNullOrEmpty(propertyName) || propertyName.Equals("StandaloneContentState"))
            {
                OnUpdateProperties();
            }
        }

        /// <summary>
        /// Derived classes can override this to add their own updates. It recomputes from the
        /// current local message list without resynchronizing it from the service.
        /// </summary>
        protected virtual void OnUpdateProperties()
        {
            UpdateLine1();
            UpdateIsBalanceInLevel();
            UpdateSystemMessageCount();
            UpdateSystemMessageState();
            UpdateIsTopFlyInCollapsed();
            UpdateIsRightFlyInCollapsed();
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by
        /// consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless once events have been unregistered.
            if (_disposed)
            {
                return;
            }

            // Unsubscribing happens only on the explicit dispose path.
            if (disposing)
            {
                UnregisterEvents();
                _disposed = true;
            }
        }
    }
}
