/*
 * Runs one LabX dosing process and turns its outcome into a DosingCompletedNotification. The
 * public three-argument ExecuteDosingProcess records the start time and reads the dosing head over
 * RFID. After a successful read it subscribes to the process events, then either starts the
 * process at once or stores a deferred start that the parameterless overload triggers later. When
 * the process finishes, the head is read again and a notification is built, using a chain of
 * ResultFinder objects that maps the ProcessOutcome to a DosingResultState. Then the events are
 * unsubscribed, the executor is marked idle and the caller's callback gets the notification.
 * Mutable state is shared across these callbacks and is read and written under one lock; a
 * static-charge step that fails is handled according to StaticDetectData.ViolationAction, and the
 * EsdPromptResult it records later decides how a cancellation is reported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

using log4net;

using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using RfidReaderType = PRIRONOR.DaVinci.Devices.RfidDataAdapter.RfidReaderType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public class LabXDosingProcessExecutor : ILabXDosingProcessExecutor
    {
        public event EventHandler ProcessStateChanged;
        public event EventHandler ProcessStepChanged;
        public event EventHandler PromptForAction;
        /// <summary>
        /// Records how a static-charge violation was resolved, so that CancelFinder can tell an ESD
        /// cancellation from a plain cancel. This class itself only writes null, NotPromptedCancel
        /// and NotPromptedContinue. UserCanceled and UserAccepted can only arrive through this
        /// public setter. The value is reset to null when a process starts executing and right
        /// after each completed notification is built.
        /// </summary>
        public EsdPromptResult? PromptForActionCanceledByUserState
        {
            get
            {
                lock (_lock)
                {
                    return _promptForActionCanceledByUserState;
                }
            }

            set
            {
                lock (_lock)
                {
                    _promptForActionCanceledByUserState = value;
                }
            }
        }

        /// <summary>
        /// One logger shared by all instances; it is also handed to the head reader so that RFID
        /// read problems are logged under this type.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXDosingProcessExecutor));

        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly IStaticDetectionService _staticDetectionService;
        /// <summary>
        /// Single monitor guarding every mutable field below. All property accessors take it, and
        /// notification building holds it while copying the start time and head data that the RFID
        /// callbacks write.
        /// </summary>
        private readonly object _lock = new object();
        private readonly LabXWeighingProcessService _weighingProcessService;
        private readonly ILevelingMonitor _levelingMonitor;
        /// <summary>
        /// Head of the outcome-to-result chain built in the constructor; Find walks it until one
        /// link's outcome matches.
        /// </summary>
        private readonly ResultFinder _resultFinderChain;
        /// <summary>
        /// Performs both dosing-head reads of a run, before execution and after it, on the dosing
        /// RFID reader.
        /// </summary>
        private readonly ILabXDosingHeadReader _headReader;

        /// <summary>
        /// Set at the start of every three-argument ExecuteDosingProcess call, before the head
        /// read. Because of that, tag-error notifications carry it as well.
        /// </summary>
        private DateTime _dosingStartTime;
        private DosingHeadData _headContentBeforeDosing;
        private DosingHeadData _headContentAfterDosing;
        /// <summary>
        /// Pending start for a process that waits for the parameterless ExecuteDosingProcess. It is
        /// null when nothing is waiting, and it is cleared as soon as the process is actually
        /// started.
        /// </summary>
        private Action _executeDosingAction;
        private EsdPromptResult? _promptForActionCanceledByUserState;
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _currentProcess;
        private InstructionLinesData _instructionLines;
        private LabXSmartTrac _smartTracConfiguration;
        private DosingHeadSubstanceData _substanceData;
        private StaticDetectData _staticDetectData;
        /// <summary>
        /// True only from the moment process.Execute is called until HandleProcessExecuted. It
        /// stays false during the head read that comes before execution and while a deferred start
        /// is waiting.
        /// </summary>
        private bool _isExecuting;
        private bool _vialPlacementEnabled;

        public LabXDosingProcessExecutor(
            IRfidReaderService rfidReaderService,
            IDateTimeAccess dateTimeAccess,
            IRemoteWeighingService remoteWeighingService,
            IWeighingService weighingService,
            ILevelingMonitor levelingMonitor,
            IQualityStateService qualityStateService,
            IStaticDetectionService staticDetectionService)
        {
            // The RFID reader service is only checked here and passed on to the head reader; it is
            // not kept as a field.
            ParameterHelper.ThrowIfNull(rfidReaderService, "rfidReaderService");

            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _staticDetectionService = ParameterHelper.ThrowIfNull(staticDetectionService, "staticDetectionService");
            _levelingMonitor = ParameterHelper.ThrowIfNull(levelingMonitor, "levelingMonitor");
            // Built internally from the injected services and used only to turn a dosing result's
            // display weight into a WeightMeasurement.
            _weighingProcessService = new LabXWeighingProcessService(
                remoteWeighingService,
                weighingService,
                _dateTimeAccess,
                levelingMonitor,
                qualityStateService);
            // Chain order is Success, Canceled, Abort, Exception; an outcome matching none of
            // these makes Find throw InstrumentNotImplementedException. SetNext returns its
            // argument, so each call appends one link to the end.
            _resultFinderChain = new SuccessFinder(ProcessOutcome.Success);
            _resultFinderChain
                .SetNext(new CancelFinder(ProcessOutcome.Canceled))
                .SetNext(new AbortFinder(ProcessOutcome.Abort))
                .SetNext(new ExceptionFinder(ProcessOutcome.Exception));
            _headReader = new LabXDosingHeadReader(rfidReaderService, Logger);
        }

        /// <summary>
        /// Set when execution is requested and reset to null by HandleProcessExecuted.
        /// CancelDosingProcess and the step-state handler act on whatever process this holds.
        /// </summary>
        public IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CurrentProcess
        {
            get
            {
                lock (_lock)
                {
                    return _currentProcess;
                }
            }

            private set
            {
                lock (_lock)
                {
                    _currentProcess = value;
                }
            }
        }

        /// <summary>
        /// Read inside the successful head-read callback, where its Header and Message decide
        /// between an immediate and a deferred start. It therefore has to be set before the
        /// three-argument ExecuteDosingProcess is called.
        /// </summary>
        public InstructionLinesData InstructionLines
        {
            get
            {
                lock (_lock)
                {
                    return _instructionLines;
                }
            }

            set
            {
                lock (_lock)
                {
                    _instructionLines = value;
                }
            }
        }

        public LabXSmartTrac SmartTracConfiguration
        {
            get
            {
                lock (_lock)
                {
                    return _smartTracConfiguration;
                }
            }

            set
            {
                lock (_lock)
                {
                    _smartTracConfiguration = value;
                }
            }
        }

        public DosingHeadSubstanceData SubstanceData
        {
            get
            {
                lock (_lock)
                {
                    return _substanceData;
                }
            }

            set
            {
                lock (_lock)
                {
                    _substanceData = value;
                }
            }
        }

        /// <summary>
        /// Its ViolationAction decides the reaction when a static-charge detection step ends up
        /// FailedAndWaitingForContinuation with a threshold result.
        /// </summary>
        public StaticDetectData StaticDetectData
        {
            get
            {
                lock (_lock)
                {
                    return _staticDetectData;
                }
            }

            set
            {
                lock (_lock)
                {
                    _staticDetectData = value;
                }
            }
        }

        public bool IsExecuting
        {
            get
            {
                lock (_lock)
                {
                    return _isExecuting;
                }
            }

            private set
            {
                lock (_lock)
                {
                    _isExecuting = value;
                }
            }
        }

        /// <summary>
        /// When true, a run always waits for the parameterless ExecuteDosingProcess, even if the
        /// instruction lines have no header and no message.
        /// </summary>
        public bool VialPlacementEnabled
        {
            get
            {
                lock (_lock)
                {
                    return _vialPlacementEnabled;
                }
            }

            set
            {
                lock (_lock)
                {
                    _vialPlacementEnabled = value;
                }
            }
        }

        /// <summary>
        /// Entry point for a LabX dosing request. All further work happens in the asynchronous
        /// head-read callback. onDosingStarted runs only after a successful read, while
        /// onProcessFinished receives either the final notification or a tag-error notification if
        /// the read is canceled or fails with a SpectraException.
        /// </summary>
        public void ExecuteDosingProcess(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, Action onDosingStarted, Action<DosingCompletedNotification> onProcessFinished)
        {
            lock (_lock)
            {
                _dosingStartTime = _dateTimeAccess.Now;
            }

            // Published before the head read, so CancelDosingProcess can already see the process.
            // It only cancels once the process reports a current step.
            CurrentProcess = process;

            // Read dosing head content before starting dosing
            _headReader.ReadDosingHeadData(RfidReaderType.Dosing, new AsyncCallback<DosingHeadData>(
                headDataBeforeDosingResult =>
                {
                    // Handle success
                    headDataBeforeDosingResult.Handle(completed =>
                    {
                        // subscribe to current process step states
                        process.CurrentStepsStateChanged += OnProcessCurrentStepsStateChanged;
                        // Subscriptions are made only after a successful head read.
                        // HandleProcessExecuted removes them when the run ends.
                        process.CurrentStepChanged += OnProcessCurrentStepChanged; 
                        
                        // Example: Header "" and Message null with vial placement off give a
                        // manual run that starts immediately; Header "Place vial" gives a deferred
                        // start.
                        bool isProcessRunManual = string.IsNullOrEmpty(InstructionLines.Header) && string.IsNullOrEmpty(InstructionLines.Message) && !VialPlacementEnabled;

                        lock (_lock)
                        {
                            // The before-dosing head content is stored only on this success path.
                            _headContentBeforeDosing = headDataBeforeDosingResult.Result;

                            if (!isProcessRunManual)
                            {
                                // The closure captures this process and callback, so a later
                                // parameterless ExecuteDosingProcess runs exactly this request.
                                _executeDosingAction = () => ExecuteDosingProcess(process, onProcessFinished);
                            }
                        }

                        if (isProcessRunManual)
                        {
                            // A manual run starts here, before onDosingStarted is invoked.
                            ExecuteDosingProcess(process, onProcessFinished);
                        }

                        // Invoked on both paths after a successful read, so for a deferred run the
                        // caller is told dosing started while the process still waits for the
                        // parameterless start.
                        onDosingStarted();
                    },
                    canceled =>
                    {
                        // LabX expects a result DosingCompletedNotification
                        onProcessFinished(CreateRfidTagErrorNotification());
                    },
                    faulted =>
                    {
                        // Only SpectraException is turned into a tag-error notification; any other
                        // exception rethrown here leaves the callback without onProcessFinished
                        // being called.
                        try
                        {
                            faulted.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            onProcessFinished(CreateRfidTagErrorNotification());
                        }
                    });
                }));
        }

        /// <summary>
        /// Starts the process itself. On completion it reads the head a second time and always
        /// routes through HandleProcessExecuted with either the real notification or a tag-error
        /// one.
        /// </summary>
        private void ExecuteDosingProcess(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, Action<DosingCompletedNotification> onProcessFinished)
        {
            lock (_lock)
            {
                // Clearing the pending action means a second parameterless ExecuteDosingProcess
                // call throws instead of executing the same process twice.
                _executeDosingAction = null;
            }

            IsExecuting = true;
            // Reset so that a prompt result left from an earlier run cannot change how this run's
            // cancellation is reported.
            PromptForActionCanceledByUserState = null;
            // The outcome passed to this callback is carried into
            // CreateDosingCompletedNotification once the after-dosing head read succeeds.
            process.Execute(outcome =>
            {
                _headReader.ReadDosingHeadData(RfidReaderType.Dosing, new AsyncCallback<DosingHeadData>(
                    headDataAfterDosingResult =>
                    {
                        // Handle success
                        headDataAfterDosingResult.Handle(
                            completed =>
                            {
                                lock (_lock)
                                {
                                    // Stored before the notification is built, because
                                    // CreateDosingCompletedNotification copies this field under
                                    // the lock.
                                    _headContentAfterDosing = completed.Result;
                                }

                                HandleProcessExecuted(process, onProcessFinished, CreateDosingCompletedNotification(process, outcome));
                            },
                            canceled =>
                            {
                                // A canceled after-dosing read replaces the real outcome with a
                                // tag-error notification, even though the dosing itself already
                                // ran.
                                HandleProcessExecuted(process, onProcessFinished, CreateRfidTagErrorNotification());
                            },
                            faulted =>
                        {
                            try
                            {
                                faulted.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                // As with cancellation, a SpectraException from the after-dosing
                                // read reports a tag error; other exceptions escape the callback.
                                HandleProcessExecuted(process, onProcessFinished, CreateRfidTagErrorNotification());
                            }
                        });
                    }));
            });
        }

        /// <summary>
        /// Tears down the run before telling the caller: it clears the current process, removes
        /// both event subscriptions and marks the executor idle. onProcessFinished comes last, so
        /// inside it the executor already reports IsExecuting false and no current process.
        /// </summary>
        private void HandleProcessExecuted(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, Action<DosingCompletedNotification> onProcessFinished, DosingCompletedNotification notification)
        {
            CurrentProcess = null;
            process.CurrentStepsStateChanged -= OnProcessCurrentStepsStateChanged;
            process.CurrentStepChanged -= OnProcessCurrentStepChanged;
            IsExecuting = false;

            onProcessFinished(notification);
        }

        /// <summary>
        /// Triggers the start stored by the three-argument overload. The action is copied under the
        /// lock and invoked outside it. The call throws if nothing is pending, for example after a
        /// manual run, after the start was already triggered, or before the head read completed.
        /// </summary>
        public void ExecuteDosingProcess()
        {
            Action action;
            lock (_lock)
            {
                action = _executeDosingAction;
            }

            if (action != null)
            {
                action();
            }
            else
            {
                throw new InvalidOperationException("Currently no dosing process is ready to be started.");
            }
        }

        /// <summary>
        /// Cancels a started process. It returns NoProcessAvailable when none is set and
        /// ProcessNotStarted when the process has no current step yet; only otherwise does it call
        /// Cancel and report ProcessCanceled.
        /// </summary>
        public CancelProcessResult CancelDosingProcess()
        {
            // Taken once into a local, so a concurrent HandleProcessExecuted setting
            // CurrentProcess to null cannot change the checks that follow.
            var process = CurrentProcess;

            if (process == null)
            {
                return CancelProcessResult.NoProcessAvailable;
            }

            if (process.CurrentStep == null)
            {
                return CancelProcessResult.ProcessNotStarted;
            }

            process.Cancel();

            return CancelProcessResult.ProcessCanceled;
        }

        /// <summary>
        /// Collects the dosing result, static-detection result, abort reason and exception from the
        /// process. The chain turns these into ResultState, and the weight and head data are copied
        /// into the notification. When the outcome is Exception, the chain rethrows the process
        /// exception, so no notification is returned.
        /// </summary>
        public DosingCompletedNotification CreateDosingCompletedNotification(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, ProcessOutcome outcome)
        {
            // SingleOrDefault yields null when the process has no such result and throws if it has
            // more than one; the as cast also yields null for any other type.
            var processResult = process.GetResults(typeof(DosingProcessResult)).SingleOrDefault() as DosingProcessResult;
            var staticDetectResult = GetProcStaticDetectResult(process);
            DosingProcessAbortReason? abortReason = process.AbortReason;
            Exception exception = process.Exception;
            // Null when the process produced no DosingProcessResult. The leveling checks in
            // SuccessFinder and ToWeighingResult only dereference it when the mode is
            // ForcedLeveling.
            WeightMeasurement weightMeasurement = GetWeightMeasurement(processResult, outcome);

            LevelingWarningMode levelingMode = _levelingMonitor.WarningMode;

            var dosingCompletedNotification = new DosingCompletedNotification();
            // The prompt state is read here and cleared on the next line, so it affects exactly
            // one notification.
            dosingCompletedNotification.ResultState = _resultFinderChain.Find(levelingMode, weightMeasurement, PromptForActionCanceledByUserState, abortReason, exception, outcome);
            PromptForActionCanceledByUserState = null;

            lock (_lock)
            {
                dosingCompletedNotification.DosingStartTime = _dosingStartTime.ToRpcDateTime();
                // Example: DosingDurationInS 2.3456 becomes 2345.6, and the int cast truncates it
                // to 2345 ms; without a process result the duration is 0.
                dosingCompletedNotification.DosingDurationInMilliSeconds = processResult != null ? (int)(processResult.DosingDurationInS * 1000) : 0;
                dosingCompletedNotification.DosingHeadBeforeDosing = _headContentBeforeDosing;
                dosingCompletedNotification.DosingHeadAfterDosing = _headContentAfterDosing;
            }
            dosingCompletedNotification.WeightMeasurement = weightMeasurement;
            dosingCompletedNotification.WeightResultState = ToWeighingResult(outcome, levelingMode, weightMeasurement);
            // Fixed at 0 here, while the tag-error notification uses -1.
            dosingCompletedNotification.SampleChangerPosition = 0;

            // TareStaticDetectData stays unset when the process has no static-detection result and
            // is set to null when its state converts to Disabled.
            if (staticDetectResult != null)
            {
                var myStaticDetectResult = staticDetectResult.Value;

                if (LabXPeripheralValueConverter.ToStaticDetectStatus(myStaticDetectResult.State) == StaticDetectStatus.Disabled)
                {
                    dosingCompletedNotification.TareStaticDetectData = null;
                }
                else
                {
                    // The environment setting reflects the static detection service's robust mode
                    // at the time the notification is built, not at the time the step ran.
                    dosingCompletedNotification.TareStaticDetectData = new DosingStaticDetectData
                        {
                            StaticDetectStatus = LabXPeripheralValueConverter.ToStaticDetectStatus(myStaticDetectResult.State),
                            WeighingError = myStaticDetectResult.ApproximateWeighingError != null ? ToWeightMeasurementValue(myStaticDetectResult.ApproximateWeighingError) : null,
                            StaticDetectEnvironmentSetting = _staticDetectionService.RobustStaticDetectionModeEnabled ? EsdEnvironmentSetting.ESDEnvironmentStrong : EsdEnvironmentSetting.ESDEnvironmentStandard
                        };
                }
            }

            return dosingCompletedNotification;
        }

        /// <summary>
        /// Reports an RFID problem: no head data, no weight, zero duration and a Cancel weighing
        /// result. The start time of the latest request is kept.
        /// </summary>
        public DosingCompletedNotification CreateRfidTagErrorNotification()
        {
            DosingCompletedNotification dosingCompletedNotification;

            lock (_lock)
            {
                dosingCompletedNotification = new DosingCompletedNotification
                    {
                        ResultState = DosingResultState.TagError,
                        DosingStartTime = _dosingStartTime.ToRpcDateTime(),
                        DosingDurationInMilliSeconds = 0,
                        DosingHeadBeforeDosing = null,
                        DosingHeadAfterDosing = null,
                        WeightMeasurement = null,
                        WeightResultState = WeighingResult.Cancel,
                        SampleChangerPosition = -1
                    };
            }

            return dosingCompletedNotification;
        }

        /// <summary>
        /// Unboxes the single StaticDetectionResult of the process, or returns null when there is
        /// none; more than one makes SingleOrDefault throw.
        /// </summary>
        private static StaticDetectionResult? GetProcStaticDetectResult(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process)
        {
            object staticDetectResult = process.GetResults(typeof(StaticDetectionResult)).SingleOrDefault();

            if (staticDetectResult != null)
            {
                return (StaticDetectionResult)staticDetectResult;
            }

            return null;
        }

        /// <summary>
        /// Copies the timestamps and alibi id from the main result, derives State from the process
        /// outcome and lets the weighing process service build the measurement from the display
        /// weight. Returns null without a dosing result.
        /// </summary>
        private WeightMeasurement GetWeightMeasurement(DosingProcessResult dosingProcessResult, ProcessOutcome outcome)
        {
            if (dosingProcessResult != null)
            {
                var resultProperties = new ResultProperties
                    {
                        Timestamp = dosingProcessResult.MainResult.Properties.Timestamp,
                        TareTimestamp = dosingProcessResult.MainResult.Properties.TareTimestamp,
                        State = LabXValueConverter.ToResultState(outcome),
                        AlibiId = dosingProcessResult.MainResult.Properties.AlibiId
                    };

                return _weighingProcessService.CreateWeightMeasurement(dosingProcessResult.MainResult.DisplayWeight, resultProperties);
            }
            return null;
        }

        /// <summary>
        /// Reacts only when the current step is a static-charge detection step waiting for
        /// continuation after a failure, and otherwise just forwards the change. After that
        /// handling ProcessStateChanged is raised; an unknown ViolationAction throws before it.
        /// </summary>
        private void OnProcessCurrentStepsStateChanged(object sender, EventArgs eventArgs)
        {
            //Static Charge Detection
            if (CurrentProcess.CurrentStep is IStepState<StaticChargeDetectionState> &&
                CurrentProcess.CurrentStep is IStaticChargeDetectionStep)
            {
                var staticChargeDetectionStep = (IStepState<StaticChargeDetectionState>)CurrentProcess.CurrentStep;

                if (staticChargeDetectionStep.State == StaticChargeDetectionState.FailedAndWaitingForContinuation)
                {
                    StaticDetectionResult stepResult = ((IStepResult<StaticDetectionResult>)CurrentProcess.CurrentStep).Result;

                    // Results other than BelowThreshold and ThresholdExceeded cancel the run at
                    // once, whatever ViolationAction says, and are reported as
                    // StaticDetectionCancel.
                    if (stepResult.State != DetectionStatus.BelowThreshold && stepResult.State != DetectionStatus.ThresholdExceeded)
                    {
                        // Is cancelled because the static detection is out of our termination criteria
                        PromptForActionCanceledByUserState = EsdPromptResult.NotPromptedCancel;
                        CurrentProcess.Cancel();
                    }
                    else
                    {
                        // Only threshold results reach this switch, and the configured action
                        // picks ignore, prompt or cancel.
                        switch (StaticDetectData.ViolationAction)
                        {
                            default:
                                // An unsupported action throws out of the event handler, so
                                // ProcessStateChanged is not raised for this change.
                                throw new InvalidOperationException(StringHelper.Format("Invalid violation action: '{0}'", StaticDetectData.ViolationAction));

                            case ViolationAction.Ignore:
                                // Continuing records NotPromptedContinue; if the run is still
                                // canceled later, CancelFinder reports a plain Cancel.
                                PromptForActionCanceledByUserState = EsdPromptResult.NotPromptedContinue;
                                ((IStaticChargeDetectionStep)staticChargeDetectionStep).Continue();
                                break;

                            case ViolationAction.PromptForAction:
                                // Nothing here continues or cancels the step, so the process keeps
                                // waiting. A handler can record its answer through the public
                                // PromptForActionCanceledByUserState setter, which then decides
                                // whether a cancellation is reported as StaticDetectionCancel.
                                PromptForAction.WhenNotNull(action =>
                                {
                                    action(this, EventArgs.Empty);
                                });
                                break;

                            case ViolationAction.Cancel:
                                // With NotPromptedCancel recorded, a Canceled outcome is later
                                // mapped to StaticDetectionCancel.
                                CurrentProcess.Cancel();
                                PromptForActionCanceledByUserState = EsdPromptResult.NotPromptedCancel;
                                break;
                        }
                    }
                }
            }

            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // cause a null invocation.
            var handler = ProcessStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards step changes of the current process as ProcessStepChanged with this executor as
        /// sender.
        /// </summary>
        private void OnProcessCurrentStepChanged(object sender, EventArgs e)
        {
            var handler = ProcessStepChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps the outcome to the weighing result. Example: Success under ForcedLeveling with
        /// OutOfLevel true gives Unstable, while Success in any other leveling mode gives Stable.
        /// Canceled gives Cancel, Abort and Exception give Unstable, and any other outcome gives
        /// Undefined.
        /// </summary>
        private static WeighingResult ToWeighingResult(ProcessOutcome outcome, LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement)
        {
            switch (outcome)
            {
                case ProcessOutcome.Success:
                    // ForcedLeveling is only supported in combination with static charge detection
                    // So the LevelingWarningMode must be handled here:
                    if (levelingMode == LevelingWarningMode.ForcedLeveling
                        && weightMeasurement.State.OutOfLevel != null
                        && weightMeasurement.State.OutOfLevel.BoolValue)
                    {
                        return WeighingResult.Unstable;
                    }

                    return WeighingResult.Stable;

                case ProcessOutcome.Canceled:
                    return WeighingResult.Cancel;

                case ProcessOutcome.Abort:
                case ProcessOutcome.Exception:
                    return WeighingResult.Unstable;

                default:
                    return WeighingResult.Undefined;
            }
        }

        /// <summary>
        /// Converts a weight into the RPC form: the value becomes an RPC decimal, the unit goes
        /// through LabXValueConverter and the precision is copied.
        /// </summary>
        private static WeightMeasurementValue ToWeightMeasurementValue(Weight weight)
        {
            var rpcWeight = new WeightMeasurementValue
            {
                Value = new MassValue
                {
                    Value = weight.Value.ToRpcDecimal(),
                    Unit = LabXValueConverter.ToMassUnit(weight.Unit)
                },
                Precision = weight.Precision
            };
            return rpcWeight;
        }

        /// <summary>
        /// One link of the outcome chain. Each link owns a single ProcessOutcome and computes the
        /// result only for that outcome, passing every other outcome to its successor.
        /// </summary>
        private abstract class ResultFinder
        {
            private readonly ProcessOutcome _outcome;
            private ResultFinder _nextResultFinder;

            protected ResultFinder(ProcessOutcome outcome)
            {
                _outcome = outcome;
            }

            /// <summary>
            /// Returns the new link rather than this one, so chained calls append links in order;
            /// calling it again on a link replaces its successor and drops the rest of the chain.
            /// </summary>
            public ResultFinder SetNext(ResultFinder nextResultFinder)
            {
                _nextResultFinder = nextResultFinder;
                return nextResultFinder;
            }

            /// <summary>
            /// Example: for Abort, SuccessFinder and CancelFinder do not match, so the call reaches
            /// AbortFinder, whose GetResult maps the abort reason.
            /// </summary>
            public DosingResultState Find(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception, ProcessOutcome outcome)
            {
                if (outcome == _outcome)
                {
                    return GetResult(levelingMode, weightMeasurement, staticChargeResult, abortReason, exception);
                }
                else if (_nextResultFinder != null)
                {
                    return _nextResultFinder.Find(levelingMode, weightMeasurement, staticChargeResult, abortReason, exception, outcome);
                }
                else
                {
                    // Reached when no link owns the outcome.
                    throw new InstrumentNotImplementedException();
                }
            }

            protected abstract DosingResultState GetResult(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception);
        }

        private class SuccessFinder : ResultFinder
        {
            public SuccessFinder(ProcessOutcome outcome)
                : base(outcome)
            {
            }

            /// <summary>
            /// Success is reported with forceable warnings only under ForcedLeveling when the
            /// measurement says out of level; everything else is plain Success.
            /// </summary>
            protected override DosingResultState GetResult(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception)
            {
                if (levelingMode == LevelingWarningMode.ForcedLeveling
                    && weightMeasurement.State.OutOfLevel != null
                    && weightMeasurement.State.OutOfLevel.BoolValue)
                {
                    return DosingResultState.SuccessWithForceableWarnings;
                }
                else
                {
                    return DosingResultState.Success;
                }
            }
        }

        private class CancelFinder : ResultFinder
        {
            public CancelFinder(ProcessOutcome outcome)
                : base(outcome)
            {
            }

            /// <summary>
            /// Without a recorded prompt result, a cancel is plain Cancel. NotPromptedCancel and
            /// UserCanceled give StaticDetectionCancel, and NotPromptedContinue and UserAccepted
            /// give Cancel, because the static check had been passed.
            /// </summary>
            protected override DosingResultState GetResult(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception)
            {
                if (staticChargeResult != null)
                {
                    switch (staticChargeResult.Value)
                    {
                        case EsdPromptResult.NotPromptedCancel:
                        case EsdPromptResult.UserCanceled:
                            return DosingResultState.StaticDetectionCancel;

                        case EsdPromptResult.NotPromptedContinue:
                        case EsdPromptResult.UserAccepted:
                            return DosingResultState.Cancel;

                        default:
                            throw new NotSupportedException(StringHelper.Format("The EsdPromptResult '{0}' is not supported.", staticChargeResult));
                    }
                }
                else
                {
                    return DosingResultState.Cancel;
                }
            }
        }

        private class AbortFinder : ResultFinder
        {
            public AbortFinder(ProcessOutcome outcome)
                : base(outcome)
            {
            }

            [SuppressMessage("Microsoft.Maintainability", "CA1502")]
            protected override DosingResultState GetResult(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception)
            {
                // An Abort outcome has to carry an abort reason; without one this link throws
                // instead of guessing a result.
                if (abortReason == null)
                {
                    throw new InstrumentNotImplementedException();
                }

                switch (abortReason.Value)
                {
                    case DosingProcessAbortReason.DosingLiftBlocked:
                        return DosingResultState.ErrorDosingDoorBlocked;

                    case DosingProcessAbortReason.DosingLiftOverload:
                        return DosingResultState.ErrorDosingDoorOverload;

                    case DosingProcessAbortReason.NoVialDetected:
                        return DosingResultState.ErrorNoVessel;

                    case DosingProcessAbortReason.DosingPositionNotReachable:
                        return DosingResultState.ErrorVesselNotDetected;

                    // This reason has no LabX result state, so it throws NotSupportedException
                    // instead of mapping.
                    case DosingProcessAbortReason.StaticDetectionFailed:
                        throw new NotSupportedException(StringHelper.Format("The Dosing abort reason '{0}' is not supported in the LabX context.", abortReason));

                    case DosingProcessAbortReason.TareNegativeGrossWeight:
                        return DosingResultState.ErrorTareNegativeGrossWeight;

                    case DosingProcessAbortReason.TareUnderload:
                        return DosingResultState.ErrorTareUnderload;

                    case DosingProcessAbortReason.TareOverload:
                        return DosingResultState.ErrorTareOverLoad;

                    case DosingProcessAbortReason.TareAborted:
                        return DosingResultState.ErrorTareAborted;

                    case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
                        return DosingResultState.ErrorTargetWeightExceedCapacity;

                    case DosingProcessAbortReason.RfidTagError:
                        return DosingResultState.TagError;

                    case DosingProcessAbortReason.HeadCouplingOperationError:
                        return DosingResultState.HeadError;

                    case DosingProcessAbortReason.PowderTooHard:
                        return DosingResultState.ErrorPowderDispenserHardPowder;

                    // Both flow-too-low reasons, for powder and liquid, map to the same
                    // cannot-reach-target result.
                    case DosingProcessAbortReason.PowderFlowTooLow:
                    case DosingProcessAbortReason.LiquidFlowTooLow:
                        return DosingResultState.ErrorCannotReachTargetWeight;

                    // General dosing errors and dosing underload or overload are all reported as
                    // ErrorOtherDosed.
                    case DosingProcessAbortReason.DosingError:
                    case DosingProcessAbortReason.DosingUnderload:
                    case DosingProcessAbortReason.DosingOverload:
                        return DosingResultState.ErrorOtherDosed;

                    case DosingProcessAbortReason.CaptureWeightNotStable:
                        return DosingResultState.ErrorWeighingNotStable;

                    case DosingProcessAbortReason.CaptureWeightOverload:
                        return DosingResultState.ErrorWeighingOverload;

                    case DosingProcessAbortReason.CaptureWeightUnderload:
                        return DosingResultState.ErrorWeighingUnderload;

                    case DosingProcessAbortReason.CaptureWeightAlibiBusy:
                        return DosingResultState.ErrorWeighingAlibiBusy;

                    case DosingProcessAbortReason.CaptureWeightAlibiError:
                        return DosingResultState.ErrorWeighingAlibiError;

                    case DosingProcessAbortReason.CaptureWeightFailed:
                        return DosingResultState.ErrorNoValidWeighingResult;

                    case DosingProcessAbortReason.PumpError:
                        return DosingResultState.ErrorTunnellingPumpError;

                    case DosingProcessAbortReason.PersistingFailed:
                        return DosingResultState.ErrorTaskPersisting;

                    // Any reason not listed above throws NotSupportedException.
                    default:
                        throw new NotSupportedException(StringHelper.Format("The Dosing abort reason '{0}' is not supported.", abortReason));
                }
            }
        }

        private class ExceptionFinder : ResultFinder
        {
            public ExceptionFinder(ProcessOutcome outcome)
                : base(outcome)
            {
            }

            /// <summary>
            /// Does not map to a result state; it rethrows the process exception, so
            /// CreateDosingCompletedNotification throws for the Exception outcome.
            /// </summary>
            protected override DosingResultState GetResult(LevelingWarningMode levelingMode, WeightMeasurement weightMeasurement, EsdPromptResult? staticChargeResult, DosingProcessAbortReason? abortReason, Exception exception)
            {
                throw exception;
            }
        }
    }
}
