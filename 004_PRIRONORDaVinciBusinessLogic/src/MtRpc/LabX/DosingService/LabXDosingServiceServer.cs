/*
 * Bridges LabX dosing RPC requests to the dosing hardware services by turning each request into a
 * trigger on a worker-driven state machine with the states Idle, Dosing, DosingLiftMoving and
 * RackMoving. Request handlers validate the input, store any request data in fields and queue a
 * trigger. The entry action of the target state then starts the asynchronous operation. Its
 * completion callback sends a result notification through the dosing notifier and queues a
 * matching finished trigger that returns the machine to Idle. Refused request triggers are
 * answered with a DeviceNotReady or DeviceError notification, and callbacks collected by CancelAll
 * fire on the next entry into Idle. Dosing head data changes and head disconnects arrive as events
 * and are forwarded to LabX as notifications.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.SampleChanger;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;
    using AsyncResult = PRIRONOR.DaVinci.Base.Threading.AsyncResult;
    using ILoadcell = PRIRONOR.DaVinci.Devices.Loadcell.ILoadcell;

    /// <summary>
    /// This class maps the LabX Dosing Rpc Service service contract to the Business Logic methods. It defines request handlers and
    /// implements the state machine of the LabX Service.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling")]
    public class LabXDosingServiceServer : BaseLabXServiceServer, ILabXDosingServiceServer, ILabXCancelProvider, IDisposable
    {
        /// <summary>
        /// Timeout, when waiting for the reservation to be granted.
        /// </summary>
        private const int ReservationTimeout = 5000;

        /// <summary>
        /// The dosing process executor
        /// </summary>
        private readonly ILabXDosingProcessExecutor _dosingProcessExecutor;

        /// <summary>
        /// The dosing lift service object.
        /// </summary>
        private readonly IDosingLiftService _dosingLiftService;

        /// <summary>
        /// The dosing module service object.
        /// </summary>
        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// The door automation service object
        /// </summary>
        private readonly IDoorAutomationService _doorAutomationService;

        /// <summary>
        /// The dosing notifier.
        /// </summary>
        private readonly ILabXDosingNotifier _dosingNotifier;

        /// <summary>
        /// The dosing heads service to get/set the dosing head configuration
        /// </summary>
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;

        /// <summary>
        /// The processor which builds and maintains the pump pressure.
        /// </summary>
        private readonly ILabXDosingBuildPumpPressureProcessor _buildPumpPressureProcessor;

        /// <summary>
        /// The executor of the process of moving a rack out of the way.
        /// </summary>
        private readonly ILabXDosingMoveRackExecutor _moveRackExecutor;

        /// <summary>
        /// Creates dosing processes.
        /// </summary>
        private readonly LabXDosingProcessCreator _dosingProcessCreator;

        /// <summary>
        /// The sample changer service.
        /// </summary>
        private readonly ISampleChangerService _sampleChangerService;

        /// <summary>
        /// The dosing head disconnect listener.
        /// </summary>
        private readonly ILabXDosingHeadDisconnectListener _headDisconnectListener;

        /// <summary>
        /// Flag to determine whether resources were properly disposed or not.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// The state machine of the LabX service.
        /// </summary>
        private WorkerStateMachine<InternalLabXDosingState, Trigger> _stateMachine;

        /// <summary>
        /// The reservation ids of the reservations.
        /// </summary>
        private Guid _reservationIdDosingLift;

        /// <summary>
        /// The start dosing parameters.
        /// </summary>
        private StartDosingRequest _startDosingParameters;

        /// <summary>
        /// The move rack parameters.
        /// </summary>
        private MoveRackRequest _moveRackParameters;

        /// <summary>
        /// A Action delegate of completion of CancelAll process to be invoked on its completion.
        /// </summary>
        private Action _cancelAllCompletedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXDosingServiceServer" /> class.
        /// </summary>
        /// <param name="dosingProcessExecutor">The dosing process executor.</param>
        /// <param name="moveRackExecutor">The rack moving executor.</param>
        /// <param name="dosingLiftService">The dosing lift service.</param>
        /// <param name="dosingModuleService">The dosing module service.</param>
        /// <param name="dosingNotifier">The notifier for dosing or dosing head events.</param>
        /// <param name="dosingHeadConfigurationService">The dosing heads service to get/set the dosing head configuration</param>
        /// <param name="doorAutomationService">The door automation service</param>
        /// <param name="sampleChangerService">The sample changer service.</param>
        /// <param name="businessWorker">The business worker.</param>
        /// <param name="dosingProcessFactory">The dosing process factory.</param>
        /// <param name="powderDosingHeadDataService">The powder service data</param>
        /// <param name="liquidDosingHeadDataService">The liquid service data</param>
        /// <param name="staticDetectionService">The static detection service.</param>
        /// <param name="levelingMonitor">The leveling monitor</param>
        /// <param name="pumpService">The pump service.</param>
        /// <param name="disconnectListener">The dosing head disconnect listener</param>
        /// <param name="loadcell">Loadcell implementation</param>
        /// <param name="loadcellSettings">Loadcell settings</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling")]
        public LabXDosingServiceServer(
            ILabXDosingProcessExecutor dosingProcessExecutor,
            ILabXDosingMoveRackExecutor moveRackExecutor,
            IDosingLiftService dosingLiftService,
            IDosingModuleService dosingModuleService,
            ILabXDosingNotifier dosingNotifier,
            IDosingHeadConfigurationService dosingHeadConfigurationService,
            IDoorAutomationService doorAutomationService,
            ISampleChangerService sampleChangerService,
            IWorker businessWorker,
            IDosingProcessFactory dosingProcessFactory,
            IPowderDosingHeadDataService powderDosingHeadDataService,
            ILiquidDosingHeadDataService liquidDosingHeadDataService,
            IStaticDetectionService staticDetectionService,
            ILevelingMonitor levelingMonitor,
            IPumpService pumpService,
            ILabXDosingHeadDisconnectListener disconnectListener,
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings)
        {
            // Only the dependencies used after construction are kept in fields; each is
            // null-checked here so that a missing one fails at construction rather than at the
            // first request that needs it.
            _dosingProcessExecutor = ParameterHelper.ThrowIfNull(dosingProcessExecutor, "dosingProcessExecutor");
            _moveRackExecutor = ParameterHelper.ThrowIfNull(moveRackExecutor, "moveRackExecutor");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingNotifier = ParameterHelper.ThrowIfNull(dosingNotifier, "dosingNotifier");
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(
                dosingHeadConfigurationService,
                "dosingHeadConfigurationService");
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            // These dependencies are checked but not stored. The business worker only drives the
            // state machine, and the other services are handed to the pump pressure processor and
            // the process creator below.
            ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            ParameterHelper.ThrowIfNull(dosingProcessFactory, "dosingProcessFactory");
            ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            ParameterHelper.ThrowIfNull(staticDetectionService, "staticDetectionService");
            ParameterHelper.ThrowIfNull(levelingMonitor, "levelingMonitor");
            ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _headDisconnectListener = ParameterHelper.ThrowIfNull(disconnectListener, "disconnectListener");
            ParameterHelper.ThrowIfNull(loadcell, "ILoadcell");
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            // The processor owns the pump pressure work. DoBuildPumpPressure runs it whenever a
            // BuildPumpPressure trigger enters Idle, DosingLiftMoving or RackMoving.
            _buildPumpPressureProcessor = new LabXDosingBuildPumpPressureProcessor(pumpService, liquidDosingHeadDataService);

            // Both subscriptions are undone in Dispose. The handlers forward head data changes to
            // LabX and cancel a running dosing process when the head is disconnected.
            _dosingHeadConfigurationService.DosingHeadUserDataChanged += OnDosingHeadUserDataChanged;
            _headDisconnectListener.HeadDisconnect += OnDosingHeadDisconnected;

            // The creator checks the dosing prerequisites and builds the concrete dosing process
            // for DoDosing from the request stored in _startDosingParameters.
            _dosingProcessCreator = new LabXDosingProcessCreator(
                _dosingModuleService,
                staticDetectionService,
                powderDosingHeadDataService,
                liquidDosingHeadDataService,
                dosingProcessFactory,
                levelingMonitor,
                loadcell,
                loadcellSettings);

            // The state machine is created last, so every field that its guards and entry actions
            // read is already set.
            CreateStateMachine(businessWorker);
        }

        /// <summary>
        /// Creates the state machine with all its states and transitions.
        /// </summary>
        /// <param name="worker">The worker.</param>
        private void CreateStateMachine(IWorker worker)
        {
            // The current state lives in this local, which the getter and setter lambdas capture,
            // so only the state machine reads or changes it. It starts in Idle.
            var state = InternalLabXDosingState.Idle;
            // Idle always accepts Dose. It accepts GoHome and GoSafePos only while the dosing lift
            // is available, and MoveRack only while the sample changer is ready. Each busy state
            // returns to Idle only on its own finished trigger. Every state re-enters itself on
            // Cancel, and every state except Dosing re-enters on BuildPumpPressure, so the
            // matching entry action runs without leaving the state.
            _stateMachine = new WorkerStateMachine<InternalLabXDosingState, Trigger>(
                worker,
                () => state,
                newState => state = newState);

            // Without this handler, a trigger that the current state does not permit, such as
            // MoveRack while dosing, would get no answer. The handler turns it into a result
            // notification for LabX.
            _stateMachine.OnUnhandledTrigger(OnUnhandledTriggerAction);

            //// state 'Idle'
            _stateMachine.Configure(InternalLabXDosingState.Idle)
                .Permit(Trigger.Dose, InternalLabXDosingState.Dosing)
                .PermitIf(Trigger.GoHome, InternalLabXDosingState.DosingLiftMoving, () => _dosingLiftService.IsAvailable)
                .PermitIf(Trigger.GoSafePos, InternalLabXDosingState.DosingLiftMoving, () => _dosingLiftService.IsAvailable)
                .PermitIf(Trigger.MoveRack, InternalLabXDosingState.RackMoving, () => _sampleChangerService.IsReady)
                .PermitReentry(Trigger.BuildPumpPressure)
                .PermitReentry(Trigger.Cancel)
                .OnEntryFrom(Trigger.BuildPumpPressure, DoBuildPumpPressure)
                .OnEntry(InvokePendingCancelAllCompletedCallback);

            //// state 'Dosing process active'
            _stateMachine.Configure(InternalLabXDosingState.Dosing)
                .Permit(Trigger.DosingFinished, InternalLabXDosingState.Idle)
                .PermitReentry(Trigger.Cancel)
                .OnEntryFrom(Trigger.Cancel, DoCancelDosingProcess)
                .OnEntryFrom(Trigger.Dose, DoDosing);

            //// state 'Dose head moving'
            _stateMachine.Configure(InternalLabXDosingState.DosingLiftMoving)
                    .Permit(Trigger.LiftMoveFinished, InternalLabXDosingState.Idle)
                    .PermitReentry(Trigger.Cancel)
                    .PermitReentry(Trigger.BuildPumpPressure)
                .OnEntryFrom(Trigger.GoHome, DoGoHome)
                .OnEntryFrom(Trigger.GoSafePos, DoGoSafePos)
                .OnEntryFrom(Trigger.Cancel, DoCancelDosingLiftMovement)
                .OnEntryFrom(Trigger.BuildPumpPressure, DoBuildPumpPressure);

            //// state 'Rack moving'
            _stateMachine.Configure(InternalLabXDosingState.RackMoving)
                .Permit(Trigger.RackMoveFinished, InternalLabXDosingState.Idle)
                .PermitReentry(Trigger.Cancel)
                .PermitReentry(Trigger.BuildPumpPressure)
                .OnEntryFrom(Trigger.Cancel, DoCancelRackMovement)
                .OnEntryFrom(Trigger.BuildPumpPressure, DoBuildPumpPressure)
                .OnEntryFrom(Trigger.MoveRack, DoMoveRack);
        }

        /// <summary>
        /// Invoked when an unhandled event is fired.
        /// When receiving a Dosing_Move_Rack_Out / MoveDosingHead request, but the dosing lift
        /// is not available / the sample changer is not ready, we have done so far,
        /// in both cases MoveDosingHeadResultState and MoveRackResultState were set to
        /// 'Device not ready'. Now this implementation returns 'Device error' in all other
        /// error cases, so that the 'Device not ready' can be showned to the customer.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="trigger">The trigger.</param>
        private void OnUnhandledTriggerAction(InternalLabXDosingState state, Trigger trigger)
        {
            // The Idle checks come first because only Idle has guarded transitions. A MoveRack
            // refused there because the sample changer is not ready, or a GoHome or GoSafePos
            // refused because the lift is unavailable, is reported as DeviceNotReady rather than
            // DeviceError.
            if (state == InternalLabXDosingState.Idle)
            {
                //// Only the MoveRackResultState.DeviceNotReady is an indicator for an unavailable
                //// device. So it needs to be checked explicitly here and still return the
                //// the seemingly more accurate MoveRackResultState.DeviceError in other failure cases.
                if (trigger == Trigger.MoveRack && !_sampleChangerService.IsReady)
                {
                    _moveRackExecutor.SendNotification(MoveRackResultState.DeviceNotReady, -1, false);
                    return;
                }

                // Any other trigger refused in Idle also ends here while the lift is unavailable,
                // and it gets a move dosing head DeviceNotReady answer.
                if (!_dosingLiftService.IsAvailable)
                {
                    SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.DeviceNotReady);
                    return;
                }
            }
            
            // Triggers refused in a busy state get DeviceError. For example, a MoveRack queued
            // while the machine is in Dosing skips the Idle block and answers MoveRack DeviceError
            // with position -1. Dose and BuildPumpPressure are reported through the move dosing
            // head notification as well.
            switch (trigger)
            {
                case Trigger.Dose:
                case Trigger.BuildPumpPressure:
                case Trigger.GoHome:
                case Trigger.GoSafePos:
                    SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.DeviceError);
                    break;
                case Trigger.MoveRack:
                    _moveRackExecutor.SendNotification(MoveRackResultState.DeviceError, -1, false);
                    break;
                // Finished and Cancel triggers that no state accepts are only logged, since they
                // carry no request to answer.
                default:
                    Log.DebugFormat("Unhandled Trigger: currentState={0}, trigger={1}", state, trigger);
                    break;
            }
        }

        /// <summary>
        /// Builds the pump pressure and triggers the pressure is build if pressure builder is running.
        /// </summary>
        private void DoBuildPumpPressure()
        {
            // The state is re-entered rather than left, so a lift or rack movement in progress is
            // not interrupted by building pressure.
            _buildPumpPressureProcessor.Execute();
        }

        /// <summary>
        /// Moves the rack away asynchronously.
        /// </summary>
        private void DoMoveRack()
        {
            // DoMoveRack uses the request that MoveRack stored before queuing the trigger. The
            // executor is handed TriggerRackMoveFinished as its completion callback, which brings
            // the machine back to Idle.
            _moveRackExecutor.Execute(_moveRackParameters, TriggerRackMoveFinished);
        }

        /// <summary>
        /// Triggers the trigger that the rack moving is finished.
        /// </summary>
        private void TriggerRackMoveFinished()
        {
            // The trigger is queued like every other trigger in this class, so the worker
            // processes it in order with other pending triggers instead of inside the executor's
            // callback.
            _stateMachine.QueueTrigger(Trigger.RackMoveFinished);
        }

        /// <summary>
        /// Cancels the rack movement.
        /// </summary>
        private void DoCancelRackMovement()
        {
            // Cancel failures are logged and swallowed so the exception does not propagate out of
            // the Cancel reentry. The machine stays in RackMoving until RackMoveFinished is
            // queued.
            try
            {
                _moveRackExecutor.Cancel();
            }
            catch (SpectraOperationRefusedException failure)
            {
                Log.Error("Cancel rack movement failed.", failure);
            }
            catch (InvalidOperationException invalidOpFailure)
            {
                Log.Error("Cancel rack movement failed.", invalidOpFailure);
            }
        }

        /// <summary>
        /// Does the go home.
        /// </summary>
        private void DoGoHome()
        {
            // A lift that is already at home needs no reservation. LabX gets NoMovementNeeded, and
            // the finished trigger returns the machine to Idle straight away.
            if (_dosingLiftService.IsInHomePosition())
            {
                SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.NoMovementNeeded);
                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                return;
            }

            // The lift is reserved first. The granted id is kept in _reservationIdDosingLift so
            // that a Cancel arriving during the move can reach it through
            // DoCancelDosingLiftMovement.
            _dosingLiftService.Reserve(
                ReservationTimeout,
                reservationResult =>
                reservationResult.HandleWithNotCompleted(
                    reservationCompletedResult =>
                        {
                            _reservationIdDosingLift = reservationCompletedResult.Result;

                            try
                            {
                                // The doors are moved for pressure equalization before the lift
                                // moves and reverted after it finishes. A door failure is only
                                // logged and does not stop the lift movement.
                                _doorAutomationService.MoveDoorsForPressureEqualization(true);
                            }
                            catch (SpectraException failure)
                            {
                                Log.Error("DoGoHome(): DoorAutomationService call failed.", failure);
                            }

                            _dosingLiftService.GoToHomePosition(
                                _reservationIdDosingLift,
                                gotoPositionResult =>
                                    {
                                        try
                                        {
                                            _doorAutomationService.RevertDoorMovementsForPressureEqualization();
                                        }
                                        catch (SpectraException failure)
                                        {
                                            Log.Error("DoGoHome(): DoorAutomationService call failed.", failure);
                                        }

                                        // The reservation is released and the id cleared before
                                        // the result is evaluated. From this point a Cancel does
                                        // nothing, and the lift is already free when the result
                                        // handling below runs.
                                        _dosingLiftService.Release(_reservationIdDosingLift);
                                        _reservationIdDosingLift = Guid.Empty;

                                        gotoPositionResult.HandleWithNotCompleted(
                                        gotoPositionCompletedResult =>
                                        {
                                            // ManualDecouple is answered with NoMovementNeeded and
                                            // returns before the try, so the finally block below
                                            // never queues a second finished trigger for it.
                                            if (gotoPositionResult.Result == DosingLiftResult.ManualDecouple)
                                            {
                                                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                                SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.NoMovementNeeded);
                                                DecoupleHead();
                                                return;
                                            }

                                            try
                                            {
                                                // The position is read after the reservation was
                                                // released. A refused read is caught below and
                                                // treated as a failed move with a decouple.
                                                var vialPosition = _dosingLiftService.GetCurrentPosition();
                                                // Positions below 2 count as already home. For
                                                // example, position 1 gives NoMovementNeeded
                                                // whatever the lift returned, while position 5
                                                // reports Success or DeviceError from the lift
                                                // result. The head is decoupled in every case except
                                                // a successful move.
                                                if (vialPosition < 2)
                                                {
                                                    SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.NoMovementNeeded);
                                                    DecoupleHead();
                                                }
                                                else
                                                {
                                                    switch (gotoPositionResult.Result)
                                                    {
                                                        case DosingLiftResult.Success:
                                                            SendOnMoveDosingHeadCompleted(
                                                            MoveDosingHeadResultState.Success);
                                                            break;
                                                        default:
                                                            SendOnMoveDosingHeadCompleted(
                                                            MoveDosingHeadResultState.DeviceError);
                                                            DecoupleHead();
                                                            break;
                                                    }
                                                }
                                            }
                                            catch (SpectraOperationRefusedException failure)
                                            {
                                                Log.Error("MoveDosingHead failed.", failure);
                                                SendOnMoveDosingHeadCompleted(
                                                    MoveDosingHeadResultState.DeviceError);
                                                DecoupleHead();
                                            }
                                            finally
                                            {
                                                // Queuing the trigger in finally makes the machine
                                                // leave DosingLiftMoving even when reading the
                                                // position throws an exception other than the
                                                // refused one.
                                                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                            }
                                        },
                                        notCompletedResult =>
                                            {
                                                try
                                                {
                                                    // The exception is rethrown so the typed catches
                                                    // below can choose the answer. Refused and timed-out
                                                    // moves both become DeviceError followed by a
                                                    // decouple, and any other exception still queues the
                                                    // finished trigger through finally.
                                                    notCompletedResult.RethrowException();
                                                }
                                                catch(SpectraOperationRefusedException failure)
                                                {
                                                    Log.Error("MoveDosingHead failed.", failure);
                                                    _reservationIdDosingLift = Guid.Empty;
                                                    SendOnMoveDosingHeadCompleted(
                                                        MoveDosingHeadResultState.DeviceError);
                                                    DecoupleHead();
                                                }
                                                catch(SpectraTimeoutException timeoutFailure)
                                                {
                                                    Log.Error(
                                                        "Go to home position call has timed out, MoveDosingHead failed.",
                                                        timeoutFailure);
                                                    _reservationIdDosingLift = Guid.Empty;
                                                    SendOnMoveDosingHeadCompleted(
                                                        MoveDosingHeadResultState.DeviceError);
                                                    DecoupleHead();
                                                }
                                                finally
                                                {
                                                    _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                                }
                                            });
                                });
                        }, 
                        notCompletedResult =>
                        {
                            // If the lift cannot be reserved, nothing has moved. The id is
                            // cleared, the machine returns to Idle, and LabX gets DeviceError
                            // before the failure is logged.
                            _reservationIdDosingLift = Guid.Empty;
                            _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                            SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.DeviceError);
                            
                            HandleNotCompleted(notCompletedResult, "Decouple head failed.");
                        }));
        }

        /// <summary>
        /// Decouples the head from the module.
        /// </summary>
        private void DecoupleHead()
        {
            // Decoupling is skipped when the module already reports NotCoupled. Otherwise the
            // module is reserved with the same timeout as the lift, the head is decoupled, and the
            // reservation is released whatever the decouple result.
            if (_dosingModuleService.GetCouplingStatus() != CouplingStatus.NotCoupled)
            {
                _dosingModuleService.Reserve(
                    ReservationTimeout,
                    reservationResult =>
                        {
                            reservationResult.HandleWithNotCompleted(
                                completedResult =>
                                {
                                    // This reservation id is local, unlike the lift id, so
                                    // DoCancelDosingLiftMovement has no way to cancel a decouple
                                    // in progress.
                                    var reservationId = completedResult.Result;
                                    _dosingModuleService.DecoupleHead(
                                    reservationId,
                                    decoupleResult =>
                                        {
                                            _dosingModuleService.Release(reservationId);
                                            reservationId = Guid.Empty;

                                            //// here we do not need to send any notification, because the Dosing Head movement is
                                            //// already completed at this point so that the notification has been sent before. The error state
                                            //// will only be sent in the event of any failure.
                                            decoupleResult.HandleWithNotCompleted(decoupledResult => { }, 
                                                                                  notDecoupledResult =>
                                                                                    HandleNotCompleted(
                                                                                      notDecoupledResult, 
                                                                                      "Decouple head failed."));
                                        });
                                },
                                notCompletedResult => HandleNotCompleted(notCompletedResult, "Reservation failed."));
                        });
            }
        }
        
        /// <summary>
        /// Does the cancel dosing process.
        /// </summary>
        private void DoCancelDosingProcess()
        {
            // When the executor reports ProcessCanceled, this method queues nothing. The return to
            // Idle is left to a later DosingFinished, such as the one queued by the completion
            // callback in DoDosing.
            if (_dosingProcessExecutor.CancelDosingProcess()
                != CancelProcessResult.ProcessCanceled)
            {
                _stateMachine.QueueTrigger(Trigger.DosingFinished); //// in fail case the process cannot finished later
            }
        }

        /// <summary>
        /// Cancels the dosing lift movement.
        /// </summary>
        private void DoCancelDosingLiftMovement()
        {
            // An empty id means no lift reservation is held, either because it has not been
            // granted yet or because the movement callback already released it. The cancel is then
            // skipped, and the running GoHome or GoSafePos flow finishes normally.
            if (_reservationIdDosingLift != Guid.Empty)
            {
                try
                {
                    // After a successful cancel the reservation stays held, and the movement's
                    // completion callback releases it and queues LiftMoveFinished.
                    _dosingLiftService.Cancel(_reservationIdDosingLift);
                }
                catch (SpectraOperationRefusedException failure)
                {
                    // A refused or invalid cancel releases the reservation here and clears the id,
                    // so a further Cancel skips the lift.
                    Log.Error("Cancel dosing lift movement failed.", failure);
                    _dosingLiftService.Release(_reservationIdDosingLift);
                    _reservationIdDosingLift = Guid.Empty;
                }
                catch (InvalidOperationException invalidOpFailure)
                {
                    Log.Error("Cancel dosing lift movement failed.", invalidOpFailure);
                    _dosingLiftService.Release(_reservationIdDosingLift);
                    _reservationIdDosingLift = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Moves the dosing head in safe position.
        /// </summary>
        private void DoGoSafePos()
        {
            // Moving to the safe position is done by a vial detection run on the reserved lift.
            // The flow follows DoGoHome but never decouples the head, and it reports a blocked
            // lift separately.
            _dosingLiftService.Reserve(
                ReservationTimeout,
                reservationResult =>
                reservationResult.HandleWithNotCompleted(
                    reservationCompletedResult =>
                    {
                        _reservationIdDosingLift = reservationCompletedResult.Result;

                         try
                          {
                              _doorAutomationService.MoveDoorsForPressureEqualization(true);
                          }
                          catch (SpectraException failure)
                          {
                              Log.Error("DoGoSafePos(): DosingAutomationService call failed.", failure);
                          }

                        _dosingLiftService.DetectVial(
                            _reservationIdDosingLift,
                            detectVialResult =>
                            {
                                // The reservation is released before the result is inspected, so
                                // the lift is free again even on failure, and a Cancel arriving
                                // after this point is skipped because the id is empty.
                                _dosingLiftService.Release(_reservationIdDosingLift);
                                _reservationIdDosingLift = Guid.Empty;

                                detectVialResult.HandleWithNotCompleted(
                                    detectVialCompletedResult =>
                                        {
                                            try
                                            {
                                                _doorAutomationService.RevertDoorMovementsForPressureEqualization();
                                            }
                                            catch (SpectraException failure)
                                            {
                                                Log.Error("DoGoSafePos(): DosingAutomationService call failed.", failure);
                                            }

                                        // ManualDecouple and Blocked return before the try, so
                                        // each queues exactly one LiftMoveFinished and answers
                                        // NoMovementNeeded or LiftBlocked.
                                        if (detectVialResult.Result.DosingLiftResult == DosingLiftResult.ManualDecouple)
                                        {
                                            _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                            SendOnMoveDosingHeadCompleted(
                                                MoveDosingHeadResultState.NoMovementNeeded);
                                            return;
                                        }

                                        if (detectVialResult.Result.DosingLiftResult == DosingLiftResult.Blocked)
                                        {
                                            _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                            SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.LiftBlocked);
                                            return;
                                        }

                                            try
                                            {
                                                var vialPosition = _dosingLiftService.GetCurrentPosition();
                                                var maximumPosition = _dosingLiftService.GetMaximumPosition();

                                                // A position within two of the maximum counts as
                                                // already safe. With a maximum of 60, position 58
                                                // gives NoMovementNeeded whatever the result, while
                                                // position 57 reports Success or DeviceError from
                                                // the lift result.
                                                if (vialPosition >= (maximumPosition - 2))
                                                {
                                                    SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.NoMovementNeeded);
                                                }
                                                else
                                                {
                                                    switch (detectVialResult.Result.DosingLiftResult)
                                                    {
                                                        case DosingLiftResult.Success:
                                                            SendOnMoveDosingHeadCompleted(
                                                                MoveDosingHeadResultState.Success);
                                                            break;
                                                        default:
                                                            SendOnMoveDosingHeadCompleted(
                                                                MoveDosingHeadResultState.DeviceError);
                                                            break;
                                                    }
                                                }
                                            }
                                            catch (SpectraOperationRefusedException failure)
                                            {
                                                Log.Error("Failed to detect vial, failed in MoveDosingHead.", failure);
                                                SendOnMoveDosingHeadCompleted(
                                                    MoveDosingHeadResultState.DeviceError);
                                            }
                                            finally
                                            {
                                                // This ensures the machine returns to Idle for every
                                                // outcome of the position check.
                                                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                            }
                                        }, 
                                    failedResult =>
                                        {
                                            try
                                            {
                                                // The exception is rethrown to pick the answer by
                                                // type. Refused and timed-out vial detections both
                                                // answer DeviceError, and the finally block still
                                                // returns the machine to Idle.
                                                failedResult.RethrowException();
                                            }
                                            catch(SpectraOperationRefusedException failure)
                                            {
                                                Log.Error("Failed to detect vial, failed in MoveDosingHead.", failure);
                                                _reservationIdDosingLift = Guid.Empty;
                                                SendOnMoveDosingHeadCompleted(
                                                    MoveDosingHeadResultState.DeviceError);
                                            }
                                            catch(SpectraTimeoutException timeoutFailure)
                                            {
                                                Log.Error("Vial detection call has timed out, failed in MoveDosingHead.",
                                                          timeoutFailure);
                                                _reservationIdDosingLift = Guid.Empty;
                                                SendOnMoveDosingHeadCompleted(
                                                    MoveDosingHeadResultState.DeviceError);
                                            }
                                            finally
                                            {
                                                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                                            }
                            });
                            });
            
            }, notCompletedResult =>
                {
                // A failed reservation means nothing has moved, so the machine returns to Idle
                // with DeviceError and the failure is logged.
                _reservationIdDosingLift = Guid.Empty;
                _stateMachine.QueueTrigger(Trigger.LiftMoveFinished);
                SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState.DeviceError);
                HandleNotCompleted(notCompletedResult, "Dosing Lift reservation failed.");
                }));
        }

        /// <summary>
        /// Performs the dosing process (powder, liquid or skorpion dosing process.)
        /// </summary>
        private void DoDosing()
        {
            // Prerequisites are checked first. The callback receives the start result state
            // together with the substance data, target weight and tolerances derived from the
            // request.
            _dosingProcessCreator.CheckPrerequisites(
                _startDosingParameters,
                (resultState, substanceData, targetWeight, lowerTolerance, upperTolerance) =>
                {
                    // The executor is configured from the request before any process is created,
                    // so these settings are in place for the process started below.
                    _dosingProcessExecutor.InstructionLines = _startDosingParameters.VialPlacementInstructionLines;
                    _dosingProcessExecutor.SmartTracConfiguration = _startDosingParameters.SmartTrac;
                    _dosingProcessExecutor.SubstanceData = substanceData;
                    _dosingProcessExecutor.StaticDetectData = _startDosingParameters.StaticDetect;
                    _dosingProcessExecutor.VialPlacementEnabled = _startDosingParameters.VialPlacementEnabled;

                    var dosingStartAnswer = new StartDosingAnswer { ResultState = resultState };

                    // -1 stands for no sample changer position. It is sent with the completed
                    // notification unless a rack is present and the changer reports a valid vial
                    // position.
                    var sampleChangerPosition = -1;

                    var isSampleChangerConnected = false;

                    try
                    {
                        // A SpectraException while querying the changer is swallowed and treated
                        // as not connected, so a changer fault does not prevent the dosing.
                        isSampleChangerConnected = _sampleChangerService.IsSampleChangerAvailable &&
                                                   _sampleChangerService.GetStatus() ==
                                                   SampleChangerStatus.RackAvailable;
                    }
                    catch (SpectraException)
                    { }

                    if (isSampleChangerConnected &&
                        _sampleChangerService.GetCurrentPosition().Status == SampleChangerVialPositionStatus.Valid)
                    {
                        // The position is read once, at start, and the completion callback below
                        // reports this same value.
                        sampleChangerPosition = _sampleChangerService.GetCurrentPosition().Position;
                    }

                    if (resultState == DosingStartResultState.Ok)
                    {          
                        // Only an Ok prerequisite result creates and runs a process. The started
                        // notification goes out through the executor's start callback, and the
                        // completion callback adds the changer position, reports completion and
                        // returns the machine to Idle.
                        var process = _dosingProcessCreator.CreateDosingProcess(_startDosingParameters);

                        _dosingProcessExecutor.ExecuteDosingProcess(
                            process,
                        () =>
                        {
                            _dosingNotifier.SendOnDosingStarted(dosingStartAnswer);
                        },
                            processCompletedNotification =>
                            {
                                processCompletedNotification.SampleChangerPosition = sampleChangerPosition;

                                _dosingNotifier.SendOnDosingCompleted(processCompletedNotification);
                                _stateMachine.QueueTrigger(Trigger.DosingFinished);
                            });
                    }
                    else
                    {
                        // A rejected start is answered at once with the failing result state in
                        // the started notification, and no completed notification follows from
                        // here.
                        _dosingNotifier.SendOnDosingStarted(dosingStartAnswer);

                        _stateMachine.QueueTrigger(Trigger.DosingFinished); //// otherwise the process cannot finished later
                    }
                });
        }

        /// <summary>
        /// Sends the move dosing head notification.
        /// </summary>
        /// <param name="resultState">State of the result.</param>
        private void SendOnMoveDosingHeadCompleted(MoveDosingHeadResultState resultState)
        {
            // Every move dosing head answer goes through this notification with only the result
            // state set, including the answers for refused Dose and BuildPumpPressure triggers.
            var notification = new MoveDosingHeadCompletedNotification
            {
                ResultState = resultState
            };
            _dosingNotifier.SendOnMoveDosingHeadCompleted(notification);
        }

        /// <summary>
        /// Starts a dosing process; the position parameters are checked first, the answer comes
        /// with the dosing started and dosing completed notifications.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void StartDosing(StartDosingRequest parameters)
        {
            // Validation runs before the trigger is queued, so an invalid request throws and no
            // Dose trigger is queued. Precision is checked before range.
            InvokeWithLog(
                "StartDosing",
                null,
                () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    CheckPositionParameterPrecision(parameters);
                    CheckPositionParameterRange(parameters);
                    // The request is stored for DoDosing, the entry action of Dosing. The Dose
                    // trigger itself is accepted only in Idle, and in any other state it is
                    // answered through OnUnhandledTriggerAction.
                    _startDosingParameters = parameters;
                    _stateMachine.QueueTrigger(Trigger.Dose);
                });
        }

        /// <summary>
        /// Moves the dosing head to its home or its safe position; the answer comes with the move
        /// dosing head completed notification.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void MoveDosingHead(MoveDosingHeadPositionRequest parameters)
        {
            InvokeWithLog(
                "MoveDosingHead",
                null,
                () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    // Any position other than SafePos maps to GoHome. Both triggers are accepted
                    // only in Idle while the lift is available.
                    _stateMachine.QueueTrigger(parameters.Position == MoveDosingHeadPosition.SafePos ? Trigger.GoSafePos : Trigger.GoHome);
                });
        }

        /// <summary>
        /// Moves the rack out of the way; the answer comes with the move rack completed notification.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void MoveRack(MoveRackRequest parameters)
        {
            InvokeWithLog(
                "MoveRack",
                null,
                () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    // The request is stored for DoMoveRack, which runs as the entry action of
                    // RackMoving. The trigger is accepted only in Idle while the sample changer is
                    // ready.
                    _moveRackParameters = parameters;
                    _stateMachine.QueueTrigger(Trigger.MoveRack);
                });
        }

        /// <summary>
        /// Builds the pump pressure and triggers the pressure is build if pressure builder is running.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void BuildPumpPressure()
        {
            // BuildPumpPressure is accepted in every state except Dosing, where it is refused and
            // answered with a move dosing head DeviceError.
            InvokeWithLog(
                "BuildPumpPressure",
                null,
                () => _stateMachine.QueueTrigger(Trigger.BuildPumpPressure));
        }

        /// <summary>
        /// Cancels all running devices.
        /// </summary>
        /// <param name="completedCallback">Pass the flow control to the callback.</param>
        public void CancelAll(Action completedCallback)
        {
            // Callbacks are combined, so several CancelAll calls made before the machine reaches
            // Idle are each invoked once on that entry. If the machine is already Idle, Cancel
            // re-enters Idle and the callback fires at once. In a busy state it fires after the
            // cancelled operation queues its finished trigger.
            _cancelAllCompletedCallback += completedCallback;
            _stateMachine.QueueTrigger(Trigger.Cancel);
        }

        /// <summary>
        /// Invokes the pending cancel all completed callback.
        /// </summary>
        private void InvokePendingCancelAllCompletedCallback()
        {
            // The callback is cleared after invoking, so each CancelAll callback runs only once,
            // even though this runs on every entry into Idle, including those not caused by a
            // cancel.
            _cancelAllCompletedCallback.InvokeIfNotNull();
            _cancelAllCompletedCallback = null;
        }

        /// <summary>
        /// Dispose as defined by IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose as defined by IDisposable.
        /// </summary>
        /// <param name="dispose">Indicates wheater to perform managed resources clean up or not.</param>
        private void Dispose(bool dispose)
        {
            // The flag makes repeated Dispose calls no-ops. Dispose(false) does nothing, because
            // only event subscriptions and the state machine are cleaned up.
            if (dispose && !_disposed)
            {
                _disposed = true;
                // Unsubscribing first stops head events from reaching the state machine once it is
                // disposed.
                _dosingHeadConfigurationService.DosingHeadUserDataChanged -= OnDosingHeadUserDataChanged;
                _headDisconnectListener.HeadDisconnect -= OnDosingHeadDisconnected;
                _stateMachine.Dispose();
            }
        }

        /// <summary>
        /// Checks if the parameter 'DosingPositionInMillimeter' from
        /// <paramref name="parameters" /> is within the allowed precision.. /// </summary>
        /// <param name="parameters">parameters for starting a dosing process.</param>
        private void CheckPositionParameterPrecision(StartDosingRequest parameters)
        {
            // A null position passes this check and is rejected by the range check instead.
            // Otherwise, the precision as computed by NumberHelper.GetPrecision must not exceed
            // the lift's PositionPrecision.
            var isDosingPositionInMillimeterPrecisionInvalid = parameters.Dosing.DosingPositionInMillimeter != null && NumberHelper.GetPrecision(parameters.Dosing.DosingPositionInMillimeter.ToDecimal()) > _dosingLiftService.PositionPrecision;
            if (isDosingPositionInMillimeterPrecisionInvalid)
            {
                var failureMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "The precision of DosingPositionInMillimeter='{0}' is higher than the allowed {1}.",
                        parameters.Dosing.DosingPositionInMillimeter.ToDecimal().ToString(CultureInfo.InvariantCulture),
                        _dosingLiftService.PositionPrecision);
                Log.Warn(failureMessage);
                // The warning log holds the value and the limit; the exception names only the
                // parameter.
                throw new ArgumentOutOfRangeException("parameters");
            }
        }

        /// <summary>
        /// Checks if the parameter 'DosingPosition' from <paramref name="parameters" /> is within the allowed range. DosingPositionInMillimeter is
        /// mandatory and the precision of it is checked.
        /// </summary>
        /// <param name="parameters">parameters for starting a dosing process.</param>
        private void CheckPositionParameterRange(StartDosingRequest parameters)
        {
            // Each of the three rules rejects a null position. Regular without a safe move allows
            // 0 to the lift maximum, Regular with a safe move allows 15.5 to the maximum, and
            // AlwaysSafe allows minus the maximum to the maximum, all bounds inclusive. Other
            // DosingPosition values are not range checked. For example, with a maximum of 50,
            // Regular with a safe move rejects 15 but accepts 15.5, and AlwaysSafe accepts -20.
            var isRegularPositionInvalid = parameters.Dosing.DosingPosition == DosingPosition.Regular &&
                                           !parameters.Dosing.MoveToSafePosAfterDosing && 
                                           (parameters.Dosing.DosingPositionInMillimeter == null ||
                                            parameters.Dosing.DosingPositionInMillimeter.ToDecimal() < 0 ||
                                            parameters.Dosing.DosingPositionInMillimeter.ToDecimal() >
                                            _dosingLiftService.GetMaximumPosition());
            var isRegularPositionWithMoveToSafeInvalid = parameters.Dosing.DosingPosition == DosingPosition.Regular &&
                                                         parameters.Dosing.MoveToSafePosAfterDosing &&
                                                         (parameters.Dosing.DosingPositionInMillimeter == null ||
                                                          parameters.Dosing.DosingPositionInMillimeter.ToDecimal() <
                                                          15.5m ||
                                                          parameters.Dosing.DosingPositionInMillimeter.ToDecimal() >
                                                          _dosingLiftService.GetMaximumPosition());
            var isSafePosInvalid = parameters.Dosing.DosingPosition == DosingPosition.AlwaysSafe &&
                                   (parameters.Dosing.DosingPositionInMillimeter == null ||
                                    parameters.Dosing.DosingPositionInMillimeter.ToDecimal() < -_dosingLiftService.GetMaximumPosition() ||
                                    parameters.Dosing.DosingPositionInMillimeter.ToDecimal() >
                                    _dosingLiftService.GetMaximumPosition());
            if (isRegularPositionWithMoveToSafeInvalid || isRegularPositionInvalid || isSafePosInvalid)
            {
                var failureMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Dosing position '{0}' with DosingPositionInMillimeter='{1}' is not within the " +
                    "valid range.",
                    parameters.Dosing.DosingPosition,
                    parameters.Dosing.DosingPositionInMillimeter != null
                    ? parameters.Dosing.DosingPositionInMillimeter.ToDecimal().ToString(CultureInfo.InvariantCulture)
                    : "null");
                Log.Warn(failureMessage);
                throw new ArgumentOutOfRangeException("parameters");
            }
        }

        /// <summary>
        /// Handles the changed of the Dosing Head data (user data and basic data)
        /// </summary>
        private void OnDosingHeadUserDataChanged(object sender, DosingHeadUserDataChangedEventArgs e)
        {
            // The arrays are copied with ToArray, so the notification does not hold the event's
            // collections. The head id copy is shared by the before and after data, and null
            // blocks stay null.
            var headId = e.HeadId != null ? e.HeadId.ToArray() : null;

            var beforeHeadData = new DosingHeadData
            {
                HeadId = headId,
                HeadDataBlock1 = e.HeadDataBlock1Before != null ? e.HeadDataBlock1Before.ToArray() : null,
                HeadDataBlock2 = e.HeadDataBlock2Before != null ? e.HeadDataBlock2Before.ToArray() : null,
            };

            var afterHeadData = new DosingHeadData
            {
                HeadId = headId,
                HeadDataBlock1 = e.HeadDataBlock1After != null ? e.HeadDataBlock1After.ToArray() : null,
                HeadDataBlock2 = e.HeadDataBlock2After != null ? e.HeadDataBlock2After.ToArray() : null,
            };

            // MapToChangeSource throws NotSupportedException for any change type other than
            // update, edit and copy. The exception then leaves this handler before any
            // notification is sent.
            var notification = new DosingHeadUserDataChangedNotification
            {
                ChangeSource = MapToChangeSource(e.DosingHeadType),
                BeforeHeadData = beforeHeadData,
                AfterHeadData = afterHeadData
            };

            _dosingNotifier.SendOnDosingHeadUserDataChangedNotification(notification);
        }

       /// <summary>
        /// Called when the Dosing Head is disconnected (No DosingHead is found by the DosingModule).
        /// Creates the RFID tag error notification and sends it back to LabX.
        /// </summary>
        private void OnDosingHeadDisconnected(object sender, EventArgs e)
        {
            // Only a process that this call actually cancels gets a completed notification
            // carrying the RFID tag error, followed by DosingFinished. Any other cancel result
            // sends nothing and leaves the state unchanged.
            var result = _dosingProcessExecutor.CancelDosingProcess();
            if (result == CancelProcessResult.ProcessCanceled)
            {
                var processCompletedNotification = _dosingProcessExecutor.CreateRfidTagErrorNotification();
                _dosingNotifier.SendOnDosingCompleted(processCompletedNotification);
                _stateMachine.QueueTrigger(Trigger.DosingFinished);
            }
        }

        /// <summary>
        /// Maps the dosing head type from business logic to the LabX contracts.
        /// </summary>
        /// <param name="dosingHeadType">Type of the dosing head.</param>
        /// <exception cref="NotSupportedException">The dosing head change type {0} is not supported!</exception>
        private static DosingHeadChangeSource MapToChangeSource(DosingHeadChangeType dosingHeadType)
        {
            // Each business logic change type maps to one LabX change source. A change type
            // without a case here throws, so head data changes of that type are never forwarded.
            switch (dosingHeadType)
            {
                case DosingHeadChangeType.UpdateDosingHead:
                    return DosingHeadChangeSource.DataChanged;
                case DosingHeadChangeType.EditDosingHead:
                    return DosingHeadChangeSource.Edit;
                case DosingHeadChangeType.CopyDosingHead:
                    return DosingHeadChangeSource.Copy;
                default:
                    throw new NotSupportedException(
                        StringHelper.Format(
                            "The dosing head change type {0} is not supported!",
                            dosingHeadType));
            }
        }

        /// <summary>
        /// Logs the failure of a not completed asynchronous call.
        /// </summary>
        /// <param name="notCompletedResult">The not completed result.</param>
        /// <param name="description">The description of the failed call.</param>
        private void HandleNotCompleted(AsyncResult notCompletedResult, string description)
        {
            try
            {
                // The stored exception is rethrown only to filter it by type. SpectraException and
                // derived exceptions are logged with the call status and the full message, while
                // any other exception propagates to the caller of this method.
                notCompletedResult.RethrowException();
            }
            catch(SpectraException)
            {
                Log.ErrorFormat(
                    "{0}: {1} - {2}",
                    description,
                    notCompletedResult.Status,
                    notCompletedResult.Exception.GetFullMessage());
            }
        }
    }
}
