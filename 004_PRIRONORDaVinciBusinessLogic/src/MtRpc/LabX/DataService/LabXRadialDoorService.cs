/*
 * Connects LabX draft shield requests to one radial door through DoorService. OpenDraftShields and
 * CloseDraftShields choose a door action, record a pending expected status and command the door.
 * After Activate subscribes, each DoorStatusChanged event refreshes the shared CurrentDoorState,
 * pushes a state notification to LabX, and completes the pending request by firing the base status
 * event and sending an operation-finished answer. Requests that move nothing answer at once
 * through the business worker. Activate must run before any hardware-driven completion;
 * Deactivate, which Dispose also calls, unsubscribes.
 */
using System;
using System.Globalization;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.Door;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    internal class LabXRadialDoorService : LabXLinearDoorService
    {
        #region Private Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXRadialDoorService));

        /// <summary>
        /// Pending-operation markers: only whether they are null is ever checked, never their
        /// value. Non-null means a request is waiting for a door event, and they are cleared once a
        /// final status arrives.
        /// </summary>
        private Status? _expectedOpenStatus;
        private Status? _expectedCloseStatus;

        #endregion Private Fields

        #region Constructor

        public LabXRadialDoorService(
            IDoorService doorService, 
            ILabXDataNotifier dataNotifier,
            DoorsConfiguration.ILabXDoorAutomationConfigurationController configurationController, 
            IWorker businessWorker)
            : base(
                doorService, 
                dataNotifier, 
                configurationController, 
                businessWorker)
        {
        }

        #endregion Constructor

        #region Internal Properties

        /// <inheritdoc />
        internal override bool IsAutoDoorsEnabled => ConfigurationController.RadialDoorSettings.AutoDoorEnabled;

        #endregion

        #region Public Methods

        public override void OpenDraftShields(OpenDraftShieldRequest request)
        {
            Logger.Info("OpenDraftShields.");

            // Without an explicit configuration, the door to open comes from the action configured
            // for the TareZeroAddResult trigger.
            if (request.DrafShieldConfiguration == null)
            {
                DoorAutomationAction doorAction = ConfigurationController.RadialDoorSettings.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult);
                switch (doorAction)
                    {
                    // Plain Toggle opens the right side, the same as ToggleRight.
                    case DoorAutomationAction.Toggle:
                    case DoorAutomationAction.ToggleRight:
                        _expectedOpenStatus = Status.OpenRight;
                        DoorService.OpenRadialRight();
                        break;
                    case DoorAutomationAction.ToggleLeft:
                        _expectedOpenStatus = Status.OpenLeft;
                        DoorService.OpenRadialLeft();
                        break;
                    // Nothing moves here, so no expected status is set and later door events send
                    // no second answer. The finished answer is queued on the business worker
                    // instead.
                    case DoorAutomationAction.NoAction:
                        BusinessWorker.DoTask(delegate
                                              {
                                                  DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer());
                                              });
                        break;
                    default:
                        // Any other action value rejects the request with an exception.
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "DoorAutomationAction {0} is not valid", doorAction));
                    }
            }
            else
            {
                // Only the combination left = true, right = false, top = false opens the left
                // side.
                if (request.DrafShieldConfiguration.OpenLeftDoor && !request.DrafShieldConfiguration.OpenRightDoor && !request.DrafShieldConfiguration.OpenTopDoor)
                {
                    _expectedOpenStatus = Status.OpenLeft;
                    DoorService.OpenRadialLeft();
                }
                else if (!request.DrafShieldConfiguration.OpenLeftDoor && !request.DrafShieldConfiguration.OpenRightDoor && !request.DrafShieldConfiguration.OpenTopDoor)
                {
                    Logger.Info("OpenDraftShields: No doors to be opened.");

                    FireDoorStatusChanged(this, Status.Open);
                    BusinessWorker.DoTask(delegate
                                          {
                                              DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer());
                                          });
                }
                else
                {
                    _expectedOpenStatus = Status.OpenRight;
                    DoorService.OpenRadialRight();
                }
            }
        }

        public override void CloseDraftShields(CloseDraftShieldRequest parameters)
        {
            Logger.Info("CloseDraftShields.");

            // The current status is read first because a door that is already Closed or Disabled
            // must not be commanded.
            Status currentStatus = DoorService.GetDoorStatus(DoorIdentifier.Radial);
            // The door moves only if user configuration is ignored or the mode is Automated, and
            // the door is neither Closed nor Disabled. In every other case Closed is reported
            // without error and nothing moves.
            if ((!parameters.UseUserConfiguration || ConfigurationController.RadialDoorSettings.DoorMode == PRIRONOR.DaVinci.BusinessLogic.Door.AutomaticDoorMode.Automated) && currentStatus != Status.Closed && currentStatus != Status.Disabled)
            {
                // The expected status is set before Close() so that the status event completing
                // this request finds it set.
                _expectedCloseStatus = Status.Closed;
                DoorService.Close();
            }
            else
            {
                Logger.Info("CloseDraftShields: No doors to be closed.");

                // Reporting Closed keeps base-class listeners consistent even though no motion
                // took place.
                FireDoorStatusChanged(this, Status.Closed);
                BusinessWorker.DoTask(delegate
                {
                    OnDraftShieldOperationFinishedAnswer notify = new OnDraftShieldOperationFinishedAnswer
                    {
                        IsErrorOnDraftShieldOperation = false
                    };

                    DataNotifier.SendDraftShieldOperationFinished(notify);
                });
            }
        }

        /// <inheritdoc />
        public override GetDraftShieldStateReply GetDraftShieldState()
        {
            // Refreshes the state first so the reply reflects the live door status and the current
            // configuration.
            UpdateCurrentState();
            return new GetDraftShieldStateReply
            {
                DraftShieldState = CurrentDoorState
            };
        }

        public override void Activate()
        {
            // The state is filled completely before subscribing, so later events only need to
            // update the door positions.
            UpdateCurrentState();
            DoorService.DoorStatusChanged += DoorServiceOnDoorStatusChanged;
        }

        public override void Deactivate()
        {
            DoorService.DoorStatusChanged -= DoorServiceOnDoorStatusChanged;
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The left and right outer entries both mirror the single radial door status. The TareZero
        /// flags follow the configured action: ToggleLeft sets the left flag, ToggleRight sets the
        /// right flag, and plain Toggle sets neither, although OpenDraftShields then opens the
        /// right side.
        /// </summary>
        private void UpdateCurrentState()
        {
            // Left (First) door: set as the tare zero trigger door
            CurrentDoorState.IsLeftTareZeroResultActive = ConfigurationController.RadialDoorSettings.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) == DoorAutomationAction.ToggleLeft;
            CurrentDoorState.IsLeftOuterDoorControllable = true;
            CurrentDoorState.LeftOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Radial));
            CurrentDoorState.LeftOuterDoorMode = LabXValueConverter.ToDoorMode(ConfigurationController.RadialDoorSettings.DoorMode);
            CurrentDoorState.IsLeftInnerDoorControllable = false;
            CurrentDoorState.LeftInnerDoorState = DoorState.NotAvailable;
            CurrentDoorState.LeftInnerDoorMode = DoorMode.NotAvailable;

            // Right (Second) door: set as the tare zero trigger door
            CurrentDoorState.IsRightTareZeroResultActive = ConfigurationController.RadialDoorSettings.GetDoorAutomationActionForTrigger(DoorTrigger.TareZeroAddResult) == DoorAutomationAction.ToggleRight;
            CurrentDoorState.IsRightOuterDoorControllable = true;
            CurrentDoorState.RightOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Radial));
            CurrentDoorState.RightOuterDoorMode = LabXValueConverter.ToDoorMode(ConfigurationController.RadialDoorSettings.DoorMode);
            CurrentDoorState.IsRightInnerDoorControllable = false;
            CurrentDoorState.RightInnerDoorState = DoorState.NotAvailable;
            CurrentDoorState.RightInnerDoorMode = DoorMode.NotAvailable;

            // Top (Third) door - not available for radial door
            CurrentDoorState.IsTopTareZeroResultActive = false;
            CurrentDoorState.IsTopDoorControllable = false;
            CurrentDoorState.TopDoorState = DoorState.NotAvailable;
            CurrentDoorState.TopDoorMode = DoorMode.NotAvailable;
        }

        /// <summary>
        /// The state notification goes out before the completion checks. Both checks run on every
        /// event, so one event can finish a pending open and a pending close together.
        /// </summary>
        private void DoorServiceOnDoorStatusChanged(object sender, DoorStatusChangedEventArgs args)
        {
            UpdateRadialDoorState();

            DoorStatusChangedOpenRadialDoor(args);
            DoorStatusChangedCloseRadialDoor(args);
        }

        /// <summary>
        /// Only the two outer door states change here; every other field keeps the value
        /// UpdateCurrentState gave it.
        /// </summary>
        private void UpdateRadialDoorState()
        {
            CurrentDoorState.LeftOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Radial));
            CurrentDoorState.RightOuterDoorState = LabXValueConverter.ToDoorState(DoorService.GetDoorStatus(DoorIdentifier.Radial));

            DraftShieldStateChangedNotification notify = new DraftShieldStateChangedNotification
            {
                DraftShieldState = CurrentDoorState
            };
            DataNotifier.SendOnDraftShieldStateChanged(notify);
        }

        private void DoorStatusChangedOpenRadialDoor(DoorStatusChangedEventArgs eventArgs)
        {
            if (_expectedOpenStatus != null)
            {
                // These statuses end a pending open; any other status leaves the request pending.
                if (eventArgs.DoorStatus == Status.OpenLeft ||
                    eventArgs.DoorStatus == Status.OpenRight ||
                    eventArgs.DoorStatus == Status.Error ||
                    eventArgs.DoorStatus == Status.Closed)
                {
                    // A Closed result counts as failure for the base event. The LabX error flag
                    // below is set only for Status.Error, so Closed gives an Error event but an
                    // answer with the flag false.
                    bool error = eventArgs.DoorStatus == Status.Error || eventArgs.DoorStatus == Status.Closed;
                    FireDoorStatusChanged(this, error ? Status.Error : Status.Open);
                    // Cleared before the answer is sent so later events cannot complete the same
                    // request again.
                    _expectedOpenStatus = null;

                    OnDraftShieldOperationFinishedAnswer notify = new OnDraftShieldOperationFinishedAnswer
                    {
                        IsErrorOnDraftShieldOperation = eventArgs.DoorStatus == Status.Error
                    };
                    DataNotifier.SendDraftShieldOperationFinished(notify);
                }
            }
        }

        private void DoorStatusChangedCloseRadialDoor(DoorStatusChangedEventArgs eventArgs)
        {
            if (_expectedCloseStatus != null)
            {
                if (eventArgs.DoorStatus == Status.Closed ||
                    eventArgs.DoorStatus == Status.OpenLeft ||
                    eventArgs.DoorStatus == Status.OpenRight ||
                    eventArgs.DoorStatus == Status.Error)
                {
                    // The mirror image of the open case: an open result fires Error on the base
                    // event, but the LabX error flag is true only for Status.Error. For example,
                    // OpenLeft gives an Error event and an answer with the flag false.
                    bool error = eventArgs.DoorStatus == Status.Error || eventArgs.DoorStatus == Status.OpenLeft || eventArgs.DoorStatus == Status.OpenRight;
                    FireDoorStatusChanged(this, error ? Status.Error : Status.Closed);
                    _expectedCloseStatus = null;

                    OnDraftShieldOperationFinishedAnswer notify = new OnDraftShieldOperationFinishedAnswer
                    {
                        IsErrorOnDraftShieldOperation = eventArgs.DoorStatus == Status.Error
                    };
                    DataNotifier.SendDraftShieldOperationFinished(notify);
                }
            }
        }

        /// <summary>
        /// Only the disposing path does any work, and that work is unsubscribing from the door
        /// service.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Deactivate();
            }
        }

        #endregion Private Methods
    }
}
