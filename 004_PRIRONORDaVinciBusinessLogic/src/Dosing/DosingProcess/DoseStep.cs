/*
 * Runs one dosing step as a chain of asynchronous callbacks. It reads the RFID data and, for
 * powder only, couples the dosing head if needed. It then doses through the strategy, moves the
 * lift to a safe position when one applies, captures the main weight result, writes updated RFID
 * data and reports a ProcessOutcome to the callback handed to Execute. Each stage starts from the
 * completion callback of the one before, and its outcome is recorded in AbortReason, Exception or
 * Result before the finish callback runs. Cancel sets a shared flag that the callbacks check and
 * calls whatever cancel action the running stage registered. One lock guards the state shared
 * between the caller thread and the callbacks.
 */
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using Configuration;
    using Helpers;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Dosing;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using DosingLiftResult = PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.DosingLiftResult;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;

    /// <summary>
    /// Execute must be called first. Result, AbortReason and Exception are meant to be read after
    /// the finish callback has reported an outcome, and State and StateChanged expose which phase
    /// (dosing or weight capture) is active.
    /// </summary>
    public class DoseStep : IStep<DosingProcessAbortReason>, IStepResult<DosingProcessResult>, IStepState<DoseStepState>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DoseStep));

        /// <summary>
        /// Guards the finish callback, the cancel flag and cancel action, the result, abort reason,
        /// exception and dosing timestamps, which are touched both by the caller (Execute, Cancel)
        /// and by device callbacks. _state is not guarded by it.
        /// </summary>
        private readonly object _lock = new object();

        private readonly IDoseStepStrategy _doseStepStrategy;
        private readonly IWeighingService _weighingService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly decimal _targetWeightInG;
        private readonly decimal _lowerToleranceInPercent;
        private readonly decimal _upperToleranceInPercent;
        private readonly DosingLiftPositionHelper _dosingLiftPositionHelper;
        private readonly DosingProcessInfo _dosingProcessInfo;
        private readonly AlgorithmType _algorithmType;
        private readonly IDosingStreamHelper _dosingStreamHelper;
        private readonly IAlibiMemoryService _alibiMemory;
        private readonly bool _isAntistaticKitAvailableAndEnabled;
        private readonly bool _suppressAlibiId;

        /// <summary>
        /// Taken out and cleared in CallOnExecutionFinishedAction, so a single Execute reports at
        /// most one outcome even if several paths reach the end.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;
        /// <summary>
        /// Set only by Cancel and never reset. Stages that have no cancel action (the RFID read and
        /// head coupling) rely on the later callbacks reading this flag.
        /// </summary>
        private bool _stepCanceled;
        /// <summary>
        /// Holds the cancel call for the stage now running: the strategy during dosing, the lift
        /// during the safe-position move, and the weighing service during weight capture. It is
        /// null between stages, so Cancel then only sets the flag.
        /// </summary>
        private Action _cancelAction;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;
        private DosingProcessResult _dosingProcessResult;
        /// <summary>
        /// Set under the lock just before dosing starts and subtracted in OnDosingFinished to
        /// derive _dosingDurationInS.
        /// </summary>
        private DateTime _startDosingDateTime;
        /// <summary>
        /// Whole seconds of the dosing phase only. It is stored in the result and logged, and it
        /// excludes the lift move and the weight capture.
        /// </summary>
        private uint _dosingDurationInS;
        /// <summary>
        /// Starts as Dose. The only other value set here is CaptureWeight, and Execute puts it back
        /// to Dose.
        /// </summary>
        private DoseStepState _state;

        /// <summary>
        /// Constructor for setups with a dosing lift. It chains to the lift-less constructor and
        /// then adds the lift service, its reservation, the position helper and the shared process
        /// info.
        /// </summary>
        public DoseStep(IDoseStepStrategy doseStepStrategy, IWeighingService weighingService, IDosingLiftService dosingLiftService, IReservationProvider<Guid> dosingLiftReservationProvider, IDosingModuleService dosingModuleService,
            IReservationProvider<Guid> dosingModuleReservationProvider, IDateTimeAccess dateTimeAccess, decimal targetWeightInG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent,
            DosingPositionConfiguration dosingPositionConfiguration, DosingProcessInfo dosingProcessInfo, AlgorithmType algorithmType, IDosingStreamHelper dosingStreamHelper, IAlibiMemoryService alibiMemory,
            bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId)
            : this(doseStepStrategy, weighingService, dosingModuleService, dosingModuleReservationProvider, dateTimeAccess, targetWeightInG, lowerToleranceInPercent, upperToleranceInPercent, algorithmType,
                dosingStreamHelper, alibiMemory, isAntistaticKitAvailableAndEnabled, suppressAlibiId)
        {
            _dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
            _dosingLiftReservationProvider = dosingLiftReservationProvider.ThrowIfNull("dosingLiftReservationProvider");
            _dosingLiftPositionHelper = new DosingLiftPositionHelper(dosingPositionConfiguration.ThrowIfNull("dosingPositionConfiguration"));
            _dosingProcessInfo = dosingProcessInfo.ThrowIfNull("dosingProcessInfo");
        }

        /// <summary>
        /// Constructor without a lift. The lift service, lift reservation, position helper and
        /// process info stay null, and the later `_dosingLiftService != null` checks use that to
        /// skip every lift-related stage.
        /// </summary>
        public DoseStep(IDoseStepStrategy doseStepStrategy, IWeighingService weighingService, IDosingModuleService dosingModuleService, IReservationProvider<Guid> dosingModuleReservationProvider, IDateTimeAccess dateTimeAccess,
            decimal targetWeightInG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent,
            AlgorithmType algorithmType, IDosingStreamHelper dosingStreamHelper, IAlibiMemoryService alibiMemory, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId)
        {
            _doseStepStrategy = doseStepStrategy.ThrowIfNull("doseStepStrategy");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");
            _dosingModuleReservationProvider = dosingModuleReservationProvider.ThrowIfNull("dosingModuleReservationProvider");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            _targetWeightInG = targetWeightInG;
            _lowerToleranceInPercent = lowerToleranceInPercent;
            _upperToleranceInPercent = upperToleranceInPercent;
            _algorithmType = algorithmType;
            _dosingStreamHelper = dosingStreamHelper.ThrowIfNull("dosingStreamHelper");
            _alibiMemory = alibiMemory.ThrowIfNull("alibiMemory");
            _isAntistaticKitAvailableAndEnabled = isAntistaticKitAvailableAndEnabled;
            // Set to the initial value directly, so no StateChanged fires during construction. For
            // the same reason the first Execute fires none either.
            _state = DoseStepState.Dose;
            _suppressAlibiId = suppressAlibiId;
        }
        /// <summary>
        /// Set by the stage that decides an Abort outcome, and read when the RFID data is written
        /// and the outcome logged. Later stages can overwrite it, for example with RfidTagError
        /// when the final RFID write fails.
        /// </summary>
        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lock)
                {
                    return _abortReason;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _abortReason = value;
                }
            }
        }

        /// <summary>
        /// Filled only on outcomes that come from a SpectraException, plus the failed final RFID
        /// write, which also sets an abort reason. The RFID read failure sets no Exception.
        /// </summary>
        public Exception Exception
        {
            get
            {
                lock (_lock)
                {
                    return _exception;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _exception = value;
                }
            }
        }

        /// <summary>
        /// Stores the finish callback before anything asynchronous starts, so any completion path
        /// finds it. Then it begins the chain with the RFID read.
        /// </summary>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }
            // Fires StateChanged only when a previous run left the step in CaptureWeight.
            State = DoseStepState.Dose;
            ReadRfidData();
        }

        /// <summary>
        /// Stops any running dosing stream before the tag is read. A canceled read finishes as
        /// Canceled, and a SpectraException fault finishes as Abort with RfidTagError. In both
        /// cases the RFID data is not written back, and any other exception type rethrown by the
        /// fault handler is not caught here.
        /// </summary>
        private void ReadRfidData()
        {
            _dosingStreamHelper.StopDosingStreamIfNecessary();
            _doseStepStrategy.ReadRfidData(readResult => readResult.Handle(completed => OnReadRfidDataFinished(), canceled => CallOnExecutionFinishedAction(ProcessOutcome.Canceled), faulted =>
                {
                    try
                    {
                        faulted.RethrowException();
                    }
                    catch (SpectraException)
                    {
                        AbortReason = DosingProcessAbortReason.RfidTagError;
                        CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                    }
                }));
        }

        /// <summary>
        /// The RFID read registers no cancel action, so a Cancel during the read is only seen here
        /// through the flag. The dosing stream starts after that check, and only powder goes
        /// through head coupling before dosing.
        /// </summary>
        private void OnReadRfidDataFinished()
        {
            bool stepCanceled;
            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }
            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }
            _dosingStreamHelper.StartDosingStreamIfNecessary();
            if (_algorithmType == AlgorithmType.Powder)
            {
                CoupleDosingHead();
            }
            else
            {
                StartDosing();
            }
        }

        /// <summary>
        /// Skips coupling when the module already reports Coupled. Otherwise it asks the module to
        /// couple the head under the module reservation. A SpectraException fault finishes as
        /// Exception straight away, without the RFID write that later stages perform.
        /// </summary>
        private void CoupleDosingHead()
        {
            CouplingStatus couplingStatus = _dosingModuleService.GetCouplingStatus();
            if (couplingStatus != CouplingStatus.Coupled)
            {
                _dosingModuleService.CoupleHead(_dosingModuleReservationProvider.Reservation,
                                                releaseResult => releaseResult.HandleWithNotCompleted(completed => OnCoupleHeadFinished(completed.Result), failed =>
                                                            {
                                                                try
                                                                {
                                                                    failed.RethrowException();
                                                                }
                                                                catch (SpectraException)
                                                                {
                                                                    Exception = failed.Exception;
                                                                    CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                                                                }
                                                            }));
            }
            else
            {
                StartDosing();
            }
        }

        /// <summary>
        /// Coupling has no cancel action either, so a Cancel issued meanwhile is caught by the flag
        /// check on success. An Error result is recorded on the shared DosingProcessInfo as well as
        /// in the abort reason. Any other enum value throws NotSupportedException from the
        /// callback.
        /// </summary>
        private void OnCoupleHeadFinished(CouplingResult couplingResult)
        {
            switch (couplingResult)
            {
                case CouplingResult.Success:
                    bool stepCanceled;
                    lock (_lock)
                    {
                        stepCanceled = _stepCanceled;
                    }
                    if (stepCanceled)
                    {
                        CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                        return;
                    }
                    StartDosing();
                    break;
                case CouplingResult.Error:
                    _dosingProcessInfo.IsHeadCouplingFailed = true;
                    AbortReason = DosingProcessAbortReason.HeadCouplingOperationError;
                    CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                    break;
                default:
                    var msg = "Coupling result {0} is not supported.".FormatInvariant(couplingResult);
                    throw new NotSupportedException(msg);
            }
        }

        /// <summary>
        /// Takes the start time, registers the strategy's cancel and starts dosing in one locked
        /// block, so a Cancel can never slip in between. Monitor locks are re-entrant, so a
        /// strategy that calls OnDosingFinished on the same thread does not deadlock.
        /// </summary>
        private void StartDosing()
        {
            LogDosingInfoBeforeDosing();
            // True when there is no lift, or when the safe position equals the dosing position,
            // because the lift then has nowhere else to go after dosing.
            bool isLiftInSafePosition = _dosingLiftService == null || _dosingLiftService != null && !_dosingLiftPositionHelper.IsSafePositionDifferentFromDosingPosition();
            lock (_lock)
            {
                _startDosingDateTime = _dateTimeAccess.Now;
                _cancelAction = () => _doseStepStrategy.CancelDosing();
                _doseStepStrategy.StartDosing(_targetWeightInG, _lowerToleranceInPercent, _upperToleranceInPercent, isLiftInSafePosition, OnDosingFinished);
            }
        }

        private void LogDosingInfoBeforeDosing()
        {
            string msg = string.Format(CultureInfo.CurrentCulture, "Dosing start: TargetWeight {0} g, LowerTolerance {1} %, UpperTolerance {2} %", _targetWeightInG, _lowerToleranceInPercent, _upperToleranceInPercent);
            Logger.Info(msg);
        }

        /// <summary>
        /// Clears the strategy cancel action and derives the duration before the result is
        /// examined. Convert.ToUInt32 rounds to the nearest second, ties to even, so 12.5 s is
        /// stored as 12 and 13.5 s as 14. A SpectraException fault finishes as Exception, but
        /// unlike the earlier stages it still goes through the RFID update.
        /// </summary>
        private void OnDosingFinished(AsyncResult<DosingResult> asyncResult)
        {
            lock (_lock)
            {
                _cancelAction = null;
                TimeSpan dosingTime = _dateTimeAccess.Now - _startDosingDateTime;
                _dosingDurationInS = Convert.ToUInt32(dosingTime.TotalSeconds);
            }
            asyncResult.HandleWithNotCompleted(completed => OnDosingSucceeded(completed.Result), faulted =>
                {
                    try
                    {
                        faulted.RethrowException();
                    }
                    catch (SpectraException)
                    {
                        Exception = faulted.Exception;
                        UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Exception);
                    }
                });
        }

        /// <summary>
        /// A Cancel seen through the flag wins over any dosing result. Finished is the only result
        /// that moves on, to the lift or weight stage. Every other result becomes Canceled or Abort
        /// with its reason and goes straight to the RFID update. The reason for TimeoutFlowTooLow
        /// depends on whether the algorithm is Powder or Liquid, and unknown values throw
        /// NotSupportedException.
        /// </summary>
        private void OnDosingSucceeded(DosingResult dosingResult)
        {
            bool stepCanceled;
            ProcessOutcome doseOutcome;
            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }
            if (stepCanceled)
            {
                doseOutcome = ProcessOutcome.Canceled;
            }
            else
            {
                switch (dosingResult)
                {
                    case DosingResult.Finished:
                        doseOutcome = ProcessOutcome.Success;
                        break;
                    case DosingResult.Canceled:
                        doseOutcome = ProcessOutcome.Canceled;
                        break;
                    case DosingResult.PowderTooHard:
                        AbortReason = DosingProcessAbortReason.PowderTooHard;
                        doseOutcome = ProcessOutcome.Abort;
                        break;
                    case DosingResult.TimeoutFlowTooLow:
                        switch (_algorithmType)
                        {
                            case AlgorithmType.Powder:
                                AbortReason = DosingProcessAbortReason.PowderFlowTooLow;
                                break;
                            case AlgorithmType.Liquid:
                                AbortReason = DosingProcessAbortReason.LiquidFlowTooLow;
                                break;
                            default:
                                var algorithmTypeMsg = "AlgorithmType {0} is not supported.".FormatInvariant(_algorithmType);
                                throw new NotSupportedException(algorithmTypeMsg);
                        }
                        doseOutcome = ProcessOutcome.Abort;
                        break;
                    case DosingResult.Error:
                        AbortReason = DosingProcessAbortReason.DosingError;
                        doseOutcome = ProcessOutcome.Abort;
                        break;
                    case DosingResult.Overload:
                        AbortReason = DosingProcessAbortReason.DosingOverload;
                        doseOutcome = ProcessOutcome.Abort;
                        break;
                    case DosingResult.Underload:
                        AbortReason = DosingProcessAbortReason.DosingUnderload;
                        doseOutcome = ProcessOutcome.Abort;
                        break;
                    default:
                        var msg = "Dosing result {0} is not supported.".FormatInvariant(dosingResult);
                        throw new NotSupportedException(msg);
                }
            }
            if (doseOutcome == ProcessOutcome.Success)
            {
                DecideWhetherToMoveLiftToSafePositionOrCaptureWeight();
            }
            else
            {
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(doseOutcome);
            }
        }

        /// <summary>
        /// A safe position is only looked up when a lift exists and its safe position differs from
        /// the dosing position. It comes from the lift's vial-detected position when vial detection
        /// is enabled, and otherwise from the helper's calculation. With no safe position the
        /// weight is captured at once.
        /// </summary>
        private void DecideWhetherToMoveLiftToSafePositionOrCaptureWeight()
        {
            decimal? safePosition = null;
            if (_dosingLiftService != null)
            {
                try
                {
                    if (_dosingLiftPositionHelper.IsSafePositionDifferentFromDosingPosition())
                    {
                        if (_dosingLiftPositionHelper.IsVialDetectEnabled)
                        {
                            safePosition = _dosingLiftService.GetVialDetectedPosition();
                        }
                        else
                        {
                            safePosition = _dosingLiftPositionHelper.CalculateSafePosition();
                        }
                    }
                }
                catch (SpectraException spectraException)
                {
                    // A SpectraException from either position lookup ends the step as Exception
                    // after the RFID update, and no lift move or weight capture follows.
                    Exception = spectraException;
                    UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Exception);
                    return;
                }
            }
            if (safePosition.HasValue)
            {
                MoveLiftToSafePosition(safePosition.Value);
            }
            else
            {
                CaptureWeight();
            }
        }

        /// <summary>
        /// Registers the lift cancel and starts the move under the same lock, so a concurrent
        /// Cancel either sees the lift cancel action or has already set the flag that
        /// OnMoveLiftToSafePositionFinished checks. A canceled async result goes straight to
        /// Canceled.
        /// </summary>
        private void MoveLiftToSafePosition(decimal position)
        {
            lock (_lock)
            {
                _cancelAction = () => _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
                _dosingLiftService.GoToPositionWithReducedVelocity(_dosingLiftReservationProvider.Reservation, position,
                    gotoPositionResult => gotoPositionResult.Handle(completed => OnMoveLiftToSafePositionFinished(completed.Result), canceled => UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                        faulted =>
                            {
                                try
                                {
                                    faulted.RethrowException();
                                }
                                catch (SpectraException)
                                {
                                    Exception = faulted.Exception;
                                    UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Exception);
                                }
                            }));
            }
        }

        private void OnMoveLiftToSafePositionFinished(DosingLiftResult result)
        {
            // Cleared before any check, so it is reset on every outcome of the safe-position move,
            // including cancel and error.
            _dosingProcessInfo.LastValidPosition = null;
            bool stepCanceled;
            lock (_lock)
            {
                _cancelAction = null;
                stepCanceled = _stepCanceled;
            }
            // Both a Cancel through the flag and a lift that reports Canceled end the step as
            // Canceled.
            if (stepCanceled || result == DosingLiftResult.Canceled)
            {
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }
            // The converter decides which lift results count as errors. Any other result moves on
            // to the weight capture.
            DosingProcessAbortReason? abortReasonIfAny = DosingLiftResultConverter.GetAbortReasonIfAny(result);
            if (abortReasonIfAny.HasValue)
            {
                // Only when there is an error in moving lift to safe position we look if DosingLiftResult indicates a lift blocked situation
                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(result);
                AbortReason = abortReasonIfAny.Value;
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Abort);
            }
            else
            {
                CaptureWeight();
            }
        }

        /// <summary>
        /// Switches State to CaptureWeight, then starts the main weight result under the lock. An
        /// alibi memory that is enabled but in error, or an OperationRefusedAlibiException, ends
        /// the step as Abort with CaptureWeightAlibiBusy, and any other SpectraException ends it as
        /// Exception. The finish is triggered outside the lock, and only when capture could not be
        /// started.
        /// </summary>
        private void CaptureWeight()
        {
            State = DoseStepState.CaptureWeight;
            ProcessOutcome? outcome = null;
            lock (_lock)
            {
                try
                {
                    if (_alibiMemory.IsEnabled && _alibiMemory.IsInErrorState)
                    {
                        AbortReason = DosingProcessAbortReason.CaptureWeightAlibiBusy;
                        outcome = ProcessOutcome.Abort;
                    }
                    else
                    {
                        // Registered before the weighing call so a Cancel during capture reaches
                        // the weighing service. On the abort paths it is never set, and
                        // _cancelAction stays null.
                        _cancelAction = () => _weighingService.CancelMainResult();
                        switch (_algorithmType)
                        {
                            case AlgorithmType.Powder:
                                // Powder uses the dosing-specific stability capture. Liquid uses
                                // the plain main result with the fixed arguments below. Both pass
                                // _suppressAlibiId and continue in OnWeightCaptured.
                                _weighingService.CreateMainResultWithDosingStability(_suppressAlibiId, OnWeightCaptured);
                                break;
                            case AlgorithmType.Liquid:
                                _weighingService.CreateMainResult(0, -1, _suppressAlibiId, OnWeightCaptured);
                                break;
                            default:
                                var msg = "AlgorithmType {0} is not supported.".FormatInvariant(_algorithmType);
                                throw new NotSupportedException(msg);
                        }
                    }
                }
                catch (OperationRefusedAlibiException)
                {
                    AbortReason = DosingProcessAbortReason.CaptureWeightAlibiBusy;
                    outcome = ProcessOutcome.Abort;
                }
                catch (SpectraException spectraException)
                {
                    Exception = spectraException;
                    outcome = ProcessOutcome.Exception;
                }
            }
            if (outcome.HasValue)
            {
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(outcome.Value);
            }
        }

        /// <summary>
        /// Result is only set when the display weight, its net value and its properties are all
        /// present. The RFID update dereferences these without further checks. A missing piece
        /// leaves Result null, and the step aborts with CaptureWeightFailed. A Cancel seen through
        /// the flag takes priority over the result state.
        /// </summary>
        private void OnWeightCaptured(MainResult mainResult)
        {
            bool stepCanceled;
            ProcessOutcome captureWeightOutcome;
            lock (_lock)
            {
                _cancelAction = null;
                stepCanceled = _stepCanceled;
                if (mainResult.DisplayWeight != null && mainResult.DisplayWeight.NetValue != null && mainResult.Properties != null)
                {
                    Result = new DosingProcessResult(_dosingDurationInS, mainResult);
                }
            }
            if (stepCanceled)
            {
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }
            if (Result == null)
            {
                AbortReason = DosingProcessAbortReason.CaptureWeightFailed;
                UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }
            // Maps the result state to the outcome. Timeout is refined by the net weight status,
            // and both alibi screenshot failures share one abort reason. Unknown states throw
            // NotSupportedException from the callback.
            switch (Result.MainResult.Properties.State)
            {
                case ResultState.Ok:
                    captureWeightOutcome = ProcessOutcome.Success;
                    break;
                case ResultState.Cancel:
                    captureWeightOutcome = ProcessOutcome.Canceled;
                    break;
                case ResultState.Failed:
                    AbortReason = DosingProcessAbortReason.CaptureWeightFailed;
                    captureWeightOutcome = ProcessOutcome.Abort;
                    break;
                case ResultState.Timeout:
                    AbortReason = GetCaptureWeightTimeoutAbortReason(mainResult.DisplayWeight);
                    captureWeightOutcome = ProcessOutcome.Abort;
                    break;
                case ResultState.GlobalAlibiScreenshotFailed:
                case ResultState.CaptureWeightAlibiScreenshotFailed:
                    AbortReason = DosingProcessAbortReason.CaptureWeightAlibiError;
                    captureWeightOutcome = ProcessOutcome.Abort;
                    break;
                default:
                    var msg = "Result state {0} is not supported.".FormatInvariant(Result.MainResult.Properties.State);
                    throw new NotSupportedException(msg);
            }
            UpdateRemainingQuantityAndCallOnExecutionFinishedAction(captureWeightOutcome);
        }

        /// <summary>
        /// Computes the quantity written to the RFID tag, then stops the stream, logs, and writes
        /// the tag before the finish callback is called. The outcome passed in can change here. If
        /// the weight cannot be converted to grams, even a Success becomes Abort with
        /// CaptureWeightFailed.
        /// </summary>
        private void UpdateRemainingQuantityAndCallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            decimal remainingQuantityInG;
            decimal? actualWeightInG = null;
            var abortReason = AbortReason;
            // After an overload, underload or unstable capture timeout, the captured weight is not
            // used and the target weight is written instead, even though Result may already hold a
            // value.
            if (processOutcome == ProcessOutcome.Abort
                && (abortReason == DosingProcessAbortReason.CaptureWeightOverload
                    || abortReason == DosingProcessAbortReason.CaptureWeightUnderload
                    || abortReason == DosingProcessAbortReason.CaptureWeightNotStable))
            {
                remainingQuantityInG = _targetWeightInG;
            }
            else
            {
                DosingProcessResult result = Result;
                if (result != null)
                {
                    // The net value is normalized and converted to grams. For example, 0.0098 kg
                    // gives 9.8 g, and 9.8 is then written to the tag. When no Result exists, for
                    // example after an earlier abort, the target weight is written.
                    decimal? value = WeightHelper.GetWeightValueNormalized(result.MainResult.DisplayWeight.NetValue.Value);
                    WeightUnit unit = result.MainResult.DisplayWeight.Properties.Unit;
                    actualWeightInG = unit.ConvertTo(WeightUnit.Gram, value, false);
                    if (actualWeightInG.HasValue)
                    {
                        // A negative weight falls back to the target. With a 10 g target, -0.2 g
                        // writes 10, while 9.8 g writes 9.8.
                        remainingQuantityInG = actualWeightInG.Value >= 0 ? actualWeightInG.Value : _targetWeightInG;
                    }
                    else
                    {
                        AbortReason = DosingProcessAbortReason.CaptureWeightFailed;
                        remainingQuantityInG = _targetWeightInG;
                        processOutcome = ProcessOutcome.Abort;
                    }
                }
                else
                {
                    remainingQuantityInG = _targetWeightInG;
                }
            }
            // Stops the stream before the tag write; CallOnExecutionFinishedAction stops it again.
            _dosingStreamHelper.StopDosingStreamIfNecessary();
            LogDosingInfoAfterDosing(processOutcome, actualWeightInG);
            bool dosingSucceeded = processOutcome == ProcessOutcome.Success;
            // A completed write reports the outcome decided above, and a canceled write reports
            // Canceled. A SpectraException fault replaces the outcome with Abort and RfidTagError
            // and also stores the exception, overwriting any earlier abort reason.
            _doseStepStrategy.UpdateAndWriteRfidData(remainingQuantityInG, dosingSucceeded, writeResult =>
                    writeResult.Handle(completed => CallOnExecutionFinishedAction(processOutcome), canceled => CallOnExecutionFinishedAction(ProcessOutcome.Canceled), faulted =>
                        {
                            try
                            {
                                faulted.RethrowException();
                            }
                            catch (SpectraException spectraException)
                            {
                                Exception = spectraException;
                                AbortReason = DosingProcessAbortReason.RfidTagError;
                                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                            }
                        }));
        }

        /// <summary>
        /// Success requires a weight in grams and logs whether it lies inside the tolerance band.
        /// Canceled and Abort only log a line, and Exception outcomes log nothing here.
        /// </summary>
        private void LogDosingInfoAfterDosing(ProcessOutcome processOutcome, decimal? actualWeightInG)
        {
            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    if (!actualWeightInG.HasValue)
                    {
                        throw new InvalidOperationException("Invalid weight");
                    }
                    // Tolerances are percentages of the target. With 10 g, 5 % lower and 10 %
                    // upper, the band is 9.5 g to 11 g, both ends inclusive.
                    decimal minAcceptedWeightInG = _targetWeightInG - (_targetWeightInG/100*_lowerToleranceInPercent);
                    decimal maxAcceptedWeightInG = _targetWeightInG + (_targetWeightInG/100*_upperToleranceInPercent);
                    bool isWithinTolerance = actualWeightInG.Value >= minAcceptedWeightInG && actualWeightInG.Value <= maxAcceptedWeightInG;
                    string dosingFinishedWithSuccessMsg = string.Format(CultureInfo.CurrentCulture,
                        "Dosing finished: ActualWeight {0} g, Duration {1} s, WithinTolerance {2}, SafePos {3}, Ionizer {4}", actualWeightInG.Value, _dosingDurationInS, isWithinTolerance,
                        _dosingLiftService != null && _dosingLiftPositionHelper.IsSafePositionDifferentFromDosingPosition(), _isAntistaticKitAvailableAndEnabled);
                    Logger.Info(dosingFinishedWithSuccessMsg);
                    break;
                case ProcessOutcome.Canceled:
                    Logger.Info("Dosing was canceled");
                    break;
                case ProcessOutcome.Abort:
                    string dosingFinishedWithErrorMsg = AbortReason.HasValue ? string.Format(CultureInfo.CurrentCulture, "Dosing aborted with abort reason {0}", AbortReason.Value) : "Dosing aborted";
                    Logger.Info(dosingFinishedWithErrorMsg);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Derives the abort reason for a capture timeout from the net weight status: Overload or
        /// Underload map to their own reasons, and any other status counts as not stable. The
        /// reason chosen here decides whether the RFID update uses the target weight.
        /// </summary>
        private static DosingProcessAbortReason GetCaptureWeightTimeoutAbortReason(FullWeightSample weight)
        {
            if (weight.NetValue.Status == Devices.MtRpc.Weighing.WeightStatus.Overload || weight.NetValue.Status == Devices.MtRpc.Weighing.WeightStatus.Overload)
            {
                return DosingProcessAbortReason.CaptureWeightOverload;
            }
            if (weight.NetValue.Status == Devices.MtRpc.Weighing.WeightStatus.Underload || weight.NetValue.Status == Devices.MtRpc.Weighing.WeightStatus.Underload)
            {
                return DosingProcessAbortReason.CaptureWeightUnderload;
            }
            return DosingProcessAbortReason.CaptureWeightNotStable;
        }

        /// <summary>
        /// May be called from any thread and more than once. The flag and the current cancel action
        /// are read together under the lock, but the action runs outside it, so a device cancel
        /// that completes synchronously can re-enter the step's callbacks without holding the lock.
        /// The step still reports its outcome through the normal callbacks.
        /// </summary>
        public void Cancel()
        {
            Action cancelAction;
            lock (_lock)
            {
                _stepCanceled = true;
                cancelAction = _cancelAction;
            }
            if (cancelAction != null)
            {
                cancelAction();
            }
        }

        public DosingProcessResult Result
        {
            get
            {
                lock (_lock)
                {
                    return _dosingProcessResult;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _dosingProcessResult = value;
                }
            }
        }

        /// <summary>
        /// Returns null for any type other than DosingProcessResult. Result itself is null until a
        /// weight has been captured with all required parts.
        /// </summary>
        public object GetResult(Type resultType)
        {
            if (resultType != typeof(DosingProcessResult))
            {
                return null;
            }
            return Result;
        }

        /// <summary>
        /// Swaps the callback out under the lock so only the first caller in one Execute reports an
        /// outcome, and later calls only stop the stream. The callback runs outside the lock so it
        /// can call back into the step.
        /// </summary>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }
            _dosingStreamHelper.StopDosingStreamIfNecessary();
            if (onExecutionFinished != null)
            {
                onExecutionFinished(processOutcome);
            }
        }

        /// <summary>
        /// Raised on the thread that changes State. For a CaptureWeight change that is whichever
        /// callback thread began the weight stage.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Unlike GetResult, it throws InvalidOperationException for an unsupported type instead of
        /// returning null.
        /// </summary>
        public object GetState(Type stateType)
        {
            if (stateType != typeof(DoseStepState))
            {
                throw new InvalidOperationException( "Invalid type.");
            }
            return State;
        }

        public DoseStepState State
        {
            get
            {
                return _state;
            }
            private set
            {
                // Setting the same value again raises no event, so only real transitions between
                // Dose and CaptureWeight are reported.
                if (_state != value)
                {
                    _state = value;
                    FireStateChanged();
                }
            }
        }

        private void FireStateChanged()
        {
            // The delegate is copied first, so a handler removed concurrently cannot leave a null
            // between the check and the call.
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
