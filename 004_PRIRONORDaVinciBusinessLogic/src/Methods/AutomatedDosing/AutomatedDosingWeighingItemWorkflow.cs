/*
 * Drives a single automated dosing item: it follows the dosing head through a step executor, keeps
 * a precondition state of validation errors and flags up to date, and starts, finishes or cancels
 * the dosing process for the task's current item. The task's property changes, the clock's time
 * changes, the executor's events and the executor's validation callback all lead back to Validate,
 * whose result is stored in PreconditionState, and PreconditionStateChanged is raised. Reads of
 * head data end in HandleReadDosingHeadDataResult, which may copy head data onto the current item
 * and sets ReadDosingHeadDataResult. StartAsync builds the dosing parameters from the method and
 * the current item, and OnDosingProcessExecutionFinished clears the run flags and hands control
 * back to the item change handler. Dispose detaches every subscription and disposes the executor,
 * which this class owns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;

using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class AutomatedDosingWeighingItemWorkflow : IAutomatedDosingWeighingItemWorkflow, IInternalWeighingItemWorkflow
    {
        /// <summary>
        /// One logger is shared by all instances and records state changes and dosing failures.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutomatedDosingWeighingItemWorkflow));

        /// <summary>
        /// The task supplies the current item, the item list, the method configuration and the
        /// dosing position. Its PropertyChanged event is watched until Dispose.
        /// </summary>
        private readonly IAutomatedDosingTask _task;
        private readonly IItemChangeFinishedHandler _itemChangeFinishedHandler;
        /// <summary>
        /// The executor owns the dosing head connection and the head data read from it. It is
        /// disposed together with this workflow.
        /// </summary>
        private readonly IDosingStepExecutor _dosingStepExecutor;
        private readonly IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler _dosingProcessStateProvider;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;
        private readonly IDateTimeService _dateTimeService;

        /// <summary>
        /// The initial precondition state has an empty validation error list. It is replaced as a
        /// whole on every change, through ChangeXxx calls that return a new state.
        /// </summary>
        private DosingWorkflowPreconditionState _preconditionState = new DosingWorkflowPreconditionState(false, new List<DosingWorkflowValidationError>(), true, true, false, true);
        private ReadDosingHeadDataResult _readDosingHeadDataResult;
        private bool _isStarted;
        /// <summary>
        /// This is the last dosing item accepted by UpdateCurrentItem. It stays null until the task
        /// reports a current item that is an IAutomatedDosingItem.
        /// </summary>
        private IAutomatedDosingItem _automatedDosingItem;
        /// <summary>
        /// This flag is set once by Dispose. It also lets a faulted head read that finishes after
        /// disposal return without touching state.
        /// </summary>
        private bool _disposed;

        private EventHandler<WeighingResultAddedEventArgs> _workflowAddResultFinished;
        private EventHandler _stateChanged;
        private EventHandler _dosingHeadConnected;
        private EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> _preconditionStateChanged;

        #region Constructor

        /// <summary>
        /// The order matters. Subscriptions are made first, then measuring permission is copied
        /// into PreconditionState, then the validation handler is registered, and only then is the
        /// initial head read requested, whose result comes back through
        /// HandleReadDosingHeadDataResult.
        /// </summary>
        public AutomatedDosingWeighingItemWorkflow(IAutomatedDosingTask task, IDosingStepExecutor dosingStepExecutor, IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler dosingProcessStateProvider, IDosingHeadDataValidator dosingHeadDataValidator, ISystemMessageService systemMessageService, IDateTimeService dateTimeService, IItemChangeFinishedHandler itemChangeFinishedHandler)
        {
            _task = ParameterHelper.ThrowIfNull(task, "task");
            _itemChangeFinishedHandler = ParameterHelper.ThrowIfNull(itemChangeFinishedHandler, "itemChangeFinishedHandler");
            _dosingStepExecutor = ParameterHelper.ThrowIfNull(dosingStepExecutor, "dosingStepExecutor");
            _dosingProcessStateProvider = ParameterHelper.ThrowIfNull(dosingProcessStateProvider, "dosingProcessStateProvider");
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, "dosingHeadDataValidator");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _task.PropertyChanged += OnTaskPropertyChanged;

            _dateTimeService = ParameterHelper.ThrowIfNull(dateTimeService, "dateTimeService");
            _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;

            // No one can be subscribed yet, so this only seeds IsMeasuringAllowed from the task.
            UpdateIsMeasuringAllowed();

            State = AutomatedDosingWeighingItemWorkflowState.NotReady;
            IsProcessing = false;

            _dosingStepExecutor.StateChanged += OnDosingStepExecutorStateChanged;
            _dosingStepExecutor.DosingHeadConnected += OnDosingStepExecutorDosingHeadConnected;
            // The executor calls back into this handler to validate. Every call also stores the
            // fresh errors in PreconditionState, so subscribers see the same list the executor
            // acts on.
            _dosingStepExecutor.SetValidationHandler(() =>
                                                     {
                                                         var newValidationErrors = Validate();
                                                         PreconditionState = PreconditionState.ChangeValidationErrors(newValidationErrors);

                                                         return PreconditionState.ValidationErrors;
                                                     });

            _dosingStepExecutor.ReadInitialDosingHeadData(HandleReadDosingHeadDataResult);
        }

        private void OnDosingStepExecutorStateChanged(object sender, EventArgs e)
        {
            FireStateChanged();
        }

        private void OnDosingStepExecutorDosingHeadConnected(object sender, EventArgs e)
        {
            FireDosingHeadConnected();
        }

        /// <summary>
        /// Validation can depend on the current time, so a clock change re-runs it and publishes
        /// the new error list.
        /// </summary>
        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            var validationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(validationErrors);
        }

        #endregion

        #region IWeighingItemWorkflow implementation

        #region Properties

        public AutomatedDosingWeighingItemWorkflowState State { get; private set; }

        #endregion

        /// <summary>
        /// Only the exact type AutomatedDosingWeighingItemWorkflowState is accepted. Any other
        /// type, including a base or interface type, throws.
        /// </summary>
        public object GetState(Type type)
        {
            if (type != typeof(AutomatedDosingWeighingItemWorkflowState))
            {
                throw new InvalidOperationException("Invalid type.");
            }

            return State;
        }

        #region Events

        public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultFinished
        {
            add { _workflowAddResultFinished += value; }
            remove { _workflowAddResultFinished -= value; }
        }

        public event EventHandler StateChanged
        {
            add { _stateChanged += value; }
            remove { _stateChanged -= value; }
        }

        public event EventHandler DosingHeadConnected
        {
            add { _dosingHeadConnected += value; }
            remove { _dosingHeadConnected -= value; }
        }

        #endregion

        #region Implementation of IInternalWeighingItemWorkflow

        public bool IsStarted
        {
            get { return _isStarted; }
            // State follows this flag only when the value actually changes. StateChanged is raised
            // on every assignment, even when the value is the same.
            private set
            {
                if (_isStarted != value)
                {
                    _isStarted = value;
                    State = _isStarted ? AutomatedDosingWeighingItemWorkflowState.Started : AutomatedDosingWeighingItemWorkflowState.NotStarted;
                    Logger.InfoFormat("Automated dosing weighing item workflow state changed: {0}", State);
                }

                FireStateChanged();
            }
        }

        /// <summary>
        /// Start needs every one of these: no DosingProcessFailed info message in the system
        /// message list, a connected head, substance data on the head, measuring allowed, a current
        /// item that is not excluded (or no item yet), and none of the three head-data errors.
        /// Other validation errors do not block this check, but StartAsync still rejects them.
        /// </summary>
        public bool IsStartPossible
        {
            get
            {
                var isDosingProcessFailed = _systemMessageService.SystemMessages.Any(IsDosingProcessFailedMessage);
                var isDosingHeadConnected = _dosingStepExecutor.ConnectionStatus.IsDosingHeadConnected;
                var isStartPossible = !isDosingProcessFailed
                                      && isDosingHeadConnected
                                      && CurrentSubstanceData != null
                                      && PreconditionState.IsMeasuringAllowed
                                      && (_automatedDosingItem == null || !_automatedDosingItem.Excluded)
                                      && !PreconditionState.ValidationErrors.Contains(DosingWorkflowValidationError.IncompatibleDataVersion)
                                      && !PreconditionState.ValidationErrors.Contains(DosingWorkflowValidationError.InvalidDosingHeadData)
                                      && !PreconditionState.ValidationErrors.Contains(DosingWorkflowValidationError.CorruptDosingHeadData);

                return isStartPossible;
            }
        }

        public bool IsProcessing { get; private set; }

        /// <summary>
        /// Only InfoSystemMessage instances of type DosingProcessFailed count. Such a message is
        /// added by OnDosingProcessExecutionFinished when a SpectraException ends the process.
        /// </summary>
        private static bool IsDosingProcessFailedMessage(SystemMessage.SystemMessage systemMessage)
        {
            var infoSystemMessage = systemMessage as InfoSystemMessage;

            if (infoSystemMessage != null && infoSystemMessage.InfoSystemMessageType == InfoSystemMessageType.DosingProcessFailed)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Implementation of IDosingHeadInformationProvider

        public DosingHeadType? DosingHeadType
        {
            get { return _dosingStepExecutor.DosingHeadType; }
        }

        public DosingHeadConnectionStatus ConnectionStatus
        {
            get { return _dosingStepExecutor.ConnectionStatus; }
        }

        /// <summary>
        /// Handlers are not stored here; they are attached directly to the executor's event. A null
        /// handler is rejected through ParameterHelper.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingStepExecutor.ConnectionStatusChanged += value;
            }

            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingStepExecutor.ConnectionStatusChanged -= value;
            }
        }

        #endregion

        #region Implementation of IDosingWorkflowPreconditionStateProvider

        public DosingHeadSubstanceData CurrentSubstanceData
        {
            get { return _dosingStepExecutor.CurrentSubstanceData; }
        }

        /// <summary>
        /// This is forwarded to the executor in the same way as ConnectionStatusChanged, with null
        /// handlers rejected.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingStepExecutor.CurrentSubstanceDataChanged += value;
            }
            
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingStepExecutor.CurrentSubstanceDataChanged -= value;
            }
        }

        public IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler DosingProcessStateProvider
        {
            get { return _dosingProcessStateProvider; }
        }

        /// <summary>
        /// The result is null when the task has no current item. The cast throws if the current
        /// item is not an IAutomatedDosingItem. The substance name and target weight are what
        /// Validate checks the head data against.
        /// </summary>
        public DosingValidationTarget ValidationTarget
        {
            get
            {
                var dosingProcessItem = (IAutomatedDosingItem)_task.CurrentItem;

                if (dosingProcessItem != null)
                {
                    var validationTarget = new DosingValidationTarget(dosingProcessItem.SubstanceName, dosingProcessItem.TargetWeight);
                    return validationTarget;
                }

                return null;
            }
        }

        public string CurrentSubstanceName
        {
            get
            {
                var dosingProcessItem = (IAutomatedDosingItem)_task.CurrentItem;

                return dosingProcessItem != null ? dosingProcessItem.SubstanceName : null;
            }
        }

        public ReadDosingHeadDataResult ReadDosingHeadDataResult
        {
            get { return _readDosingHeadDataResult; }
            // StateChanged is raised only when the read result actually changes.
            private set
            {
                if (_readDosingHeadDataResult != value)
                {
                    _readDosingHeadDataResult = value;
                    FireStateChanged();
                }
            }
        }

        public event EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> PreconditionStateChanged
        {
            add { _preconditionStateChanged += value; }
            remove { _preconditionStateChanged -= value; }
        }

        public DosingWorkflowPreconditionState PreconditionState
        {
            get { return _preconditionState; }
            // The event is raised on every assignment, even when the new state equals the old one.
            // Its arguments carry the old state and the new state.
            private set
            {
                var eventArgs = new StateChangedEventArgs<DosingWorkflowPreconditionState>(_preconditionState, value);
                _preconditionState = value;
                _preconditionStateChanged.WhenNotNull(eventHandler => eventHandler(this, eventArgs));
            }
        }

        #endregion

        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid headId)
        {
            _dosingStepExecutor.ChooseDosingHead(dosingHeadType, headId);
        }

        /// <summary>
        /// This resets the read outcome to None and marks the required head type as no longer
        /// connected, so IsStartPossible cannot stay true for a head that was dropped.
        /// </summary>
        public void InvalidateChosenDosingHead()
        {
            _dosingStepExecutor.InvalidateChosenDosingHead();
            PreconditionState = PreconditionState.ChangeIsRequiredHeadTypeConnected(false);
            ReadDosingHeadDataResult = ReadDosingHeadDataResult.None;
        }

        public void ReadDosingHeadData(DosingHeadType dosingHeadType, Guid headId, bool isNewHeadInserted)
        {
            _dosingStepExecutor.ReadDosingHeadData(dosingHeadType, headId, HandleReadDosingHeadDataResult);
        }

        /// <summary>
        /// This is the single callback for both the initial read and later reads. Success copies
        /// head data onto the item and marks the head connected, cancellation only records Aborted,
        /// and a fault is handled only when it is a SpectraException.
        /// </summary>
        private void HandleReadDosingHeadDataResult(AsyncResult readDosingHeadDataResult)
        {
            readDosingHeadDataResult.Handle(completedResult =>
                                            {
                                                // This runs before the connected flag is set. It
                                                // relies only on the data version and data validity
                                                // flags already held in PreconditionState.
                                                UpdateResultIdsOnItemWithDataFromDosingHeadIfNeeded(_dosingStepExecutor.CurrentSubstanceData);
                                                PreconditionState = PreconditionState.ChangeIsRequiredHeadTypeConnected(true);
                                                ReadDosingHeadDataResult = ReadDosingHeadDataResult.Succeeded;
                                            },
                                            canceledResult =>
                                            {
                                                ReadDosingHeadDataResult = ReadDosingHeadDataResult.Aborted;
                                            },
                                            faultedResult =>
                                            {
                                                try
                                                {
                                                    // The stored exception is rethrown so it can be
                                                    // filtered by type. Any exception other than
                                                    // SpectraException escapes this callback unhandled.
                                                    faultedResult.RethrowException();
                                                }
                                                catch (SpectraException)
                                                {
                                                    if(_disposed)
                                                    {
                                                        return;
                                                    }

                                                    Logger.Debug("ReadDosingHeadData has failed.", faultedResult.Exception);
                                                    PreconditionState = PreconditionState.ChangeIsRequiredHeadTypeConnected(false);
                                                    ReadDosingHeadDataResult = ReadDosingHeadDataResult.Failed;
                                                }
                                            });
        }

        /// <summary>
        /// The current item is updated only when the head has substance data and the stored
        /// precondition state reports a compatible data version and head data that is valid and not
        /// corrupt.
        /// </summary>
        private void UpdateResultIdsOnItemWithDataFromDosingHeadIfNeeded(DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            var updateResultIdsOnItem = dosingHeadSubstanceData != null && PreconditionState.IsDataVersionCompatible && PreconditionState.IsDosingHeadDataValid && !PreconditionState.IsDosingHeadDataCorrupt;
            if (updateResultIdsOnItem)
            {
                _task.UpdateCurrentItemFromDosingHead(dosingHeadSubstanceData);
            }
        }

        #region Proceed/Retry/Cancel

        #region Properties

        /// <summary>
        /// The item is driven only through StartAsync and CancelAsync, so the step, retry, cancel
        /// and add-result commands are reported as unavailable. Zero and tare stay available.
        /// </summary>
        public bool IsGoToNextStatePossible
        {
            get { return false; }
        }

        public bool IsAutomaticGoToNextStateByUserInterfaceExpected
        {
            get { return false; }
        }

        public bool IsRetryPossible
        {
            get { return false; }
        }

        public bool IsCancelPossible
        {
            get { return false; }
        }

        public bool IsAddResultPossible
        {
            get { return false; }
        }

        public bool IsZeroPossible
        {
            get { return true; }
        }

        public bool IsTarePossible
        {
            get { return true; }
        }

        /// <summary>
        /// While a dosing run is active, suspension is refused. IsProcessing is cleared only when
        /// the process reports that it has finished.
        /// </summary>
        public bool CanSuspendExecution
        {
            get
            {
                var canSuspendExecution = !IsProcessing;
                return canSuspendExecution;
            }
        }

        #endregion

        /// <summary>
        /// If validation finds errors, the callback receives the error list and nothing changes:
        /// IsStarted, IsProcessing and the executor stay untouched.
        /// </summary>
        public void StartAsync(Action<object> validationFailedCallback)
        {
            var validationErrors = Validate();
            if (validationErrors.Any())
            {
                validationFailedCallback(validationErrors);
                return;
            }

            IsStarted = true;
            IsProcessing = true;

            // Both casts assume the task holds automated dosing items and an automated dosing
            // method. Otherwise they throw InvalidCastException.
            var currentDosingItem = (IInternalAutomatedDosingItem)_task.CurrentItem;
            var antistaticConfiguration = ((IAutomatedDosingMethod)_task.Method).AntistaticConfiguration;

            // Automatic static detection is on only when StaticDetectMode has a value and that
            // value is Enabled. A null mode counts as disabled.
            var autoDetectEnabled = antistaticConfiguration.StaticDetectMode != null && antistaticConfiguration.StaticDetectMode.Value == StaticDetectMode.Enabled;
            var targetWeight = currentDosingItem.TargetWeight;
            var lowerTolerance = currentDosingItem.LowerTolerance;
            var upperTolerance = currentDosingItem.UpperTolerance;
            var antistaticConfigurationForDosingProcess = new PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration.AntistaticConfiguration(antistaticConfiguration.IsIonizerEnabled, autoDetectEnabled, antistaticConfiguration.StaticDetectDetectionThreshold, antistaticConfiguration.ExternalIonizerDuration);
            var concludingHome = EvaluateConcludingHome(currentDosingItem);
            // The method's position configuration is copied with this task's dosing position and
            // vial-detect offset, so tasks sharing a method can dose at different positions.
            var dosingPositionConfiguration = ((IAutomatedDosingMethod)_task.Method).DosingPositionConfiguration.ChangeDosingPosition(_task.DosingPosition).ChangeVialDetectPositionOffset(_task.VialDetectPositionOffset);
            var dosingProcessParameter = new DosingProcessParameter(targetWeight, lowerTolerance, upperTolerance, antistaticConfigurationForDosingProcess, concludingHome, true, dosingPositionConfiguration);
            // The substance name reported by the process is written back onto the current item.
            // The completion callback runs when the process ends, whatever its outcome.
            _dosingStepExecutor.StartDosingProcessAsync(_task, (string substanceName) =>
                                                        {
                                                            currentDosingItem.SetSubstanceName(substanceName);
                                                        },
                                                        OnDosingProcessExecutionFinished,
                                                        dosingProcessParameter);
        }

        /// <summary>
        /// The result is true only for methods with predefined items, when the next item names a
        /// different, non-empty substance than the one on the head. For example, with head
        /// substance "A" and next item "B" the result is true, while a next item "A", a next item
        /// with an empty name, or no next item gives false.
        /// </summary>
        private bool EvaluateConcludingHome(IAutomatedDosingItem currentDosingItem)
        {
            bool concludingHome = false;
            if (_task.Method.PredefinedItems)
            {
                string currentSubstanceName = _dosingStepExecutor.CurrentSubstanceData.SubstanceName;
                var proceedingAutomatedDosingItem = GetNextAutomatedDosingItem(currentDosingItem);
                if (proceedingAutomatedDosingItem != null && !string.IsNullOrEmpty(proceedingAutomatedDosingItem.SubstanceName) && !proceedingAutomatedDosingItem.SubstanceName.Equals(currentSubstanceName))
                {
                    concludingHome = true;
                }
            }

            return concludingHome;
        }

        /// <summary>
        /// Items are copied to a list first, then searched with Equals. For items [X, Y, Z],
        /// current Y returns Z, while current Z or an item not in the list returns null. Each item
        /// visited before the match is cast to IAutomatedDosingItem.
        /// </summary>
        private IAutomatedDosingItem GetNextAutomatedDosingItem(IAutomatedDosingItem currentDosingItem)
        {
            IAutomatedDosingItem proceedingAutomatedDosingItem = null;
            List<IWeighingItem> items = new List<IWeighingItem>(_task.Items);

            for (int index = 0; index < items.Count; index++)
            {
                var weighingItem = (IAutomatedDosingItem)items[index];
                if (weighingItem.Equals(currentDosingItem))
                {
                    if (index >= items.Count - 1)
                    {
                        break;
                    }

                    proceedingAutomatedDosingItem = (IAutomatedDosingItem)items[index + 1];
                    break;
                }
            }

            return proceedingAutomatedDosingItem;
        }
        
        /// <summary>
        /// This runs once the process ends. The flags are cleared before the outcome is checked, so
        /// a rethrown non-Spectra exception still leaves the workflow marked as not started and not
        /// processing.
        /// </summary>
        private void OnDosingProcessExecutionFinished(ProcessOutcome processOutcome)
        {
            _task.ActivatePowderToleranceProfile();
            IsStarted = false;
            IsProcessing = false;

            if (processOutcome == ProcessOutcome.Exception)
            {
                Logger.Error("Dosing failed with an unexpected error.", _dosingStepExecutor.Process.Exception);
                // A SpectraException becomes a DosingProcessFailed info message, which blocks
                // IsStartPossible while that message remains in the system message list. Any other
                // exception propagates, and the item change handler is then not called.
                if (_dosingStepExecutor.Process.Exception is SpectraException)
                {
                    var systemMessage = new InfoSystemMessage(InfoSystemMessageType.DosingProcessFailed);
                    _systemMessageService.Add(systemMessage);
                }
                else
                {
                    throw _dosingStepExecutor.Process.Exception;
                }
            }

            _itemChangeFinishedHandler.HandleItemChangeFinished();
        }

        /// <summary>
        /// Only IsStarted is reset here. IsProcessing stays true until
        /// OnDosingProcessExecutionFinished runs for the cancelled process.
        /// </summary>
        public void CancelAsync()
        {
            _dosingStepExecutor.CancelDosingProcessAsync();
            IsStarted = false;
        }

        public void GoToNextStateAsync(Action<object> validationFailedCallback)
        {
            // Not needed for this workflow.
        }

        public void RetryAsync()
        {
            // Not needed for this workflow.
        }

        public void UpdateAutomaticProceedAllowed(bool value)
        {
            // Not needed for this workflow.
        }

        #endregion

        #endregion

        #region Task Synchronization

        /// <summary>
        /// Only two task properties matter: a new current item triggers UpdateCurrentItem, and a
        /// change in measuring permission is copied into PreconditionState.
        /// </summary>
        private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.IsPropertyNotified("CurrentItem"))
            {
                UpdateCurrentItem(_task.CurrentItem);
            }

            if (eventArgs.IsPropertyNotified("IsMeasuringAllowed"))
            {
                UpdateIsMeasuringAllowed();
            }
        }

        private void UpdateIsMeasuringAllowed()
        {
            PreconditionState = PreconditionState.ChangeIsMeasuringAllowed(_task.IsMeasuringAllowed);
        }

        /// <summary>
        /// A null item, an item that is not a dosing item, or the same instance as before is
        /// ignored, so repeated notifications do not revalidate. A new item is first updated from
        /// the head data and then validated against it.
        /// </summary>
        public void UpdateCurrentItem(IWeighingItem weighingItem)
        {
            var oldItem = _automatedDosingItem;
            var newItem = weighingItem as IAutomatedDosingItem;
            if (newItem == null || newItem == oldItem)
            {
                return;
            }

            _automatedDosingItem = newItem;

            UpdateResultIdsOnItemWithDataFromDosingHeadIfNeeded(_dosingStepExecutor.CurrentSubstanceData);

            var validationErrors = Validate();
            PreconditionState = PreconditionState.ChangeValidationErrors(validationErrors);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Errors are collected in a fixed order: head data checks (only when the head has
        /// substance data), dosing position, vial-detect fine adjustment, tolerance profile, and
        /// finally a missing pump on a liquid head. An empty list means no errors.
        /// </summary>
        private IList<DosingWorkflowValidationError> Validate()
        {
            var dosingHeadType = _dosingStepExecutor.DosingHeadType;
            var dosingHeadSubstanceData = _dosingStepExecutor.CurrentSubstanceData;
            var liquidAlgorithmParameterData = _dosingStepExecutor.LiquidAlgorithmParameterData;
            var dosingHeadProductionData = _dosingStepExecutor.DosingHeadProductionData;
            var serviceGeneraleVersion = _dosingStepExecutor.ServiceGeneralVersion;

            var validationErrors = new List<DosingWorkflowValidationError>();

            if (dosingHeadSubstanceData != null)
            {
                var dosingHeadDataValidationErrors = DosingDataValidator.ValidateDosingHeadData(ValidationTarget, dosingHeadSubstanceData, liquidAlgorithmParameterData, dosingHeadProductionData, serviceGeneraleVersion, _dosingHeadDataValidator);
                validationErrors.AddRange(dosingHeadDataValidationErrors);
            }

            // A task counts as a dosing task when it has a dosing position. The method says
            // whether vial detection is required.
            var isDosingTask = _task.DosingPosition.HasValue;
            var isVialDetectConfigured = ((IAutomatedDosingMethod)_task.Method).DosingPositionConfiguration.IsVialDetectEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateDosingPosition(isDosingTask, isVialDetectConfigured));


            // The fine adjustment is set when the task has a vial-detect offset. It is checked
            // against the method's fine-adjustment and vial-detect settings.
            bool isVialDetectFineAdjustmentSet = _task.VialDetectPositionOffset.HasValue;
            bool isVialDetectFineAdjustmentConfigured = ((IAutomatedDosingMethod)_task.Method).DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled;
            validationErrors.AddRange(DosingDataValidator.ValidateFineAdjustment(isVialDetectFineAdjustmentSet, isVialDetectFineAdjustmentConfigured, isVialDetectConfigured));

           

            var toleranceEvaluationValidationErrors = DosingDataValidator.ValidateToleranceProfile(dosingHeadType, (IAutomatedDosingMethod)_task.Method);
            validationErrors.AddRange(toleranceEvaluationValidationErrors);
            if(_dosingStepExecutor.IsLiquidHeadConnectedAndPumpMissing)
            {
                validationErrors.Add(DosingWorkflowValidationError.PumpNotFound);
            }

            return validationErrors;
        }
        #endregion

        #region Private helper methods

        private void FireStateChanged()
        {
            _stateChanged.WhenNotNull(eventHandler => eventHandler(this, EventArgs.Empty));
        }

        /// <summary>
        /// The event arguments passed are null, not an empty WeighingResultAddedEventArgs.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void FireWorkflowAddResultFinished()
        {
            _workflowAddResultFinished.WhenNotNull(eventHandler => eventHandler(this, null));
        }

        private void FireDosingHeadConnected()
        {
            _dosingHeadConnected.WhenNotNull(eventHandler => eventHandler(this, EventArgs.Empty));
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed check makes repeated calls harmless. The validation handler is cleared and
        /// the executor events are detached before the executor is disposed, so late executor
        /// callbacks do not reach this instance.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(disposing && !_disposed)
            {
                _disposed = true;
                _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;
                _task.PropertyChanged -= OnTaskPropertyChanged;
                _dosingStepExecutor.SetValidationHandler(null);
                _dosingStepExecutor.StateChanged -= OnDosingStepExecutorStateChanged;
                _dosingStepExecutor.DosingHeadConnected -= OnDosingStepExecutorDosingHeadConnected;
                _dosingStepExecutor.Dispose();
            }
        }

        #endregion
    }
}
