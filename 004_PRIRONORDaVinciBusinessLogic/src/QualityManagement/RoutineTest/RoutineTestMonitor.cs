/*
 * Keeps one routine-test system message per test id in the system message service in step with the
 * tests the routine test service reports, and publishes summary flags for unconfirmed reminders
 * and for due, failed and not-executed regular and GWP tests. Start resolves the services from the
 * service locator and subscribes to time, routine-test, quality-state, application and per-test
 * events. Each handler takes ServiceLock.Instance first and then the private lock, and re-runs the
 * matching part of the update. UpdateAll creates, refreshes or drops messages per test and removes
 * messages whose test id is no longer listed. It then recomputes the flags using the
 * GwpApprovedModeEnabled setting. Shutdown reverses the subscriptions and drops every routine-test
 * message, and Dispose runs Shutdown once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Services;


namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Lock order used throughout: ServiceLock.Instance is entered before _lock. Every method that
    /// touches messages or flags runs with both held.
    /// </summary>
    public class RoutineTestMonitor : IRoutineTestMonitor
    {
        /// <summary>
        /// 60 * 1000 milliseconds, so one minute.
        /// </summary>
        public const int DefaultMonitorInterval = 60*1000;

        /// <summary>
        /// Guards _isActive and the service references; Start and Shutdown flip _isActive only
        /// while holding it.
        /// </summary>
        private readonly object _lock = new object();

        private bool _disposed;
        private bool _isActive;

        /// <summary>
        /// Volatile so the public getters can read these without locking; they are only written
        /// through the private setters, from code that holds both locks.
        /// </summary>
        private volatile bool _hasUnconfirmedReminder;
        private volatile bool _hasDueRegularTest;
        private volatile bool _hasDueGwpTest;
        private volatile bool _hasFailedRegularTest;
        private volatile bool _hasFailedGwpTest;
        private volatile bool _hasNotExecutedGwpTest;

        private IDaVinciApplication _application;
        private ISystemMessageService _messageService;
        private IDateTimeService _dateTimeService;
        private IRoutineTestService _routineTestService;
        private IQualityStateService _qualityStateService;

        private List<BaseRoutineTest> _routineTests;

        /// <summary>
        /// Starting in the constructor means every service resolved in Start must already be
        /// registered when the monitor is created.
        /// </summary>
        public RoutineTestMonitor()
        {
            Start();
        }

        public void Start()
        {
            lock (_lock)
            {
                // Makes Start idempotent: a second call while active neither resolves services
                // again nor subscribes handlers twice.
                if (_isActive)
                {
                    return;
                }
                _isActive = true;

                // _messageService must be set before any update runs, because UpdateAll, the flag
                // updates and UpdateHasUnconfirmedReminder read it without a null check.
                _messageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();

                _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
                _dateTimeService.TimeChanged += DateTimeServiceOnTimeChanged;

                _routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
                _routineTestService.PropertyChanged += RoutineTestServiceOnPropertyChanged;

                _qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
                _qualityStateService.PropertyChanged += QualityStateServiceOnPropertyChanged;

                _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                _application.GuiUserChanged += ApplicationOnGuiUserChanged;
                _application.BlockStateChanged += ApplicationOnBlockStateChanged;
            }

            // Runs after _lock is released because these methods enter ServiceLock first and then
            // _lock. The list must be built before UpdateAll, which sorts RoutineTests and would
            // throw on a null list.
            UpdateRoutineTestsList();
            UpdateAll();
        }

        private void DateTimeServiceOnTimeChanged(object sender, EventArgs eventArgs)
        {
            // Does not lock inside the handler. It passes UpdateAll to
            // ServiceLock.DoSafeImmediatelyOrDispatch together with the worker registered as
            // "BlockableBusinessWorker".
            ServiceLock.Instance.DoSafeImmediatelyOrDispatch(ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker"), UpdateAll);
        }

        public void Shutdown()
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    // Returning when inactive makes repeated Shutdown calls, and a Dispose after
                    // Shutdown, harmless.
                    if (!_isActive)
                    {
                        return;
                    }
                    _isActive = false;

                    // Snapshotted with ToArray because DropSystemMessage removes entries from the
                    // collection being enumerated.
                    var systemMessages = _messageService.SystemMessages.OfType<RoutineTestSystemMessage>().ToArray();
                    systemMessages.DoForEach(x => DropSystemMessage(_messageService, x));

                    _dateTimeService.TimeChanged -= DateTimeServiceOnTimeChanged;

                    _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChanged;
                    _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;

                    _application.GuiUserChanged -= ApplicationOnGuiUserChanged;
                    _application.BlockStateChanged -= ApplicationOnBlockStateChanged;

                    // Going through the property setter unsubscribes RoutineTestOnPropertyChanged
                    // from every test in the old list.
                    RoutineTests = null;

                    _messageService = null;
                    _routineTestService = null;
                    _qualityStateService = null;
                    _application = null;
                }
        }

        /// <summary>
        /// All six flag properties follow this pattern: the setter returns early on an unchanged
        /// value, so PropertyChanged is posted only on a real transition, such as false to true.
        /// </summary>
        public bool HasUnconfirmedReminder
        {
            get { return _hasUnconfirmedReminder; }
            private set
            {
                if (_hasUnconfirmedReminder == value)
                {
                    return;
                }
                _hasUnconfirmedReminder = value;

                OnPropertyChanged("HasUnconfirmedReminder");
            }
        }

        public bool HasDueRegularTest
        {
            get
            {
                return _hasDueRegularTest;
            }
            private set
            {
                if (_hasDueRegularTest == value)
                {
                    return;
                }
                _hasDueRegularTest = value;

                OnPropertyChanged("HasDueRegularTest");
            }
        }

        public bool HasDueGwpTest
        {
            get
            {
                return _hasDueGwpTest;
            }
            private set
            {
                if (_hasDueGwpTest == value)
                {
                    return;
                }
                _hasDueGwpTest = value;

                OnPropertyChanged("HasDueGwpTest");
            }
        }

        public bool HasFailedRegularTest
        {
            get
            {
                return _hasFailedRegularTest;
            }
            private set
            {
                if (_hasFailedRegularTest == value)
                {
                    return;
                }
                _hasFailedRegularTest = value;

                OnPropertyChanged("HasFailedRegularTest");
            }
        }

        public bool HasFailedGwpTest
        {
            get
            {
                return _hasFailedGwpTest;
            }
            private set
            {
                if (_hasFailedGwpTest == value)
                {
                    return;
                }
                _hasFailedGwpTest = value;

                OnPropertyChanged("HasFailedGwpTest");
            }
        }

        public bool HasNotExecutedGwpTest
        {
            get
            {
                return _hasNotExecutedGwpTest;
            }
            private set
            {
                if (_hasNotExecutedGwpTest == value)
                {
                    return;
                }
                _hasNotExecutedGwpTest = value;

                OnPropertyChanged("HasNotExecutedGwpTest");
            }
        }

        /// <summary>
        /// Raised through the "BusinessWorker" worker by OnPropertyChanged, not directly on the
        /// thread that changed the flag.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setter moves the per-test subscription from the old list to the new one. The
        /// reference check skips assigning the same list again, which would otherwise subscribe
        /// twice. A test object present in both lists is unsubscribed and then subscribed once.
        /// </summary>
        private List<BaseRoutineTest> RoutineTests
        {
            get
            {
                return _routineTests;
            }
            set
            {
                if (RoutineTests == value)
                {
                    return;
                }

                if (_routineTests != null)
                {
                    foreach (var rt in _routineTests)
                    {
                        rt.PropertyChanged -= RoutineTestOnPropertyChanged;
                    }
                }

                _routineTests = value;

                if (_routineTests != null)
                {
                    foreach (var rt in _routineTests)
                    {
                        rt.PropertyChanged += RoutineTestOnPropertyChanged;
                    }
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is captured now, so subscribers added after this call are not invoked
            // for this change.
            var handler = PropertyChanged;
            if (handler != null)
            {
                //NOTE: OnPropertyChanged should be called on the (dispatcher)managed thread. The array operations and linq accesses would fail otherwise.
                var worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
                // The event is handed to the worker as a task together with the captured handler
                // and property name.
                worker.DoTask(() => handler(this, new PropertyChangedEventArgs(propertyName)));
            }
        }

        /// <summary>
        /// Both application events route to ApplicationStateChanged under the same lock order.
        /// </summary>
        private void ApplicationOnGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    ApplicationStateChanged();
                }
        }

        private void ApplicationOnBlockStateChanged(object sender, EventArgs eventArgs)
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    ApplicationStateChanged();
                }
        }

        /// <summary>
        /// Acts only when a GUI user other than DefaultAuthenticatedUser.LabXUser is set and the
        /// application is Unblocked. In that case every routine-test message has its notifications
        /// reset and is updated.
        /// </summary>
        private void ApplicationStateChanged()
        {
            var app = _application;
            if (app == null || app.GuiUser == null || app.GuiUser == DefaultAuthenticatedUser.LabXUser || app.BlockState != BlockState.Unblocked)
            {
                return;
            }

            foreach (var message in _messageService.SystemMessages.OfType<RoutineTestSystemMessage>())
            {
                message.ResetNotifications();
                message.Update();
            }
        }

        private void RoutineTestServiceOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Only a change of the RoutineTests collection requires rebuilding the local list;
            // other property changes are ignored.
            if (eventArgs.PropertyName != "RoutineTests")
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    UpdateRoutineTestsList();
                    UpdateAll();
                }
        }

        private void QualityStateServiceOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // The GWP approved mode decides whether a GWP test counts as regular or as GWP in
            // every flag, so all flags are recomputed. UpdateAll reads the value from
            // SystemSettings.QualityManagement, not from the event sender.
            if (eventArgs.PropertyName != "GwpApprovedModeEnabled")
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    UpdateAll();
                }
        }

        private void RoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            var test = sender as BaseRoutineTest;
            if (test == null)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    // Reacts only once a test reports HasChanged and the flag has returned to
                    // false. It then refreshes that single test's message and the five test flags
                    // instead of running the full UpdateAll.
                    if (_isActive && eventArgs.IsPropertyNotified("HasChanged") && !test.HasChanged)
                    {
                        UpdateSystemMessage(test);

                        var qm = SystemSettings.QualityManagement;
                        var gwpApprovedModeEnabled = qm.GwpApprovedModeEnabled;

                        UpdateHasDueRegularTest(gwpApprovedModeEnabled);
                        UpdateHasDueGwpTest(gwpApprovedModeEnabled);
                        UpdateHasFailedRegularTest(gwpApprovedModeEnabled);
                        UpdateHasFailedGwpTest(gwpApprovedModeEnabled);
                        UpdateHasNotExecutedGwpTest(gwpApprovedModeEnabled);
                    }
                }
        }

        private void UpdateRoutineTestsList()
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    if (_disposed)
                    {
                        return;
                    }
                    if (!_isActive)
                    {
                        return;
                    }

                    // ToList copies the service's current tests, so later changes to the service
                    // collection only reach the monitor through the "RoutineTests" notification.
                    RoutineTests = _routineTestService.RoutineTests.ToList();
                }
        }

        private void UpdateAll()
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    if (_disposed)
                    {
                        return;
                    }
                    if (!_isActive)
                    {
                        return;
                    }

                    // New messages are created in ascending DueDate order; the sort works on a
                    // copy, so RoutineTests itself keeps the service order.
                    var sortedRoutineTests = RoutineTests.OrderBy(t => t.DueDate).ToList();
                    foreach (var routineTest in sortedRoutineTests)
                    {
                        UpdateSystemMessage(routineTest);
                    }

                    // Removes messages whose test id is not in RoutineTests, for example a test
                    // removed from the service. The loop runs from the last index down.
                    var wrongSystemMessages = GetSystemMessagesWithoutAssociatedRoutineTest(_messageService, _routineTestService, RoutineTests);
                    for (var i = wrongSystemMessages.Count - 1; i >= 0; i--)
                    {
                        DropSystemMessage(_messageService, wrongSystemMessages[i]);
                    }
                    // Recomputed here because the drops above compute the flag while the dropped
                    // message is still registered.
                    UpdateHasUnconfirmedReminder();

                    var qm = SystemSettings.QualityManagement;
                    var gwpApprovedModeEnabled = qm.GwpApprovedModeEnabled;

                    UpdateHasDueRegularTest(gwpApprovedModeEnabled);
                    UpdateHasDueGwpTest(gwpApprovedModeEnabled);
                    UpdateHasFailedRegularTest(gwpApprovedModeEnabled);
                    UpdateHasFailedGwpTest(gwpApprovedModeEnabled);
                    UpdateHasNotExecutedGwpTest(gwpApprovedModeEnabled);
                }
        }

        /// <summary>
        /// Due flags are derived from the registered messages (IsTestDue), and failed flags from
        /// the test list. A GWP test counts as regular whenever GWP approved mode is off. Example:
        /// IsGwpTest true with the mode off counts here and not in UpdateHasDueGwpTest.
        /// </summary>
        private void UpdateHasDueRegularTest(bool gwpApprovedModeEnabled)
        {
            var hasDueRegularTest = _messageService.SystemMessages.OfType<RoutineTestSystemMessage>().Any(m => m.IsTestDue && (!m.Test.IsGwpTest || !gwpApprovedModeEnabled));
            HasDueRegularTest = hasDueRegularTest;
        }

        private void UpdateHasDueGwpTest(bool gwpApprovedModeEnabled)
        {
            // The exact complement of the regular case: only GWP tests, and only while the
            // approved mode is enabled.
            var hasDueRegularTest = _messageService.SystemMessages.OfType<RoutineTestSystemMessage>().Any(m => m.IsTestDue && (m.Test.IsGwpTest && gwpApprovedModeEnabled));
            HasDueGwpTest = hasDueRegularTest;
        }

        private void UpdateHasFailedRegularTest(bool gwpApprovedModeEnabled)
        {
            // Checks the tests' LastResult directly, so a failed test counts even if it has no
            // registered message, for example while unconfigured.
            var hasFailedRegularTest = RoutineTests.Any(rt => ((!rt.IsGwpTest || !gwpApprovedModeEnabled) && rt.LastResult == RoutineTestResult.Failed));
            HasFailedRegularTest = hasFailedRegularTest;
        }

        private void UpdateHasFailedGwpTest(bool gwpApprovedModeEnabled)
        {
            var hasFailedGwpTest = RoutineTests.Any(rt => (rt.IsGwpTest && gwpApprovedModeEnabled && rt.LastResult == RoutineTestResult.Failed));
            HasFailedGwpTest = hasFailedGwpTest;
        }

        private void UpdateHasNotExecutedGwpTest(bool gwpApprovedModeEnabled)
        {
            // A null LastResult is treated like Unknown, meaning the GWP test has no recorded
            // execution result.
            var hasNotExecutedGwpTest = RoutineTests.Any(rt => (rt.IsGwpTest && gwpApprovedModeEnabled && (rt.LastResult == RoutineTestResult.Unknown || rt.LastResult == null)));
            HasNotExecutedGwpTest = hasNotExecutedGwpTest;
        }

        /// <summary>
        /// Decides per test whether a message should exist. It creates one for a failed or pending
        /// test that is configured and not executing, updates an existing one while errors remain,
        /// and drops it once the errors clear or the test becomes unconfigured.
        /// </summary>
        private void UpdateSystemMessage(BaseRoutineTest test)
        {
            if (!_isActive)
            {
                return;
            }

            var messageService = _messageService;
            if (messageService == null)
            {
                return;
            }

            // After the list is rebuilt, a message may still reference an older object with the
            // same TestId. This re-points it to the current instance so later Update calls read
            // current state.
            UpdateSourceRoutineTest(messageService, test);

            RoutineTestSystemMessage systemMessage;

            // Example: LastResult Failed with IsPending false gives true; Passed with IsPending
            // false gives false, and any existing message is dropped below.
            var hasValidStoredErrors = (test.LastResult == RoutineTestResult.Failed || test.IsPending);
            systemMessage = GetSystemMessageForRoutineTest(messageService, test);
            if (systemMessage == null)
            {
                // A test that is still executing gets no new message yet. An existing message for
                // it is kept and updated below, because ExecutionState is not checked there.
                if (hasValidStoredErrors && test.IsConfigured && test.ExecutionState == RoutineTestExecutionState.NotExecuting)
                {
                    systemMessage = new RoutineTestSystemMessage(test);
                    // Subscribed so that changes to reminder confirmation refresh
                    // HasUnconfirmedReminder; DropSystemMessage removes this subscription.
                    systemMessage.PropertyChanged += SystemMessagePropertyChanged;

                    //System message registration also has to happen with the service lock held, otherwise a freeze occurs because of differing lock ordering.
                    messageService.Add(systemMessage);
                    UpdateHasUnconfirmedReminder();
                }
            }

            if (systemMessage != null)
            {
                // Also applies to a message created just above. Because creation requires the same
                // conditions, a new message always reaches Update here.
                if (!hasValidStoredErrors || !test.IsConfigured)
                {
                    DropSystemMessage(messageService, systemMessage);
                    UpdateHasUnconfirmedReminder();
                }
                else
                {
                    systemMessage.Update();
                }
            }
        }

        private void DropSystemMessage(ISystemMessageService messageService, RoutineTestSystemMessage systemMessage)
        {
            // Unsubscribed first so the removal and disposal below cannot trigger
            // SystemMessagePropertyChanged for this message.
            systemMessage.PropertyChanged -= SystemMessagePropertyChanged;

            //NOTE: UpdateHasUnconfirmedReminder has to be called BEFORE messageService.Remove
            UpdateHasUnconfirmedReminder();

            //Remove has to happen with the service lock held, otherwise a freeze occurs because of differing lock ordering.
            messageService.Remove(systemMessage);

            // The monitor owns the messages it created and disposes each one once it leaves the
            // service.
            systemMessage.Dispose();
        }

        private void SystemMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change in reminder confirmation affects HasUnconfirmedReminder, so other
            // message property changes are ignored.
            if (e.PropertyName != "IsReminderConfirmationPending")
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
                {
                    UpdateHasUnconfirmedReminder();
                }
        }

        /// <summary>
        /// Matching uses TestId, not object identity, so a message stays associated with its test
        /// across list rebuilds that supply new test objects. If several match, the first is
        /// returned.
        /// </summary>
        private static RoutineTestSystemMessage GetSystemMessageForRoutineTest(ISystemMessageService messageService, BaseRoutineTest test)
        {
            if (messageService == null || test == null)
            {
                return null;
            }

            var routineTestSystemMessages = messageService.SystemMessages.OfType<RoutineTestSystemMessage>();
            return routineTestSystemMessages.FirstOrDefault(testSystemMessage => testSystemMessage.Test.TestId == test.TestId);
        }

        private static void UpdateSourceRoutineTest(ISystemMessageService messageService, BaseRoutineTest test)
        {
            var routineTestSystemMessages = messageService.SystemMessages.OfType<RoutineTestSystemMessage>();
            // Only a message whose Test is a different object with the same id is re-pointed; a
            // message already holding this instance is left as is.
            var message = routineTestSystemMessages.FirstOrDefault(m => m.Test != test && m.Test.TestId == test.TestId);
            if (message != null)
            {
                message.UpdateTest(test);
            }
        }

        /// <summary>
        /// Returns the routine-test messages whose test id is missing from routineTests. A null
        /// service yields an empty list.
        /// </summary>
        private static List<RoutineTestSystemMessage> GetSystemMessagesWithoutAssociatedRoutineTest(ISystemMessageService messageService, IRoutineTestService routineTestService, IEnumerable<BaseRoutineTest> routineTests)
        {
            var result = new List<RoutineTestSystemMessage>();

            if (messageService == null || routineTestService == null)
            {
                return result;
            }

            var messages = messageService.SystemMessages.OfType<RoutineTestSystemMessage>().ToList();
            var testIds = routineTests.Select(t => t.TestId).ToArray();

            foreach (var message in messages)
            {
                // Every registered message's test must have a TestId; Nullable.Value throws
                // InvalidOperationException otherwise.
                var testId = message.Test.TestId.Value;
                if (!testIds.Contains(testId))
                {
                    result.Add(message);
                }
            }

            return result;
        }

        /// <summary>
        /// Skipped while inactive, so the flag keeps its last value during and after Shutdown.
        /// </summary>
        private void UpdateHasUnconfirmedReminder()
        {
            if (_isActive)
            {
                HasUnconfirmedReminder = _messageService.SystemMessages.OfType<RoutineTestSystemMessage>().Any(x => x.IsReminderConfirmationPending);
            }
        }

        /// <summary>
        /// Standard dispose pattern; the finalizer is suppressed because releasing resources only
        /// means shutting down.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by both locks so concurrent Dispose calls release once. _disposed is set even
        /// when disposing is false, after which UpdateRoutineTestsList and UpdateAll return
        /// immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            using (new LockScope(ServiceLock.Instance))
                lock (_lock)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        ReleaseResources();
                    }
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// Releasing resources means Shutdown: events are unhooked and every routine-test message
        /// is dropped.
        /// </summary>
        private void ReleaseResources()
        {
            Shutdown();
        }
    }
}
