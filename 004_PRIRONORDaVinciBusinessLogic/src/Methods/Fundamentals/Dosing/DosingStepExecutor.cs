/*
 * Runs one dosing process at a time on a business worker and turns the process's step changes into
 * a coarse DosingProcessState for listeners, while passing dosing-head data and connection events
 * through from a data provider. A head is first chosen or its data read, which may run the
 * validation handler and raise DosingHeadConnected. StartDosingProcessAsync then builds a process
 * through DosingProcessCreator, subscribes to its step events and executes it on the worker. Step
 * and step-state events map to DosingProcessState values, and at completion the handlers are
 * removed and the state becomes Finished. Callbacks from the process and the pump service take
 * ServiceLock and check _disposed first, so after Dispose they log and abort or fault instead of
 * touching the dosing task.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Executes dosing steps using a dosing process and uses the interface to the dosing head.
    /// </summary>
    public class DosingStepExecutor: IDosingStepExecutor, IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler
    {
        #region Fields and Properties

        /// <summary>
        /// StartDosingProcessAsync queues tolerance-profile activation and Process.Execute on this
        /// worker, so the start call returns before any dosing happens.
        /// </summary>
        private readonly IWorker _businessWorker;          // business thread, which executes the dosing process steps
        /// <summary>
        /// Source of head type, id, connection status and substance data; most read-only members
        /// below delegate to it, and Dispose disposes it, so this executor owns it.
        /// </summary>
        private readonly IDosingHeadDataProvider _dosingHeadDataProvider;
        /// <summary>
        /// Built once in the constructor around the injected factory and reused for every process
        /// started afterwards.
        /// </summary>
        private readonly DosingProcessCreator _processCreator;
        private readonly IPumpService _pumpService;
        /// <summary>
        /// Optional; every call goes through WhenNotNull, so leaving it unset or setting null
        /// simply skips validation.
        /// </summary>
        private ValidationHandler _validationHandler;

        /// <summary>
        /// Starts at NotAvailable and is only replaced through the DosingProcessState setter, which
        /// filters out repeated values.
        /// </summary>
        private DosingProcessState _dosingProcessState;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingStepExecutor));

        #endregion

        #region IDosingStepExecutor implemetation

        #region Initialization

        #region Constructor

        /// <summary>
        /// Each dependency passes through ParameterHelper.ThrowIfNull before the two event
        /// subscriptions are made; both subscriptions are removed again in Dispose.
        /// </summary>
        public DosingStepExecutor(IWorker businessWorker, IDosingHeadDataProvider dosingHeadDataProvider, IDosingProcessFactory dosingProcessFactory, IPumpService pumpService)
        {
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _dosingHeadDataProvider = ParameterHelper.ThrowIfNull(dosingHeadDataProvider, "dosingHeadDataProvider");
            _processCreator = new DosingProcessCreator(ParameterHelper.ThrowIfNull( dosingProcessFactory, "dosingProcessFactory" ));
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");

            // Connection changes and pump availability changes both surface to listeners as the
            // same parameterless StateChanged event.
            _dosingHeadDataProvider.ConnectionStatusChanged += OnDosingHeadDataProviderConnectionStatusChanged;
            _pumpService.PumpAvailableChanged += OnPumpServicePumpAvailableChanged;
            // Until a process is created the published state is NotAvailable.
            _dosingProcessState = new DosingProcessState(DosingProcessStep.NotAvailable);
        }

        #endregion

        /// <summary>
        /// Replaces any earlier handler; the handler is run from ChooseDosingHead for liquid heads
        /// and from OnReadReadDosingHeadDataFinished after a successful read.
        /// </summary>
        public void SetValidationHandler(ValidationHandler validationHandler)
        {
            _validationHandler = validationHandler;
        }
        #endregion

        #region State events

        /// <summary>
        /// Notifies that some dosing state changed
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Notfies that dosing head data are read and dosing head can be used for taring
        /// </summary>
        public event EventHandler DosingHeadConnected;

        /// <summary>
        /// Forwards any connection status change as a general StateChanged notification; the
        /// payload of the provider event is not inspected.
        /// </summary>
        private void OnDosingHeadDataProviderConnectionStatusChanged(object sender, EventArgs e)
        {
            this.FireStateChanged();
        }

        /// <summary>
        /// Holds ServiceLock, the same lock the process callbacks use, while checking _disposed,
        /// and drops the notification once the executor has been disposed.
        /// </summary>
        private void OnPumpServicePumpAvailableChanged(object sender, PumpAvailableEventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnPumpServicePumpAvailableChanged: DosingStepExecutor is already disposed. StateChanged event is not fire.");
                    return;
                }

                this.FireStateChanged();
            }
        }

        #endregion

        #region Dosing status summary
        /// <summary>
        /// True only when a head is connected, its type is Liquid and the pump service reports no
        /// pump; for example a connected powder head yields false whatever the pump state, and no
        /// connected head also yields false.
        /// </summary>
        public bool IsLiquidHeadConnectedAndPumpMissing
        {
            get
            {
                if (_dosingHeadDataProvider.ConnectionStatus.IsDosingHeadConnected)
                {
                    DosingHeadType? dosingHeadType = _dosingHeadDataProvider.DosingHeadType;
                    if (dosingHeadType == global::PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid && dosingHeadType != null)
                    {
                        return !_pumpService.IsPumpAvailable;
                    }

                    return false;
                }

                return false;
            }
        }
        #endregion

        #region Information of dosing process having to be as up to date as possible
        /// <summary>
        /// Read from the provider on every access rather than cached here.
        /// </summary>
        public DosingHeadConnectionStatus ConnectionStatus
        {
            get
            {
                return _dosingHeadDataProvider.ConnectionStatus;
            }
        }

        /// <summary>
        /// Subscribers are attached directly to the provider's event, so they receive the
        /// provider's own sender and arguments; a null handler goes through
        /// ParameterHelper.ThrowIfNull on both add and remove.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.ConnectionStatusChanged += value;
            }
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.ConnectionStatusChanged -= value;
            }
        }

        /// <summary>
        /// Same pass-through pattern as ConnectionStatusChanged: handlers live on the provider, not
        /// on this class.
        /// </summary>
        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged
        {
            add
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.CurrentSubstanceDataChanged += value;
            }
            remove
            {
                ParameterHelper.ThrowIfNull(value, "value");
                _dosingHeadDataProvider.CurrentSubstanceDataChanged -= value;
            }
        }

        /// <summary>
        /// Null while the provider knows no head; StartDosingProcessAsync throws
        /// InvalidOperationException in that case.
        /// </summary>
        public DosingHeadType? DosingHeadType
        {
            get
            {
                return _dosingHeadDataProvider.DosingHeadType;
            }
        }

        public DosingHeadSubstanceData CurrentSubstanceData
        {
            get
            {
                return _dosingHeadDataProvider.CurrentSubstanceData;
            }
        }

        public LiquidAlgorithmParameterData LiquidAlgorithmParameterData
        {
            get
            {
                return _dosingHeadDataProvider.LiquidAlgorithmParameterData;
            }
        }

        public DosingHeadProductionData DosingHeadProductionData
        {
            get
            {
                return _dosingHeadDataProvider.DosingHeadProductionData;
            }
        }

        public int ServiceGeneralVersion
        {
            get
            {
                return _dosingHeadDataProvider.ServiceGeneralVersion;
            }
        }

        /// <summary>
        /// Holds the most recently created process and stays null until the first
        /// StartDosingProcessAsync; the continue and cancel methods read it, so they require a
        /// process to have been created.
        /// </summary>
        public IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> Process
        {
            get;
            private set;
        }

        /// <summary>
        /// Copying the delegate into a local means a subscriber removed between the null check and
        /// the call cannot leave a null delegate to invoke.
        /// </summary>
        private void FireStateChanged()
        {
            EventHandler handler = StateChanged;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same snapshot pattern as FireStateChanged.
        /// </summary>
        private void FireDosingHeadConnected()
        {
            EventHandler handler = DosingHeadConnected;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion

        #region Dosing process state events
        /// <summary>
        /// Event handler is called when dosing process state changes.
        /// </summary>
        public event EventHandler<StateChangedEventArgs<DosingProcessState>> DosingProcessStateChanged;

        /// <summary>
        /// Returns the current state of the dosing process
        /// </summary>
        public DosingProcessState DosingProcessState
        {
            get
            {
                return _dosingProcessState;
            }
            // States count as equal when step, abort reason and interruption reason all match;
            // such an assignment is ignored, so two successive dose-step sub-state events that
            // both map to Dosing raise DosingProcessStateChanged once.
            private set
            {
                if (_dosingProcessState.DosingProcessStep == value.DosingProcessStep &&
                    _dosingProcessState.DosingProcessAbortReason == value.DosingProcessAbortReason &&
                    _dosingProcessState.DosingProcessInterruptionReason == value.DosingProcessInterruptionReason)
                {
                    return;
                }

                // The event arguments are built before the field is overwritten so they carry both
                // the previous and the new state.
                StateChangedEventArgs<DosingProcessState> eventArgs = new StateChangedEventArgs<DosingProcessState>(_dosingProcessState, value);
                _dosingProcessState = value;

                Logger.DebugFormat("DosingStepExecutor.DosingProcessState changed: Step {0}, AbortReason {1}", _dosingProcessState.DosingProcessStep, _dosingProcessState.DosingProcessAbortReason);
                this.DosingProcessStateChanged.WhenNotNull(eventHandler => eventHandler(this, eventArgs));
            }
        }

        #endregion

        #region User interaction while Dosing process is running

        /// <summary>
        /// Precondition: the process is currently at the static-charge detection step; the cast
        /// then relies on that step implementing IStaticChargeDetectionStep, and Continue lets it
        /// proceed despite the detected charge.
        /// </summary>
        public void ContinueDosingProcessWithDetectedStaticCharge()
        {
            if (Process.CurrentStepIdentifier != DosingProcessStepIdentifier.StaticChargeDetectionStep)
            {
                throw new InvalidOperationException("Calling of ContinueDosingProcessWithDetectedStaticCharge is only allowed if CurrentStepIdentifier is StaticChargeDetectionStep");
            }

            IStaticChargeDetectionStep dosingProcessStep = (IStaticChargeDetectionStep)Process.CurrentStep;
            dosingProcessStep.Continue();
        }

        /// <summary>
        /// Guarded by the same step check, but cancels the whole process rather than only the
        /// detection step.
        /// </summary>
        public void CancelDosingProcessAfterStaticChargeDetected()
        {
            if (Process.CurrentStepIdentifier != DosingProcessStepIdentifier.StaticChargeDetectionStep)
            {
                throw new InvalidOperationException("Calling of CancelDosingProcessAfterStaticChargeDetected is only allowed if CurrentStepIdentifier is StaticChargeDetectionStep");
            }

            Process.Cancel();
        }
        #endregion

        #region Communication with dosing head
        #region Dosing head availability

        /// <summary>
        /// Chooses the dosing head to read data from and to use for taring.
        /// </summary>
        /// <param name="dosingHeadType">Kind of dosing head</param>
        /// <param name="headId">The id of the dosing head</param>
        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid headId)
        {
            // The provider is switched first, so listeners woken by StateChanged already see the
            // new head.
            _dosingHeadDataProvider.ChooseDosingHead(dosingHeadType, headId);
            FireStateChanged();
            // A liquid head counts as ready as soon as it is chosen: validation runs and
            // DosingHeadConnected fires at once, while other head types wait for a successful data
            // read in OnReadReadDosingHeadDataFinished.
            if (dosingHeadType == global::PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid)
            {
                _validationHandler.WhenNotNull(handler => handler());
                FireDosingHeadConnected();
            }
        }

        /// <summary>
        /// Invalidates the chosen dosing head
        /// </summary>
        public void InvalidateChosenDosingHead()
        {
            // Unlike ChooseDosingHead, this raises no StateChanged itself.
            _dosingHeadDataProvider.InvalidateChosenDosingHead();
        }

        #endregion

        #region dosing head data
        /// <summary>
        /// Reads dosing head data
        /// </summary>
        /// <param name="onDosingHeadDataRead">Is executed after command was finished</param>
        public void ReadInitialDosingHeadData(AsyncCallback onDosingHeadDataRead)
        {
            // Both read methods wrap the caller's callback in the same completion handler, which
            // runs validation and connection notification before handing the result on.
            _dosingHeadDataProvider.ReadInitialDosingHeadData(result => OnReadReadDosingHeadDataFinished(result, onDosingHeadDataRead));
        }

        /// <summary>
        /// Reads dosing head data
        /// </summary>
        /// <param name="dosingHeadType">Kind of dosing head</param>
        /// <param name="headId">The id of the dosing head</param>
        /// <param name="onDosingHeadDataRead">Is executed after command was finished</param>
        public void ReadDosingHeadData(DosingHeadType dosingHeadType, Guid headId, AsyncCallback onDosingHeadDataRead)
        {
            // Same completion path as ReadInitialDosingHeadData, only the head to read is given
            // explicitly.
            _dosingHeadDataProvider.ReadDosingHeadData(dosingHeadType, headId, result => OnReadReadDosingHeadDataFinished(result, onDosingHeadDataRead));
        }

        /// <summary>
        /// Validation and notification run only when the read completed and substance data is
        /// present; a failed, cancelled or empty read goes straight to the caller. For example a
        /// completed powder-head read with substance data runs validation, raises
        /// DosingHeadConnected, then calls back; a liquid head skips the event.
        /// </summary>
        private void OnReadReadDosingHeadDataFinished(AsyncResult asyncResult, AsyncCallback onDosingHeadDataRead)
        {
            if (asyncResult.Status == AsyncResultStatus.Completed && CurrentSubstanceData != null)
            {
                _validationHandler.WhenNotNull(handler => handler());
                // A liquid head already raised DosingHeadConnected when it was chosen.
                if (_dosingHeadDataProvider.DosingHeadType != global::PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid)
                {
                    FireDosingHeadConnected();
                }
            }

            // The caller's callback is invoked for every outcome, always after any notifications
            // above.
            onDosingHeadDataRead(asyncResult);
        }
        #endregion
        #endregion

        #region Dosing process running

        /// <summary>
        /// Executes the current dosing process.
        /// </summary>
        /// <param name='dosingTask'>Dosing task, which must be fulfilled by the dosing process.</param>
        /// <param name="setSubstanceName">Substance name callback to update field in produced item</param>
        /// <param name="processFinishedCallback">Method executed after the dosing process was finished.</param>
        /// <param name="parameter">Parameter object for starting dosing process</param>
        public void StartDosingProcessAsync(IDosingTask dosingTask, Action<string> setSubstanceName, Action<ProcessOutcome> processFinishedCallback, DosingProcessParameter parameter)
        {
            // Precondition for starting: the provider must know a head type.
            if (_dosingHeadDataProvider.DosingHeadType == null)
            {
                throw new InvalidOperationException("No dosing head attached");
            }

            // Head id and type are captured on the calling thread, so the process is built for the
            // head known at call time even if it changes before the worker runs.
            Guid dosingHeadId = _dosingHeadDataProvider.DosingHeadId;
            DosingHeadType dosingHeadType = _dosingHeadDataProvider.DosingHeadType.Value;
            bool isLiquidHead = dosingHeadType == global::PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid;
            // The process is created and its step handlers attached synchronously, and the state
            // moves to Initializing here, before the worker task starts.
            CreateDosingProcess(parameter, dosingHeadType, dosingHeadId, dosingTask, setSubstanceName);

            _businessWorker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // If disposed before the worker gets to this task, the caller is told Abort
                    // and the process is never executed.
                    if (_disposed)
                    {
                        Logger.Warn("StartDosingProcessAsync: DosingStepExecutor is already disposed. Process is not executed.");
                        processFinishedCallback(ProcessOutcome.Abort);
                        return;
                    }

                    // The liquid tolerance profile is activated before the log line so the logged
                    // name is the profile actually in effect.
                    if (isLiquidHead)
                    {
                        dosingTask.ActivateLiquidToleranceProfile();
                    }

                    Logger.InfoFormat(CultureInfo.CurrentCulture, "Active tolerance profile: {0}", dosingTask.ActiveToleranceProfileName);
                }

                // Execute is called outside the lock; only its completion callback takes
                // ServiceLock again.
                Process.Execute(outcome =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // If disposed while the process ran, the caller still gets a callback,
                        // with Abort in place of the real outcome, and no Finished state is
                        // published.
                        if (_disposed)
                        {
                            Logger.Warn("StartDosingProcessAsync: DosingStepExecutor is already disposed. OnProcessExecuted is not executed.");
                            processFinishedCallback(ProcessOutcome.Abort);
                            return;
                        }

                        OnProcessExecuted(outcome, processFinishedCallback);
                    }
                });
            });
        }

        /// <summary>
        /// Handlers are removed before Finished is published so no later step event can overwrite
        /// Finished; the state carries the process's abort reason while the caller receives the
        /// outcome as reported by Execute.
        /// </summary>
        private void OnProcessExecuted(ProcessOutcome processOutcome, Action<ProcessOutcome> processFinishedCallback)
        {
            Process.CurrentStepChanged -= OnProcessCurrentStepChanged;
            Process.CurrentStepsStateChanged -= OnProcessCurrentStepsStateChanged;

            DosingProcessState = new DosingProcessState(DosingProcessStep.Finished, Process.AbortReason);
            processFinishedCallback(processOutcome);
        }

        private void CreateDosingProcess(DosingProcessParameter parameter, DosingHeadType dosingHeadType, Guid dosingHeadId, IDosingTask dosingTask, Action<string> setSubstanceName)
        {
            // Published before the process exists, so listeners see Initializing even while
            // creation is in progress.
            DosingProcessState = new DosingProcessState(DosingProcessStep.Initializing);

            // Any head type other than Liquid gets a powder process.
            DosingProcessType dosingProcessType = dosingHeadType == global::PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType.Liquid
                ? DosingProcessType.Liquid
                : DosingProcessType.Powder;

            // The lift action is fixed to MoveToLastValidPosition for every process; the
            // tolerances, antistatic, home, door and position settings come from the parameter
            // object, and head type and id from the values captured by the caller.
            Process = _processCreator.CreateDosingProcess(dosingProcessType,
                                                          parameter.TargetWeight,
                                                          parameter.LowerTolerance,
                                                          parameter.UpperTolerance,
                                                          parameter.AntistaticConfiguration,
                                                          parameter.ConcludingHome,
                                                          parameter.OpenAutoDoorsWhenFinished,
                                                          DosingLiftAction.MoveToLastValidPosition,
                                                          parameter.DosingPositionConfiguration,
                                                          dosingHeadType,
                                                          dosingHeadId,
                                                          (staticDetectionResult, dosingProcessResult, onPersisted) =>
                                                          {
                                                              // Persist callback: under ServiceLock, and after
                                                              // disposal it faults onPersisted with
                                                              // SpectraOperationFailedException so the process
                                                              // still gets a completion for its callback.
                                                              using (new LockScope(ServiceLock.Instance))
                                                              {
                                                                  if (_disposed)
                                                                  {
                                                                      Logger.Warn("persistDosingResult: DosingStepExecutor is already disposed. Dosing result is not persisted.");
                                                                      AsyncResult.NotifyFaulted(onPersisted, new SpectraOperationFailedException("DosingStepExecutor is already disposed. Dosing result is not persisted."));
                                                                      return;
                                                                  }

                                                                  // The substance name and data are read from the
                                                                  // provider at persist time, not at process start;
                                                                  // the name goes to the produced item and the same
                                                                  // data is handed to the task with the results.
                                                                  setSubstanceName(CurrentSubstanceData.SubstanceName);
                                                                  dosingTask.PersistAndProcessDosingProcessResult(dosingProcessResult, staticDetectionResult, CurrentSubstanceData, onPersisted);
                                                              }
                                                          },
                                                          (exclusionComment, onExcluded) =>
                                                          {
                                                              // Failed dosing and failed taring use the same
                                                              // exclusion path through ExcludeCurrentItem and
                                                              // differ only in their log text.
                                                              using (new LockScope(ServiceLock.Instance))
                                                              {
                                                                  if (_disposed)
                                                                  {
                                                                      Logger.Warn("persistFailedDosing: DosingStepExecutor is already disposed. Current item is not excluded.");
                                                                      AsyncResult.NotifyFaulted(onExcluded, new SpectraOperationFailedException("DosingStepExecutor is already disposed. Current item is not excluded."));
                                                                      return;
                                                                  }

                                                                  dosingTask.ExcludeCurrentItem(onExcluded, exclusionComment);
                                                              }
                                                          },
                                                          (exclusionComment, onExcluded) =>
                                                          {
                                                              // Failed-taring exclusion; same disposed check and
                                                              // fault as the failed-dosing callback above.
                                                              using (new LockScope(ServiceLock.Instance))
                                                              {
                                                                  if (_disposed)
                                                                  {
                                                                      Logger.Warn("persistFailedTaring: DosingStepExecutor is already disposed. Current item is not excluded.");
                                                                      AsyncResult.NotifyFaulted(onExcluded, new SpectraOperationFailedException("DosingStepExecutor is already disposed. Current item is not excluded."));
                                                                      return;
                                                                  }

                                                                  dosingTask.ExcludeCurrentItem(onExcluded, exclusionComment);
                                                              }
                                                          },
                                                          false);

            // Subscribed only after Process is assigned, because both handlers read Process to
            // work out the new state.
            Process.CurrentStepChanged += OnProcessCurrentStepChanged;
            Process.CurrentStepsStateChanged += OnProcessCurrentStepsStateChanged;
        }

        /// <summary>
        /// Maps the new step to a coarse state; a null step identifier yields null and leaves the
        /// published state unchanged.
        /// </summary>
        private void OnProcessCurrentStepChanged(object sender, EventArgs eventArgs)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnProcessCurrentStepChanged: DosingStepExecutor is already disposed. Event is not handled.");
                    return;
                }

                DosingProcessStepIdentifier? stepIdentifier = Process.CurrentStepIdentifier;

                DosingProcessState state = GetStateFromStep(stepIdentifier);
                if (state != null)
                {
                    DosingProcessState = state;
                }
            }
        }

        /// <summary>
        /// Maps step identifiers many-to-one onto display steps: both pressure-building steps give
        /// BuildingPressure, and every cleanup and abort step gives Aborting. Steps with internal
        /// sub-states delegate to helpers that inspect the current step object. An unlisted
        /// identifier throws NotSupportedException, so each new step type must be added to this
        /// switch.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "There is no way to reduce complexity")]
        private DosingProcessState GetStateFromStep(DosingProcessStepIdentifier? stepIdentifier)
        {
            switch (stepIdentifier)
            {
                case null:
                    return null;
                case DosingProcessStepIdentifier.SuspendAutomaticPressureReleaseStep:
                case DosingProcessStepIdentifier.CreateBuildPressureStep:
                    return new DosingProcessState(DosingProcessStep.BuildingPressure);
                case DosingProcessStepIdentifier.PreparationStep:
                    return new DosingProcessState(DosingProcessStep.Preparing);
                case DosingProcessStepIdentifier.StaticChargeDetectionStep:
                    // The helper reads Process.CurrentStep, so it relies on the current step being
                    // this detection step.
                    DosingProcessState staticChargeDetectionStepState = GetStateFromStaticChargeDetectionStep();
                    return staticChargeDetectionStepState;
                case DosingProcessStepIdentifier.TareStep:
                    return new DosingProcessState(DosingProcessStep.Taring);
                case DosingProcessStepIdentifier.MoveLiftToDosingPositionStep:
                    return new DosingProcessState(DosingProcessStep.MovingLiftToDosingPosition);
                case DosingProcessStepIdentifier.TapStep:
                    return new DosingProcessState(DosingProcessStep.Taping);
                case DosingProcessStepIdentifier.PowderDoseStep:
                    DosingProcessState powderStepDoseState = GetStateFromDoseStep();
                    return powderStepDoseState;
                case DosingProcessStepIdentifier.LiquidDoseStep:
                    DosingProcessState liquidStepDoseState = GetStateFromDoseStep();
                    return liquidStepDoseState;
                case DosingProcessStepIdentifier.PersistDosingResultStep:
                // Resuming pressure release after persisting is still shown to users as
                // PersistingResult.
                case DosingProcessStepIdentifier.ResumeAutomaticPressureReleaseStep:
                    return new DosingProcessState(DosingProcessStep.PersistingResult);
                case DosingProcessStepIdentifier.CompletionStep:
                    return new DosingProcessState(DosingProcessStep.Completing);
                case DosingProcessStepIdentifier.OpenAutoDoorsStep:
                    return new DosingProcessState(DosingProcessStep.OpeningAutoDoors);
                case DosingProcessStepIdentifier.CleanupDoseStepDecision:
                case DosingProcessStepIdentifier.DoseStepCleanupStep:
                case DosingProcessStepIdentifier.CleanupPersistDosingResultStepDecision:
                case DosingProcessStepIdentifier.PersistDosingResultStepCleanupStep:
                case DosingProcessStepIdentifier.CleanupTareStepDecision:
                case DosingProcessStepIdentifier.TareStepCleanupStep:
                case DosingProcessStepIdentifier.AbortStepResumeAutomaticPressureRelease:
                case DosingProcessStepIdentifier.AbortStep:
                    // All of these steps belong to the cleanup or abort path, so users see a
                    // single Aborting state whichever of them is running.
                    return new DosingProcessState(DosingProcessStep.Aborting);
                default:
                    throw new NotSupportedException( StringHelper.Format( "Value {0} of {1} is not known.", stepIdentifier, typeof(DosingProcessStepIdentifier) ));
            }
        }

        /// <summary>
        /// Fires when a step's internal state changes without a step change; only the static-charge
        /// and dose steps have sub-states mapped here, and the event is ignored for any other step.
        /// </summary>
        private void OnProcessCurrentStepsStateChanged(object sender, EventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnProcessCurrentStepsStateChanged: DosingStepExecutor is already disposed. Event is not handled.");
                    return;
                }

                DosingProcessState state = null;
                if (Process.CurrentStepIdentifier == DosingProcessStepIdentifier.StaticChargeDetectionStep)
                {
                    state = GetStateFromStaticChargeDetectionStep();
                    DosingProcessState = state;
                }

                if (Process.CurrentStepIdentifier == DosingProcessStepIdentifier.LiquidDoseStep ||
                    Process.CurrentStepIdentifier == DosingProcessStepIdentifier.PowderDoseStep)
                {
                    state = GetStateFromDoseStep();
                    DosingProcessState = state;
                }
            }
        }

        /// <summary>
        /// Ok maps to DetectingStaticCharge; FailedAndWaitingForContinuation maps to a waiting
        /// state with a reason from the step's result, after which the user answers through
        /// ContinueDosingProcessWithDetectedStaticCharge or
        /// CancelDosingProcessAfterStaticChargeDetected. The current step must implement both
        /// IStepState&lt;StaticChargeDetectionState&gt; and
        /// IStepResult&lt;StaticDetectionResult&gt;.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "The number of aborted states would be low.")]
        private DosingProcessState GetStateFromStaticChargeDetectionStep()
        {
            IStep<DosingProcessAbortReason> dosingProcessStep = Process.CurrentStep;
            StaticChargeDetectionState stepState = ((IStepState<StaticChargeDetectionState>)dosingProcessStep).State;

            switch (stepState)
            {
                case StaticChargeDetectionState.Ok:
                    return new DosingProcessState(DosingProcessStep.DetectingStaticCharge);
                case StaticChargeDetectionState.FailedAndWaitingForContinuation:
                    StaticDetectionResult stepResult = ((IStepResult<StaticDetectionResult>)dosingProcessStep).Result;
                    DosingProcessInterruptionReason dosingProcessInterruptionReason = GetInterruptionReason(stepResult);
                    return new DosingProcessState(DosingProcessStep.WaitingForStaticChargeDetectedHandling, dosingProcessInterruptionReason);
                default:
                    throw new NotSupportedException( StringHelper.Format( "Value '{0}' of '{1}' is not known.", stepState, typeof( StaticChargeDetectionState ) ));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "The number of aborted states would be low.")]
        private static DosingProcessInterruptionReason GetInterruptionReason(StaticDetectionResult staticDetectionResult)
        {
            // A wrong drip tray is checked first and overrides the detection status; for example a
            // wrong tray with ThresholdExceeded yields WrongDripTrayMounted.
            if (staticDetectionResult.IsWrongDripTrayMounted)
            {
                return DosingProcessInterruptionReason.WrongDripTrayMounted;
            }

            switch (staticDetectionResult.State)
            {
                case DetectionStatus.NotAvailable:
                    return DosingProcessInterruptionReason.StaticDetectionCannotBeExecuted;
                case DetectionStatus.Error:
                    return DosingProcessInterruptionReason.StaticDetectionError;
                case DetectionStatus.ThresholdExceeded:
                    return DosingProcessInterruptionReason.StaticChargeDetected;
                case DetectionStatus.BelowThreshold:
                    // BelowThreshold is not a failure, so reaching it while waiting for
                    // continuation is treated as an invalid state and throws.
                    throw new InvalidOperationException( StringHelper.Format( "{0} is no interrupting state.", DetectionStatus.BelowThreshold ));
                case DetectionStatus.UpperContactsOpen:
                    return DosingProcessInterruptionReason.UpperContactOpen;
                case DetectionStatus.LowerContactsOpen:
                    return DosingProcessInterruptionReason.LowerContactOpen;
                case DetectionStatus.Unstable:
                    return DosingProcessInterruptionReason.UnstableEnvironment;
                case DetectionStatus.Unknown:
                // The statuses Unknown, Stopped and Running all collapse to StateNotAvailable.
                case DetectionStatus.Stopped:
                case DetectionStatus.Running:
                    return DosingProcessInterruptionReason.StateNotAvailable;
                default:
                    throw new NotSupportedException( StringHelper.Format( "Value '{0}' of '{1}' is not known.", staticDetectionResult.State, typeof( DetectionStatus ) ));
            }
        }

        /// <summary>
        /// Powder and liquid dose steps both expose DoseStepState; Dose maps to Dosing and
        /// CaptureWeight to CapturingWeight, and any other value throws NotSupportedException.
        /// </summary>
        private DosingProcessState GetStateFromDoseStep()
        {
            IStepState<DoseStepState> dosingProcessStep = (IStepState<DoseStepState>)Process.CurrentStep;
            DoseStepState stepState = dosingProcessStep.State;

            switch (stepState)
            {
                case DoseStepState.Dose:
                    return new DosingProcessState(DosingProcessStep.Dosing);

                case DoseStepState.CaptureWeight:
                    return new DosingProcessState(DosingProcessStep.CapturingWeight);

                default:
                    throw new NotSupportedException( StringHelper.Format( "Value '{0}' of '{1}' is not known.", dosingProcessStep.State, typeof( StaticChargeDetectionState ) ));
            }
        }

        /// <summary>
        /// Cancels the currently executed dosing process.
        /// </summary>
        public void CancelDosingProcessAsync()
        {
            // Has no step check, unlike CancelDosingProcessAfterStaticChargeDetected, but still
            // requires a process to have been created.
            Process.Cancel();
        }
        #endregion

        #endregion

        #region IDisposable implemetation

        #region Fields

        /// <summary>
        /// Set once in Dispose and read under ServiceLock by the event and process callbacks, which
        /// then log and stop instead of acting.
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// Standard dispose pattern: the private overload does the work and finalization is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The guard makes a repeated Dispose a no-op, and the flag is set first so callbacks
            // that check it afterwards bail out.
            if (disposing && !_disposed)
            {
                _disposed = true;

                // The provider is unsubscribed and then disposed through a cast, so it must
                // implement IDisposable; the pump service below is only unsubscribed, not
                // disposed.
                _dosingHeadDataProvider.ConnectionStatusChanged -= OnDosingHeadDataProviderConnectionStatusChanged;
                ((IDisposable)_dosingHeadDataProvider).Dispose();

                _pumpService.PumpAvailableChanged -= OnPumpServicePumpAvailableChanged;
            }
        }

        #endregion
    }
}
