/*
 * Drives a set of motorized doors from trigger events, door-service events and explicit open,
 * close and pressure-equalization requests. Trigger requests are queued on the business worker, as
 * are the close, open and reinitialization requests. There the current door settings are built
 * from the active configuration and turned into per-door calculation properties. These go to a
 * trigger-specific list of action calculators, and the first non-empty answer is executed as open
 * or close commands on the door service. Activate must run before triggers or a configuration can
 * be set, and every settings lookup throws until a configuration exists. Shared state covers the
 * pending close-auto-doors callbacks, the doors seen switching to closing, a moving flag and the
 * widths to restore after pressure equalization.
 */
#region usings

using log4net;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Resources;
using PRIRONOR.Spectra.BaseFramework.Threading;

using System;
using System.Collections.Generic;
using System.Linq;

using DoorSm = PRIRONOR.DaVinci.Devices.Door.Generated;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    /// <summary>
    /// The door automation is the state machine instance taking care of the automatic doors.
    /// The door service is in used to check and change the current state of the doors.
    /// Furthermore, there is the chance to add specific triggers which initiate a door automation check.
    /// This leads to checking and executing the possible door functionality calculated by the calculators.
    /// </summary>
    public class DoorAutomationService : IDoorAutomationService, IActivatableService, IDisposable
    {
        #region Constants

        /// <summary>
        /// Width every pressure-equalization move opens to; with open doors left alone, a door
        /// below this width counts as too closed, and it is also the lower bound of an auto-enabled
        /// door's revert width.
        /// </summary>
        private const int DoorApertureForPressureEqualization = 10;
        /// <summary>
        /// Named false passed to GetCurrentDoorSettings so call sites read as using the configured
        /// settings rather than the default ones.
        /// </summary>
        private const bool DoNotForceDefaultSettings = false;

        #endregion

        #region Private Members

        private static readonly ILog Logger = LogManager.GetLogger(typeof (DoorAutomationService));
        /// <summary>
        /// Worker on which trigger handling, close and open requests, configuration
        /// reinitialization and resume are queued; the pressure-equalization methods and the
        /// parameterless CloseAllLinearDoorsIfAnyAutoDoor run on the caller's thread instead.
        /// </summary>
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Guards activation, the trigger list, the configuration swap, the pending close callbacks
        /// and the pressure-equalization record. Monitor locks are reentrant, which Dispose relies
        /// on when it calls Deactivate while already holding this lock.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Volatile so handlers running on the worker see the flags written by Activate, Deactivate
        /// and Dispose without taking the lock.
        /// </summary>
        private volatile bool _disposed;
        private volatile bool _isActivated;
        /// <summary>
        /// Only assigned through ActiveConfiguration while activated, so it stays null until then,
        /// and every settings lookup throws InvalidOperationException while it is null.
        /// </summary>
        private IReadOnlyDoorAutomationConfiguration _doorAutomationConfiguration;
        /// <summary>
        /// Triggers whose DoorAutomationRequested event is subscribed while the service is
        /// activated; they stay listed across Deactivate so Activate can resubscribe them.
        /// </summary>
        private readonly IList<IDoorAutomationTrigger> _doorAutomationTriggers;
        private readonly IDoorService _doorService;
        /// <summary>
        /// The three calculators are combined per trigger by GetCalculatorList.
        /// </summary>
        private readonly IDoorActionsCalculator _calculatorCloseWhenConfiguredIsOpen;
        private readonly IDoorActionsCalculator _calculatorCloseWhenAnyConfigured;
        private readonly IDoorActionsCalculator _openCalculator;
        /// <summary>
        /// Set by suspending any single door and cleared only by ResumeDoorAutomation; while set,
        /// HandleOnDoorAutomationRequested ignores every trigger except the two resume triggers.
        /// </summary>
        private volatile bool _suspendDoorAutomation;
        private readonly IWeighingStabilityDetectionDoorService _weighingStabilityDetectionDoorService;
        /// <summary>
        /// Created only when a LeftInner door exists; it receives every door status change before
        /// the close-process bookkeeping runs.
        /// </summary>
        private DoorMirroring _doorMirroring;
        /// <summary>
        /// Multicast delegate of every caller waiting on the current close-auto-doors run; all of
        /// them are invoked once with the same result, and then the field is reset to null.
        /// </summary>
        private Action<bool> _closeAutoDoorsCallback;
        /// <summary>
        /// Set when a status update sees an automated door opening or closing. A status-driven
        /// close callback fires only after this was set, so a run ends on real movement rather than
        /// on an all-closed snapshot taken before the doors moved.
        /// </summary>
        private bool _anyAutomatedDoorWasMoving;
        /// <summary>
        /// Doors that reported ClosingTriggered while a close callback was pending; if one of them
        /// later reports an open status, the close run is reported as failed.
        /// </summary>
        private volatile List<DoorIdentifier> _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress;
        /// <summary>
        /// Maps each door to the width the revert methods restore; each move method replaces it as
        /// a whole, and the revert methods and the parameterless close empty it.
        /// </summary>
        private Dictionary<DoorIdentifier, int> _doorsMovedForPressureEqualization;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorAutomationService"/> class.
        /// </summary>
        /// <param name="doorService">Interface of the actual door service.</param>
        /// <param name="calculatorCloseWhenConfiguredIsOpen">Interface of the 'close when configured is open' calculator.</param>
        /// <param name="calculatorCloseWhenAnyConfigured">Interface of the 'close when any configured' calculator.</param>
        /// <param name="openCalculator">Interface of the calculator.</param>
        /// <param name="weighingStabilityDetectionDoorService">Service which takes care of the weighing stability detection in the door service.</param>
        /// <param name="businessWorker">The worker.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public DoorAutomationService(
            IDoorService doorService,
            IDoorActionsCalculator calculatorCloseWhenConfiguredIsOpen,
            IDoorActionsCalculator calculatorCloseWhenAnyConfigured,
            IDoorActionsCalculator openCalculator,
            IWeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService,
            IWorker businessWorker)
        {
            // Every dependency is checked up front, so a null argument throws
            // ArgumentNullException from the constructor and a half-built service never exists.
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");

            _calculatorCloseWhenConfiguredIsOpen = ParameterHelper.ThrowIfNull(
                calculatorCloseWhenConfiguredIsOpen, "calculatorCloseWhenConfiguredIsOpen");

            _calculatorCloseWhenAnyConfigured = ParameterHelper.ThrowIfNull(
                calculatorCloseWhenAnyConfigured, "calculatorCloseWhenAnyConfigured");

            _openCalculator = ParameterHelper.ThrowIfNull(openCalculator, "_openCalculator");

            _weighingStabilityDetectionDoorService = ParameterHelper.ThrowIfNull(
                weighingStabilityDetectionDoorService, "weighingStabilityDetectionDoorService");

            // AddTrigger requires activation, so this list is always empty at the first Activate.
            _doorAutomationTriggers = new List<IDoorAutomationTrigger>();

            _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress = new List<DoorIdentifier>();
            _doorsMovedForPressureEqualization = new Dictionary<DoorIdentifier, int>();
        }

        #region IActivatableService

        /// <summary>
        /// Activates the service instance.
        /// </summary>
        public void Activate()
        {
            // Repeated calls and calls after Dispose return without doing anything.
            lock (_lock)
            {
                if (_disposed || _isActivated)
                {
                    return;
                }

                // Mirroring is wired only for layouts that have an inner left door.
                if (_doorService.AvailableDoors.Contains(DoorIdentifier.LeftInner))
                {
                    _doorMirroring = new DoorMirroring(_doorService, _businessWorker);
                }

                _doorService.DoorStatusChanged += OnDoorServiceDoorStatusChanged;
                _doorService.DoorCommandStarted += OnDoorServiceDoorCommandStarted;
                _doorService.DoorCommandFinished += OnDoorServiceDoorCommandFinished;

                // The setter drops values while inactive, so a configuration can only be present
                // here after an earlier activation; this branch reattaches it and reapplies its
                // settings after a Deactivate/Activate cycle.
                if (_doorAutomationConfiguration != null)
                {
                    _doorAutomationConfiguration.ActiveSettingsChanged += OnActiveSettingsChanged;
                    ReinitializeConfigurationDependentFeatures();
                }

                // Resubscribes the triggers kept in the list from before a Deactivate.
                _doorAutomationTriggers.DoForEach(
                    trigger => { trigger.DoorAutomationRequested += OnDoorTriggerDoorAutomationRequested; });

                // The flag is set only after every subscription, and the worker-side handlers
                // check it before acting.
                _isActivated = true;
            }

            Logger.Debug("DoorAutomationService activated.");
        }

        /// <summary>
        /// Deactivates the service instance.
        /// </summary>
        public void Deactivate()
        {
            // Repeated calls and calls after Dispose return without doing anything.
            lock (_lock)
            {
                if (_disposed || !_isActivated)
                {
                    return;
                }

                // Unsubscribes exactly what Activate subscribed but keeps the configuration and
                // the trigger list, so a later Activate can restore both.
                _doorService.DoorStatusChanged -= OnDoorServiceDoorStatusChanged;
                _doorService.DoorCommandStarted -= OnDoorServiceDoorCommandStarted;
                _doorService.DoorCommandFinished -= OnDoorServiceDoorCommandFinished;

                if (_doorAutomationConfiguration != null)
                {
                    _doorAutomationConfiguration.ActiveSettingsChanged -= OnActiveSettingsChanged;
                }

                _doorAutomationTriggers.DoForEach(
                    trigger => { trigger.DoorAutomationRequested -= OnDoorTriggerDoorAutomationRequested; });

                _isActivated = false;
            }

            Logger.Debug("DoorAutomationService deactivated.");
        }

        #endregion IActivatableService

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed even though the class shown declares no finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Adds a door trigger to the known list of triggers of the door automation.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.InvalidOperationException">Controller must be activated before adding triggers.</exception>
        public void AddTrigger(IDoorAutomationTrigger trigger)
        {
            // The null check runs before the activation check, so a null trigger throws
            // ArgumentNullException even when the service is inactive.
            ParameterHelper.ThrowIfNull(trigger, "trigger");

            if (_disposed || !_isActivated)
            {
                throw new InvalidOperationException("Controller must be activated before adding triggers.");
            }

            lock (_lock)
            {
                // A trigger already in the list is ignored, so it is never subscribed twice, which
                // would run the automation twice per request.
                if (_doorAutomationTriggers.Contains(trigger) == false)
                {
                    trigger.DoorAutomationRequested += OnDoorTriggerDoorAutomationRequested;
                    _doorAutomationTriggers.Add(trigger);
                    Logger.DebugFormat("DoorTrigger added: {0}.", trigger.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Removes the trigger from the known list of triggers for the automation.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.InvalidOperationException">Controller must be activated before adding triggers.</exception>
        public void RemoveTrigger(IDoorAutomationTrigger trigger)
        {
            ParameterHelper.ThrowIfNull(trigger, "trigger");

            if (_disposed || !_isActivated)
            {
                throw new InvalidOperationException("Controller must be activated before adding triggers.");
            }

            lock (_lock)
            {
                // List.Remove returns false for a trigger that is not in the list instead of
                // throwing, so removing twice only logs again.
                trigger.DoorAutomationRequested -= OnDoorTriggerDoorAutomationRequested;
                _doorAutomationTriggers.Remove(trigger);
                Logger.DebugFormat("DoorTrigger removed: {0}.", trigger.GetType().Name);
            }
        }

        /// <summary>
        /// Sets or gets the active designation configuration for this automation service.
        /// </summary>
        /// <value>
        /// The active configuration.
        /// </value>
        /// <exception cref="System.ArgumentNullException"></exception>
        public IReadOnlyDoorAutomationConfiguration ActiveConfiguration
        {
            get { return _doorAutomationConfiguration; }
            set
            {
                // A null value throws even when inactive; a non-null value while inactive or
                // disposed is silently dropped and not kept for later.
                ParameterHelper.ThrowIfNull(value, "value");

                lock (_lock)
                {
                    if (_disposed || !_isActivated)
                    {
                        return;
                    }

                    // Interfaces compare by reference here, so assigning the same instance again
                    // neither resubscribes nor reinitializes.
                    if (_doorAutomationConfiguration != value)
                    {
                        // The old configuration is unsubscribed before the new one is subscribed,
                        // so a setting change on the previous instance no longer triggers
                        // reinitialization.
                        if (_doorAutomationConfiguration != null)
                        {
                            _doorAutomationConfiguration.ActiveSettingsChanged -= OnActiveSettingsChanged;
                        }

                        _doorAutomationConfiguration = value;
                        _doorAutomationConfiguration.ActiveSettingsChanged += OnActiveSettingsChanged;

                        // Reinitialization is queued on the worker and finishes after the setter
                        // has returned.
                        ReinitializeConfigurationDependentFeatures();

                        Logger.DebugFormat("Active door configuration set: {0}.", _doorAutomationConfiguration.GetType().Name);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the automated door status so the mirror is still working also without operating them once.
        /// </summary>
        /// <param name="currentDoorSettings">Currently configured settings of the doors.</param>
        private void InitializeAutomatedDoorStatus(IList<DoorSettingsAdapter> currentDoorSettings)
        {
            // Passes true for performUpdate, so the close-process state is evaluated from the
            // automated doors' current statuses before any door event has arrived.
            var automatedDoorSettings = GetAutomatedDoorSettings(currentDoorSettings);
            UpdateAutomatedDoorStatus(automatedDoorSettings, true);
        }

        private void ReinitializeConfigurationDependentFeatures()
        {
            // Runs on the worker, serialized with trigger handling, and takes one settings
            // snapshot that both the status initialization and the push-pull setup use.
            _businessWorker.DoTask(() =>
                              {
                                  IList<DoorSettingsAdapter> currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);
                                  InitializeAutomatedDoorStatus(currentDoorSettings);
                                  SetPushPullPropertiesOnDoors(currentDoorSettings);
                              });
        }

        /// <summary>
        /// Can be checked to determine if any automatic door is configured.
        /// </summary>
        public bool IsAnyAutoDoorConfigured
        {
            get
            {
                // Only Automated doors count, and only when their TareZeroAddResult action is
                // something other than NoAction, so an automated door without that trigger
                // configured gives false. Throws InvalidOperationException while no configuration
                // is set.
                var automatedDoorSettings = GetAutomatedDoorSettings();
                var hasAnyClosingOnTare = automatedDoorSettings.Any(adapter => adapter.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) != DoorAutomationAction.NoAction);

                return hasAnyClosingOnTare;
            }
        }

        /// <summary>
        /// Initiates a closing of all automated doors, considering if any automatic door is existing.
        /// </summary>
        /// <param name="onAutoDoorsClosed">A handler which is called once the action is done.</param>
        public void CloseAutoDoors(Action<bool> onAutoDoorsClosed)
        {
            // Queued on the worker; the callback runs later, from the worker or from whichever
            // code ends the close run.
            _businessWorker.DoTask(() => HandleCloseAutoDoors(onAutoDoorsClosed));
        }

        /// <summary>
        /// Initiates a closing of all automated doors without considering if any automatic door is existing.
        /// </summary>
        /// <param name="onAutoDoorsClosed">A handler which is called once the action is done.</param>
        public void CloseAutoDoorsImmediately(Action<bool> onAutoDoorsClosed)
        {
            // Unlike CloseAutoDoors, there is no check for configured auto doors and no wait for
            // stability: every Automated door, radial included, that is not fully closed gets a
            // close command.
            _businessWorker.DoTask(delegate ()
                              {
                                  // Adapts the async result to the bool callback: a completed
                                  // result passes its value through, otherwise the stored
                                  // exception is rethrown so the framework exception can be
                                  // logged, the door state cache refreshed and false reported.
                                  CloseDoors(
                                      GetAllAutomatedDoors(),
                                      asyncCallback => asyncCallback.HandleWithNotCompleted(
                                          completedResult => onAutoDoorsClosed(completedResult.Result),
                                          notCompletedResult => {
                                                                    try
                                                                    {
                                                                        notCompletedResult.RethrowException();
                                                                    }
                                                                    catch (SpectraException spectraException)
                                                                    {
                                                                        Logger.Error("Close doors immediately not successful.", spectraException);
                                                                        _doorService.UpdateDoorStateCache();
                                                                        onAutoDoorsClosed(false);
                                                                    }
                                                                }));
                              });
        }

        private void HandleCloseAutoDoors(Action<bool> closeAutomaticDoorsTriggeredCallback)
        {
            // With no door configured for the TareZeroAddResult trigger there is nothing to wait
            // for, so the else branch reports true to the caller at once.
            if (IsAnyAutoDoorConfigured)
            {
                lock (_lock)
                {
                    // The += adds to any callback already pending, so overlapping callers share
                    // one run and all receive its single result.
                    _closeAutoDoorsCallback += closeAutomaticDoorsTriggeredCallback;
                }

                // Starts a fresh tracking list for this run before the current door statuses are
                // recorded.
                _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress.Clear();

                try
                {
                    // Doors that are already in ClosingTriggered when the run starts get no new
                    // status event, so they are recorded here before the stability wait begins.
                    RegisterClosingDoorWhenCloseAutoDoorsStarted();
                    // The actual close is left to the stability service; the run ends later
                    // through status updates, CloseDoorsIfNeeded or CancelClosingOfAutoDoors.
                    _weighingStabilityDetectionDoorService.TriggerDoorAutomationWhenStable();
                }
                catch (SpectraException spectraException)
                {
                    // On failure every pending callback, including those of earlier callers,
                    // receives false and the run state is reset.
                    Logger.Error("HandleCloseAutoDoors not successful.", spectraException);
                    _doorService.UpdateDoorStateCache();
                    FireCloseAutoDoorsCallbackAndResetProcess(false);
                }
            }
            else
            {
                closeAutomaticDoorsTriggeredCallback(true);
            }
        }

        /// <summary>
        /// Needed after 'Update Software' in case there already was a close action in progress, so the callback is still called correctly.
        /// </summary>
        private void RegisterClosingDoorWhenCloseAutoDoorsStarted()
        {
            // Walks every available door, automated or not; a door is recorded only while a
            // callback is pending and the door reports ClosingTriggered.
            foreach (var doorId in _doorService.AvailableDoors)
            {
                var doorStatus = _doorService.GetDoorStatus(doorId);
                RegisterClosingDoorWhenCloseAutoDoorsInProgress(doorStatus, doorId);
            }
        }

        /// <summary>
        /// Cancels waiting for stability, the doors don't close, and the "CloseAutoDoorsCallback" is called with error.
        /// Designed to be used if the stable weight could not be achieved in time.
        /// </summary>
        public void CancelClosingOfAutoDoors()
        {
            _businessWorker.DoTask(() =>
            {
                // Stops the stability service from triggering first, then fails every pending
                // callback; with none pending only the tracking list is cleared.
                _weighingStabilityDetectionDoorService.CancelTriggeringOfDoorAutomation();
                FireCloseAutoDoorsCallbackAndResetProcess(false);
            });
        }

        /// <summary>
        /// Initiates an opening of all automated doors.
        /// </summary>
        public void OpenAutoDoors()
        {
            // Reuses the trigger pipeline with WeightFetched, which maps to the open calculator
            // alone, so it is also subject to the activation, suspension and configuration checks.
            _businessWorker.DoTask(() => this.HandleOnDoorAutomationRequested(DoorTrigger.WeightFetched));
        }

        /// <summary>
        /// All doors are moved at least minimal to force a pressure equalization between inside and outside of the door.
        /// </summary>
        /// <param name="leaveOpenDoorsOpen">Doors that are already open might neither be opened nor closed if leaveOpenDoorsOpen is set to true.</param>
        public void MoveDoorsForPressureEqualization(bool leaveOpenDoorsOpen)
        {
            // Runs on the caller's thread and does not wait for the doors to move.
            Logger.Debug("Door automation service move doors for pressure equalization");

            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);
            // Candidates are linear Automated doors; with leaveOpenDoorsOpen set, only those
            // currently opened less than the pressure-equalization width.
            var doorsCandidatesForPressureEqualization = currentDoorSettings
                .Where(adapter => IsDoorCandidateForPressureEqualization(adapter, leaveOpenDoorsOpen))
                .Select(doorSettings => doorSettings.Identifier)
                .ToList();

            // Every candidate is sent to the same width: doors A at 0 and B at 40, with
            // leaveOpenDoorsOpen false, both get 10.
            var doorMovement = doorsCandidatesForPressureEqualization.ToDictionary(
                identifier => identifier,
                identifier => DoorApertureForPressureEqualization);

            if (doorsCandidatesForPressureEqualization.Any())
            {
                lock (_lock)
                {
                    // Remembers each candidate's width before the move, A at 0 and B at 40 in the
                    // example, for RevertDoorMovementsForPressureEqualization. The assignment
                    // replaces any earlier record entirely.
                    _doorsMovedForPressureEqualization = doorsCandidatesForPressureEqualization.ToDictionary(
                        identifier => identifier,
                        identifier => _doorService.GetOpeningWidth(identifier));
                }

                foreach (var kvp in doorMovement)
                {
                    Logger.DebugFormat(
                        "MoveDoorsForPressureEqualization.Open, Id [{0}], Width [{1}]",
                        kvp.Key,
                        kvp.Value);
                }

                // Sent without a callback, so completion and failures are not reported back here.
                _doorService.Open(doorMovement);
            }
            else
            {
                Logger.Debug("MoveDoorsForPressureEqualization: Nothing to do.");
            }
        }

        /// <summary>
        /// Reverts all door movements done with MoveDoorsForPressureEqualization.
        /// </summary>
        public void RevertDoorMovementsForPressureEqualization()
        {
            Logger.Debug("Door automation service revert door movements for pressure equalization");

            Dictionary<DoorIdentifier, int> doorMovementsBefore;

            lock (_lock)
            {
                // Copies and clears in one locked step so the record is consumed exactly once; a
                // second revert finds it empty and only logs that there is nothing to do.
                doorMovementsBefore = new Dictionary<DoorIdentifier, int>(_doorsMovedForPressureEqualization);
                _doorsMovedForPressureEqualization.Clear();
            }

            if (doorMovementsBefore.Any())
            {
                foreach (var kvp in doorMovementsBefore)
                {
                    Logger.DebugFormat(
                        "RevertDoorMovementsForPressureEqualization.Open, Id [{0}], Width [{1}]",
                        kvp.Key,
                        kvp.Value);
                }

                // Reopens each door to the width it had before the move, 0 and 40 in the move
                // example.
                _doorService.Open(doorMovementsBefore);
            }
            else
            {
                Logger.Debug("RevertDoorMovementsForPressureEqualization: Nothing to do.");
            }
        }

        private bool IsDoorCandidateForPressureEqualization(DoorSettingsAdapter setting, bool ignoreOpenDoors)
        {
            // Any identifier other than Radial counts as linear.
            var isLinear = setting.Identifier != DoorIdentifier.Radial;
            var isAutomatic = setting.DoorMode == AutomaticDoorMode.Automated;

            // When open doors are to be left alone, a door at width 9 still qualifies while one at
            // 10 or more does not.
            if (ignoreOpenDoors)
            {
                var currentWidth = _doorService.GetOpeningWidth(setting.Identifier);
                var apertureTooSmall = currentWidth < DoorApertureForPressureEqualization;

                Logger.DebugFormat(
                    "IsDoorCandidateForPressureEqualization, Id [{0}], CurrentWidth [{1}], ApertureTooSmall [{2}]",
                    setting.Identifier,
                    currentWidth,
                    apertureTooSmall);

                return isLinear && isAutomatic && apertureTooSmall;
            }

            return isLinear && isAutomatic;
        }

        public void OpenDoorsWithAutoDoorEnabledAndMoveDoorsForPressureEqualization()
        {
            Logger.Debug("Door automation service open doors with auto door enabled and move doors for pressure equalization");

            // Takes one settings snapshot so both door lists below are built from the same
            // configuration state.
            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);

            // Auto-enabled linear Automated doors open to their configured aperture, and the
            // revert width is that aperture but never below the pressure-equalization width.
            var openAutoDoors = GetAllAutomatedAndAutomaticLinearDoors(currentDoorSettings)
                .Select(settings =>
                {
                    var openWidth = settings.DoorAutomationAperture;
                    // Aperture 30 gives open 30 and revert 30; aperture 0 gives open 0 and revert
                    // 10.
                    var revertWidth = Math.Max(openWidth, DoorApertureForPressureEqualization);

                    return new DoorMovement(settings.Identifier, revertWidth, openWidth);
                })
                .ToList();

            // The remaining doors that qualify for pressure equalization, meaning Automated,
            // linear and opened less than the pressure-equalization width, are moved to that width
            // instead.
            var closeAutoDoors = currentDoorSettings
                .Where(settings => !settings.AutoDoorEnabled && IsDoorCandidateForPressureEqualization(settings, true))
                .Select(settings =>
                {
                    var openWidth = DoorApertureForPressureEqualization;
                    // The revert width is the door's current width, so a door at width 0 gives
                    // open 10 and revert 0.
                    var revertWidth = _doorService.GetOpeningWidth(settings.Identifier);

                    return new DoorMovement(settings.Identifier, openWidth, revertWidth);
                })
                .ToList();

            // The two lists cannot overlap, because one requires AutoDoorEnabled and the other its
            // negation, so the ToDictionary calls below see no duplicate identifier.
            var doorMovements = openAutoDoors
                .Concat(closeAutoDoors)
                .ToList();

            var openingWidths = doorMovements.ToDictionary(movement => movement.Identifier, movement => movement.OpeningWidth);

            // Only doors whose revert width differs from the width they are sent to are recorded:
            // in the examples the aperture-30 door is dropped, the aperture-0 door is stored with
            // 10 and the closed door with 0.
            var doorMovementsThatShouldBeReverted = doorMovements
                .Where(movement => movement.OpeningWidth != movement.RevertWidth)
                .ToDictionary(movement => movement.Identifier, movement => movement.RevertWidth);

            if (openingWidths.Any())
            {
                lock (_lock)
                {
                    // When any door moves, the record is replaced, even by an empty dictionary,
                    // which drops whatever an earlier move stored.
                    _doorsMovedForPressureEqualization = doorMovementsThatShouldBeReverted;
                }

                foreach (var kvp in openingWidths)
                {
                    Logger.DebugFormat(
                        "OpenDoorsWithAutoDoorEnabledAndMoveDoorsForPressureEqualization.Open, Id [{0}], Width [{1}]",
                        kvp.Key,
                        kvp.Value);
                }

                _doorService.Open(openingWidths);
            }
            else
            {
                Logger.Debug("OpenDoorsWithAutoDoorEnabledAndMoveDoorsForPressureEqualization: Nothing to do.");
            }
        }

        public void OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization()
        {
            Logger.Debug("Door automation service open doors with auto door enabled and revert movements for pressure equalization");

            Dictionary<DoorIdentifier, int> doorsMovementsBefore;

            lock (_lock)
            {
                // Copied and cleared in one locked step, as in
                // RevertDoorMovementsForPressureEqualization.
                doorsMovementsBefore = new Dictionary<DoorIdentifier, int>(_doorsMovedForPressureEqualization);
                _doorsMovedForPressureEqualization.Clear();
            }

            var currentDoorSettings = GetAllAutomatedAndAutomaticLinearDoors();

            // Auto-enabled linear doors go back to their configured aperture.
            var openingWidths = currentDoorSettings.ToDictionary(
                doorSetting => doorSetting.Identifier,
                doorSetting => doorSetting.DoorAutomationAperture);

            // A recorded door that is also auto-enabled keeps its aperture from the dictionary
            // above, so its recorded revert width is ignored.
            foreach (var kvp in doorsMovementsBefore)
            {
                if (!openingWidths.ContainsKey(kvp.Key))
                {
                    // If the door is open but does not open automatically, we
                    // have to revert the status it had before.
                    openingWidths.Add(kvp.Key, kvp.Value);
                }
            }

            if (openingWidths.Any())
            {
                foreach (var kvp in openingWidths)
                {
                    Logger.DebugFormat(
                        "OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization.Open, Id [{0}], Width [{1}]",
                        kvp.Key,
                        kvp.Value);
                }

                // Sent without a callback; no attempt is made to check which doors actually moved.
                _doorService.Open(openingWidths);
            }
            else
            {
                Logger.Debug("OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization: Nothing to do.");
            }
        }

        /// <summary>
        /// Initiate an opening of all automated linear doors, considering if any automatic door is existing.
        /// </summary>
        /// <param name="onAutoDoorsOpen">A handler which is called once the action is done.</param>
        public void OpenAllLinearAutoDoors(AsyncCallback<bool> onAutoDoorsOpen)
        {
            // Queued on the worker; the callback gets its result either immediately or from the
            // door service once the doors have moved.
            _businessWorker.DoTask(() => HandleOpenAutoDoors(onAutoDoorsOpen));
        }

        private void HandleOpenAutoDoors(AsyncCallback<bool> onAutoDoorsOpen)
        {
            Logger.Debug("Open all automated motorized linear doors.");

            // Without any door configured for the TareZeroAddResult trigger, the callback
            // completes with true and no door moves.
            if (IsAnyAutoDoorConfigured)
            {
                OpenAutomaticLinearDoors(onAutoDoorsOpen);
            }
            else
            {
                AsyncResult<bool>.NotifyCompleted(onAutoDoorsOpen, true);
            }
        }

        private void OpenAutomaticLinearDoors(AsyncCallback<bool> onAutoDoorsOpen)
        {
            try
            {
                // For each door there is information about the desired opening width. This width is considered 
                // if the door has to be opened.
                var allLinearDoorSettings = GetAllAutomatedAndAutomaticLinearDoors();

                var doorSettingsForOpeningDoors = new List<DoorSettingsAdapter>();

                // Only auto-enabled linear Automated doors are considered, and each is checked
                // against its live status and width.
                foreach (var doorSettings in allLinearDoorSettings)
                {
                    var doorStatus = _doorService.GetDoorStatus(doorSettings.Identifier);
                    var openingWidth = _doorService.GetOpeningWidth(doorSettings.Identifier);

                    // A door is opened when its width differs from its aperture or its status is
                    // not an open one: aperture 50, width 50 and Opened is skipped, while width 50
                    // with status Opening is sent again.
                    if (openingWidth != doorSettings.DoorAutomationAperture || IsStatusOpen(doorStatus) == false)
                    {
                        doorSettingsForOpeningDoors.Add(doorSettings);
                    }
                }

                if (doorSettingsForOpeningDoors.Any())
                {
                    var result = doorSettingsForOpeningDoors.ToDictionary(
                        s => s.Identifier,
                        s => s.DoorAutomationAperture);

                    // The callback is handed to the door service, which reports completion or
                    // failure.
                    _doorService.Open(result, onAutoDoorsOpen);
                }
                else
                {
                    // Every door is already at its aperture and open, so success is reported
                    // without a command.
                    AsyncResult<bool>.NotifyCompleted(onAutoDoorsOpen, true);
                }
            }
            catch (SpectraException spectraException)
            {
                // The cache refresh follows the failure, and the callback is faulted with the
                // caught exception rather than completed with false.
                Logger.Error("OpenAutomaticLinearDoors not successful.", spectraException);
                _doorService.UpdateDoorStateCache();
                AsyncResult<bool>.NotifyFaulted(onAutoDoorsOpen, spectraException);
            }
        }

        /// <summary>
        /// Initiates a closing of all automated inner and outer doors,
        /// taking into account if at least one automatic door exists and the enabled state of the automated door(s).
        /// </summary>
        /// <param name="onAutoDoorsClosed">A handler which is called once the action is done.</param>
        public void CloseAllLinearDoorsIfAnyAutoDoor(AsyncCallback<bool> onAutoDoorsClosed)
        {
            // Queued on the worker; the callback is completed here or by the door service.
            _businessWorker.DoTask(() => HandleCloseAllLinearDoorsIfAnyDoorAutomatic(onAutoDoorsClosed));
        }

        private void HandleCloseAllLinearDoorsIfAnyDoorAutomatic(AsyncCallback<bool> onAutoDoorsClosed)
        {
            Logger.Debug("Close all automated linear doors if any enabled.");
            // The decision uses whether any automated linear door has AutoDoorEnabled, but once
            // true every automated linear door is closed, enabled or not, and the door list is
            // read a second time for the close.
            IList<DoorSettingsAdapter> allLinearDoorSettings = GetAllAutomatedLinearDoors();
            bool isAnyLinearAutoDoorEnabled = allLinearDoorSettings.Any(setting => setting.AutoDoorEnabled);

            if (isAnyLinearAutoDoorEnabled)
            {
                this.CloseDoors(this.GetAllAutomatedLinearDoors(), onAutoDoorsClosed);
            }
            else
            {
                AsyncResult<bool>.NotifyCompleted(onAutoDoorsClosed, true);
            }
        }

        private void CloseDoors(IEnumerable<DoorSettingsAdapter> doors, AsyncCallback<bool> onAutoDoorsClosed)
        {
            try
            {
                var doorsToClose = new List<DoorIdentifier>();

                foreach (var doorSettings in doors)
                {
                    var doorStatus = _doorService.GetDoorStatus(doorSettings.Identifier);
                    var openingWidth = _doorService.GetOpeningWidth(doorSettings.Identifier);

                    // A door needs closing when it reports any width or any status other than
                    // Closed; width 0 together with Closed is skipped.
                    if ((openingWidth != 0) || (doorStatus != DoorSm.Status.Closed))
                    {
                        doorsToClose.Add(doorSettings.Identifier);
                    }
                }

                if (doorsToClose.Any())
                {
                    // The callback goes to the door service, which completes it once the close
                    // finishes.
                    _doorService.Close(doorsToClose, onAutoDoorsClosed);
                }
                else
                {
                    AsyncResult<bool>.NotifyCompleted(onAutoDoorsClosed, true);
                }
            }
            catch (SpectraException spectraException)
            {
                Logger.Error("CloseDoors not successful.", spectraException);
                _doorService.UpdateDoorStateCache();
                AsyncResult<bool>.NotifyFaulted(onAutoDoorsClosed, spectraException);
            }
        }

        /// <summary>
        /// Runs on the caller's thread, sends the close without a callback and, unlike CloseDoors,
        /// does not check each door's current state first.
        /// </summary>
        public void CloseAllLinearDoorsIfAnyAutoDoor()
        {
            Logger.Debug("Close all automated motorized linear doors.");
            var allLinearDoorSettings = GetAllAutomatedLinearDoors();
            var isAnyLinearAutoDoorEnabled = allLinearDoorSettings.Any(setting => setting.AutoDoorEnabled);

            if (isAnyLinearAutoDoorEnabled)
            {
                lock (_lock)
                {
                    // Closing makes any recorded pressure-equalization widths obsolete, so a later
                    // revert will not reopen these doors.
                    _doorsMovedForPressureEqualization.Clear();
                }

                // Deferred Select: the identifiers are produced again for the log loop and for the
                // close call.
                var doorsIdsToClose = allLinearDoorSettings.Select(d => d.Identifier);

                foreach (var identifier in doorsIdsToClose)
                {
                    Logger.DebugFormat(
                        "CloseAllLinearDoorsIfAnyAutoDoor.Close, Id [{0}]",
                        identifier);
                }

                _doorService.Close(doorsIdsToClose);
            }
            else
            {
                Logger.Debug("CloseAllLinearDoorsIfAnyAutoDoor: Nothing to do.");
            }
        }

        /// <summary>
        /// Invoked with true when the doors closed after moving, and with false on failure or
        /// cancellation.
        /// </summary>
        private void FireCloseAutoDoorsCallbackAndResetProcess(bool successfullyClosedDoors)
        {
            Action<bool> closeAutoDoorsCallback;
            // Takes and clears the pending callbacks and the tracking list under the lock, then
            // invokes outside it, so caller code does not run while the lock is held and a run
            // started from inside a callback is not wiped.
            lock (_lock)
            {
                closeAutoDoorsCallback = _closeAutoDoorsCallback;
                _closeAutoDoorsCallback = null;
                _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress.Clear();
            }

            // With no run pending this only resets the tracking list.
            if (closeAutoDoorsCallback != null)
            {
                closeAutoDoorsCallback(successfullyClosedDoors);
            }
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private void Dispose(bool disposing)
        {
            lock (_lock)
            {
                // Deactivate takes the same lock again, which works because it is reentrant.
                // Setting the disposed flag only afterwards keeps Deactivate's own disposed check
                // from skipping it. Only the first call does any work.
                if (!_disposed)
                {
                    if (disposing)
                    {
                        Deactivate();
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Is called if there is a new active configuration set.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The instance containing the event data.</param>
        private void OnActiveSettingsChanged(object sender, EventArgs eventArgs)
        {
            // Setting changes that arrive while inactive or disposed are dropped; a later
            // configuration assignment or reactivation reapplies the settings.
            if (_disposed || !_isActivated)
            {
                return;
            }

            // The door service is asked to update its state cache before the settings are
            // reapplied through the worker.
            _doorService.UpdateDoorStateCache();
            ReinitializeConfigurationDependentFeatures();
        }

        /// <summary>
        /// Sets the push pull properties on all doors device if supported.
        /// </summary>
        /// <param name="currentDoorSettings">The current door settings.</param>
        private void SetPushPullPropertiesOnDoors(IList<DoorSettingsAdapter> currentDoorSettings)
        {
            foreach (var adapter in currentDoorSettings)
            {
                // Push-pull properties are set only on the outer left, outer right and top doors;
                // the other identifiers are skipped.
                if (adapter.Identifier == DoorIdentifier.LeftOuter ||
                    adapter.Identifier == DoorIdentifier.RightOuter ||
                    adapter.Identifier == DoorIdentifier.Top)
                {
                    // Each door has its own try block, so a failure on one door is logged and the
                    // remaining doors are still configured.
                    try
                    {
                        // The push-pull width follows the configured aperture, and push-pull is
                        // active only for doors in Automated mode.
                        _doorService.SetPushPullOpeningWith(adapter.Identifier, adapter.DoorAutomationAperture);
                        _doorService.SetPushPullActivation(adapter.Identifier, adapter.DoorMode == AutomaticDoorMode.Automated);
                    }
                    catch (SpectraException spectraException)
                    {
                        Logger.Error(StringHelper.Format("SetPushPullPropertiesOnDoors for {0} failed.", adapter.Identifier), spectraException);
                        _doorService.UpdateDoorStateCache();
                    }
                }
            }
        }

        private void OnDoorTriggerDoorAutomationRequested(object sender, DoorAutomationTriggerEventArgs args)
        {
            // Only enqueues; the trigger value is captured from the event args, and the activation
            // check is repeated when the worker runs the task.
            _businessWorker.DoTask(() => HandleOnDoorAutomationRequested(args.Trigger));
        }

        /// <summary>
        /// Handles the specified door trigger.
        /// </summary>
        /// <param name="trigger">The door trigger.</param>
        private void HandleOnDoorAutomationRequested(DoorTrigger trigger)
        {
            // Triggers are dropped when the service is inactive or disposed by the time the worker
            // runs the task.
            if (_disposed || !_isActivated)
                return;

            // The resume check comes before the suspension check so StandbyOff and EndAdjustment
            // can lift a suspension; they then return without running any calculator, which also
            // keeps them away from GetCalculatorList, whose default case throws for them.
            if (ResumeDoorAutomationIfNeeded(trigger))
                return;

            if (_suspendDoorAutomation)
                return;

            // Every settings lookup below would throw without a configuration, so the trigger is
            // logged and ignored.
            if (_doorAutomationConfiguration == null)
            {
                Logger.Debug("Trigger ignored as door configuration is not yet set.");
                return;
            }

            Logger.DebugFormat("Handle door automation for trigger: {0}.", trigger);

            // StandbyOn computes with the configuration's default settings instead of the
            // configured ones.
            var useDefaultSettingsBecauseChargingAdapterWasConnected = trigger == DoorTrigger.StandbyOn;
            var currentDoorSettings = GetCurrentDoorSettings(useDefaultSettingsBecauseChargingAdapterWasConnected);
            var currentDoorCalculationProperties = ComposeCurrentDoorCalculationProperties(trigger, currentDoorSettings);

            var calculatorList = GetCalculatorList(trigger);
            // The first calculator in the trigger's list that returns any action decides: a hard
            // key first asks the close-when-configured-is-open calculator and consults the open
            // calculator only when that one returned nothing.
            var calculatedDoorActionResults = CalculateUntilFirstDoorActions(calculatorList, currentDoorCalculationProperties).ToArray();

            try
            {
                // Opening takes precedence: when any door is to be opened, close actions in the
                // same result are not executed and the suspension step below is skipped.
                if (OpenDoorsIfNeeded(calculatedDoorActionResults, currentDoorSettings, trigger))
                {
                    return;
                }

                CloseDoorsIfNeeded(calculatedDoorActionResults);
            }
            catch (SpectraException spectraException)
            {
                // Only the framework exception is caught; after the cache refresh the handler
                // still continues to the suspension step.
                Logger.Error("HandleOnDoorAutomationRequested not successful.", spectraException);
                _doorService.UpdateDoorStateCache();
            }

            // StandbyOn and StartAdjustment suspend the automation only after their own close
            // actions were sent.
            SuspendDoorAutomationIfNeeded(trigger);
        }

        private void SuspendDoorAutomationIfNeeded(DoorTrigger trigger)
        {
            var isSuspensionTrigger = trigger == DoorTrigger.StandbyOn || trigger == DoorTrigger.StartAdjustment;

            if (isSuspensionTrigger)
            {
                SuspendDoorAutomation();
            }
        }

        private bool ResumeDoorAutomationIfNeeded(DoorTrigger trigger)
        {
            var isResumeTrigger = trigger == DoorTrigger.StandbyOff || trigger == DoorTrigger.EndAdjustment;

            if (isResumeTrigger)
            {
                // ResumeDoorAutomation queues another worker task, so the flag is cleared only
                // after this handler has returned.
                ResumeDoorAutomation();
            }

            return isResumeTrigger;
        }

        private void OnDoorServiceDoorCommandFinished(object sender, DoorCommandEventArgs e)
        {
            // Command events are forwarded only for doors in Automated mode; commands on other
            // doors raise nothing.
            var isMotorizedDoorCommand = IsDoorConfiguredAsMotorizedDoor(e.DoorIdentifier);

            if (isMotorizedDoorCommand)
            {
                FireAutomatedDoorCommandFinished(e.DoorCommandType);
            }
        }

        private void OnDoorServiceDoorCommandStarted(object sender, DoorCommandEventArgs e)
        {
            var isMotorizedDoorCommand = IsDoorConfiguredAsMotorizedDoor(e.DoorIdentifier);

            if (isMotorizedDoorCommand)
            {
                FireAutomatedDoorCommandStarted(e.DoorCommandType);
            }
        }

        private bool IsDoorConfiguredAsMotorizedDoor(DoorIdentifier doorId)
        {
            var automatedDoorSettings = GetAutomatedDoorSettings();
            var isDoorConfiguredMotorized = automatedDoorSettings.Any(adapter => adapter.Identifier == doorId);
            return isDoorConfiguredMotorized;
        }

        private void OnDoorServiceDoorStatusChanged(object sender, DoorStatusChangedEventArgs doorStatusChangedEventArgs)
        {
            // Status changes arriving before a configuration is set are ignored, since every
            // settings lookup would throw.
            if (_doorAutomationConfiguration == null)
            {
                return;
            }

            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);

            if (_doorMirroring != null)
            {
                // Mirroring sees each status change before the close-process bookkeeping runs.
                _doorMirroring.Execute(doorStatusChangedEventArgs, currentDoorSettings);
            }

            RegisterClosingDoorWhenCloseAutoDoorsInProgress(
                doorStatusChangedEventArgs.DoorStatus,
                doorStatusChangedEventArgs.DoorIdentifier);

            var automatedDoorSettings = GetAutomatedDoorSettings(currentDoorSettings).ToArray();

            // The close-process state is updated only when the changed door is Automated, so
            // status changes of other doors neither advance nor end a close run.
            var relevantDoorInDoorSettings = automatedDoorSettings.Any(
                adapter => adapter.Identifier == doorStatusChangedEventArgs.DoorIdentifier);

            UpdateAutomatedDoorStatus(
               automatedDoorSettings,
                relevantDoorInDoorSettings);
        }

        private void RegisterClosingDoorWhenCloseAutoDoorsInProgress(DoorSm.Status doorStatus, DoorIdentifier identifier)
        {
            // Only the ClosingTriggered status is recorded, and only while a close-auto-doors run
            // is pending; later closing states of the same door add nothing.
            var doorWillSwitchToClose = (_closeAutoDoorsCallback != null) && (doorStatus == DoorSm.Status.ClosingTriggered);

            if (doorWillSwitchToClose)
            {
                _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress.Add(identifier);
            }
        }

        private void UpdateAutomatedDoorStatus(
            IEnumerable<DoorSettingsAdapter> automatedDoorSettings,
            bool performUpdate)
        {
            if (performUpdate)
            {
                // Reads fresh statuses of every automated door from the door service, not just the
                // door that changed.
                var statusOfAutomatedDoors = automatedDoorSettings.ToDictionary(
                    doorSettingsAdapter => doorSettingsAdapter.Identifier,
                    doorSettingsAdapter =>
                        _doorService.GetDoorStatus(doorSettingsAdapter.Identifier));

                var automatedDoorStatusList = statusOfAutomatedDoors.Values.ToList();

                // Checks run in priority order: all closed, any opening, any closing, any open,
                // any error. A mix of ClosingTriggered and Error counts as still moving, and Error
                // is reached only when no door is opening, closing or open. An empty door list
                // counts as all closed.
                if (AreAllAutomatedDoorsClosed(automatedDoorStatusList))
                {
                    // Reports success only if a movement was seen earlier, so an all-closed
                    // snapshot before the doors started moving ends nothing.
                    FireCloseAutoDoorCallbackAfterAnyDoorMoved(true);
                }
                else if (IsAnyAutomatedDoorOpening(automatedDoorStatusList))
                {
                    // Opening and closing only mark the run as moving; it ends on a later update.
                    _anyAutomatedDoorWasMoving = true;
                }
                else if (IsAnyAutomatedDoorClosing(automatedDoorStatusList))
                {
                    _anyAutomatedDoorWasMoving = true;
                }
                else if (IsAnyAutomatedDoorOpen(automatedDoorStatusList))
                {
                    // An open door ends the run only if it was recorded as switching to closing
                    // during this run.
                    FireCallbackForDoorOpenedDueToResistanceHandling(statusOfAutomatedDoors);
                }
                else if (IsAnyAutomatedDoorInErrorState(automatedDoorStatusList))
                {
                    // Error ends the run with false, again only after a movement was seen.
                    FireCloseAutoDoorCallbackAfterAnyDoorMoved(false);
                }
            }
        }

        /// <summary>
        /// In case the process continues and doors open not mirrored afterwards that belongs to a closing and turning door, it's the door who opens due to resistance handling.
        /// </summary>
        private void FireCallbackForDoorOpenedDueToResistanceHandling(Dictionary<DoorIdentifier, DoorSm.Status> statusOfAutomatedDoors)
        {
            // Fails the run once for the first recorded door that now reports an open status; an
            // open door that was never recorded is not treated as a failure.
            foreach (var statusOfAutomatedDoor in statusOfAutomatedDoors)
            {
                var doorIsopen = IsStatusOpen(statusOfAutomatedDoor.Value);

                if (doorIsopen && _doorsSwitchingToClosingWhenCloseAutoDoorsInProgress.Contains(statusOfAutomatedDoor.Key))
                {
                    FireCloseAutoDoorCallbackAfterAnyDoorMoved(false);
                    break;
                }
            }
        }

        private static bool IsAnyAutomatedDoorInErrorState(List<DoorSm.Status> automatedDoorStatusList)
        {
            bool isAnyAutomatedDoorInErrorState = automatedDoorStatusList.Any(status => status == DoorSm.Status.Error);
            return isAnyAutomatedDoorInErrorState;
        }

        private static bool IsStatusOpen(DoorSm.Status status)
        {
            // OpeningCompletedButNotChecked also counts as open, while OpeningTriggered and
            // Opening do not.
            var isOpen = status == DoorSm.Status.PartiallyOpened || status == DoorSm.Status.Opened || status == DoorSm.Status.OpeningCompletedButNotChecked;
            return isOpen;
        }

        private static bool IsAnyAutomatedDoorOpen(IEnumerable<DoorSm.Status> automatedDoorStatusList)
        {
            bool isAnyAutomatedDoorOpen = automatedDoorStatusList.Any(IsStatusOpen);

            return isAnyAutomatedDoorOpen;
        }

        private static bool IsAnyAutomatedDoorOpening(IEnumerable<DoorSm.Status> automatedDoorStatusList)
        {
            bool isAnyAutomatedDoorOpening = automatedDoorStatusList.Any(
                status => status == DoorSm.Status.OpeningTriggered || status == DoorSm.Status.Opening);

            return isAnyAutomatedDoorOpening;
        }

        private static bool IsAnyAutomatedDoorClosing(IEnumerable<DoorSm.Status> automatedDoorStatusList)
        {
            // Only ClosingTriggered counts as closing in these status checks.
            bool isAnyAutomatedDoorClosing = automatedDoorStatusList.Any(
                status => status == DoorSm.Status.ClosingTriggered);

            return isAnyAutomatedDoorClosing;
        }

        private bool AreAllAutomatedDoorsClosed()
        {
            // Settings-based variant used for the command-finished event; with no Automated door,
            // All returns true.
            var areAllAutomatedDoorsClosed = this.GetAutomatedDoorSettings().All(
                adapter => _doorService.GetDoorStatus(adapter.Identifier) == DoorSm.Status.Closed);

            return areAllAutomatedDoorsClosed;
        }

        private bool AreAllAutomatedDoorsOpen()
        {
            // Like the closed check above, this returns true when no door is Automated.
            var areAllAutomatedDoorsOpen = this.GetAutomatedDoorSettings().All(
                adapter =>
                {
                    var doorStatus = _doorService.GetDoorStatus(adapter.Identifier);
                    return IsStatusOpen(doorStatus);
                });

            return areAllAutomatedDoorsOpen;
        }

        private static bool AreAllAutomatedDoorsClosed(List<DoorSm.Status> automatedDoorStatusList)
        {
            // All is true for an empty list, so a setup without automated doors counts as fully
            // closed.
            var areAllAutomatedDoorsClosed = automatedDoorStatusList.All(status => status == DoorSm.Status.Closed);
            return areAllAutomatedDoorsClosed;
        }

        private IEnumerable<DoorSettingsAdapter> GetAutomatedDoorSettings()
        {
            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);
            // Throws InvalidOperationException while no configuration is set, which makes the
            // callers throw too.
            return GetAutomatedDoorSettings(currentDoorSettings);
        }

        private static IEnumerable<DoorSettingsAdapter> GetAutomatedDoorSettings(IEnumerable<DoorSettingsAdapter> doorSettings)
        {
            // Deferred Where: the filter runs again on each enumeration of the result.
            var automatedDoorSettings = doorSettings.Where(adapter => adapter.DoorMode == AutomaticDoorMode.Automated);
            return automatedDoorSettings;
        }

        /// <summary>
        /// Fires the close automatic door process callback and resets the event for this process. This leads to resetting the process.
        /// If no process is in progress, the action is a NoOp.
        /// </summary>
        /// <param name="successfullyClosedDoors">if set to <c>true</c> [successfully closed doors].</param>
        private void FireCloseAutoDoorCallbackAfterAnyDoorMoved(bool successfullyClosedDoors)
        {
            // The callbacks and the flag change only after a movement was seen; the flag is
            // cleared after the callbacks have been invoked.
            if (_anyAutomatedDoorWasMoving)
            {
                FireCloseAutoDoorsCallbackAndResetProcess(successfullyClosedDoors);
                _anyAutomatedDoorWasMoving = false;
            }
        }

        private static IEnumerable<DoorActionCalculationResult> CalculateUntilFirstDoorActions(
            IEnumerable<IDoorActionsCalculator> relatedDoorActionsCalculators,
            IEnumerable<DoorCalculationProperties> currentDoorCalculationProperties)
        {
            // The properties are materialized once so every calculator sees the same snapshot.
            var currentDoorCalculationPropertiesAsArray = currentDoorCalculationProperties.ToArray();
            foreach (var relatedDoorActionsCalculator in relatedDoorActionsCalculators)
            {
                var calculatedDoorActions = relatedDoorActionsCalculator.CalculateDoorActions(currentDoorCalculationPropertiesAsArray).ToArray();
                if (calculatedDoorActions.Length > 0)
                {
                    return calculatedDoorActions;
                }
            }

            // No calculator returned any action, so an empty list leads to no open and no close.
            return new List<DoorActionCalculationResult>();
        }

        private IEnumerable<IDoorActionsCalculator> GetCalculatorList(DoorTrigger trigger)
        {
            // Maps each trigger to an ordered calculator list: StartAdjustment uses only the
            // close-when-configured-is-open calculator, TareZeroAddResult and StandbyOn the
            // close-when-any-configured one, WeightFetched only the open calculator.
            switch (trigger)
            {
                case DoorTrigger.HardKeyLeft:
                case DoorTrigger.HardKeyRight:
                case DoorTrigger.SmartSensLeft:
                case DoorTrigger.SmartSensRight:
                case DoorTrigger.Device:
                case DoorTrigger.SmartView:
                    return new List<IDoorActionsCalculator> { _calculatorCloseWhenConfiguredIsOpen, _openCalculator };
                case DoorTrigger.StartAdjustment:
                    return new List<IDoorActionsCalculator> { _calculatorCloseWhenConfiguredIsOpen };
                case DoorTrigger.TareZeroAddResult:
                case DoorTrigger.StandbyOn:
                    return new List<IDoorActionsCalculator> { _calculatorCloseWhenAnyConfigured };
                case DoorTrigger.WeightFetched:
                    return new List<IDoorActionsCalculator> { _openCalculator };
                default:
                    // Triggers not listed throw, including StandbyOff and EndAdjustment; those two
                    // are caught by the resume check before they get here.
                    throw new NotImplementedException("This trigger is not yet implemented: " + trigger);
            }
        }

        private void CloseDoorsIfNeeded(IEnumerable<DoorActionCalculationResult> calculatedDoorActionResults)
        {
            var doorsToClose = calculatedDoorActionResults
                .Where(calculatedResults => calculatedResults.DoorActionToExecute == DoorAction.Close)
                .Select(openResult => openResult.AffectedDoorIdentifier)
                .ToList();

            // Closing is sent without a callback; a pending close run ends through the later
            // status events.
            if (doorsToClose.Any())
            {
                _doorService.Close(doorsToClose);
            }
            else
            {
                // With nothing to close and no door seen moving, a pending close run succeeds at
                // once, for example when every door was already closed once stability was reached;
                // if a door was moving, the status events end the run instead.
                if (_anyAutomatedDoorWasMoving == false)
                {
                    FireCloseAutoDoorsCallbackAndResetProcess(true);
                }
            }
        }

        private bool OpenDoorsIfNeeded(IEnumerable<DoorActionCalculationResult> calculatedDoorActionResults, IList<DoorSettingsAdapter> currentDoorSettings, DoorTrigger trigger)
        {
            var doorsToOpen = calculatedDoorActionResults
                .Where(calculatedResults => calculatedResults.DoorActionToExecute == DoorAction.Open)
                .Select(openResult => openResult.AffectedDoorIdentifier)
                .ToList();

            if (doorsToOpen.Any())
            {
                var doorSettingsForOpeningDoors =
                    currentDoorSettings
                    .Where(settings => doorsToOpen.Contains(settings.Identifier))
                    .ToList();

                // Linear doors open together to their apertures; once the radial door is among the
                // doors to open, only the radial door is handled.
                if (doorSettingsForOpeningDoors.All(adapter => adapter.Identifier != DoorIdentifier.Radial))
                {
                    var result = doorSettingsForOpeningDoors.ToDictionary(
                        s => s.Identifier,
                        s => s.DoorAutomationAperture);

                    _doorService.Open(result);
                }
                else
                {
                    OpenRadialDoor(trigger, doorSettingsForOpeningDoors);
                }

                return true;
            }

            return false;
        }

        private void OpenRadialDoor(DoorTrigger trigger, IList<DoorSettingsAdapter> doorSettingsForOpeningDoors)
        {
            // The else branch is taken only when a radial setting is present, so First always
            // finds one.
            var radialDoorSetting = doorSettingsForOpeningDoors.First(adapter => adapter.Identifier == DoorIdentifier.Radial);
            var doorAction = radialDoorSetting.GetDoorAutomationActionForTrigger(trigger);

            // The direction comes from the action configured for the triggering event; any other
            // action throws InvalidOperationException, which the handler's framework-exception
            // catch does not handle.
            if (doorAction == DoorAutomationAction.ToggleLeft)
            {
                _doorService.OpenRadialLeft();
            }
            else if (doorAction == DoorAutomationAction.ToggleRight)
            {
                _doorService.OpenRadialRight();
            }
            else
            {
                throw new InvalidOperationException(
                    "Invalid combination of DoorAutomationAction for a specific trigger.");
            }
        }

        /// <summary>
        /// Gets the current door settings. Either configured settings or default settings.
        /// </summary>
        /// <param name="forceDefaultSettings">This flag can be definitely set if configured settings have to be overridden by default settings.</param>
        /// <returns>The current door settings.</returns>
        /// <exception cref="System.InvalidOperationException">The active door configuration is not yet set. This must be ensured by the operation state, that the doors work correctly.</exception>
        private IList<DoorSettingsAdapter> GetCurrentDoorSettings(bool forceDefaultSettings)
        {
            // Checked in this order: missing configuration throws, no available doors gives an
            // empty list, then default or configured settings.
            if (_doorAutomationConfiguration == null)
            {
                throw new InvalidOperationException("The active door configuration is not yet set. This must be ensured by the operation state, that the doors work correctly.");
            }

            if (_doorService.AvailableDoors.Any() == false)
            {
                return new List<DoorSettingsAdapter>();
            }

            if (forceDefaultSettings)
            {
                return GetDefaultDoorSettings();
            }

            return GetActiveDoorSettings();
        }

        private IList<DoorSettingsAdapter> GetActiveDoorSettings()
        {
            // A radial-only layout gets a single radial adapter; any other layout goes through the
            // linear lookup.
            if (IsRadialBalance())
            {
                return GetRadialDoorSettings(type => _doorAutomationConfiguration.GetActiveSettings(type));
            }

            return GetLinearDoorSettings(type => _doorAutomationConfiguration.GetActiveSettings(type));
        }

        private IList<DoorSettingsAdapter> GetDefaultDoorSettings()
        {
            if (IsRadialBalance())
            {
                return GetRadialDoorSettings(type => _doorAutomationConfiguration.GetActiveDefaultSettings(type));
            }

            return GetLinearDoorSettings(type => _doorAutomationConfiguration.GetActiveDefaultSettings(type));
        }

        private IList<DoorSettingsAdapter> GetLinearDoorSettings(Func<AutomaticDoorSettingsType, IAutomaticDoorSettings> getSettings)
        {
            IList<DoorSettingsAdapter> doorSettings = new List<DoorSettingsAdapter>();

            // A device whose only door is the Flap gets a single Flap adapter; a Flap next to
            // other doors matches no case below and gets no adapter.
            if (_doorService.AvailableDoors.Count() == 1 && _doorService.AvailableDoors.Contains(DoorIdentifier.Flap))
            {
                var flapSetting = getSettings(AutomaticDoorSettingsType.Flap);
                doorSettings.Add(new DoorSettingsAdapter(flapSetting, DoorIdentifier.Flap));
            }
            else
            {
                IAutomaticDoorSettings leftDoorSettings = null;
                IAutomaticDoorSettings rightDoorSettings = null;

                // The settings type depends on whether the inner door exists, so LeftOuter
                // together with LeftInner uses LeftWithInner for both doors.
                var leftType = _doorService.AvailableDoors.Contains(DoorIdentifier.LeftInner) ?
                    AutomaticDoorSettingsType.LeftWithInner :
                    AutomaticDoorSettingsType.LeftWithoutInner;

                var rightType = _doorService.AvailableDoors.Contains(DoorIdentifier.RightInner) ?
                    AutomaticDoorSettingsType.RightWithInner :
                    AutomaticDoorSettingsType.RightWithoutInner;

                foreach (var doorId in _doorService.AvailableDoors)
                {
                    switch (doorId)
                    {
                        case DoorIdentifier.LeftOuter:
                        case DoorIdentifier.LeftInner:
                            // Fetched once per side and shared by the outer and inner adapter, so
                            // both doors of a side read the same settings object.
                            leftDoorSettings = leftDoorSettings ?? getSettings(leftType);
                            doorSettings.Add(new DoorSettingsAdapter(leftDoorSettings, doorId));
                            break;
                        case DoorIdentifier.RightOuter:
                        case DoorIdentifier.RightInner:
                            rightDoorSettings = rightDoorSettings ?? getSettings(rightType);
                            doorSettings.Add(new DoorSettingsAdapter(rightDoorSettings, doorId));
                            break;
                        case DoorIdentifier.Top:
                            // The top door reads its own settings type, separate from either side.
                            var topSetting = getSettings(AutomaticDoorSettingsType.Top);
                            doorSettings.Add(new DoorSettingsAdapter(topSetting, doorId));
                            break;
                    }
                }
            }

            return doorSettings;
        }

        private static IList<DoorSettingsAdapter> GetRadialDoorSettings(Func<AutomaticDoorSettingsType, IAutomaticDoorSettings> getSettings)
        {
            IList<DoorSettingsAdapter> doorSettings = new List<DoorSettingsAdapter>();
            // Exactly one adapter is produced, for the radial door.
            var radialSetting = getSettings(AutomaticDoorSettingsType.Radial);
            doorSettings.Add(new DoorSettingsAdapter(radialSetting, DoorIdentifier.Radial));

            return doorSettings;
        }

        private bool IsRadialBalance()
        {
            // True only for exactly one door that is Radial.
            if (_doorService.AvailableDoors.Count() == 1)
            {
                return _doorService.AvailableDoors.All(identifier => identifier == DoorIdentifier.Radial);
            }

            return false;
        }

        private IEnumerable<DoorCalculationProperties> ComposeCurrentDoorCalculationProperties(DoorTrigger trigger, IEnumerable<DoorSettingsAdapter> currentDoorSettings)
        {
            IList<DoorCalculationProperties> currentStates = new List<DoorCalculationProperties>();

            foreach (var adapter in currentDoorSettings)
            {
                // Each property set combines the door's mode, whether this trigger affects it and
                // its live status.
                var doorStatus = _doorService.GetDoorStatus(adapter.Identifier);
                var isTriggerAffecting = IsTriggerAffectingDoor(trigger, adapter);
                var calculationProperties = new DoorCalculationProperties(
                    adapter.Identifier, adapter.DoorMode, isTriggerAffecting, doorStatus);

                Logger.DebugFormat("Door properties used for calculation: {0}", calculationProperties);

                currentStates.Add(calculationProperties);
            }
            return currentStates;
        }

        private static bool IsTriggerAffectingDoor(DoorTrigger trigger, DoorSettingsAdapter doorSettings)
        {
            bool isTriggerAffecting;

            if (trigger == DoorTrigger.StartAdjustment)
            {
                isTriggerAffecting = true; // heavy weighing mode => whole automation relevant except of manual doors
            }
            else
            {
                isTriggerAffecting = IsTriggerConfigured(trigger, doorSettings); // trigger must be configured for this door
            }

            return isTriggerAffecting;
        }

        private static bool IsTriggerConfigured(DoorTrigger trigger, DoorSettingsAdapter doorSettings)
        {
            bool isTriggerConfigured;

            // A radial door counts as configured only with ToggleLeft or ToggleRight, a linear
            // door only with Toggle; any other action leaves the door unaffected by the trigger.
            if (doorSettings.Identifier == DoorIdentifier.Radial)
            {
                var action = doorSettings.GetDoorAutomationActionForTrigger(trigger);
                isTriggerConfigured = action == DoorAutomationAction.ToggleLeft || action == DoorAutomationAction.ToggleRight;
            }
            else
            {
                isTriggerConfigured = DoorAutomationAction.Toggle == doorSettings.GetDoorAutomationActionForTrigger(trigger);
            }

            return isTriggerConfigured;
        }

        #region IDoorNotificationService Members

        public int GetOpeningWidth(AutomaticDoorSettingsType doorSettingsType)
        {
            // Unknown types throw ArgumentOutOfRangeException and a missing door throws
            // InvalidOperationException, both on the caller's thread.
            DoorIdentifier doorId = ConvertToLinearOuterDoorIdentifier(doorSettingsType);

            return _doorService.GetOpeningWidth(doorId);
        }

        public void SuspendDoorAutomation(AutomaticDoorSettingsType doorSettingsType)
        {
            _businessWorker.DoTask(() =>
            {
                // The conversion runs inside the worker task, so an unknown type or a missing door
                // throws on the worker rather than to the caller.
                var doorId = ConvertToLinearOuterDoorIdentifier(doorSettingsType);
                SuspendDoorAutomation(doorId);
            });
        }

        /// <summary>
        /// Suspends the door automation by setting the push pull properties.
        /// </summary>
        /// <param name="doorId">The door identifier.</param>
        private void SuspendDoorAutomation(DoorIdentifier doorId)
        {
            try
            {
                lock (_lock)
                {
                    // The shared flag is set for any door, even one without push-pull support, so
                    // suspending a single door stops trigger handling for all doors.
                    _suspendDoorAutomation = true;

                    // Push-pull is switched off only on the outer left, outer right and top doors,
                    // the same set SetPushPullPropertiesOnDoors configures.
                    if (doorId == DoorIdentifier.LeftOuter ||
                        doorId == DoorIdentifier.RightOuter ||
                        doorId == DoorIdentifier.Top)
                    {
                        _doorService.SetPushPullActivation(doorId, false);
                    }
                }
            }
            catch (SpectraException spectraException)
            {
                Logger.Error(
                    StringHelper.Format("SuspendDoorAutomation for {0} failed.", doorId), spectraException);

                _doorService.UpdateDoorStateCache();
            }
        }

        public void ResumeDoorAutomation()
        {
            _businessWorker.DoTask(() =>
            {
                IList<DoorSettingsAdapter> currentDoorSettings;

                // Clears the flag and reapplies push-pull width and activation from the current
                // settings, which turns back on any push-pull a suspension switched off.
                lock (_lock)
                {
                    _suspendDoorAutomation = false;
                    currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);
                    SetPushPullPropertiesOnDoors(currentDoorSettings);
                }
            });
        }

        /// <summary>
        /// Suspends the door automation preventing the automation behavior in case mirroring and turning is needed.
        /// </summary>
        private void SuspendDoorAutomation()
        {
            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);

            // Each door is suspended separately, so a push-pull failure on one door is logged and
            // the rest are still handled.
            foreach (var settings in currentDoorSettings)
            {
                SuspendDoorAutomation(settings.Identifier);
            }
        }

        /// <summary>
        /// Converts the given automatic door settings type to the appropriate linear door identifier.
        /// </summary>
        /// <param name="automaticDoorSettingsType">Type of the automatic door settings.</param>
        /// <returns>The Linear door identifier which refers to the given door settings type.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private DoorIdentifier ConvertToLinearOuterDoorIdentifier(AutomaticDoorSettingsType automaticDoorSettingsType)
        {
            DoorIdentifier doorId;

            switch (automaticDoorSettingsType)
            {
                // Inner and outer variants of a side both map to that side's outer door.
                case AutomaticDoorSettingsType.LeftWithInner:
                case AutomaticDoorSettingsType.LeftWithoutInner:
                    doorId = DoorIdentifier.LeftOuter;
                    break;
                case AutomaticDoorSettingsType.RightWithInner:
                case AutomaticDoorSettingsType.RightWithoutInner:
                    doorId = DoorIdentifier.RightOuter;
                    break;
                case AutomaticDoorSettingsType.Top:
                    doorId = DoorIdentifier.Top;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("automaticDoorSettingsType");
            }

            // The mapped door must exist in the current layout.
            ThrowIfDoorNotExists(doorId);

            return doorId;
        }

        /// <summary>
        /// Throws an exception is the doors does not exists.
        /// </summary>
        /// <param name="doorIdentifier">The door identifier.</param>
        /// <exception cref="System.InvalidOperationException">There is no door with the given door id!</exception>
        private void ThrowIfDoorNotExists(DoorIdentifier doorIdentifier)
        {
            if (_doorService.AvailableDoors.Contains(doorIdentifier) == false)
            {
                throw new InvalidOperationException("There is no door with the given door id!");
            }
        }

        #endregion

        #region IDoorUiNotifications Members

        public event EventHandler<AutomatedDoorCommandFinishedEventArgs> AutomatedDoorCommandFinished;

        private void FireAutomatedDoorCommandFinished(DoorCommandType doorCommandType)
        {
            // Copies the delegate so an unsubscribe between the null check and the call cannot
            // leave it null.
            var handler = AutomatedDoorCommandFinished;
            if (handler != null)
            {
                // For Close commands the flag carries whether all automated doors are closed,
                // otherwise whether all are open; both read live statuses through the current
                // settings.
                var allOpen = doorCommandType == DoorCommandType.Close ?
                    AreAllAutomatedDoorsClosed() :
                    AreAllAutomatedDoorsOpen();

                handler(this, new AutomatedDoorCommandFinishedEventArgs(doorCommandType, allOpen));
            }
        }

        public event EventHandler<AutomatedDoorCommandStartedEventArgs> AutomatedDoorCommandStarted;

        private void FireAutomatedDoorCommandStarted(DoorCommandType doorCommandType)
        {
            var handler = AutomatedDoorCommandStarted;
            if (handler != null)
            {
                // Raised only for commands on Automated doors, from
                // OnDoorServiceDoorCommandStarted.
                handler(this, new AutomatedDoorCommandStartedEventArgs(doorCommandType));
            }
        }

        #endregion

        /// <summary>
        /// Gets all automated doors:
        /// LeftWithInner
        /// RightWithInner
        /// LeftWithoutInner
        /// RightWithoutInner
        /// TopDoor
        /// Radial
        /// </summary>
        private IList<DoorSettingsAdapter> GetAllAutomatedDoors()
        {
            // Includes the radial door; only Automated mode is required, not the enabled flag.
            var allAutomaticDoorSettings = GetCurrentDoorSettings(false);
            var automaticDoorSettingsOnly = allAutomaticDoorSettings.Where(setting => setting.DoorMode == AutomaticDoorMode.Automated).ToList();
            return automaticDoorSettingsOnly;
        }

        /// <summary>
        /// Gets all automated doors:
        /// LeftWithInner
        /// RightWithInner
        /// LeftWithoutInner
        /// RightWithoutInner
        /// TopDoor
        /// </summary>
        private IList<DoorSettingsAdapter> GetAllAutomatedLinearDoors()
        {
            var allAutomaticDoorSettings = GetCurrentDoorSettings(false);
            // Same as GetAllAutomatedDoors but without the radial door.
            var automaticDoorSettingsOnly = allAutomaticDoorSettings.Where(
                setting => setting.Identifier != DoorIdentifier.Radial && setting.DoorMode == AutomaticDoorMode.Automated).ToList();

            return automaticDoorSettingsOnly;
        }

        /// <summary>
        /// Gets all automated and automatic doors:
        /// LeftWithInner - Automated - automatic doors enabled
        /// RightWithInner - Automated - automatic doors enabled
        /// LeftWithoutInner - Automated - automatic doors enabled
        /// RightWithoutInner - Automated - automatic doors enabled
        /// TopDoor - Automated - automatic doors enabled
        /// </summary>
        private IList<DoorSettingsAdapter> GetAllAutomatedAndAutomaticLinearDoors()
        {
            var currentDoorSettings = GetCurrentDoorSettings(DoNotForceDefaultSettings);
            return GetAllAutomatedAndAutomaticLinearDoors(currentDoorSettings);
        }

        private static IList<DoorSettingsAdapter> GetAllAutomatedAndAutomaticLinearDoors(IList<DoorSettingsAdapter> currentDoorSettings)
        {
            // Additionally requires AutoDoorEnabled, so a door in Automated mode that is disabled
            // is left out.
            var automaticDoorSettingsOnly = currentDoorSettings.Where(
                setting => setting.Identifier != DoorIdentifier.Radial && setting.DoorMode == AutomaticDoorMode.Automated && setting.AutoDoorEnabled).ToList();
            return automaticDoorSettingsOnly;
        }

        #region Nested type: DoorMovement

        /// <summary>
        /// Pairs the width a door is sent to with the width it should return to later; the two
        /// widths are equal when nothing needs reverting.
        /// </summary>
        private class DoorMovement
        {
            public DoorMovement(DoorIdentifier identifier, int openingWidth, int revertWidth)
            {
                Identifier = identifier;
                OpeningWidth = openingWidth;
                RevertWidth = revertWidth;
            }

            public DoorIdentifier Identifier { get; private set; }

            public int OpeningWidth { get; private set; }

            public int RevertWidth { get; private set; }
        }

        #endregion
    }
}
