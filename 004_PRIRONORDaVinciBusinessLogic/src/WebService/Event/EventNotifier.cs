/*
 * Turns changes in standby, the GUI user, system memory, the alibi memory, weighing task results
 * and the weighing operating state into web-service event notifications, and queues them on one
 * notification producer. RegisterForEvents compares the requested flags with those already
 * registered, and for each event group subscribes or unsubscribes one handler. Each handler hands
 * its work to the worker through the WorkerDispatcher. The Process methods then compare the new
 * value with a cached one under _lock, so only a real transition into a reported state queues a
 * notification. Dispose unregisters everything by requesting EventTypes.None.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using IWeighingTaskService = PRIRONOR.DaVinci.BusinessLogic.Methods.IWeighingTaskService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Event
{
    internal class EventNotifier : IEventNotifier
    {
        /// <summary>
        /// Receives every notification built by the two SendNotification overloads; this notifier
        /// only enqueues and never reads from it.
        /// </summary>
        private readonly INotificationProducer _notificationProducer;

        /// <summary>
        /// Guards the cached state fields below, which are written both by the Setup methods on the
        /// caller's thread and by the Process methods running on the worker.
        /// </summary>
        private readonly object _lock = new object();
        private readonly WorkerDispatcher _workerDispatcher;
        private readonly IDaVinciApplication _application;
        private readonly ISystemMonitor _systemMonitor;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly IWeighingTaskService _weighingTaskService;
        private readonly IBasicRemoteWeighingService _weighingService;
        private readonly IWeighingResultItemConverter _weighingResultItemConverter;
        private IStandbyService _standbyService;

        /// <summary>
        /// Volatile because the delegate handed to the WorkerDispatcher reads it, possibly from
        /// another thread.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Flags currently subscribed. They are compared with each new request to decide what to
        /// subscribe or unsubscribe, and they are read again when deciding between Zero and Tare
        /// notifications.
        /// </summary>
        private EventTypes _registeredEventTypes = EventTypes.None;
        /// <summary>
        /// Last seen values, used as baselines so that a notification is sent only when a value
        /// changes; each is seeded when its event group is registered.
        /// </summary>
        private IUser _currentUser;
        private bool _isStandbyActive;
        private MemoryUsageState _memoryUsageState;
        private AlibiMemoryStatus _alibiMemoryStatus;

        public EventNotifier(INotificationProducer notificationProducer,
                                    IWorker worker,
                                    IDaVinciApplication application,
                                    ISystemMonitor systemMonitor,
                                    IAlibiMemoryService alibiMemoryService,
                                    IWeighingTaskService weighingTaskService,
                                    IBasicRemoteWeighingService weighingService,
                                    IWeighingResultItemConverter weighingResultItemConverter,
                                    IStandbyService standbyService)
        {
            _notificationProducer = notificationProducer;
            _application = application.ThrowIfNull("application");
            _systemMonitor = systemMonitor.ThrowIfNull("systemMonitor");
            _alibiMemoryService = alibiMemoryService.ThrowIfNull("alibiMemoryService");
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _weighingResultItemConverter = weighingResultItemConverter.ThrowIfNull("weighingResultItemConverter");
            // The lambda reads _disposed each time it is invoked, so the dispatcher sees the
            // current flag rather than the value it had at construction.
            _workerDispatcher = new WorkerDispatcher(worker.ThrowIfNull("worker"), () => _disposed);

            _standbyService = standbyService.ThrowIfNull("standbyService");
        }

        /// <summary>
        /// Registers for the given event types.
        /// </summary>
        /// <param name="requestedEventTypes">The requested event types.</param>
        public void RegisterForEvents(EventTypes requestedEventTypes)
        {
            // Requesting the same flags again is a no-op, so repeated calls never subscribe a
            // handler twice.
            if (_registeredEventTypes != requestedEventTypes)
            {
                SetupEvent(requestedEventTypes, EventTypes.Standby, SetupStandbyEvent);
                SetupEvent(requestedEventTypes, EventTypes.User, SetupUserLoggedOutEvent);
                SetupEvent(requestedEventTypes, EventTypes.Memory, SetupSystemMemoryEvent);
                SetupEvent(requestedEventTypes, EventTypes.AlibiMemory, SetupAlibiMemoryEvent);
                SetupEvent(requestedEventTypes, EventTypes.ResultProtocol, SetupResultProtocolEntryAddedEvent);
                // The ZeroTare group shares one StateChanged subscription for both Zero and Tare;
                // ProcessWeighingServiceOnStateChanged filters by the individual flag later.
                SetupEvent(requestedEventTypes, EventTypes.ZeroTare, SetupZeroOrTareExecutedEvent);

                // Stored only after all groups are set up, because SetupEvent compares the request
                // against the previous registration held here.
                _registeredEventTypes = requestedEventTypes;
            }
        }

        /// <summary>
        /// Expands the group into every single enum value whose flag it contains, then checks
        /// whether any of them is requested and whether any is registered. It subscribes only when
        /// the group is newly requested and unsubscribes only when the group is dropped entirely.
        /// Example: registered Zero, requested Tare, group ZeroTare: both checks are true, so no
        /// action is taken and the existing subscription stays.
        /// </summary>
        private void SetupEvent(EventTypes requestedEventTypes, EventTypes eventTypesToCheck, Action<bool> setupEventAction)
        {
            bool wasRequestedFlagSet = false;
            bool wasRegisteredFlagSet = false;

            EventTypes[] individualEventTypesToCheck = EnumHelper.GetValues<EventTypes>()
                                                            .Where(eventTypeToCheck => EnumHelper.HasFlag(eventTypesToCheck, eventTypeToCheck))
                                                            .ToArray();

            foreach (EventTypes individualEventTypeToCheck in individualEventTypesToCheck)
            {
                if (EnumHelper.HasFlag(requestedEventTypes, individualEventTypeToCheck))
                {
                    wasRequestedFlagSet = true;
                }

                if (EnumHelper.HasFlag(_registeredEventTypes, individualEventTypeToCheck))
                {
                    wasRegisteredFlagSet = true;
                }
            }

            if (wasRequestedFlagSet)
            {
                if (!wasRegisteredFlagSet)
                {
                    setupEventAction(true);
                }
            }
            else if (wasRegisteredFlagSet)
            {
                setupEventAction(false);
            }
        }

        private void SetupStandbyEvent(bool register)
        {
            if (register)
            {
                // Subscribing and taking the baseline under the lock keeps a worker-side
                // ProcessStandbyChanged from interleaving with the baseline assignment.
                lock (_lock)
                {
                    _standbyService.Standby += StandbyServiceOnStandby;
                    _isStandbyActive = _standbyService.IsStandbyActive;
                }
            }
            else
            {
                // The cached value is left as it is; the next registration overwrites it with a
                // fresh baseline.
                _standbyService.Standby -= StandbyServiceOnStandby;
            }
        }

        private void SetupUserLoggedOutEvent(bool register)
        {
            if (register)
            {
                lock (_lock)
                {
                    _application.GuiUserChanged += ApplicationOnGuiUserChanged;
                    // Baseline user; a later change to null is reported as a logout.
                    _currentUser = _application.GuiUser;
                }
            }
            else
            {
                _application.GuiUserChanged -= ApplicationOnGuiUserChanged;
            }
        }

        private void SetupSystemMemoryEvent(bool register)
        {
            if (register)
            {
                lock (_lock)
                {
                    _systemMonitor.PropertyChanged += SystemMonitorOnPropertyChanged;
                    // The baseline is forced to Normal, and the dispatch that follows compares the
                    // real current state against it. If memory is already High or Critical at
                    // registration time, a notification is therefore sent at once.
                    _memoryUsageState = MemoryUsageState.Normal;
                }

                _workerDispatcher.DispatchToWorker(ProcessMemoryUsageStateChanged);
            }
            else
            {
                _systemMonitor.PropertyChanged -= SystemMonitorOnPropertyChanged;
            }
        }

        private void SetupAlibiMemoryEvent(bool register)
        {
            if (register)
            {
                lock (_lock)
                {
                    _alibiMemoryService.AlibiMemoryStatusChanged += AlibiMemoryServiceOnAlibiMemoryStatusChanged;
                    // Set a status AlibiMemoryStatus that normally could not be possible on startup so that the notifier
                    // process the current state of the alibi memory.
                    _alibiMemoryStatus = unchecked((AlibiMemoryStatus)(-1));
                }

                _workerDispatcher.DispatchToWorker(() => ProcessAlibiMemoryStatusChanged(_alibiMemoryService.AlibiMemoryStatus));
            }
            else
            {
                _alibiMemoryService.AlibiMemoryStatusChanged -= AlibiMemoryServiceOnAlibiMemoryStatusChanged;
            }
        }

        private void SetupResultProtocolEntryAddedEvent(bool register)
        {
            if (register)
            {
                // No cached state here; every added result is forwarded.
                _weighingTaskService.ResultAdded += WeighingTaskServiceOnResultAdded;
            }
            else
            {
                _weighingTaskService.ResultAdded -= WeighingTaskServiceOnResultAdded;
            }
        }

        private void SetupZeroOrTareExecutedEvent(bool register)
        {
            if (register)
            {
                _weighingService.StateChanged += WeighingServiceOnStateChanged;
            }
            else
            {
                _weighingService.StateChanged -= WeighingServiceOnStateChanged;
            }
        }

        private void StandbyServiceOnStandby(object sender, StandbyEventArgs standbyEventArgs)
        {
            // Only the flag is captured; the comparison and notification happen on the worker.
            _workerDispatcher.DispatchToWorker(() => ProcessStandbyChanged(standbyEventArgs.IsStandbyActive));
        }

        private void ProcessStandbyChanged(bool isStandbyActive)
        {
            bool notifyNotifier = false;

            lock (_lock)
            {
                // Only a transition into standby notifies. For example, false to true sends
                // Standby, while true to false only updates the cache, and a repeated true does
                // nothing.
                if (isStandbyActive != _isStandbyActive)
                {
                    _isStandbyActive = isStandbyActive;

                    if (_isStandbyActive)
                    {
                        notifyNotifier = true;
                    }
                }
            }

            if (notifyNotifier)
            {
                SendNotification(EventNotificationType.Standby);
            }
        }

        private void ApplicationOnGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            _workerDispatcher.DispatchToWorker(() => ProcessGuiUserChanged(e.CurrentUser));
        }

        private void ProcessGuiUserChanged(IUser user)
        {
            bool notifyNotifier = false;
            lock (_lock)
            {
                // Reference comparison. A switch to a different non-null user updates the cache
                // silently, and only a change to null sends UserLoggedOut.
                if (_currentUser != user)
                {
                    _currentUser = user;

                    if (_currentUser == null)
                    {
                        notifyNotifier = true;
                    }
                }
            }

            if (notifyNotifier)
            {
                SendNotification(EventNotificationType.UserLoggedOut);
            }
        }

        private void SystemMonitorOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on the system monitor are ignored.
            if (e.IsPropertyNotified("MemoryUsageState"))
            {
                _workerDispatcher.DispatchToWorker(ProcessMemoryUsageStateChanged);
            }
        }

        private void ProcessMemoryUsageStateChanged()
        {
            EventNotificationType? eventNotificationTypeToSend = null;
            MemoryUsageState newMemoryUsageState;

            lock (_lock)
            {
                // The state is read from the monitor at processing time rather than taken from the
                // event. Several queued calls for the same state therefore produce at most one
                // notification.
                newMemoryUsageState = _systemMonitor.MemoryUsageState;

                if (_memoryUsageState != newMemoryUsageState)
                {
                    _memoryUsageState = newMemoryUsageState;
                    // Only High and Critical are reported. For example, Normal to High sends
                    // MemoryHigh, High to Critical sends MemoryCritical, and a return to Normal
                    // only updates the cache.
                    switch (_memoryUsageState)
                    {
                        case MemoryUsageState.High:
                            eventNotificationTypeToSend = EventNotificationType.MemoryHigh;
                            break;

                        case MemoryUsageState.Critical:
                            eventNotificationTypeToSend = EventNotificationType.MemoryCritical;
                            break;
                    }
                }
            }

            // Enqueued outside the lock so the producer is never called while _lock is held.
            if (eventNotificationTypeToSend.HasValue)
            {
                SendNotification(eventNotificationTypeToSend.Value);
            }
        }

        private void AlibiMemoryServiceOnAlibiMemoryStatusChanged(object sender, AlibiMemoryStatusEventArgs e)
        {
            _workerDispatcher.DispatchToWorker(() =>
            {
                // Events whose status is null are dropped without touching the cache.
                if (e.AlibiMemoryStatus != null)
                {
                    ProcessAlibiMemoryStatusChanged(e.AlibiMemoryStatus.Value);
                }
            });
        }

        private void ProcessAlibiMemoryStatusChanged(AlibiMemoryStatus alibiMemoryStatus)
        {
            EventNotificationType? eventNotificationTypeToSend = null;
            lock (_lock)
            {
                if (_alibiMemoryStatus != alibiMemoryStatus)
                {
                    _alibiMemoryStatus = alibiMemoryStatus;

                    // NeedsToBeCleared maps to AlibiMemoryFull and IsNotWorking to
                    // AlibiMemoryNotWorking; any other status only updates the cache.
                    switch (_alibiMemoryStatus)
                    {
                        case AlibiMemoryStatus.NeedsToBeCleared:
                            eventNotificationTypeToSend = EventNotificationType.AlibiMemoryFull;
                            break;

                        case AlibiMemoryStatus.IsNotWorking:
                            eventNotificationTypeToSend = EventNotificationType.AlibiMemoryNotWorking;
                            break;
                    }
                }
            }

            if (eventNotificationTypeToSend.HasValue)
            {
                SendNotification(eventNotificationTypeToSend.Value);
            }
        }

        private void WeighingTaskServiceOnResultAdded(object sender, ResultAddedEventArgs e)
        {
            _workerDispatcher.DispatchToWorker(() =>
            {
                // Conversion to the web-service item happens on the worker, not on the thread that
                // raised ResultAdded.
                WeighingItem weighingItem = _weighingResultItemConverter.Convert(e.WeighingResult.Item);
                SendNotification(EventNotificationType.ResultProtocolEntryAdded, weighingItem);
            });
        }

        private void WeighingServiceOnStateChanged(object sender, StateChangedEventArgs stateChangedEventArgs)
        {
            _workerDispatcher.DispatchToWorker(() =>
            {
                ProcessWeighingServiceOnStateChanged(stateChangedEventArgs);
            });
        }

        private void ProcessWeighingServiceOnStateChanged(StateChangedEventArgs stateChangedEventArgs)
        {
            // Fires only when the state has just returned to Weighing from a different state and
            // the adjustment was valid before. For example, Zeroing to Weighing with a Valid
            // adjustment sends Zero, but only if the Zero flag is registered.
            if (stateChangedEventArgs.OperatingState != stateChangedEventArgs.PreviousOperatingState &&
                stateChangedEventArgs.OperatingState == OperatingState.Weighing &&
                stateChangedEventArgs.PreviousAdjustmentState == AdjustmentState.Valid)
            {
                switch (stateChangedEventArgs.PreviousOperatingState)
                {
                    case OperatingState.Zeroing:
                        // Read without the lock; the flags decide which half of the shared
                        // ZeroTare subscription was actually requested.
                        if (EnumHelper.HasFlag(_registeredEventTypes, EventTypes.Zero))
                        {
                            SendNotification(EventNotificationType.Zero);
                        }
                        break;

                    case OperatingState.Taring:
                        if (EnumHelper.HasFlag(_registeredEventTypes, EventTypes.Tare))
                        {
                            SendNotification(EventNotificationType.Tare);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Plain event notification carrying only the type.
        /// </summary>
        private void SendNotification(EventNotificationType eventNotificationType)
        {
            var notification = new PRIRONOR.DaVinci.WebServiceContracts.Basic.EventNotification
            {
                NotificationType = eventNotificationType
            };

            _notificationProducer.Enqueue(notification);
        }

        /// <summary>
        /// Result-protocol variant that also carries the converted weighing item.
        /// </summary>
        private void SendNotification(EventNotificationType eventNotificationType, WeighingItem weighingItem)
        {
            var notification = new WebServiceContracts.Basic.ResultProtocolEventNotification
            {
                NotificationType = eventNotificationType,
                WeighingItem = weighingItem
            };

            _notificationProducer.Enqueue(notification);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The first call unsubscribes every handler by requesting None. _disposed is set
        /// afterwards on every call, which the dispatcher's delegate then observes, and later calls
        /// skip the unregistering.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RegisterForEvents(EventTypes.None);
                }
            }

            _disposed = true;
        }
    }
}
