/*
 * Translates remote open, close and state requests for linear draft shield doors into calls on an
 * injected door service, and reports each outcome through a data notifier and through the local
 * DoorStatusChanged event. Open and close run under one lock. Each picks the doors to move, either
 * from the request or from the automation settings held by the configuration controller, then
 * starts the asynchronous door command; its completion or error callback fires the event and sends
 * an operation-finished answer. When no door needs to move, the event fires at once and the answer
 * is queued on the business worker. A single DraftShieldState instance is rebuilt from door status
 * and settings on Activate and on every state query, and patched per door by door-service status
 * events while activated; Dispose deactivates and drops the service references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AutomaticDoorMode = PRIRONOR.DaVinci.BusinessLogic.Door.AutomaticDoorMode;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    internal class LabXLinearDoorService : ILabXInterfaceDoorAutomationConfiguration, IDisposable, IActivatableService
    {
        #region Logger

        /// <summary>
        ///     Logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXLinearDoorService));

        #endregion Logger

        /// <summary>
        /// Serializes OpenDraftShields and CloseDraftShields, so that choosing the doors and
        /// starting the door command for one request cannot interleave with another.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Backing delegate for DoorStatusChanged. FireDoorStatusChanged reads it without taking
        /// the accessor lock, which is why it works on a local copy.
        /// </summary>
        private EventHandler<DoorMotionFinishedEventArgs> _doorStatusChanged;

        /// <summary>
        /// Only doorService and dataNotifier are null-checked here; a null configurationController
        /// or businessWorker fails only when first used.
        /// </summary>
        public LabXLinearDoorService(IDoorService doorService,
            ILabXDataNotifier dataNotifier,
            ILabXDoorAutomationConfigurationController configurationController,
            IWorker businessWorker)
        {
            DoorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
            DataNotifier = ParameterHelper.ThrowIfNull(dataNotifier, "dataNotifier");
            ConfigurationController = configurationController;
            // The same state instance lives for the whole lifetime of the service. Every reply and
            // notification hands out this one object, which is updated in place.
            CurrentDoorState = new DraftShieldState();
            BusinessWorker = businessWorker;
        }

        #region ILabXInterfaceDoorAutomationConfiguration implementation

        public event EventHandler<DoorMotionFinishedEventArgs> DoorStatusChanged
        {
            // Synchronized accessors lock on the instance itself, not on _lockObj, so
            // subscriptions are serialized only against each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _doorStatusChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _doorStatusChanged -= value; }
        }

        protected IDoorService DoorService { get; private set; }

        protected ILabXDataNotifier DataNotifier { get; private set; }

        protected ILabXDoorAutomationConfigurationController ConfigurationController { get; private set; }

        /// <summary>
        /// True as soon as any one linear door setting has auto doors enabled; false for an empty
        /// settings list.
        /// </summary>
        internal virtual bool IsAutoDoorsEnabled
        {
            get { return ConfigurationController.LinearDoorSettings.Any(x => x.AutoDoorEnabled); }
        }

        protected DraftShieldState CurrentDoorState { get; private set; }

        protected void FireDoorStatusChanged(object sender, Status doorStatus)
        {
            // Taking a local copy means a handler removed between the null check and the
            // invocation cannot cause a null delegate call.
            EventHandler<DoorMotionFinishedEventArgs> tmp = _doorStatusChanged;
            if (tmp != null)
            {
                tmp(sender, new DoorMotionFinishedEventArgs(doorStatus));
            }
        }

        protected IWorker BusinessWorker { get; private set; }

        /// <summary>
        ///     Method to handle the SetAutomaticDoorMode PRIRONOR-RPC method.
        /// </summary>
        /// <param name="parameters">PRIRONOR-RPC request.</param>
        public void SetAutomaticDoorMode(SetAutomaticDoorModeRequest parameters)
        {
            ConfigurationController.SetAutomaticDoorMode(parameters);
        }

        /// <summary>
        ///     Method to handle the ApplyUserSettings PRIRONOR-RPC method.
        /// </summary>
        /// <param name="parameters">PRIRONOR-RPC request.</param>
        public void ApplyUserSettings(ApplyUserSettingsRequest parameters)
        {
            ConfigurationController.ApplyUserSettings(parameters);
        }

        /// <summary>
        ///     Method to handle the SetAutomaticDoorConfiguration PRIRONOR-RPC method.
        /// </summary>
        /// <param name="parameters">PRIRONOR-RPC request.</param>
        public void SetAutomaticDoorConfiguration(SetAutomaticDoorConfigurationRequest parameters)
        {
            ConfigurationController.SetAutomaticDoorConfiguration(parameters);
        }

        /// <summary>
        ///     Method to handle the OpenDraftShields PRIRONOR-RPC method.
        /// </summary>
        /// <param name="request">PRIRONOR-RPC request.</param>
        public virtual void OpenDraftShields(OpenDraftShieldRequest request)
        {
            Logger.Info("OpenDraftShields.");

            // Door selection: with no configuration in the request, the automation settings
            // decide. With one, its explicit widths decide, falling back to defaults when they
            // select nothing, for example when the only open flag is for the left side and
            // LeftOuterOpeningWidth is -1 with no inner door available.
            lock (_lockObj)
            {
                IDictionary<DoorIdentifier, int> doorsToOpen;
                DraftShieldConfiguration configuration = request.DrafShieldConfiguration;
                IList<DoorSettingsAdapter> linearDoorSettings = ConfigurationController.LinearDoorSettings;
                if (request.DrafShieldConfiguration == null)
                {
                    doorsToOpen = GetConfiguredDoorsToOpen(linearDoorSettings);
                }
                else
                {
                    doorsToOpen = GetDoorsToOpen(configuration);
                    if (!doorsToOpen.Any())
                    {
                        doorsToOpen = GetDefaultDoorsToOpen(linearDoorSettings, configuration);
                    }
                }

                if (doorsToOpen.Any())
                {
                    // The open command is asynchronous. A completed result goes to
                    // HandleDoorServiceCompleted with its boolean Result and Open as the expected
                    // status; a not-completed result goes to HandleDoorServiceError, where "Open"
                    // names the failed call in the log.
                    DoorService.Open(doorsToOpen, result => result.HandleWithNotCompleted(
                        completedResult => HandleDoorServiceCompleted(completedResult.Result, Status.Open),
                        notcompletedResult => HandleDoorServiceError(notcompletedResult, "Open")
                        )
                    );
                }
                else
                {
                    Logger.Info("OpenDraftShields: No doors to be opened.");
                    // Nothing moved, yet callers still get the Open event right away and a default
                    // finished answer queued on the business worker, so waiting clients are always
                    // answered.
                    FireDoorStatusChanged(this, Status.Open);
                    BusinessWorker.DoTask(() => DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer()));
                }
            }
        }

        /// <summary>
        ///     Method to handle the CloseDraftShields PRIRONOR-RPC method.
        /// </summary>
        /// <param name="parameters">PRIRONOR-RPC request.</param>
        public virtual void CloseDraftShields(CloseDraftShieldRequest parameters)
        {
            Logger.Info("CloseDraftShields.");

            lock (_lockObj)
            {
                // UseUserConfiguration limits the candidates to doors in Automated mode; otherwise
                // every available door is a candidate. Doors that need no closing are filtered out
                // below.
                IList<DoorIdentifier> doorsToClose = GetDoorsToClose(parameters.UseUserConfiguration);

                if (doorsToClose.Any())
                {
                    // Same completion routing as opening, with Closed as the expected status and
                    // "Close" as the failed-call name.
                    DoorService.Close(doorsToClose, result => result.HandleWithNotCompleted(
                        completedResult => HandleDoorServiceCompleted(completedResult.Result, Status.Closed),
                        notcompletedResult => HandleDoorServiceError(notcompletedResult, "Close")
                        )
                    );
                }
                else
                {
                    Logger.Info("CloseDraftShields: No doors to be closed.");
                    FireDoorStatusChanged(this, Status.Closed);
                    BusinessWorker.DoTask(() => DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer()));
                }
            }
        }

        private IList<DoorIdentifier> GetDoorsToClose(bool useUserConfiguration)
        {
            // ToList evaluates the lazy settings query once, before door statuses are read.
            IEnumerable<DoorIdentifier> configuredDoors = useUserConfiguration
                ? GetConfiguredDoorsToClose(ConfigurationController.LinearDoorSettings).ToList()
                : DoorService.AvailableDoors;

            var doorsToClose = new List<DoorIdentifier>();
            foreach (DoorIdentifier door in configuredDoors)
            {
                Status status = DoorService.GetDoorStatus(door);
                // Doors already Closed, or in UNKNOWN or Error status, are skipped; any other
                // status gets a close command. Example: LeftOuter Open and RightOuter Closed gives
                // a list containing only LeftOuter.
                switch (status)
                {
                    case Status.Closed:
                    case Status.UNKNOWN:
                    case Status.Error:
                        continue;
                    default:
                        doorsToClose.Add(door);
                        break;
                }
            }

            return doorsToClose;
        }

        /// <summary>
        ///     Method to handle the GetDraftShieldState PRIRONOR-RPC method.
        /// </summary>
        public virtual GetDraftShieldStateReply GetDraftShieldState()
        {
            // Refreshes the whole state before replying. The reply holds the shared instance, so
            // later updates also show through it.
            UpdateCurrentState();
            return new GetDraftShieldStateReply {DraftShieldState = CurrentDoorState};
        }

        public virtual void Activate()
        {
            // State is rebuilt before subscribing, so later per-door events patch a complete
            // snapshot rather than an empty one.
            UpdateCurrentState();
            DoorService.DoorStatusChanged += DoorServiceOnDoorStatusChanged;
        }

        public virtual void Deactivate()
        {
            // Also called from Dispose. Once deactivated, door status changes no longer update
            // CurrentDoorState or reach the notifier.
            DoorService.DoorStatusChanged -= DoorServiceOnDoorStatusChanged;
        }

        #endregion

        /// <summary>
        /// Picks doors that are in Automated mode and whose TareZeroAddResult action is Toggle,
        /// each opened to its configured automation aperture. Two settings with the same identifier
        /// would make Dictionary.Add throw.
        /// </summary>
        private static IDictionary<DoorIdentifier, int> GetConfiguredDoorsToOpen(IEnumerable<DoorSettingsAdapter> settings)
        {
            var doorsToOpen = new Dictionary<DoorIdentifier, int>();

            IEnumerable<DoorSettingsAdapter> automatedDoors = settings.Where(s => s.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) == DoorAutomationAction.Toggle &&
                                                                                  s.DoorMode == AutomaticDoorMode.Automated);

            foreach (DoorSettingsAdapter door in automatedDoors)
            {
                doorsToOpen.Add(door.Identifier, door.DoorAutomationAperture);
            }

            return doorsToOpen;
        }

        private static IEnumerable<DoorIdentifier> GetConfiguredDoorsToClose(IEnumerable<DoorSettingsAdapter> settings)
        {
            // Lazy query over the Automated-mode doors; GetDoorsToClose materializes it.
            return settings.Where(d => d.DoorMode == AutomaticDoorMode.Automated).Select(d => d.Identifier);
        }

        /// <summary>
        /// Each requested side adds its outer door when the width is zero or more, and a negative
        /// width skips that door. Inner and top doors are added only if the door service reports
        /// them available; outer doors are added without that check. Example: OpenLeftDoor with
        /// LeftOuter 50 and LeftInner -1 gives {LeftOuter: 50}.
        /// </summary>
        private IDictionary<DoorIdentifier, int> GetDoorsToOpen(DraftShieldConfiguration configuration)
        {
            var doorsToOpen = new Dictionary<DoorIdentifier, int>();

            if (configuration.OpenLeftDoor)
            {
                if (configuration.LeftOuterOpeningWidth >= 0)
                {
                    doorsToOpen.Add(DoorIdentifier.LeftOuter, configuration.LeftOuterOpeningWidth);
                }

                if (DoorService.AvailableDoors.Contains(DoorIdentifier.LeftInner))
                {
                    if (configuration.LeftInnerOpeningWidth >= 0)
                    {
                        doorsToOpen.Add(DoorIdentifier.LeftInner, configuration.LeftInnerOpeningWidth);
                    }
                }
            }

            if (configuration.OpenRightDoor)
            {
                if (configuration.RightOuterOpeningWidth >= 0)
                {
                    doorsToOpen.Add(DoorIdentifier.RightOuter, configuration.RightOuterOpeningWidth);
                }

                if (DoorService.AvailableDoors.Contains(DoorIdentifier.RightInner))
                {
                    if (configuration.RightInnerOpeningWidth >= 0)
                    {
                        doorsToOpen.Add(DoorIdentifier.RightInner, configuration.RightInnerOpeningWidth);
                    }
                }
            }

            if (configuration.OpenTopDoor && DoorService.AvailableDoors.Contains(DoorIdentifier.Top))
            {
                if (configuration.TopDoorOpeningWidth >= 0)
                {
                    doorsToOpen.Add(DoorIdentifier.Top, configuration.TopDoorOpeningWidth);
                }
            }

            return doorsToOpen;
        }

        /// <summary>
        /// With several door settings, the right-side doors open to one shared aperture: 100, or,
        /// when a configuration is given, the largest width among the requested sides. Example: top
        /// 30, right outer 40 and inner 60, left not requested gives max(30, 60, 0) = 60. With
        /// exactly one setting, that door opens to its own automation aperture; with none, the
        /// result is empty.
        /// </summary>
        private IDictionary<DoorIdentifier, int> GetDefaultDoorsToOpen(IList<DoorSettingsAdapter> settings, DraftShieldConfiguration configuration)
        {
            var doorsToOpen = new Dictionary<DoorIdentifier, int>();

            if (settings.Count > 1) //not all controls leftright and top
            {
                int aperture = 100;

                // Within this class the only caller passes a non-null configuration, so the 100
                // default applies only to other callers.
                if (configuration != null)
                {
                    var hAperture = configuration.OpenTopDoor ? configuration.TopDoorOpeningWidth : 0;
                    var rAperture = configuration.OpenRightDoor ? Math.Max(configuration.RightOuterOpeningWidth, configuration.RightInnerOpeningWidth) : 0;
                    var lApertur = configuration.OpenLeftDoor ? Math.Max(configuration.LeftOuterOpeningWidth, configuration.LeftInnerOpeningWidth) : 0;
                    aperture = Math.Max(hAperture, Math.Max(rAperture, lApertur));
                }

                doorsToOpen.Add(DoorIdentifier.RightOuter, aperture);
                if (DoorService.AvailableDoors.Contains(DoorIdentifier.RightInner))
                {
                    doorsToOpen.Add(DoorIdentifier.RightInner, aperture);
                }
            }
            else if (settings.Count == 1)
            {
                //only one CONTROL we have also only one door
                doorsToOpen.Add(settings.First().Identifier, settings.First().DoorAutomationAperture);
            }

            return doorsToOpen;
        }

        /// <summary>
        /// Left, right, then top. Each step writes fields only for doors the service reports
        /// available, so fields for absent doors keep their previous values.
        /// </summary>
        private void UpdateCurrentState()
        {
            UpdateLeftDoorState();
            UpdateRightDoorState();
            UpdateTopDoorState();
        }

        private void UpdateLeftDoorState()
        {
            // The tare flag comes from the first setting for either left door. It counts as active
            // for any action other than NoAction, which is broader than the Toggle-only rule used
            // when opening.
            DoorSettingsAdapter leftSettings = ConfigurationController.LinearDoorSettings.FirstOrDefault(d => d.Identifier == DoorIdentifier.LeftOuter || d.Identifier == DoorIdentifier.LeftInner);
            if (leftSettings == null)
            {
                CurrentDoorState.IsLeftTareZeroResultActive = false;
            }
            else
            {
                CurrentDoorState.IsLeftTareZeroResultActive = leftSettings.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) != DoorAutomationAction.NoAction;
            }

            if (DoorService.AvailableDoors.Contains(DoorIdentifier.LeftOuter))
            {
                CurrentDoorState.IsLeftOuterDoorControllable = true;
                CurrentDoorState.LeftOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.LeftOuter));
                // First throws InvalidOperationException if an available door has no matching
                // setting, so the settings must cover every available door.
                CurrentDoorState.LeftOuterDoorMode =
                    LabXValueConverter.ToDoorMode(ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.LeftOuter).DoorMode);
            }

            if (DoorService.AvailableDoors.Contains(DoorIdentifier.LeftInner))
            {
                CurrentDoorState.IsLeftInnerDoorControllable = true;
                CurrentDoorState.LeftInnerDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.LeftInner));
                CurrentDoorState.LeftInnerDoorMode =
                    LabXValueConverter.ToDoorMode(ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.LeftInner).DoorMode);
            }
        }

        private void UpdateRightDoorState()
        {
            // Same rule as the left side, applied to the first setting for either right door.
            DoorSettingsAdapter leftSettings = ConfigurationController.LinearDoorSettings.FirstOrDefault(d => d.Identifier == DoorIdentifier.RightOuter || d.Identifier == DoorIdentifier.RightInner);
            if (leftSettings == null)
            {
                CurrentDoorState.IsRightTareZeroResultActive = false;
            }
            else
            {
                CurrentDoorState.IsRightTareZeroResultActive = leftSettings.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) != DoorAutomationAction.NoAction;
            }

            if (DoorService.AvailableDoors.Contains(DoorIdentifier.RightOuter))
            {
                CurrentDoorState.IsRightOuterDoorControllable = true;
                CurrentDoorState.RightOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.RightOuter));
                CurrentDoorState.RightOuterDoorMode =
                    LabXValueConverter.ToDoorMode(ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.RightOuter).DoorMode);
            }

            if (DoorService.AvailableDoors.Contains(DoorIdentifier.RightInner))
            {
                CurrentDoorState.IsRightInnerDoorControllable = true;
                CurrentDoorState.RightInnerDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.RightInner));
                CurrentDoorState.RightInnerDoorMode =
                    LabXValueConverter.ToDoorMode(ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.RightInner).DoorMode);
            }
        }

        private void UpdateTopDoorState()
        {
            if (DoorService.AvailableDoors.Contains(DoorIdentifier.Top))
            {
                // Unlike the left and right flags, the top tare flag is never reset when no top
                // door is available; it keeps its previous value.
                CurrentDoorState.IsTopTareZeroResultActive =
                    ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.Top).GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) != DoorAutomationAction.NoAction;
                CurrentDoorState.IsTopDoorControllable = true;
                CurrentDoorState.TopDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Top));
                CurrentDoorState.TopDoorMode =
                    LabXValueConverter.ToDoorMode(ConfigurationController.LinearDoorSettings.First(d => d.Identifier == DoorIdentifier.Top).DoorMode);
            }
        }

        /// <summary>
        /// Refreshes only the status of the door named in the event. Door modes and tare flags stay
        /// as the last full update left them.
        /// </summary>
        private void DoorServiceOnDoorStatusChanged(object sender, DoorStatusChangedEventArgs args)
        {
            switch (args.DoorIdentifier)
            {
                case DoorIdentifier.LeftOuter:
                    CurrentDoorState.LeftOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.LeftOuter));
                    break;
                case DoorIdentifier.RightOuter:
                    CurrentDoorState.RightOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.RightOuter));
                    break;
                case DoorIdentifier.LeftInner:
                    CurrentDoorState.LeftInnerDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.LeftInner));
                    break;
                case DoorIdentifier.RightInner:
                    CurrentDoorState.RightInnerDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.RightInner));
                    break;
                case DoorIdentifier.Top:
                    CurrentDoorState.TopDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Top));
                    break;
                default:
                    // An identifier outside the five known doors throws here, before any
                    // notification is sent.
                    throw new ArgumentOutOfRangeException("args");
            }

            // Pushes the whole shared state, not just the changed door, and does so synchronously
            // on the thread raising the door event.
            DataNotifier.SendOnDraftShieldStateChanged(new DraftShieldStateChangedNotification {DraftShieldState = CurrentDoorState});
        }

        /// <summary>
        /// A false result reports Status.Error instead of the expected status and sets the error
        /// flag. The answer goes straight to the notifier, not through the business worker.
        /// </summary>
        private void HandleDoorServiceCompleted(bool success, Status expectedStatus)
        {
            var answer = new OnDraftShieldOperationFinishedAnswer
            {
                IsErrorOnDraftShieldOperation = !success
            };

            FireDoorStatusChanged(this, success ? expectedStatus : Status.Error);

            DataNotifier.SendDraftShieldOperationFinished(answer);
        }

        private void HandleDoorServiceError(AsyncResult notCompletedResult, string failedCall)
        {
            try
            {
                // Rethrowing exposes the stored exception for logging. Only SpectraException is
                // caught, so any other type propagates out of this method before the event and
                // answer are sent.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException ex)
            {
                // Cancellations are not logged but are still reported below as an error outcome.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Error(StringHelper.Format("DoorService.{0} failed", failedCall), ex);
                }
            }

            FireDoorStatusChanged(this, Status.Error);

            DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer {IsErrorOnDraftShieldOperation = true});
        }

        /// <summary>
        /// Only the disposing path does any work. After it runs, DoorService and DataNotifier are
        /// null, so any later request fails with a NullReferenceException.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
                DoorService = null;
                DataNotifier = null;
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector that no finalization is needed for this instance once it
            // has been disposed.
            GC.SuppressFinalize(this);
        }
    }
}
