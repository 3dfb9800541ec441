using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Loadcell = PRIRONOR.DaVinci.Devices.Loadcell;
using MidlSystemMessage = PRIRONOR.DaVinci.LabXContracts.Midl.SystemMessage;
using BusinessSystemMessage = PRIRONOR.DaVinci.BusinessLogic.SystemMessage.SystemMessage;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// The object manages the system states of the LabX interface <see cref="MidlSystemMessage"/>
    /// </summary>
    public class LabXSystemStateSender : IDisposable
    {
        #region Fields

        /// <summary>
        /// Dispatcher for handling all events on another thread.
        /// </summary>
        private readonly WorkerDispatcher _dispatcher;

        /// <summary>
        /// Instance of the SystemMessageService
        /// </summary>
        private readonly ISystemMessageService _systemMessageService;

        /// <summary>
        /// Instance of the WeighingMonitor
        /// </summary>
        private readonly IWeighingMonitor _weighingMonitor;

        /// <summary>
        /// Instance of the RoutineTestService
        /// </summary>
        private readonly IRoutineTestService _routineTestService;

        /// <summary>
        /// Instance of the AdjustmentService
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;

        /// <summary>
        /// Instance of the Loadcell
        /// </summary>
        private readonly ILoadcell _loadcell;

        /// <summary>
        /// The real message sender
        /// </summary>
        private readonly ILabXDataNotifier _dataNotifier;

        /// <summary>
        /// Is true if a test is running
        /// </summary>
        private bool _isTestRunning;

        /// <summary>
        /// Is true if an adjustment is running
        /// </summary>
        private bool _isAdjustmentRunning;

        /// <summary>
        /// Is true if init zero is running
        /// </summary>
        private bool _isInitZeroRunning;

        /// <summary>
        /// True if all system message have been pushed.
        /// </summary>
        private bool _allNotified;

        /// <summary>
        /// This member is true when the daemon is disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Cache of all <see cref="MidlSystemMessage"/> which are bound to a <see cref="SystemState"/>
        /// </summary>
        private readonly Dictionary<SystemState, SystemMessageCacheEntry> _systemMessageCache;

        #endregion Fields


        /// <summary>
        /// Construction order matters. The cache must exist before listeners are registered,
        /// because every handler indexes it directly. The initial read is queued on the worker, so
        /// the cache is only ever written on that thread.
        /// </summary>
        public LabXSystemStateSender(IInstanceProvider instanceProvider)
        {
            _systemMessageService = instanceProvider.GetInstance<ISystemMessageService>();
            _weighingMonitor = instanceProvider.GetInstance<IWeighingMonitor>();
            _routineTestService = instanceProvider.GetInstance<IRoutineTestService>();
            _adjustmentService = instanceProvider.GetInstance<IAdjustmentService>();
            _dataNotifier = instanceProvider.GetInstance<ILabXDataNotifier>();
            // The loadcell comes from ServiceLocator.Default, unlike the other services, which
            // come from instanceProvider.
            _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

            var businessWorker = instanceProvider.GetInstance<IWorker>("BusinessWorker");
            // The dispatcher is handed a way to read _disposed. Dispose sets that flag only after
            // the listeners are removed.
            _dispatcher = new WorkerDispatcher(businessWorker, () => _disposed);

            // Every SystemState value gets an entry. Indexer lookups anywhere in this class
            // therefore find a key for as long as the cache is not cleared.
            _systemMessageCache = CreateInitialSystemMessages();
            RegisterListeners();
            // This fills the cache and sets HasChanged on the entries that differ from their
            // initial values. Nothing is sent, because _allNotified is still false.
            _dispatcher.DispatchToWorker(UpdateState);
        }

        /// <summary>
        /// Creates the system message cache
        /// </summary>
        private static Dictionary<SystemState, SystemMessageCacheEntry> CreateInitialSystemMessages()
        {
            var systemMessages = new Dictionary<SystemState, SystemMessageCacheEntry>();
            foreach (var systemState in EnumHelper.GetValues<SystemState>())
            {
                systemMessages.Add(systemState, new SystemMessageCacheEntry(systemState));
            }

            return systemMessages;
        }

        /// <summary>
        /// Updates the state of all <see cref="MidlSystemMessage"/>
        /// </summary>
        private void UpdateState()
        {
            UpdateStateBasedOnSystemMessages();
            UpdateStateBasedOnWeighingMonitor();
            UpdateStateBasedOnRoutineTestService();
            UpdateStateBasedOnAdjustmentService();
            UpdateStateBasedOnLoadcell();
        }

        /// <summary>
        /// Notifies LabX about all SystemStates
        /// </summary>
        public void NotifySystemState()
        {
            // This is the full push requested by LabX. Every entry is marked changed, so inactive
            // states are sent too, not only the ones that differ.
            _dispatcher.DispatchToWorker(() =>
            {
                SetHasChangedFlagOnAllSystemMessageEntries(true);
                // This must be set before NotifyChangedSystemMessages runs, or that call returns
                // at its gate. After this, every later update pushes only the entries that
                // changed.
                _allNotified = true;
                NotifyChangedSystemMessages();
            });
        }

        /// <summary>
        /// Sets the <see cref="SystemMessageCacheEntry.HasChanged"/> flag of all entries.
        /// </summary>
        private void SetHasChangedFlagOnAllSystemMessageEntries(bool hasChanged)
        {
            _systemMessageCache.Values.DoForEach(entry => entry.HasChanged = hasChanged);
        }

        /// <summary>
        /// Notifies all changed SystemMessages
        /// </summary>
        private void NotifyChangedSystemMessages()
        {
            // Before client subscribes the first time, no messages should be sent
            if (!_allNotified)
            {
                return;
            }

            // The array holds the cached MidlSystemMessage instances themselves, not copies.
            var messages = (from entry in _systemMessageCache
                            where entry.Value.HasChanged
                            select entry.Value.SystemMessage).ToArray();

            // No entry changed, so nothing is sent and the flags are left as they are.
            if (!messages.Any())
            {
                return;
            }

            var notification = new SystemStateChangedNotification { Messages = messages };
            _dataNotifier.SendOnSystemStateChangedNotification(notification);
            // Flags are cleared only after the send returns. If the send throws, the entries stay
            // marked and are sent again with the next push.
            SetHasChangedFlagOnAllSystemMessageEntries(false);
        }

        #region SystemMessageService Changed Handling

        /// <summary>
        /// Handles the PropertyChanged event of the SystemMessageService.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="propertyChangedEventArgs">The property changed event args.</param>
        private void SystemMessageServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var eventName = propertyChangedEventArgs.PropertyName;

            // A null or empty property name means "all properties changed", so the state is
            // re-read in that case as well.
            if (string.IsNullOrEmpty(eventName) || eventName.Equals("SystemMessages"))
            {
                _dispatcher.DispatchToWorker(() =>
                {
                    UpdateStateBasedOnSystemMessages();
                    NotifyChangedSystemMessages();
                });
            }
        }

        /// <summary>
        /// Updates the state of all  <see cref="MidlSystemMessage"/>s based on the <code>SystemMessage</code> types.
        /// </summary>
        private void UpdateStateBasedOnSystemMessages()
        {
            // The list is taken once, so both OfType filters below work on the same contents.
            var systemMessages = _systemMessageService.SystemMessages.ToList();

            var infoSystemMessages = systemMessages.OfType<InfoSystemMessage>();
            var calibrationInvalidSystemMessages = systemMessages.OfType<CalibrationInvalidSystemMessage>();

            // Info and calibration messages must map to disjoint SystemStates. Each call also
            // switches off the states it owns that have no message, so a shared state would be
            // reset by whichever mapping runs second.
            MapToSystemState(infoSystemMessages);
            MapToSystemState(calibrationInvalidSystemMessages);
        }

        #region SystemMessage Mapping

        /// <summary>
        /// Maps the given <paramref name="systemMessages"/> to the <see cref="MidlSystemMessage"/> cache.
        /// </summary>
        /// <param name="systemMessages"></param>
        private void MapToSystemState(IEnumerable<InfoSystemMessage> systemMessages)
        {
            // Create entry for each infoMessage
            var infoMessages = new Dictionary<SystemState, List<BusinessSystemMessage>>();
            foreach (var infoMsg in systemMessages)
            {
                // One message can set several states. For example, WeighingBridgeError lands in
                // both Air and WeighingChamber.
                var affectedSystemStates = GetSystemStatesForInfoType(infoMsg.InfoSystemMessageType);
                foreach (var systemState in affectedSystemStates)
                {
                    if (infoMessages.ContainsKey(systemState))
                    {
                        infoMessages[systemState].Add(infoMsg);
                    }
                    else
                    {
                        infoMessages.Add(systemState, new List<BusinessSystemMessage> { infoMsg });
                    }
                }
            }

            // check which system messages need to be activated and which need to be deactivated
            foreach (var infoMsgType in EnumHelper.GetValues<InfoSystemMessageType>())
            {
                // An InfoSystemMessageType value without a case in GetSystemStatesForInfoType
                // throws here, even when no such message exists. A new enum value therefore needs
                // a mapping.
                var affectedSystemStates = GetSystemStatesForInfoType(infoMsgType);
                foreach (var systemState in affectedSystemStates)
                {
                    var entry = _systemMessageCache[systemState];

                    if (infoMessages.ContainsKey(systemState))
                    {
                        // Something is active
                        var systemMessageList = infoMessages[systemState];

                        var severity = GetHighestSeverity(systemMessageList);

                        entry.SetIsActive(true);
                        entry.SetSeverity(severity);
                    }
                    else
                    {
                        // Nothing of this is active
                        entry.SetIsActive(false);
                        // Inactive states are always reported with severity None.
                        entry.SetSeverity(SystemStateSeverity.None);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the given <paramref name="systemMessages"/> to the <see cref="MidlSystemMessage"/> cache.
        /// </summary>
        /// <param name="systemMessages"></param>
        private void MapToSystemState(IEnumerable<CalibrationInvalidSystemMessage> systemMessages)
        {
            // Create entry for each calibration message
            var calibrationMessages = new Dictionary<SystemState, List<BusinessSystemMessage>>();
            foreach (var calibrationMsg in systemMessages)
            {
                var affectedSystemStates = GetSystemStatesForCalibrationType(calibrationMsg.MessageType);
                foreach (var systemState in affectedSystemStates)
                {
                    if (calibrationMessages.ContainsKey(systemState))
                    {
                        calibrationMessages[systemState].Add(calibrationMsg);
                    }
                    else
                    {
                        calibrationMessages.Add(systemState, new List<BusinessSystemMessage> { calibrationMsg });
                    }
                }
            }

            // check which system messages need to be activated and which need to be deactivated
            foreach (var calibrationMsgType in EnumHelper.GetValues<CalibrationSystemMessageType>())
            {
                var affectedSystemStates = GetSystemStatesForCalibrationType(calibrationMsgType);
                foreach (var systemState in affectedSystemStates)
                {
                    var entry = _systemMessageCache[systemState];

                    if (calibrationMessages.ContainsKey(systemState))
                    {
                        // Something is active
                        var systemMessageList = calibrationMessages[systemState];

                        var severity = GetHighestSeverity(systemMessageList);

                        entry.SetIsActive(true);
                        entry.SetSeverity(severity);
                    }
                    else
                    {
                        // Nothing of this is active
                        entry.SetIsActive(false);
                        entry.SetSeverity(SystemStateSeverity.None);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the system states corresponding to the given <paramref name="infoMsgType"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static IEnumerable<SystemState> GetSystemStatesForInfoType(InfoSystemMessageType infoMsgType)
        {
            // States returned here must not overlap with NaturalWeighment,
            // NetWeighingRangeWarning, GeneralWarnings, GeneralTasks or the InitZero states. Each
            // of those is set by another updater, and a shared state would be overwritten.
            switch (infoMsgType)
            {
                case InfoSystemMessageType.OutOfLevel:
                    return new[] { SystemState.InclinometerOutOfLevel };

                case InfoSystemMessageType.DateNotSetOrLost:
                    return new[] { SystemState.DateNotSetOrLost };

                case InfoSystemMessageType.WeighingBridgeError:
                    return new[] { SystemState.Air, SystemState.WeighingChamber };
                case InfoSystemMessageType.LevelingSensorError:
                    return new[] { SystemState.CommunicationWithLevelingSensorNotPossible };
                case InfoSystemMessageType.AutomaticDoorNotWorking:
                    return new[] { SystemState.AutomaticDoorNotWorking };
                case InfoSystemMessageType.WeighingDisplayNotWorking:
                    return new[] { SystemState.WeighingDisplayNotWorking };
                case InfoSystemMessageType.SmartSensNotWorking:
                    return new[] { SystemState.SmartSensNotWorking };
                case InfoSystemMessageType.ServiceReminder:
                    return new[] { SystemState.ServiceReminder };
                case InfoSystemMessageType.HighMemoryUsage:
                    return new[] { SystemState.HighMemoryUsage };
                case InfoSystemMessageType.CriticalMemoryUsage:
                    return new[] { SystemState.CriticalMemoryUsage };
                case InfoSystemMessageType.HighSystemStorageUsage:
                    return new[] { SystemState.SystemdiscspacewarningWarning };
                case InfoSystemMessageType.CriticalSystemStorageUsage:
                    return new[] { SystemState.SystemdiscspacewarningError };
                case InfoSystemMessageType.AlibiMemoryAlmostFull:
                    return new[] { SystemState.AlibiMemoryAlmostFull };
                case InfoSystemMessageType.AlibiMemoryFull:
                    return new[] { SystemState.AlibiMemoryFull };
                case InfoSystemMessageType.AlibiMemoryNotWorking:
                    return new[] { SystemState.AlibiMemoryNotWorking };
                case InfoSystemMessageType.PumpNoPressureIncreaseError:
                    return new[] { SystemState.PumpNoPressureIncrease };
                case InfoSystemMessageType.PumpOverpressureError:
                    return new[] { SystemState.PumpOverPressure };
                case InfoSystemMessageType.PumpNoPressureDecreaseWithOpenValveError:
                    return new[] { SystemState.PumpNoPressureDecrease };
                case InfoSystemMessageType.SampleChangerInitializeError:
                    return new[] { SystemState.SampleChangerInitializeError };
                case InfoSystemMessageType.SampleChangerTooStrongResistanceError:
                    return new[] { SystemState.SampleChangerTooStrongResistanceError };
                case InfoSystemMessageType.SampleChangerMissingError:
                    return new[] { SystemState.SampleChangerMissingError };
                case InfoSystemMessageType.DosingLiftMovingDueToBlocking:
                    return new[] { SystemState.DosingLiftBlocked };

                case InfoSystemMessageType.DosingLiftNotWorking:
                case InfoSystemMessageType.GwpModeHasError:
                case InfoSystemMessageType.AutomaticDoorErrorRadial:
                case InfoSystemMessageType.AutomaticDoorErrorLeftInner:
                case InfoSystemMessageType.AutomaticDoorErrorLeftOuter:
                case InfoSystemMessageType.AutomaticDoorErrorRightInner:
                case InfoSystemMessageType.AutomaticDoorErrorRightOuter:
                case InfoSystemMessageType.AutomaticDoorErrorFlap:
                case InfoSystemMessageType.AutomaticDoorErrorTop:
                case InfoSystemMessageType.AutomaticInternalIonizerNotWorking:
                case InfoSystemMessageType.DosingModuleCouplingError:
                case InfoSystemMessageType.NoPumpAttached:
                case InfoSystemMessageType.DosingProcessFailed:
                case InfoSystemMessageType.MoveDosingHeadToHomeFailed:
                case InfoSystemMessageType.DosingModuleGeneralError:
                case InfoSystemMessageType.PumpHardwareError:
                case InfoSystemMessageType.StaticDetectionNotWorking:
                case InfoSystemMessageType.McpInitializationError:
                case InfoSystemMessageType.McpTempOrOverCurrentError:
                case InfoSystemMessageType.McpConnectionError:
                case InfoSystemMessageType.RfidReaderConnectionError:
                    // All of these types collapse into one Display state. Its severity is the
                    // highest among whichever of them are present.
                    return new[] { SystemState.Display };

                case InfoSystemMessageType.BalanceResetFailed:
                case InfoSystemMessageType.PairingError:
                case InfoSystemMessageType.LicenseAgreementMissing:
                case InfoSystemMessageType.UnknownSubDeviceDetected:
                    return new[] { SystemState.LeftInputsOutputs };

                case var guiOnlyType when guiOnlyType > InfoSystemMessageType.UnknownSubDeviceDetected:
                    // The types after UnknownSubDeviceDetected are read by the GUI only; the
                    // business logic raises none of them, so they map to no LabX state.
                    return new SystemState[0];

                default:
                    // Thrown for enum values with no mapping. Both mapping loops call this for
                    // every enum value.
                    throw new NotSupportedException(
                        string.Format(CultureInfo.InvariantCulture, "Undefined mapping of '{0}' on the LabX interface", infoMsgType)
                        );
            }
        }

        /// <summary>
        /// Gets the system states corresponding to the given <paramref name="calibrationMsgType"/>.
        /// </summary>
        private static IEnumerable<SystemState> GetSystemStatesForCalibrationType(CalibrationSystemMessageType calibrationMsgType)
        {
            switch (calibrationMsgType)
            {
                case CalibrationSystemMessageType.Reminder:
                case CalibrationSystemMessageType.Expired:
                case CalibrationSystemMessageType.Block:
                    return new[] { SystemState.NaturalWeighment };

                default:
                    throw new NotSupportedException(
                        string.Format(CultureInfo.InvariantCulture, "Undefined mapping of '{0}' on the LabX interface", calibrationMsgType)
                        );
            }
        }

        /// <summary>
        /// Gets the corresponding severity of the passed SystemMessage
        /// </summary>
        /// <param name="systemMessageList"><see cref="BusinessSystemMessage"/> to get Severity overview for</param>
        /// <returns></returns>
        private static SystemStateSeverity GetHighestSeverity(IList<BusinessSystemMessage> systemMessageList)
        {
            // Fatal and Error both become Error. For example, [Information, Warning] gives
            // Warning, and [Information, Fatal] gives Error. Callers only pass non-empty lists, so
            // the None result is reached only when no message has one of the four severities
            // listed.
            if (systemMessageList.Any(systemMessage => systemMessage.Severity == SystemMessageSeverity.Fatal || systemMessage.Severity == SystemMessageSeverity.Error))
            {
                return SystemStateSeverity.Error;
            }

            if (systemMessageList.Any(systemMessage => systemMessage.Severity == SystemMessageSeverity.Warning))
            {
                return SystemStateSeverity.Warning;
            }

            if (systemMessageList.Any(systemMessage => systemMessage.Severity == SystemMessageSeverity.Information))
            {
                return SystemStateSeverity.Info;
            }

            return SystemStateSeverity.None;
        }

        #endregion SystemMessage Mapping

        #endregion SystemMessageService Changed Handling

        #region WeighingMonitor Changed Handling

        /// <summary>
        /// Handles the PropertyChanged event of the WeighingMonitor.
        /// </summary>
        private void WeighingMonitorOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Every property change triggers an update, because no property name is checked. The
            // setters only mark an entry when a value actually differs.
            _dispatcher.DispatchToWorker(() =>
            {
                UpdateStateBasedOnWeighingMonitor();
                NotifyChangedSystemMessages();
            });
        }

        /// <summary>
        /// Updates the state of the <see cref="MidlSystemMessage"/> belonging to WeighingMonitor settings.
        /// </summary>
        private void UpdateStateBasedOnWeighingMonitor()
        {
            // Only IsActive is set here. The severity of these entries stays at the None given
            // when the cache was built.
            _systemMessageCache[SystemState.WeightBelowMinWeigh].SetIsActive(_weighingMonitor.IsBelowMinWeigh);
            _systemMessageCache[SystemState.WeightNotOk].SetIsActive(_weighingMonitor.IsOverload || _weighingMonitor.IsUnderload);
        }

        #endregion WeighingMonitor Changed Handling

        #region RoutineTest Changed Handling

        /// <summary>
        /// Handles the PropertyChanged event of the RoutineTestService.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="propertyChangedEventArgs">The property changed event args.</param>
        private void RoutineTestServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var eventName = propertyChangedEventArgs.PropertyName;

            if (string.IsNullOrEmpty(eventName) || eventName.Equals("ExecutingTest"))
            {
                _dispatcher.DispatchToWorker(() =>
                {
                    UpdateStateBasedOnRoutineTestService();
                    NotifyChangedSystemMessages();
                });
            }
        }

        /// <summary>
        /// Updates the state of the <see cref="MidlSystemMessage"/> belonging to RoutineTestService settings.
        /// </summary>
        private void UpdateStateBasedOnRoutineTestService()
        {
            // GeneralTasks is shared by routine tests and adjustments. Both flags are kept as
            // fields so each updater can combine its own result with the other's last known value.
            // For example, if an adjustment ends while a test runs, the state stays active.
            _isTestRunning = _routineTestService.ExecutingTest != null;
            _systemMessageCache[SystemState.AdjustmentOrTestRunning].SetIsActive(_isAdjustmentRunning || _isTestRunning);
        }

        #endregion RoutineTest Changed Handling

        #region Adjustment Changed Handling

        /// <summary>
        /// Handles the PropertyChanged event of the AdjustmentService.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="propertyChangedEventArgs">The property changed event args.</param>
        private void AdjustmentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var eventName = propertyChangedEventArgs.PropertyName;

            if (string.IsNullOrEmpty(eventName) || eventName.Equals("AdjustmentInExecution"))
            {
                _dispatcher.DispatchToWorker(() =>
                {
                    UpdateStateBasedOnAdjustmentService();
                    NotifyChangedSystemMessages();
                });
            }
        }

        /// <summary>
        /// Updates the state of the <see cref="MidlSystemMessage"/> belonging to AdjustmentService settings.
        /// </summary>
        private void UpdateStateBasedOnAdjustmentService()
        {
            _isAdjustmentRunning = _adjustmentService.AdjustmentInExecution != null;
            // At construction UpdateState runs the routine-test update first, while
            // _isAdjustmentRunning is still false. This second evaluation sets the combined value.
            _systemMessageCache[SystemState.AdjustmentOrTestRunning].SetIsActive(_isAdjustmentRunning || _isTestRunning);
        }

        #endregion Adjustment Changed Handling

        #region Loadcell Changed Handling

        /// <summary>
        /// Handles the loadcell state changed event.
        /// </summary>
        private void LoadcellOnStateChanged(object sender, StateChangedEventArgs stateChangedEventArgs)
        {
            // This handler is not dispatched, so the flag and the subscription are changed on the
            // thread raising the event. Weight-state updates are listened to only while the
            // loadcell is in StandBy.
            if (stateChangedEventArgs.OperatingState == Devices.Loadcell.Generated.OperatingState.Standby)
            {
                _isInitZeroRunning = true;
                _loadcell.BalanceWeightStateUpdate += LoadcellOnBalanceWeightStateUpdate;
                // This reports the weight state present on entering StandBy without waiting for an
                // update event.
                UpdateInitZero(_loadcell.BalanceWeightState);
            }
            else if (_isInitZeroRunning)
            {
                // Leaving StandBy after an init zero stops the weight-state updates. The queued
                // update below then finds the loadcell out of StandBy and switches all three
                // InitZero states off.
                _isInitZeroRunning = false;
                _loadcell.BalanceWeightStateUpdate -= LoadcellOnBalanceWeightStateUpdate;
                // Be sure the last state has been sent.
                UpdateInitZero(_loadcell.BalanceWeightState);
            }
        }

        /// <summary>
        /// Updates the state of the <see cref="MidlSystemMessage"/> belonging to loadcell init zero information.
        /// </summary>
        private void UpdateStateBasedOnLoadcell()
        {
            // This reads the weight state current on the calling thread and queues the update like
            // the event path does.
            UpdateInitZero(_loadcell.BalanceWeightState);
        }

        /// <summary>
        /// Handles the loadcell balance weight state update event.
        /// </summary>
        private void LoadcellOnBalanceWeightStateUpdate(object sender, BalanceWeightStateUpdateEventArgs balanceWeightStateUpdateEventArgs)
        {
            UpdateInitZero(balanceWeightStateUpdateEventArgs.BalanceWeightState);
        }

        /// <summary>
        /// Calls in worker context the update method.
        /// </summary>
        /// <param name="state"></param>
        private void UpdateInitZero(Devices.Loadcell.Generated.BalanceWeightState state)
        {
            // The state is captured as it was when called. The operating state, however, is read
            // later on the worker, when the queued update runs.
            _dispatcher.DispatchToWorker(() =>
            {
                UpdateStateBasedOnLoadcell(state);
                NotifyChangedSystemMessages();
            });
        }

        /// <summary>
        /// Updates the state of the <see cref="MidlSystemMessage"/> belonging to loadcell init zero information.
        /// </summary>
        private void UpdateStateBasedOnLoadcell(Devices.Loadcell.Generated.BalanceWeightState state)
        {
            // Update correct message
            _systemMessageCache[SystemState.InitialZero].SetIsActive(false);
            // All three InitZero states are cleared first, so at most one is active afterwards. An
            // entry that was already active is switched off and on again here. It is therefore
            // marked changed and sent again with the same values.
            _systemMessageCache[SystemState.InitialZeroAbove].SetIsActive(false);
            _systemMessageCache[SystemState.InitialZeroBelow].SetIsActive(false);

            // Outside StandBy no init zero is running, so the three states stay off whatever
            // weight state was passed in.
            if (_loadcell.OperatingState != Devices.Loadcell.Generated.OperatingState.Standby)
            {
                return;
            }

            SystemMessageCacheEntry entry;

            switch (state)
            {
                    case Devices.Loadcell.Generated.BalanceWeightState.UnderZero:
                    entry = _systemMessageCache[SystemState.InitialZeroBelow];
                    break;

                case Devices.Loadcell.Generated.BalanceWeightState.OverZero:
                    entry = _systemMessageCache[SystemState.InitialZeroAbove];
                    break;

                case Devices.Loadcell.Generated.BalanceWeightState.AtZero:
                // AtZero and StableAtZero are both reported as InitZeroStableWeight.
                case Devices.Loadcell.Generated.BalanceWeightState.StableAtZero:
                    entry = _systemMessageCache[SystemState.InitialZero];
                    break;

                default:
                    // Any other weight state throws, and it does so on the worker, inside the
                    // dispatched update.
                    throw new InvalidOperationException("Unknown BalanceWeightState: " + state);
            }


            entry.SetIsActive(true);
            // A deactivated InitZero entry keeps severity Info, because only IsActive is reset
            // above.
            entry.SetSeverity(SystemStateSeverity.Info);
        }

        #endregion

        #region Clean Up

        /// <summary>
        /// Dispose all resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs disposing of managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">True if the method is called by user,
        /// false if the method is called by system (e.g. via a destructor).</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything. A repeated call does nothing once
            // _disposed is set.
            if (disposing && !_disposed)
            {
                // Listeners are removed before the cache is cleared, so events raised from this
                // point queue no further work.
                UnregisterListeners();
                _systemMessageCache.Clear();
                _disposed = true;
            }
        }

        /// <summary>
        /// Registers the event listeners on the services
        /// </summary>
        private void RegisterListeners()
        {
            _systemMessageService.PropertyChanged += SystemMessageServiceOnPropertyChanged;
            _weighingMonitor.PropertyChanged += WeighingMonitorOnPropertyChanged;
            _routineTestService.PropertyChanged += RoutineTestServiceOnPropertyChanged;
            _adjustmentService.PropertyChanged += AdjustmentServiceOnPropertyChanged;
            _loadcell.StateChanged += LoadcellOnStateChanged;
        }

        /// <summary>
        /// Unregisters the event listeners on the services
        /// </summary>
        private void UnregisterListeners()
        {
            _systemMessageService.PropertyChanged -= SystemMessageServiceOnPropertyChanged;
            _weighingMonitor.PropertyChanged -= WeighingMonitorOnPropertyChanged;
            _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChanged;
            _adjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;
            _loadcell.StateChanged -= LoadcellOnStateChanged;
            // This is removed as well, since the subscription exists only while the loadcell was
            // in StandBy and may still be attached.
            _loadcell.BalanceWeightStateUpdate -= LoadcellOnBalanceWeightStateUpdate;
        }

        #endregion Clean Up

        /// <summary>
        /// Class helping to cache a <see cref="MidlSystemMessage"/>
        /// </summary>
        private class SystemMessageCacheEntry
        {
            /// <summary>
            /// <see cref="MidlSystemMessage"/> instance
            /// </summary>
            private readonly MidlSystemMessage _systemMessage;

            /// <summary>
            /// Flag indicating if this entry has been changed
            /// </summary>
            public bool HasChanged { get; set; }

            /// <summary>
            /// Sets the <see cref="MidlSystemMessage"/>.<seealso cref="MidlSystemMessage.IsActive">IsActive</seealso>
            /// </summary>
            /// <param name="value"></param>
            public void SetIsActive(bool value)
            {
                // HasChanged is set only on a real change, and it is never cleared here. Clearing
                // it is left to the owning sender after a successful push.
                if (_systemMessage.IsActive != value)
                {
                    _systemMessage.IsActive = value;
                    HasChanged = true;
                }
            }

            /// <summary>
            /// Sets the severity on the <see cref="MidlSystemMessage"/>
            /// </summary>
            /// <param name="value"><see cref="SystemStateSeverity"/> for <see cref="MidlSystemMessage"/></param>
            public void SetSeverity(SystemStateSeverity value)
            {
                if (_systemMessage.Severity != value)
                {
                    _systemMessage.Severity = value;
                    HasChanged = true;
                }
            }

            /// <summary>
            /// Creates a cache entry with the given <paramref name="systemState"/>
            /// </summary>
            /// <param name="systemState"><see cref="SystemState"/> for the <see cref="MidlSystemMessage"/></param>
            public SystemMessageCacheEntry(SystemState systemState)
                : this(systemState, SystemStateSeverity.None)
            {
            }

            /// <summary>
            /// Creates a cache entry with the given <paramref name="systemState"/> and <paramref name="severity"/>
            /// </summary>
            /// <param name="systemState"><see cref="SystemState"/> for the <see cref="MidlSystemMessage"/></param>
            /// <param name="severity"><see cref="SystemStateSeverity"/> for the <see cref="MidlSystemMessage"/></param>
            public SystemMessageCacheEntry(SystemState systemState, SystemStateSeverity severity)
            {
                // The State is fixed for the life of the entry. Only IsActive and Severity change
                // afterwards.
                _systemMessage = new MidlSystemMessage { State = systemState, Severity = severity };
            }

            /// <summary>
            /// Gets the <see cref="MidlSystemMessage"/>
            /// </summary>
            public MidlSystemMessage SystemMessage
            {
                // This returns the same instance every time, and the setters above mutate that
                // instance.
                get { return _systemMessage; }
            }
        }
    }
}
