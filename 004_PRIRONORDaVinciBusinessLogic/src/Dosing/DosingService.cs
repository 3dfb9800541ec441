using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public class DosingService : IDosingService, IActivatableService, ISampleChangerControlService, ISampleChangerAdjustmentService, ISampleChangerAdjustmentBase, IDisposable
    {
        #region Constants and Fields
        /// <summary>
        /// Timeout passed when reserving the pump to build or release pressure, and when reserving
        /// the dosing lift and the sample changer at the start of an adjustment.
        /// </summary>
        private const int ReservationTimeout = 5000;
        /// <summary>
        /// Sixty times ReservationTimeout. It is used only for the pump reservation made when
        /// standby becomes active, and that reservation is then held for the whole standby period.
        /// </summary>
        private const int ReservationTimeoutReleasePressureInStandby = 300000;

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DosingService));

        /// <summary>
        /// Guards the standby pump reservation id, the missing-pump message, and the disposed check
        /// in the standby handler.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Guards _sampleChangerMoveProcess, so only one free sample changer move can start at a
        /// time.
        /// </summary>
        private readonly object _sampleChangerLock = new object();
        /// <summary>
        /// Shared by both adjustment invokers, the two reservation ids, the pending-start flag and
        /// the terminate process, so checks that span them happen as one step.
        /// </summary>
        private readonly object _adjustSampleChangerLock = new object();
        private readonly IDosingProcessBuilderFactory _dosingProcessBuilderFactory;
        private readonly ILiquidDosingHeadDataService _liquidDataService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IPumpService _pumpService;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IStandbyService _standbyService;
        private readonly IModulesDosingSettings _modulesDosingSettings;
        private readonly IPeripheralManager _peripheralManager;
        private readonly IDaVinciApplication _daVinciApplication;

        /// <summary>
        /// Set once the peripheral manager reports that the first enumeration is done; until then
        /// the pump attached state is not read directly. ReleaseResources resets it.
        /// </summary>
        private volatile bool _isInitialUsbEnumerationDone;
        /// <summary>
        /// Set by Dispose and read in the standby handler under _lock, so a standby event that
        /// arrives after disposal does nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Non-null while the no-pump info message is posted. Creation and removal both check it
        /// under _lock, so at most one message is posted.
        /// </summary>
        private InfoSystemMessage _missingPumpInfoMessage;
        /// <summary>
        /// Pump reservation held during standby, or Guid.Empty when none is held. Only
        /// ReleasePumpServiceReservation releases and clears it.
        /// </summary>
        private Guid _pumpServiceReservationId;

        /// <summary>
        /// Only stored and returned by IsSampleChangerControlActive; it is volatile so readers on
        /// other threads see the last write.
        /// </summary>
        private volatile bool _isSampleChangerControlActive;
        /// <summary>
        /// The running free move (home, next position, next rack start or take-out), or null when
        /// no move runs.
        /// </summary>
        private IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> _sampleChangerMoveProcess;
        /// <summary>
        /// Both invokers share _adjustSampleChangerLock and
        /// GetOtherProcessInProgressRefusedMessage, so either one is refused while the other runs.
        /// </summary>
        private readonly ProcessInvoker<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> _moveVialOneToPositionInvoker;
        private readonly ProcessInvoker<AdjustSampleChangerAbortReason, AdjustSampleChangerProcessIdentifier> _adjustSampleChangerInvoker;
        /// <summary>
        /// Non-null while a terminate process runs; a second terminate call is refused until this
        /// one finishes.
        /// </summary>
        private IProcess<TerminateSampleChangerAdjustmentAbortReason, TerminateAdjustmentProcessIdentifier> _terminateSampleChangerAdjustmentProcess;
        /// <summary>
        /// Reservation ids obtained by StartSampleChangerAdjustment. Both must be set before
        /// adjustment moves can run, and Guid.Empty marks that nothing is held.
        /// </summary>
        private Guid _dosingLiftReservationId;
        private Guid _sampleChangerReservationId;
        /// <summary>
        /// True from the start of the reservation chain until its callback fires, so a second start
        /// is refused even before any reservation id has been stored.
        /// </summary>
        private bool _isAdjustmentStartPending;

        #endregion

        /// <summary>
        /// Any null dependency is rejected. Both invokers receive the adjustment lock and the same
        /// cross-check, which makes them exclude each other.
        /// </summary>
        public DosingService(IDosingProcessBuilderFactory dosingProcessBuilderFactory, ILiquidDosingHeadDataService liquidDataService, IDosingLiftService dosingLiftService, IPumpService pumpService, ISampleChangerService sampleChangerService, ISystemMessageService systemMessageService, IStandbyService standbyService, IModulesDosingSettings modulesDosingSettings, IPeripheralManager peripheralManager, IDaVinciApplication daVinciApplication)
        {
            _dosingProcessBuilderFactory = dosingProcessBuilderFactory.ThrowIfNull("dosingProcessBuilderFactory");
            _liquidDataService = liquidDataService.ThrowIfNull("liquidDataService");
            _dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
            _pumpService = pumpService.ThrowIfNull("pumpService");
            _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
            _systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");
            _standbyService = standbyService.ThrowIfNull("standbyService");
            _modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _moveVialOneToPositionInvoker = new ProcessInvoker<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>("MoveVialOneToPosition", _adjustSampleChangerLock, GetOtherProcessInProgressRefusedMessage);
            _adjustSampleChangerInvoker = new ProcessInvoker<AdjustSampleChangerAbortReason, AdjustSampleChangerProcessIdentifier>("AdjustSampleChanger", _adjustSampleChangerLock, GetOtherProcessInProgressRefusedMessage);
        }

        #region Lifecycle

        /// <summary>
        /// Subscribing here and unsubscribing in ReleaseResources lets the service be activated
        /// again after Deactivate.
        /// </summary>
        public void Activate()
        {
            Logger.Info("Activating dosing service service...");
            _pumpService.PumpAvailableChanged += OnPumpServicePumpAvailableChanged;
            _standbyService.Standby += OnStandbyServiceOnStandby;
        }

        public void Deactivate()
        {
            Logger.Info("Deactivating dosing service service...");
            ReleaseResources();
        }

        #endregion

        #region Pump

        /// <summary>
        /// Keeps the no-pump message in step with pump availability. The message is removed when a
        /// pump becomes available, and posted only if a compatible liquid head is attached to the
        /// dosing module when the pump goes away.
        /// </summary>
        private void OnPumpServicePumpAvailableChanged(object sender, PumpAvailableEventArgs eventArgs)
        {
            if (eventArgs.IsPumpAvailable)
            {
                RemoveMissingPumpInfoMessageIfPresent();
            }
            else
            {
                // Guid.Empty means no compatible liquid head is attached, and then a missing pump
                // is not reported.
                Guid liquidDosingHeadId = _liquidDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);

                if (liquidDosingHeadId != Guid.Empty)
                {
                    CreateMissingPumpInfoMessage();
                }
            }
        }

        #region Build pressure

        /// <summary>
        /// The checks run synchronously and the result only says whether the chain started. The
        /// chain then runs through callbacks: reserve the head data source, read the algorithm
        /// data, reserve the pump, build pressure. Later failures are only logged.
        /// </summary>
        public BuildupPumpPressureResult BuildupPumpPressure()
        {
            Guid liquidDosingHeadId = _liquidDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);

            if (liquidDosingHeadId == Guid.Empty)
            {
                return BuildupPumpPressureResult.NoLiquidHeadAttached;
            }

            if (!_pumpService.IsPumpAvailable)
            {
                return BuildupPumpPressureResult.NoPumpConnected;
            }

            // The head data source is reserved with no timeout. That reservation is released as
            // soon as the algorithm data has been read, before the pump is reserved.
            _liquidDataService.ReserveDosingHeadDataSource(liquidDosingHeadId, System.Threading.Timeout.Infinite, OnReserveDosingHeadDataSourceFinished);

            return BuildupPumpPressureResult.Started;
        }

        private void OnReserveDosingHeadDataSourceFinished(AsyncResult<Guid> asyncResult)
        {
            // On completion the reservation id is passed on; on failure or cancellation the chain
            // ends in HandledNotCompleted.
            asyncResult.HandleWithNotCompleted(completedResult => OnReserveDosingHeadDataSourceFinished(completedResult.Result), notCompletedResult => HandledNotCompleted(notCompletedResult, "Reserve dosing head data source failed."));
        }

        private void OnReserveDosingHeadDataSourceFinished(Guid reservationId)
        {
            _liquidDataService.ReadLiquidDosingAlgorithmData(reservationId, readResult =>
            {
                // Released before the read result is examined, so the data source is freed on
                // success and on failure alike.
                _liquidDataService.ReleaseDosingHeadDataSource(reservationId);
                // The pressure to build is taken from the head's algorithm data (PumpPressure).
                readResult.HandleWithNotCompleted(completedResult => BuildUpPumpPressure(completedResult.Result), notCompletedResult => HandledNotCompleted(notCompletedResult, "Build up pump pressure failed. Read liquid dosing algorithm data failed."));
            });
        }

        private void BuildUpPumpPressure(LiquidAlgorithmParameterData algorithmParameterData)
        {
            // If the pump cannot be reserved within ReservationTimeout, the build ends with a
            // logged failure and no pressure is applied.
            _pumpService.Reserve(ReservationTimeout, reservationResult => reservationResult.HandleWithNotCompleted(completedResult => BuildUpPumpPressure(completedResult.Result, algorithmParameterData.PumpPressure), notCompletedResult => HandledNotCompleted(notCompletedResult, "Build up pump pressure failed. Reservation failed.")));
        }

        private void BuildUpPumpPressure(Guid reservationId, decimal pressure)
        {
            // Standby may have started while the reservations were pending; in that case the pump
            // is released without building pressure.
            if (_standbyService.IsStandbyActive)
            {
                _pumpService.Release(reservationId);
                return;
            }

            // If BuildPressure throws before accepting the callback, the reservation is released
            // here and the exception rethrown; otherwise the callback releases it.
            try
            {
                _pumpService.BuildPressure(reservationId, pressure, buildResult =>
                {
                    _pumpService.Release(reservationId);
                    // Success needs no further action; failures go to HandledNotCompleted.
                    buildResult.HandleWithNotCompleted(completedResult => { return; }, notCompletedResult => HandledNotCompleted(notCompletedResult, "Build up pump pressure failed."));
                });
            }
            catch
            {
                _pumpService.Release(reservationId);
                throw;
            }
        }
        #endregion

        #region Release pressure

        /// <summary>
        /// Unlike BuildupPumpPressure, no liquid head is required; only pump availability is
        /// checked before the asynchronous reservation starts.
        /// </summary>
        public ReleasePumpPressureResult ReleasePumpPressure()
        {
            if (!_pumpService.IsPumpAvailable)
            {
                return ReleasePumpPressureResult.NoPumpConnected;
            }

            _pumpService.Reserve(ReservationTimeout, reservationResult => reservationResult.HandleWithNotCompleted(completedResult => ReleasePumpPressure(completedResult.Result), notCompletedResult => HandledNotCompleted(notCompletedResult, "Release pump pressure failed. Reservation failed.")));

            return ReleasePumpPressureResult.Started;
        }

        private void ReleasePumpPressure(Guid reservationId)
        {
            // Skipped during standby, because the standby handler releases pressure itself.
            if (_standbyService.IsStandbyActive)
            {
                _pumpService.Release(reservationId);
                return;
            }

            _pumpService.ReleasePressure(reservationId, releasePressureResult =>
            {
                // The reservation is released when the release finishes, whatever its outcome.
                _pumpService.Release(reservationId);
                releasePressureResult.HandleWithNotCompleted(completedResult => { return; }, notCompletedResult => HandledNotCompleted(notCompletedResult, "Release pump pressure failed."));
            });
        }

        /// <summary>
        /// Entering standby reserves the pump with the long timeout and releases pressure, keeping
        /// the reservation until standby ends; leaving standby releases that reservation. Nothing
        /// happens after disposal or while OperationState.IsLabXState() is true.
        /// </summary>
        private void OnStandbyServiceOnStandby(object sender, StandbyEventArgs e)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                if (_daVinciApplication.OperationState.IsLabXState())
                {
                    return;
                }

                if (e.IsStandbyActive)
                {
                    // The reservation is only requested under _lock; its outcome is handled later
                    // in ReleasePumpPressureInStandby.
                    _pumpService.Reserve(ReservationTimeoutReleasePressureInStandby, reservationResult => reservationResult.HandleWithNotCompleted(completedResult => ReleasePumpPressureInStandby(completedResult.Result), notCompletedResult => HandledNotCompleted(notCompletedResult, "Release pump pressure failed. Reservation failed.")));
                }
                else
                {
                    // Releases only a reservation that has already been stored. If the standby
                    // reservation is still pending, ReleasePumpPressureInStandby sees that standby
                    // is over and releases it there.
                    ReleasePumpServiceReservation();
                }
            }
        }

        private void ReleasePumpPressureInStandby(Guid reservationId)
        {
            lock (_lock)
            {
                // Standby is checked again because it may have ended while the reservation was
                // pending; in that case the new reservation is released at once.
                if (_standbyService.IsStandbyActive)
                {
                    // Stored so that the end of standby, or ReleaseResources, can release it
                    // later.
                    _pumpServiceReservationId = reservationId;
                    _pumpService.ReleasePressure(_pumpServiceReservationId, releaseResult =>
                    {
                        releaseResult.HandleWithNotCompleted(completed =>
                            {
                                // If pressure was released and standby is still active, the
                                // reservation is kept until the standby handler sees standby end.
                                // If standby ended during the release, the reservation is released
                                // here.
                                if (!_standbyService.IsStandbyActive)
                                {
                                    ReleasePumpServiceReservation();
                                }
                            },
                            notCompleted =>
                            {
                                // On failure the reservation is dropped at once and the failure is
                                // logged.
                                ReleasePumpServiceReservation();
                                HandledNotCompleted(notCompleted, "Release pump pressure failed.");
                            });
                    });
                }
                else
                {
                    _pumpService.Release(reservationId);
                }
            }
        }
        #endregion

        /// <summary>
        /// Releases the stored standby reservation at most once. Resetting it to Guid.Empty makes
        /// later calls from standby end, the release callback or ReleaseResources do nothing.
        /// </summary>
        private void ReleasePumpServiceReservation()
        {
            lock (_lock)
            {
                if (!_pumpServiceReservationId.Equals(Guid.Empty))
                {
                    _pumpService.Release(_pumpServiceReservationId);
                    _pumpServiceReservationId = Guid.Empty;
                }
            }
        }

        #endregion

        #region Hardware setup validation

        /// <summary>
        /// A null head type clears the no-pump message, and a liquid head posts it when no pump is
        /// attached. Any other head type leaves the message as it is.
        /// </summary>
        public void ValidateHardwareSetupForDosingHead(DosingHeadType? dosingHeadType)
        {
            if (dosingHeadType != null)
            {
                if ((DosingHeadType) dosingHeadType == DosingHeadType.Liquid)
                {
                    // Once the first enumeration is done, the pump attached state can be read
                    // directly.
                    if (_isInitialUsbEnumerationDone)
                    {
                        if (!_pumpService.IsPumpAttached)
                        {
                            CreateMissingPumpInfoMessage();
                        }
                    }
                    else
                    {
                        // Before that point, the check is deferred until after the first
                        // enumeration. The attached liquid head is then looked up again instead of
                        // relying on the head type passed in.
                        _peripheralManager.ExecuteAfterInitialEnumeration(enumerationDone =>
                            {
                                _isInitialUsbEnumerationDone = true;
                                Guid liquidDosingHeadId = _liquidDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
                                if (liquidDosingHeadId != Guid.Empty && !_pumpService.IsPumpAttached)
                                {
                                    CreateMissingPumpInfoMessage();
                                }
                            });
                    }
                }
            }
            else
            {
                RemoveMissingPumpInfoMessageIfPresent();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// At most one message is posted; a second call while one is posted does nothing.
        /// </summary>
        private void CreateMissingPumpInfoMessage()
        {
            lock (_lock)
            {
                if (_missingPumpInfoMessage == null)
                {
                    _missingPumpInfoMessage = new InfoSystemMessage(InfoSystemMessageType.NoPumpAttached);
                    _systemMessageService.Add(_missingPumpInfoMessage);
                }
            }
        }

        /// <summary>
        /// Removes, disposes and forgets the message, so a later CreateMissingPumpInfoMessage posts
        /// a new one.
        /// </summary>
        private void RemoveMissingPumpInfoMessageIfPresent()
        {
            lock (_lock)
            {
                if (_missingPumpInfoMessage != null)
                {
                    _systemMessageService.Remove(_missingPumpInfoMessage);
                    _missingPumpInfoMessage.Dispose();
                    _missingPumpInfoMessage = null;
                }
            }
        }

        /// <summary>
        /// Rethrows the result's exception so it can be filtered by type. A SpectraException is
        /// caught and logged as a warning with the given message, unless it is a
        /// SpectraOperationCanceledException, which is dropped without logging. Any other exception
        /// leaves this method and reaches whoever invoked the callback.
        /// </summary>
        private static void HandledNotCompleted(AsyncResult notCompletedResult, string message)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(message, notCompletedResult.Exception);
                }
            }
        }

        /// <summary>
        /// Shared by Deactivate and Dispose. Resetting the enumeration flag makes the next liquid
        /// head validation wait for enumeration again. Unsubscribing first means later standby and
        /// pump events no longer reach this service while the state below is cleared.
        /// </summary>
        private void ReleaseResources()
        {
            _isInitialUsbEnumerationDone = false;

            _standbyService.Standby -= OnStandbyServiceOnStandby;
            _pumpService.PumpAvailableChanged -= OnPumpServicePumpAvailableChanged;

            ReleasePumpServiceReservation();
            RemoveMissingPumpInfoMessageIfPresent();
        }

        #endregion

        #region Sample changer

        /// <summary>
        /// The process is copied under the lock but cancelled outside it. Its own completion
        /// callback then clears the field through HandleSampleChangerMoveFinished. Nothing happens
        /// when no move runs.
        /// </summary>
        public void CancelSampleChangerMovement()
        {
            IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> moveProcess;

            lock (_sampleChangerLock)
            {
                if (_sampleChangerMoveProcess == null)
                {
                    return;
                }

                moveProcess = _sampleChangerMoveProcess;
            }

            moveProcess.Cancel();
        }

        /// <summary>
        /// Only the position is returned; the status in the same result is discarded.
        /// </summary>
        public int GetCurrentSampleChangerPosition()
        {
            SampleChangerPositionAndStatus positionAndStatus = _sampleChangerService.GetCurrentPosition();
            return positionAndStatus.Position;
        }

        public TakeOutSide TakeOutSide
        {
            get { return _modulesDosingSettings.TakeOutSide; }
        }

        public bool IsSampleChangerControlActive
        {
            get { return _isSampleChangerControlActive; }
            set { _isSampleChangerControlActive = value; }
        }

        /// <summary>
        /// All free moves follow this pattern. The busy check and the start happen under
        /// _sampleChangerLock, so two callers cannot both start a move. A refusal is reported after
        /// the lock is left, so the caller's callback never runs inside it. This move targets vial
        /// position 0.
        /// </summary>
        public void MoveSampleChangerToHomePosition(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            bool isSampleChangerMoveInProgress;

            lock (_sampleChangerLock)
            {
                isSampleChangerMoveInProgress = IsSamplerChangerMoveInProgress;

                if (!isSampleChangerMoveInProgress)
                {
                    _sampleChangerMoveProcess = _dosingProcessBuilderFactory
                        .CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>()
                        .AddSampleChangerMoveToVialPositionStep(SingleStepProcessIdentifier.SingleStep, 0)
                        .Build();
                    _sampleChangerMoveProcess.ExecuteWithAsyncCallback(moveResult => HandleSampleChangerMoveFinished(moveResult, onMoveFinished));
                }
            }

            if (isSampleChangerMoveInProgress)
            {
                NotifySampleChangerMoveOperationRefused(onMoveFinished);
            }
        }

        public void MoveToNextPosition(MoveDirection direction, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            bool isSampleChangerMoveInProgress;

            lock (_sampleChangerLock)
            {
                isSampleChangerMoveInProgress = IsSamplerChangerMoveInProgress;

                if (!isSampleChangerMoveInProgress)
                {
                    // Moves one step in the given direction from wherever the changer currently
                    // stands.
                    _sampleChangerMoveProcess = _dosingProcessBuilderFactory.CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>().AddSampleChangerMoveStep(SingleStepProcessIdentifier.SingleStep, direction, 1).Build();
                    _sampleChangerMoveProcess.ExecuteWithAsyncCallback(moveResult => HandleSampleChangerMoveFinished(moveResult, onMoveFinished));
                }
            }

            if (isSampleChangerMoveInProgress)
            {
                NotifySampleChangerMoveOperationRefused(onMoveFinished);
            }
        }

        public void MoveToNextRackStartPosition(MoveDirection direction, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            bool isSampleChangerMoveInProgress;

            lock (_sampleChangerLock)
            {
                isSampleChangerMoveInProgress = IsSamplerChangerMoveInProgress;

                if (!isSampleChangerMoveInProgress)
                {
                    // The position is read inside the lock, so it is the position from before this
                    // move starts.
                    int currentPosition = GetCurrentSampleChangerPosition();
                    byte nextRackStartPosition = CalculateNextRackStartPosition(currentPosition, direction);

                    _sampleChangerMoveProcess = _dosingProcessBuilderFactory.CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>().AddSampleChangerMoveToVialPositionStep(SingleStepProcessIdentifier.SingleStep, nextRackStartPosition).Build();
                    _sampleChangerMoveProcess.ExecuteWithAsyncCallback(moveResult => HandleSampleChangerMoveFinished(moveResult, onMoveFinished));
                }
            }

            if (isSampleChangerMoveInProgress)
            {
                NotifySampleChangerMoveOperationRefused(onMoveFinished);
            }
        }

        /// <summary>
        /// Positions are grouped in fives starting at 1 (1, 6, 11, 16, 21, 26), and moveCount is
        /// how far currentPosition lies past its group start. Clockwise goes to the current group
        /// start, or to the previous one when already at a start: 7 gives 6, 6 gives 1, and 1 or 0
        /// give 26. Counterclockwise goes to the next group start: 7 and 6 both give 11, 0 gives 1,
        /// and 26 gives 31, which wraps to 1.
        /// </summary>
        private static byte CalculateNextRackStartPosition(int currentPosition, MoveDirection direction)
        {
            int moveCount = (currentPosition - 1) % 5;
            int nextPosition;

            switch (direction)
            {
                case MoveDirection.Clockwise:
                    if (currentPosition <= 1)
                    {
                        return 26;
                    }
                    nextPosition = currentPosition - moveCount;
                    if (moveCount == 0)
                    {
                        nextPosition -= 5;
                    }
                    break;

                case MoveDirection.Counterclockwise:
                    if (currentPosition == 0)
                    {
                        return 1;
                    }
                    nextPosition = currentPosition - moveCount + 5;
                    if (nextPosition == 31)
                    {
                        nextPosition = 1;
                    }
                    break;

                default:
                    string message = "Enum value {0}.{1} is not supported.".FormatInvariant(typeof(MoveDirection).Name, direction);
                    throw new ArgumentOutOfRangeException(message);
            }

            // The cast to byte leaves the results 1 to 26 unchanged.
            return (byte) nextPosition;
        }

        /// <summary>
        /// The take-out position is read from the TakeOutSide setting at call time, so a changed
        /// setting affects the next move.
        /// </summary>
        public void MoveVialToTakeOutPosition(int vialPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            bool isSampleChangerMoveInProgress;

            lock (_sampleChangerLock)
            {
                isSampleChangerMoveInProgress = IsSamplerChangerMoveInProgress;

                if (!isSampleChangerMoveInProgress)
                {
                    int takeOutPosition = GetTakeOutPosition();

                    _sampleChangerMoveProcess = _dosingProcessBuilderFactory
                        .CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>()
                        .AddSampleChangerMoveVialToPositionStep(SingleStepProcessIdentifier.SingleStep, vialPosition, takeOutPosition)
                        .Build();
                    _sampleChangerMoveProcess.ExecuteWithAsyncCallback(moveResult => HandleSampleChangerMoveFinished(moveResult, onMoveFinished));
                }
            }

            if (isSampleChangerMoveInProgress)
            {
                NotifySampleChangerMoveOperationRefused(onMoveFinished);
            }
        }

        /// <summary>
        /// The move process reference doubles as the busy flag; callers read it under
        /// _sampleChangerLock.
        /// </summary>
        private bool IsSamplerChangerMoveInProgress
        {
            get { return _sampleChangerMoveProcess != null; }
        }

        /// <summary>
        /// Builds a SpectraOperationRefusedException and hands it to NotifyFaulted with the
        /// callback. A refusal therefore reaches the caller as a faulted result rather than as an
        /// exception thrown from the public method.
        /// </summary>
        private static void NotifyOperationRefused<TAbortReason>(AsyncCallback<TAbortReason> callbackHandler, string exceptionMessage)
        {
            var operationRefusedException = new SpectraOperationRefusedException(exceptionMessage);
            AsyncResult<TAbortReason>.NotifyFaulted(callbackHandler, operationRefusedException);
        }

        /// <summary>
        /// Non-generic counterpart, used where the callback carries no result value, such as
        /// StartSampleChangerAdjustment.
        /// </summary>
        private static void NotifyOperationRefused(AsyncCallback callbackHandler, string exceptionMessage)
        {
            var operationRefusedException = new SpectraOperationRefusedException(exceptionMessage);
            AsyncResult.NotifyFaulted(callbackHandler, operationRefusedException);
        }

        private static void NotifySampleChangerMoveOperationRefused(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            var operationRefusedException = new SpectraOperationRefusedException("A sample changer move is already in progress.");
            AsyncResult<SampleChangerMoveAbortReason?>.NotifyFaulted(onMoveFinished, operationRefusedException);
        }

        /// <summary>
        /// Used both by the free take-out move and by MoveVialOneToPosition. An unknown setting
        /// throws before any process is built.
        /// </summary>
        private int GetTakeOutPosition()
        {
            TakeOutSide takeOutSide = TakeOutSide;

            switch (takeOutSide)
            {
                case TakeOutSide.Left:
                    return 4;
                case TakeOutSide.Right:
                    return 27;
                default:
                    throw new InvalidOperationException("Unexpected take out side " + takeOutSide);
            }
        }

        /// <summary>
        /// The process is cleared before the caller's callback runs, so the callback can start the
        /// next move without being refused.
        /// </summary>
        private void HandleSampleChangerMoveFinished(AsyncResult<SampleChangerMoveAbortReason?> moveResult, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            ReleaseSampleChangerMoveProcess();
            onMoveFinished.Invoke(moveResult);
        }

        private void ReleaseSampleChangerMoveProcess()
        {
            lock (_sampleChangerLock)
            {
                _sampleChangerMoveProcess = null;
            }
        }

        public SampleChangerStatus GetSampleChangerStatus()
        {
            return _sampleChangerService.GetStatus();
        }

        public bool IsSampleChangerAvailable
        {
            get { return _sampleChangerService.IsSampleChangerAvailable; }
        }

        public int GetAdjustmentDistance()
        {
            return _sampleChangerService.GetAdjustmentDistance();
        }

        /// <summary>
        /// Guid.Empty when no adjustment session holds the dosing lift. It is read under the
        /// adjustment lock, so it matches the latest reserve or release.
        /// </summary>
        public Guid DosingLiftReservationId
        {
            get
            {
                lock (_adjustSampleChangerLock)
                {
                    return _dosingLiftReservationId;
                }
            }
        }

        /// <summary>
        /// Adjustment is treated as already running if either reservation is held or a start is
        /// still reserving. This also covers a session where only the dosing lift has been reserved
        /// so far.
        /// </summary>
        public void StartSampleChangerAdjustment(AsyncCallback onAdjustmentStartFinished)
        {
            onAdjustmentStartFinished.ThrowIfNull("onAdjustmentStartFinished");
            bool isAdjustmentInProgress;

            lock (_adjustSampleChangerLock)
            {
                isAdjustmentInProgress = _isAdjustmentStartPending || _dosingLiftReservationId != Guid.Empty || _sampleChangerReservationId != Guid.Empty;
                if (!isAdjustmentInProgress)
                {
                    // Set before reserving and cleared in the callback, so the time while the
                    // dosing lift reservation is still pending also counts as in progress.
                    _isAdjustmentStartPending = true;
                    try
                    {
                        // C# locks are reentrant, so ReserveDosingLiftAndSampleChanger, and a
                        // callback fired on this thread, can take the same lock again.
                        ReserveDosingLiftAndSampleChanger(startResult =>
                        {
                            lock (_adjustSampleChangerLock)
                            {
                                _isAdjustmentStartPending = false;
                            }
                            onAdjustmentStartFinished.Invoke(startResult);
                        });
                    }
                    catch
                    {
                        // If starting the reservation throws, the flag is cleared; otherwise every
                        // later start would be refused.
                        _isAdjustmentStartPending = false;
                        throw;
                    }
                }
            }

            if (isAdjustmentInProgress)
            {
                // The refusal is sent outside the lock, so the callback does not run while the
                // lock is held.
                NotifyOperationRefused(onAdjustmentStartFinished, "Release position adjustment is already in progress.");
            }
        }

        /// <summary>
        /// Extra refuse check for both invokers, called while the shared lock is held. Each invoker
        /// first checks itself, so a non-None CurrentCallId here means the other call is running.
        /// Returning null lets the call proceed.
        /// </summary>
        private string GetOtherProcessInProgressRefusedMessage(string methodName)
        {
            AdjustSampleChangerCallId inProgressCallId = CurrentCallId;
            if (inProgressCallId != AdjustSampleChangerCallId.None)
            {
                return "{0}() not executable due to {1} is in progress.".FormatInvariant(methodName, inProgressCallId);
            }
            return null;
        }

        public void MoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            onMoveFinished.ThrowIfNull("onMoveFinished");

            // Throws unless both adjustment reservations are held, since the process reuses the
            // sample changer reservation.
            EnsureSampleChangerAdjustmentIsStarted();

            _moveVialOneToPositionInvoker.RefuseOrExecute(() => BuildMoveVialOneToPositionProcess(predefinedPosition), onMoveFinished);
        }

        private IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> BuildMoveVialOneToPositionProcess(SampleChangerPredefinedPosition predefinedPosition)
        {
            int finalPosition;
            switch (predefinedPosition)
            {
                case SampleChangerPredefinedPosition.Home:
                    finalPosition = 0;
                    break;
                case SampleChangerPredefinedPosition.TakeOut:
                    finalPosition = GetTakeOutPosition();
                    break;
                default:
                    throw new InvalidOperationException("Unexpected predefined position: " + predefinedPosition);
            }

            // Reuses the session's sample changer reservation and moves the vial at position 1 to
            // the chosen final position, which is 0 for Home.
            return _dosingProcessBuilderFactory.CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>()
                .WithExistingSampleChangerReservation(_sampleChangerReservationId)
                .AddSampleChangerMoveVialToPositionStep(SingleStepProcessIdentifier.SingleStep, 1, finalPosition)
                .Build();
        }

        /// <summary>
        /// Used by the shared refuse check. Both invokers share the lock taken here, so at most one
        /// of them runs at a time.
        /// </summary>
        public AdjustSampleChangerCallId CurrentCallId
        {
            get
            {
                lock (_adjustSampleChangerLock)
                {
                    if (_moveVialOneToPositionInvoker.IsInProgress)
                    {
                        return AdjustSampleChangerCallId.MoveVialOneToPosition;
                    }
                    if (_adjustSampleChangerInvoker.IsInProgress)
                    {
                        return AdjustSampleChangerCallId.AdjustPosition;
                    }
                    return AdjustSampleChangerCallId.None;
                }
            }
        }

        /// <summary>
        /// None and unknown ids throw. A known id is forwarded to the matching invoker, which calls
        /// onCancelFinished right away when nothing runs, or after the running process finishes.
        /// </summary>
        public void CancelCall(AdjustSampleChangerCallId callId, Action onCancelFinished)
        {
            switch (callId)
            {
                case AdjustSampleChangerCallId.None:
                    throw new InvalidOperationException("Operation {0} cannot be canceled.".FormatInvariant(callId));
                case AdjustSampleChangerCallId.MoveVialOneToPosition:
                    _moveVialOneToPositionInvoker.Cancel(onCancelFinished);
                    break;
                case AdjustSampleChangerCallId.AdjustPosition:
                    _adjustSampleChangerInvoker.Cancel(onCancelFinished);
                    break;
                default:
                    throw new InvalidOperationException("Unexpected call id: " + callId);
            }
        }

        public void AdjustPosition(decimal dosingLiftSafePosition, decimal dosingLiftDosingPosition, MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize, AsyncCallback<AdjustSampleChangerAbortReason?> onMoveFinished)
        {
            // Example: safe 5 with dosing 10, or 10 with 10, passes; safe 10 with dosing 5 throws.
            // This check runs before the callback and session checks.
            if (dosingLiftSafePosition > dosingLiftDosingPosition)
            {
                throw new InvalidOperationException("Expecting that the safe position is equal or above the dosing position.");
            }

            onMoveFinished.ThrowIfNull("onMoveFinished");

            EnsureSampleChangerAdjustmentIsStarted();

            // The lambdas capture the positions; they are only used when the invoker builds the
            // process.
            _adjustSampleChangerInvoker.RefuseOrExecute(() => BuildAdjustSampleChangerProcess(dosingLiftSafePosition, dosingLiftDosingPosition, moveDirection, moveSize), onMoveFinished);
        }

        /// <summary>
        /// Five steps in order: lift to the safe position, the sample changer adjustment move, the
        /// sample changer to vial position 0, then to 1, and the lift to the dosing position. Each
        /// mapper turns one step's abort reason into an AdjustSampleChangerAbortReason and throws
        /// InvalidOperationException for any reason it does not list.
        /// </summary>
        private IProcess<AdjustSampleChangerAbortReason, AdjustSampleChangerProcessIdentifier> BuildAdjustSampleChangerProcess(decimal dosingLiftSafePosition, decimal dosingLiftDosingPosition, MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize)
        {
            return _dosingProcessBuilderFactory.CreateBuilder<AdjustSampleChangerAbortReason, AdjustSampleChangerProcessIdentifier>()
                .WithExistingDosingLiftReservation(_dosingLiftReservationId)
                .WithExistingSampleChangerReservation(_sampleChangerReservationId)
                .AddDosingLiftMoveToPositionStep(AdjustSampleChangerProcessIdentifier.MoveDosingLiftToSafePosition, () => dosingLiftSafePosition, null, abortReason =>
                {
                    switch (abortReason)
                    {
                        case MoveLiftToPositionAbortReason.PositionedDueToOverload:
                            return AdjustSampleChangerAbortReason.PositionedDueToOverload;
                        case MoveLiftToPositionAbortReason.PositionedDueToBlocking:
                            return AdjustSampleChangerAbortReason.PositionedDueToBlocking;
                        default:
                            throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                    }
                })
                .AddAdjustSampleChangerStep(AdjustSampleChangerProcessIdentifier.AdjustSampleChangerPosition, moveDirection, moveSize)
                .AddSampleChangerMoveToVialPositionStep(AdjustSampleChangerProcessIdentifier.MoveSampleChangerHome, 0, abortReason =>
                {
                    switch (abortReason)
                    {
                        case SampleChangerMoveAbortReason.TooStrongResistanceError:
                            return AdjustSampleChangerAbortReason.TooStrongResistanceError;
                        default:
                            throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                    }
                })
                .AddSampleChangerMoveToVialPositionStep(AdjustSampleChangerProcessIdentifier.MoveSampleChangerToPosition1, 1, abortReason =>
                {
                    switch (abortReason)
                    {
                        case SampleChangerMoveAbortReason.TooStrongResistanceError:
                            return AdjustSampleChangerAbortReason.TooStrongResistanceError;
                        default:
                            throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                    }

                })
                .AddDosingLiftMoveToPositionStep(AdjustSampleChangerProcessIdentifier.MoveDosingLiftToDosingPosition, () => dosingLiftDosingPosition, null, abortReason =>
                {
                    switch (abortReason)
                    {
                        // Only this last lift step maps DosingPositionNotReachable.
                        case MoveLiftToPositionAbortReason.DosingPositionNotReachable:
                            return AdjustSampleChangerAbortReason.DosingLiftPositionNotReachable;
                        case MoveLiftToPositionAbortReason.PositionedDueToOverload:
                            return AdjustSampleChangerAbortReason.PositionedDueToOverload;
                        case MoveLiftToPositionAbortReason.PositionedDueToBlocking:
                            return AdjustSampleChangerAbortReason.PositionedDueToBlocking;
                        default:
                            throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                    }
                })
                .Build();
        }

        /// <summary>
        /// Step identifiers for the adjustment process, in the order the steps are added.
        /// </summary>
        internal enum AdjustSampleChangerProcessIdentifier
        {
            MoveDosingLiftToSafePosition,
            AdjustSampleChangerPosition,
            MoveSampleChangerHome,
            MoveSampleChangerToPosition1,
            MoveDosingLiftToDosingPosition
        }

        /// <summary>
        /// A terminate that is already running is refused. With both reservations held, the lift
        /// moves to 0 and the sample changer to vial position 0, and then both are released. With
        /// either one missing, whatever is held is released at once and the callback completes with
        /// a null abort reason.
        /// </summary>
        public void TerminateSampleChangerAdjustment(AsyncCallback<TerminateSampleChangerAdjustmentAbortReason?> onTerminateFinished)
        {
            bool isTerminateAdjustmentSampleChangerInProgress;
            onTerminateFinished.ThrowIfNull("onTerminateFinished");

            lock (_adjustSampleChangerLock)
            {
                isTerminateAdjustmentSampleChangerInProgress = _terminateSampleChangerAdjustmentProcess != null;

                if (!isTerminateAdjustmentSampleChangerInProgress)
                {
                    if (_dosingLiftReservationId == Guid.Empty || _sampleChangerReservationId == Guid.Empty)
                    {
                        // There is nothing to move, so the adjustment state is cleared
                        // immediately; the completion is sent while the lock is still held.
                        ReleaseTerminateSampleChangerAdjustmentProcess();
                        ReleaseSampleChangerAdjustmentResources();
                        AsyncResult<TerminateSampleChangerAdjustmentAbortReason?>.NotifyCompleted(onTerminateFinished, null);
                    }
                    else
                    {
                        _terminateSampleChangerAdjustmentProcess = _dosingProcessBuilderFactory.CreateBuilder<TerminateSampleChangerAdjustmentAbortReason, TerminateAdjustmentProcessIdentifier>()
                            .WithExistingDosingLiftReservation(_dosingLiftReservationId)
                            .WithExistingSampleChangerReservation(_sampleChangerReservationId)
                            .AddDosingLiftMoveToPositionStep(TerminateAdjustmentProcessIdentifier.MoveDosingLiftHome, () => 0m, null, abortReason =>
                            {
                                switch (abortReason)
                                {
                                    case MoveLiftToPositionAbortReason.PositionedDueToOverload:
                                        return TerminateSampleChangerAdjustmentAbortReason.PositionedDueToOverload;
                                    case MoveLiftToPositionAbortReason.PositionedDueToBlocking:
                                        return TerminateSampleChangerAdjustmentAbortReason.PositionedDueToBlocking;
                                    default:
                                        throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                                }
                            })
                            .AddSampleChangerMoveToVialPositionStep(TerminateAdjustmentProcessIdentifier.MoveSampleChangerHome, 0, abortReason =>
                            {
                                switch (abortReason)
                                {
                                    case SampleChangerMoveAbortReason.TooStrongResistanceError:
                                        return TerminateSampleChangerAdjustmentAbortReason.TooStrongResistanceError;
                                    default:
                                        throw new InvalidOperationException("Unexpected abort reason: " + abortReason);
                                }

                            })
                            .Build();
                        // Reservations are released whatever the terminate result is. This happens
                        // after the process field is cleared and before the caller learns the
                        // outcome.
                        _terminateSampleChangerAdjustmentProcess.ExecuteWithAsyncCallback(terminateResult =>
                            {
                                ReleaseTerminateSampleChangerAdjustmentProcess();
                                ReleaseSampleChangerAdjustmentResources();
                                onTerminateFinished.Invoke(terminateResult);
                            });
                    }
                }
            }

            if (isTerminateAdjustmentSampleChangerInProgress)
            {
                NotifyOperationRefused(onTerminateFinished, "Terminate sample changer adjustment is already in progress.");
            }
        }

        private void ReleaseTerminateSampleChangerAdjustmentProcess()
        {
            lock (_adjustSampleChangerLock)
            {
                _terminateSampleChangerAdjustmentProcess = null;
            }
        }

        /// <summary>
        /// Step identifiers for the terminate process, in the order the steps are added.
        /// </summary>
        internal enum TerminateAdjustmentProcessIdentifier
        {
            MoveDosingLiftHome,
            MoveSampleChangerHome,
        }

        /// <summary>
        /// The dosing lift is reserved first, then the sample changer, and each id is stored under
        /// the lock as it arrives. A failure at either step releases whatever is already held, so a
        /// failed sample changer reservation also frees the dosing lift. The failure is then passed
        /// to the caller's callback.
        /// </summary>
        private void ReserveDosingLiftAndSampleChanger(AsyncCallback onReservationFinished)
        {
            lock (_adjustSampleChangerLock)
            {
                _dosingLiftService.Reserve(ReservationTimeout, reservedResult => reservedResult.HandleWithNotCompleted(completed => 
                {
                    lock (_adjustSampleChangerLock)
                    {
                        _dosingLiftReservationId = completed.Result;
                    }
                    ReserveSampleChanger(onReservationFinished);
                },
                notCompleted =>
                {
                    ReleaseSampleChangerAdjustmentResources();
                    // The failure is passed on unchanged.
                    notCompleted.NotifyInheritNotCompleted(onReservationFinished, ex => ex);
                }));
            }
        }

        private void ReserveSampleChanger(AsyncCallback onReserved)
        {
            _sampleChangerService.Reserve(ReservationTimeout, reservedResult => reservedResult.HandleWithNotCompleted(completed =>
                {
                    lock (_adjustSampleChangerLock)
                    {
                        _sampleChangerReservationId = completed.Result;
                    }
                    // Called only after both ids are stored, so
                    // EnsureSampleChangerAdjustmentIsStarted succeeds from then on.
                    onReserved.Invoke(completed);
                }, notCompleted =>
                {
                    ReleaseSampleChangerAdjustmentResources();
                    notCompleted.NotifyInheritNotCompleted(onReserved, ex => ex);
                }));
        }

        /// <summary>
        /// Releases each held reservation once and resets it to Guid.Empty; later calls find
        /// nothing to release.
        /// </summary>
        private void ReleaseSampleChangerAdjustmentResources()
        {
            lock (_adjustSampleChangerLock)
            {
                if (_dosingLiftReservationId != Guid.Empty)
                {
                    _dosingLiftService.Release(_dosingLiftReservationId);
                    _dosingLiftReservationId = Guid.Empty;
                }
                if (_sampleChangerReservationId != Guid.Empty)
                {
                    _sampleChangerService.Release(_sampleChangerReservationId);
                    _sampleChangerReservationId = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Both ids are required. A start that is still pending, or a session holding only one
        /// reservation, throws InvalidOperationException here instead of being refused through the
        /// callback.
        /// </summary>
        private void EnsureSampleChangerAdjustmentIsStarted()
        {
            bool isAdjustmentInProgress;
            lock (_adjustSampleChangerLock)
            {
                isAdjustmentInProgress = _dosingLiftReservationId != Guid.Empty && _sampleChangerReservationId != Guid.Empty;

                if (!isAdjustmentInProgress)
                {
                    throw new InvalidOperationException("StartSampleChangerAdjustment() must be called first and the successful callback must be awaited.");
                }
            }
        }

        /// <summary>
        /// Runs one process at a time for a named call. The process field doubles as the busy flag,
        /// refusals arrive as faulted callbacks, and cancel callbacks wait until the running
        /// process finishes.
        /// </summary>
        private class ProcessInvoker<TAbortReason, TStepIdentifier> where TAbortReason : struct where TStepIdentifier : struct
        {
            private readonly string _methodName;
            private readonly object _lockObject;
            private readonly Func<string, string> _additionalRefuseCheck;

            private IProcess<TAbortReason, TStepIdentifier> _process;
            private Action _onCancelFinished;

            public ProcessInvoker(string methodName, object lockObject)
                : this(methodName, lockObject, null)
            {
            }

            public ProcessInvoker(string methodName, object lockObject, Func<string, string> additionalRefuseCheck)
            {
                _methodName = methodName.ThrowIfNullOrEmpty("methodName");
                _lockObject = lockObject.ThrowIfNull("lockObject");
                // methodName appears in refusal messages. Without an extra check, the default
                // returns null, so nothing extra is refused.
                _additionalRefuseCheck = additionalRefuseCheck ?? (localMethodName => null);
            }

            public bool IsInProgress
            {
                get
                {
                    bool isAdjustSampleChangerInProgress;
                    // Takes the shared lock; because locks are reentrant, RefuseOrExecute can read
                    // this while already holding that lock.
                    lock (_lockObject)
                    {
                        isAdjustSampleChangerInProgress = _process != null;
                    }

                    return isAdjustSampleChangerInProgress;
                }
            }

            /// <summary>
            /// The busy check, the extra refuse check and the start all happen under the shared
            /// lock, so two callers cannot start processes together. The factory runs only when
            /// neither check refuses, and either refusal is sent after the lock is left.
            /// </summary>
            public void RefuseOrExecute(Func<IProcess<TAbortReason, TStepIdentifier>> processFactory, AsyncCallback<TAbortReason?> onFinished)
            {
                processFactory.ThrowIfNull("processFactory");
                onFinished.ThrowIfNull("onFinished");

                bool isAdjustmentInProgress;
                string refuseMessage = null;
                lock (_lockObject)
                {
                    isAdjustmentInProgress = IsInProgress;

                    if (!isAdjustmentInProgress)
                    {
                        refuseMessage = _additionalRefuseCheck(_methodName);

                        if (string.IsNullOrEmpty(refuseMessage))
                        {
                            _process = processFactory();
                            // If the process finishes on this thread before the call returns,
                            // HandleFinished can still take the reentrant lock and clear _process.
                            _process.ExecuteWithAsyncCallback(callResult => HandleFinished(callResult, onFinished));
                        }
                    }
                }

                if (isAdjustmentInProgress)
                {
                    NotifyOperationRefused(onFinished, "{0}() is already in progress.".FormatInvariant(_methodName));
                }
                if (!string.IsNullOrEmpty(refuseMessage))
                {
                    NotifyOperationRefused(onFinished, refuseMessage);
                }
            }

            /// <summary>
            /// Handlers added with += accumulate until they run. With no process running, they run
            /// immediately; otherwise they wait for HandleFinished. A null onCancelFinished adds
            /// nothing.
            /// </summary>
            public void Cancel(Action onCancelFinished)
            {
                IProcess<TAbortReason, TStepIdentifier> process;

                lock (_lockObject)
                {
                    process = _process;
                    if (onCancelFinished != null)
                    {
                        _onCancelFinished += onCancelFinished;
                    }
                }

                if (process == null)
                {
                    InvokeOnCancelFinished();
                }
                else
                {
                    // Cancel is called outside the lock, on the copy taken inside it.
                    process.Cancel();
                }
            }

            private void InvokeOnCancelFinished()
            {
                Action onCancelFinished;
                lock (_lockObject)
                {
                    // Taking and clearing the handlers under the lock means each queued handler
                    // runs once, and outside the lock.
                    onCancelFinished = _onCancelFinished;
                    _onCancelFinished = null;
                }

                if (onCancelFinished != null)
                {
                    onCancelFinished();
                }
            }

            private void HandleFinished(AsyncResult<TAbortReason?> callResult, AsyncCallback<TAbortReason?> onFinished)
            {
                // Cleared before the callback, so the caller may start the same call again from
                // inside it.
                ReleaseProcess();

                try
                {
                    onFinished.Invoke(callResult);
                }
                finally
                {
                    // Cancel handlers run only after the caller's callback, and run even when that
                    // callback throws.
                    InvokeOnCancelFinished();
                }
            }

            private void ReleaseProcess()
            {
                lock (_lockObject)
                {
                    _process = null;
                }
            }

            private static void NotifyOperationRefused(AsyncCallback<TAbortReason?> callbackHandler, string exceptionMessage)
            {
                var operationRefusedException = new SpectraOperationRefusedException(exceptionMessage);
                AsyncResult<TAbortReason?>.NotifyFaulted(callbackHandler, operationRefusedException);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Executes the managed resource release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets called when <see cref="Dispose()"/> is called. Overwrite to release resources.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the method call comes from a <see cref="Dispose()"/> method (itsvalue is true) or from a finalizer (its value is false).
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_missingPumpInfoMessage")]
        protected virtual void Dispose(bool disposing)
        {
            // ReleaseResources runs only on the first call with disposing true. _disposed is set
            // even on a call with false, and that call skips the release.
            if (!_disposed)
            {
                if (disposing)
                {
                    ReleaseResources();
                }
            }
            _disposed = true;
        }

        #endregion
    }

}
