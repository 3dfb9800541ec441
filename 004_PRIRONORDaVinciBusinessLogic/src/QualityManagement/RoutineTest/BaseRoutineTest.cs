using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// A routine test of the balance: its stored definition with its steps and schedule, its
    /// execution step by step with a result record, and the configuration of its protocol.
    /// </summary>
    public abstract class BaseRoutineTest : DatabaseObject<BaseRoutineTest, RoutineTestEntity>, IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>, IDisposable
    {
        /// <summary>
        /// The protocol configuration a stored test carries while its protocol parts were never
        /// configured; such a test gets the default configuration when it is loaded.
        /// </summary>
        protected const string IndicatorForNewlyIntroducedProtocolConfiguration = "-1";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(BaseRoutineTest));

        private readonly object _lock = new object();
        private List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> _protocolSectionConfigurations;
        private IEnumerable<BaseRoutineTestStep> _testSteps;
        private BaseRoutineTestStep _executingStep;
        private RoutineTestExecutionState _executionState;
        private IRoutineTestExecutionSupport _executionSupport;
        private IWeightTrigger _weightTrigger;
        private bool _isProcessing;
        private bool _isAutoStepActive;
        private string _abbreviation;

        protected BaseRoutineTest(RoutineTestEntity entity)
            : this(entity, null, true, false)
        {
        }

        /// <summary>
        /// A test of <paramref name="entity"/> with its stored <paramref name="steps"/>. A transient
        /// test is not kept and may be changed without permission.
        /// </summary>
        protected BaseRoutineTest(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps, bool initDefaults, bool isTransient)
            : base(entity.ThrowIfNull("entity"))
        {
            IsTransient = isTransient;
            if (initDefaults)
            {
                // A new test starts enabled.
                Entity.IsEnabled = true;
            }

            UseWeightTrigger = true;
            _executionState = RoutineTestExecutionState.NotExecuting;
            _testSteps = steps == null
                ? new List<BaseRoutineTestStep>()
                : steps.OrderBy(step => step.SortOrder).Select(step => BaseRoutineTestStep.FromEntity(step, this)).ToList();
            foreach (var step in _testSteps)
            {
                step.RoutineTest = this;
            }
        }

        /// <summary>
        /// Raised when a step executed without a result callback has been executed, with the step and its error.
        /// </summary>
        public event EventHandler<TestStepExecutedEventArgs> TestStepExecuted;

        /// <summary>
        /// Raised when a step starts executing without a user's confirmation.
        /// </summary>
        public event EventHandler TestStepExecuting;

        /// <summary>
        /// Raised when the printing or export of the test result makes progress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> OutputProgressChanged;

        /// <summary>
        /// Whether results may be created at all; false while the balance is blocked.
        /// </summary>
        public static bool IsResultCreationAllowed
        {
            get
            {
                var levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
                return levelingMonitor == null || levelingMonitor.ResultCreationAllowed;
            }
        }

        #region Definition

        public long? TestId
        {
            get { return Entity.EntityId; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                if (value != Entity.SortOrder)
                {
                    Entity.SortOrder = value;
                    OnPropertyChanged("SortOrder");
                }
            }
        }

        public bool IsTransient { get; private set; }

        public RoutineTestType TestType
        {
            get { return (RoutineTestType)Entity.TestType; }
        }

        public string Name
        {
            get { return Entity.Name; }
            set
            {
                var old = Entity.Name;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    Entity.Name = value;
                    RegisterChange("Name", old, value);
                }
            }
        }

        /// <summary>
        /// The short name of the test, built from its kind and its steps.
        /// </summary>
        public string Abbreviation
        {
            get { return _abbreviation; }
            protected set
            {
                if (value != _abbreviation)
                {
                    _abbreviation = value;
                    OnPropertyChanged("Abbreviation", false);
                }
            }
        }

        public bool IsEnabled
        {
            get { return Entity.IsEnabled; }
            set { SetEntityValue("IsEnabled", Entity.IsEnabled, value, v => Entity.IsEnabled = v); }
        }

        public bool UseActualWeight
        {
            get { return Entity.UseActualWeight; }
            set { SetEntityValue("UseActualWeight", Entity.UseActualWeight, value, v => Entity.UseActualWeight = v); }
        }

        public bool ShowInstructionBefore
        {
            get { return Entity.ShowInstructionBefore; }
            set { SetEntityValue("ShowInstructionBefore", Entity.ShowInstructionBefore, value, v => Entity.ShowInstructionBefore = v); }
        }

        public bool BlockOnError
        {
            get { return Entity.LockOnError; }
            set { SetEntityValue("BlockOnError", Entity.LockOnError, value, v => Entity.LockOnError = v); }
        }

        public bool IsGwpTest
        {
            get { return Entity.IsGWPTest; }
            set { SetEntityValue("IsGwpTest", Entity.IsGWPTest, value, v => Entity.IsGWPTest = v); }
        }

        /// <summary>
        /// A GWP test cannot be changed while the GWP approved mode is on.
        /// </summary>
        public bool IsGwpLocked
        {
            get
            {
                if (!IsGwpTest)
                {
                    return false;
                }

                var qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
                return qualityStateService != null && qualityStateService.GwpApprovedModeEnabled;
            }
        }

        /// <summary>
        /// A test can serve GWP when it blocks on error and is scheduled, as the GWP test GwpService creates does.
        /// </summary>
        public bool IsGwpCompatible
        {
            get { return BlockOnError && Frequency != SchedulingFrequency.None; }
        }

        public bool ShouldPrintToStrip
        {
            get { return Entity.PrintToStrip; }
            set { SetEntityValue("ShouldPrintToStrip", Entity.PrintToStrip, value, v => Entity.PrintToStrip = v); }
        }

        public int RetryCount
        {
            get { return Entity.RetryCount; }
            set { SetEntityValue("RetryCount", Entity.RetryCount, value, v => Entity.RetryCount = v); }
        }

        /// <summary>
        /// How many executions the test has left before a failed result blocks.
        /// </summary>
        public int RemainingExecutionCount
        {
            get { return Entity.RemainingRetryCount; }
            internal set
            {
                if (value != Entity.RemainingRetryCount)
                {
                    Entity.RemainingRetryCount = value;
                    OnPropertyChanged("RemainingExecutionCount");
                }
            }
        }

        public SchedulingFrequency Frequency
        {
            get { return (SchedulingFrequency)Entity.Frequency; }
            set { SetEntityValue("Frequency", (SchedulingFrequency)Entity.Frequency, value, v => Entity.Frequency = (int)v); }
        }

        public DateTime StartTime
        {
            get { return Entity.StartTime; }
            set { SetEntityValue("StartTime", Entity.StartTime, value, v => Entity.StartTime = v); }
        }

        public SchedulingWeekdays Weekdays
        {
            get { return (SchedulingWeekdays)Entity.Weekday; }
            set { SetEntityValue("Weekdays", (SchedulingWeekdays)Entity.Weekday, value, v => Entity.Weekday = (int)v); }
        }

        public SchedulingWeekdayOccurrences WeekdayOccurrences
        {
            get { return (SchedulingWeekdayOccurrences)Entity.WeekdayOccurrence; }
            set { SetEntityValue("WeekdayOccurrences", (SchedulingWeekdayOccurrences)Entity.WeekdayOccurrence, value, v => Entity.WeekdayOccurrence = (int)v); }
        }

        /// <summary>
        /// How many days before the due date the user is reminded of the test.
        /// </summary>
        public int NotificationTime
        {
            get { return Entity.NotificationTime; }
            set { SetEntityValue("NotificationTime", Entity.NotificationTime, value, v => Entity.NotificationTime = v); }
        }

        public int NotificationInterval
        {
            get { return Entity.NotificationInterval; }
            set { SetEntityValue("NotificationInterval", Entity.NotificationInterval, value, v => Entity.NotificationInterval = v); }
        }

        public RoutineTestAutomation Automation
        {
            get { return (RoutineTestAutomation)(Entity.Automation ?? 0); }
        }

        public int Revision
        {
            get { return Entity.Revision; }
        }

        public Guid? ExternalId
        {
            get { return Entity.ExternalId; }
            set
            {
                if (value != Entity.ExternalId)
                {
                    Entity.ExternalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }

        public Guid? ModificationId
        {
            get { return Entity.ModificationId; }
            set
            {
                if (value != Entity.ModificationId)
                {
                    Entity.ModificationId = value;
                    OnPropertyChanged("ModificationId");
                }
            }
        }

        public DateTime? LastExecuted
        {
            get { return Entity.LastExecuted; }
        }

        public RoutineTestResult? LastResult
        {
            get { return (RoutineTestResult?)Entity.LastResult; }
        }

        /// <summary>
        /// Drops the outcome of earlier executions, so the test counts as never executed.
        /// </summary>
        public void ResetResult()
        {
            Entity.LastExecuted = null;
            Entity.LastExecutedSuccessfully = null;
            Entity.LastResult = null;
            OnPropertyChanged("LastResult");
        }

        /// <summary>
        /// Restarts the schedule at <paramref name="dueDate"/>; a null date leaves the schedule as it
        /// is.
        /// </summary>
        public void UpdateDueDate(DateTime? dueDate)
        {
            if (dueDate.HasValue)
            {
                StartTime = dueDate.Value;
                OnPropertyChanged("DueDate");
            }
        }

        /// <summary>
        /// The steps of the test in execution order.
        /// </summary>
        public IEnumerable<BaseRoutineTestStep> TestSteps
        {
            get { return _testSteps; }
            protected set
            {
                _testSteps = value == null ? new List<BaseRoutineTestStep>() : value.ToList();
                foreach (var step in _testSteps)
                {
                    step.RoutineTest = this;
                }

                OnPropertyChanged("TestSteps");
            }
        }

        /// <summary>
        /// A test can be executed once it has steps and every step is configured.
        /// </summary>
        public bool IsConfigured
        {
            get { return TestSteps.Any() && TestSteps.All(step => step.IsConfigured); }
        }

        /// <summary>
        /// When the test is next due: the first scheduled moment after its last execution, or
        /// after its start time when it never ran. A test without schedule is never due.
        /// </summary>
        public DateTime? DueDate
        {
            get
            {
                if (Frequency == SchedulingFrequency.None)
                {
                    return null;
                }

                var due = StartTime;
                var last = LastExecuted;
                while (last.HasValue && due <= last.Value)
                {
                    due = NextScheduledDate(due);
                }

                return due;
            }
        }

        /// <summary>
        /// Whether the test is due now.
        /// </summary>
        public bool IsPending
        {
            get
            {
                var dueDate = DueDate;
                return dueDate.HasValue && dueDate.Value <= DateTime.Now;
            }
        }

        public override bool IsAuditTrailEnabled
        {
            get { return !IsTransient && base.IsAuditTrailEnabled; }
        }

        /// <summary>
        /// The results of the test with the given number, reported for the audit trail and the
        /// step names.
        /// </summary>
        protected abstract string GetRoutineTestStepName(int index);

        public void ResetRemainingExecutionCount()
        {
            RemainingExecutionCount = RetryCount + 1;
        }

        #endregion

        #region Persistence

        /// <summary>
        /// All stored routine tests.
        /// </summary>
        public static IList<BaseRoutineTest> Load()
        {
            var dal = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            return dal.RoutineTestEntityRepository.ToList()
                .OrderBy(entity => entity.SortOrder)
                .Select(entity => FromEntity(entity, dal.RoutineTestStepEntityRepository.SelectByRoutineTestId(entity.EntityId)))
                .ToList();
        }

        /// <summary>
        /// The stored routine test with the id <paramref name="testId"/>, or null.
        /// </summary>
        public static BaseRoutineTest Load(long testId)
        {
            var dal = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            var entity = dal.RoutineTestEntityRepository.SelectByEntityId(testId).FirstOrDefault();
            return entity == null ? null : FromEntity(entity, dal.RoutineTestStepEntityRepository.SelectByRoutineTestId(testId));
        }

        /// <summary>
        /// The routine test of the kind the entity names.
        /// </summary>
        internal static BaseRoutineTest FromEntity(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps)
        {
            entity.ThrowIfNull("entity");
            BaseRoutineTest test;
            switch ((RoutineTestType)entity.TestType)
            {
                case RoutineTestType.Sensitivity:
                    test = new SensitivityTest(entity, steps, false, false);
                    break;
                case RoutineTestType.Repeatability:
                    test = new RepeatabilityTest(entity, steps, false, false);
                    break;
                case RoutineTestType.Eccentricity:
                    test = new EccentricityTest(entity, steps, false, false);
                    break;
                case RoutineTestType.RepeatabilityTestWithDosingAutomation:
                    test = new RepeatabilityTestWithDosingAutomation(entity, steps, false, false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("entity", "Unknown routine test type: " + entity.TestType);
            }

            test.ResetChanged();
            return test;
        }

        /// <summary>
        /// Stores the test with its steps. A stored test that changed counts one revision up;
        /// <paramref name="saveHistory"/> also keeps its last result record.
        /// </summary>
        public void Save(bool saveHistory)
        {
            if (IsTransient)
            {
                throw new InvalidOperationException("A transient routine test cannot be saved!");
            }

            var dal = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                if (!IsNew && HasChanged)
                {
                    Entity.Revision++;
                }

                SaveAll(new[] { this }, dal.RoutineTestEntityRepository);
                var sortOrder = 0;
                foreach (var step in TestSteps)
                {
                    step.TestId = Entity.EntityId.GetValueOrDefault();
                    step.SortOrder = sortOrder++;
                }

                BaseRoutineTestStep.SaveAll(TestSteps, dal.RoutineTestStepEntityRepository);

                if (saveHistory && ResultData != null && ResultData.IsNew)
                {
                    ResultData.Save(TestSteps.Where(step => step.ResultData != null).Select(step => step.ResultData).ToList());
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// Saves as <see cref="Save(bool)"/> with <paramref name="modificationId"/> as the test's modification id.
        /// </summary>
        public void Save(bool saveHistory, Guid modificationId)
        {
            ModificationId = modificationId;
            Save(saveHistory);
        }

        /// <summary>
        /// Removes the stored test and its steps.
        /// </summary>
        public void Delete()
        {
            CheckConfigurationPermission();
            IsDeleted = true;
            foreach (var step in TestSteps)
            {
                step.IsDeleted = true;
            }

            if (!IsNew)
            {
                var dal = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
                using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    BaseRoutineTestStep.SaveAll(TestSteps, dal.RoutineTestStepEntityRepository);
                    SaveAll(new[] { this }, dal.RoutineTestEntityRepository);
                    scope.Complete();
                }
            }
        }

        protected internal override void Reset()
        {
            _protocolSectionConfigurations = null;
        }

        public override void WriteAuditTrail()
        {
            WriteAuditTrail(StringHelper.Format("{{RoutineTestAuditTrailObjectName{0}}}", TestType), Name);
        }

        protected internal virtual void CheckConfigurationPermission()
        {
            if (IsTransient)
            {
                return;
            }

            if (IsGwpLocked || !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureRoutineTests))
            {
                throw new InvalidOperationException("User has no permission to configure the routine test!");
            }
        }

        protected internal virtual void CheckExecutionPermission()
        {
            if (!ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ExecuteRoutineTests))
            {
                throw new InvalidOperationException("User has no permission to execute the routine test!");
            }
        }

        #endregion

        #region Execution

        public RoutineTestExecutionState ExecutionState
        {
            get { return _executionState; }
            private set
            {
                if (value != _executionState)
                {
                    _executionState = value;
                    OnPropertyChanged("ExecutionState", false);
                }
            }
        }

        /// <summary>
        /// The step the test executes now; null before the first and after the last step.
        /// </summary>
        public BaseRoutineTestStep ExecutingStep
        {
            get { return _executingStep; }
            private set
            {
                var oldStep = _executingStep;
                if (value != oldStep)
                {
                    _executingStep = value;
                    OnPropertyChanged("ExecutingStep", false);
                    OnExecutingStepChanged(value, oldStep);
                }
            }
        }

        /// <summary>
        /// The result record of the current or last execution.
        /// </summary>
        public RoutineTestData ResultData { get; private set; }

        protected RoutineTestData RoutineTestData
        {
            get { return ResultData; }
        }

        /// <summary>
        /// Whether the test runs without a user confirming each step.
        /// </summary>
        public bool UnattendedExecution { get; set; }

        public bool IsProcessing
        {
            get { return _isProcessing; }
            protected set
            {
                if (value != _isProcessing)
                {
                    _isProcessing = value;
                    OnPropertyChanged("IsProcessing", false);
                }
            }
        }

        /// <summary>
        /// Whether the executing step captures its result without a user confirmation.
        /// </summary>
        public bool IsAutoStepActive
        {
            get { return _isAutoStepActive; }
            protected set
            {
                if (value != _isAutoStepActive)
                {
                    _isAutoStepActive = value;
                    OnPropertyChanged("IsAutoStepActive", false);
                }
            }
        }

        /// <summary>
        /// Whether the next step is started by a weight trigger when the load changes.
        /// </summary>
        protected bool UseWeightTrigger { get; set; }

        /// <summary>
        /// Set while a test copies its steps for an execution, so the copies are not registered as
        /// changes of the definition.
        /// </summary>
        protected bool IsCloningTestStepsForExecution { get; set; }

        /// <summary>
        /// The execution support of the running execution; null while the test does not execute.
        /// </summary>
        protected IRoutineTestExecutionSupport RoutineTestExecutionSupport => _executionSupport;

        /// <summary>
        /// Opens the result record and starts with the first step once the execution is
        /// prepared (an unattended test shows its first step at once and executes it once
        /// prepared). Returns false, and changes nothing, while the test executes or when it is
        /// not configured.
        /// </summary>
        internal virtual bool Start(RoutineTestTrigger trigger, IRoutineTestExecutionSupport routineTestExecutionSupport)
        {
            routineTestExecutionSupport.ThrowIfNull("routineTestExecutionSupport");
            lock (_lock)
            {
                if (ExecutionState == RoutineTestExecutionState.Executing || !IsConfigured)
                {
                    return false;
                }

                _executionSupport = routineTestExecutionSupport;
                ResultData = new RoutineTestData
                {
                    TestType = TestType,
                    Automation = Automation,
                    Name = Name,
                    Abbreviation = Abbreviation,
                    Trigger = trigger,
                    StartDate = DateTime.Now,
                    OriginalId = TestId.GetValueOrDefault(),
                    OriginalRevision = Revision
                };
            }

            Logger.InfoFormat(CultureInfo.InvariantCulture, "Routine test '{0}' started ({1}).", Name, trigger);
            ExecutionState = RoutineTestExecutionState.Executing;
            IsProcessing = true;
            if (UnattendedExecution)
            {
                // The screen shows the executing step of an unattended test as soon as the test runs.
                ExecutingStep = TestSteps.FirstOrDefault();
            }

            routineTestExecutionSupport.PrepareTestExecution(result =>
            {
                IsProcessing = false;
                if (IsNotCompleted(result))
                {
                    FailTest(RoutineTestResult.Failed);
                    return;
                }

                if (UnattendedExecution)
                {
                    CaptureStepResult(null);
                    return;
                }

                ExecutingStep = TestSteps.FirstOrDefault();
            });
            return true;
        }

        /// <summary>
        /// The user confirms the executing step: its result is captured.
        /// </summary>
        public virtual void ConfirmStep(Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            CaptureStepResult(resultCallback);
        }

        /// <summary>
        /// Executes the executing step without a user's confirmation (a trigger, an automation);
        /// it is reported as executing.
        /// </summary>
        protected void ExecuteStep(Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            TestStepExecuting?.Invoke(this, EventArgs.Empty);
            CaptureStepResult(resultCallback);
        }

        /// <summary>
        /// Captures the result of the executing step and continues with <see cref="OnStepExecuted"/>.
        /// </summary>
        protected void CaptureStepResult(Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            var step = ExecutingStep;
            if (step == null)
            {
                return;
            }

            IsProcessing = true;
            step.CaptureResult(stepError => OnStepExecuted(step, stepError, resultCallback));
        }

        /// <summary>
        /// Reports the executed step and goes on with the next step, even one that cannot execute
        /// yet (a weight step waits for its test weight); the last step ends the execution with
        /// the result of the test. A reading outside the tolerances is the step's result (Error in
        /// its result data), so it is reported like a good one; a reading that did not count
        /// (unstable, wrong weight, overload, ...) is reported with its error and the step stays to
        /// be executed again. Nobody executes an unattended step again: there such an error ends
        /// the test, failed, and the next step is executed at once.
        /// </summary>
        protected virtual void OnStepExecuted(BaseRoutineTestStep testStep, TestStepError stepError, Action<BaseRoutineTestStep, TestStepError> resultCallback)
        {
            IsProcessing = false;
            IsAutoStepActive = false;
            if (stepError == TestStepError.Error && testStep.ResultData?.Result == RoutineTestStepResult.Error)
            {
                stepError = TestStepError.None;
            }

            if (resultCallback != null)
            {
                resultCallback(testStep, stepError);
            }
            else
            {
                OnTestStepExecuted(new TestStepExecutedEventArgs(testStep, stepError));
            }

            // A canceled step ends its test through the cancel.
            if (stepError != TestStepError.None && (!UnattendedExecution || stepError == TestStepError.Canceled))
            {
                return;
            }

            var nextStep = stepError != TestStepError.None ? null : TestSteps.SkipWhile(step => step != testStep).Skip(1).FirstOrDefault();
            if (nextStep == null)
            {
                ResultData.Result = GetResult(stepError);
            }

            ExecutingStep = nextStep;
            if (nextStep != null && UnattendedExecution)
            {
                ExecuteStep(null);
            }
        }

        protected void OnTestStepExecuted(TestStepExecutedEventArgs args)
        {
            var handler = TestStepExecuted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Ends the execution with <paramref name="result"/> at the executing step.
        /// </summary>
        protected void FailTest(RoutineTestResult result)
        {
            IsProcessing = false;
            IsAutoStepActive = false;
            if (ResultData != null)
            {
                ResultData.Result = result;
            }

            ExecutingStep = null;
        }

        protected virtual void OnExecutingStepChanged(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
        {
            DisposeWeightTrigger();
            if (oldStep != null)
            {
                oldStep.PropertyChanged -= ExecutingStepPropertyChanged;
            }

            if (newStep != null)
            {
                newStep.PropertyChanged += ExecutingStepPropertyChanged;
                StartStepExecution(newStep, oldStep);
            }
        }

        /// <summary>
        /// Hands the door handling to the new step and, for a tare step, arms its weight trigger.
        /// </summary>
        protected virtual void StartStepExecution(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
        {
            var support = _executionSupport;
            newStep.StartExecution(support.OpenAutoDoors, support.CloseAutoDoors);
            var tareTestStep = newStep as TareTestStep;
            if (tareTestStep != null && UseWeightTrigger)
            {
                ActivateTriggerForTare(tareTestStep, oldStep);
            }
        }

        protected virtual void ExecutingStepPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Without a weight step before it the tare step is confirmed by the user; no trigger is armed.
        /// </summary>
        protected virtual void ActivateTriggerForTare(TareTestStep tareTestStep, BaseRoutineTestStep previousStep)
        {
        }

        /// <summary>
        /// Arms a trigger on the weight; when it fires, the executing step is captured.
        /// </summary>
        protected void CreateWeightTrigger(WeightValue threshold, WeightType weightType, TriggerType triggerType, bool start,
            Action exceedingThresholdAction, Action fallingBelowThresholdAction)
        {
            DisposeWeightTrigger();
            _weightTrigger = new WeightTrigger(threshold, weightType, TriggerResetType.ManualReset, triggerType, false,
                exceedingThresholdAction, fallingBelowThresholdAction);
            if (start)
            {
                _weightTrigger.Start();
            }
        }

        /// <summary>
        /// A weight trigger fired: the executing step captures its result without a confirmation.
        /// </summary>
        protected void AutomaticExecuteStepFired()
        {
            IsAutoStepActive = true;
            ExecuteStep(null);
        }

        /// <summary>
        /// Failed when a step's result is out of its tolerances, passed with warning when one is
        /// outside its warning limits, else passed.
        /// </summary>
        protected virtual RoutineTestResult GetResult(TestStepError lastStepError)
        {
            var stepResults = TestSteps.Where(step => step.ResultData != null).Select(step => step.ResultData.Result).ToList();
            return lastStepError != TestStepError.None || stepResults.Contains(RoutineTestStepResult.Error) ? RoutineTestResult.Failed
                : stepResults.Contains(RoutineTestStepResult.Warning) ? RoutineTestResult.PassedWithWarning
                : RoutineTestResult.Passed;
        }

        public virtual RoutineTestResult GetCancelResult()
        {
            return RoutineTestResult.Canceled;
        }

        /// <summary>
        /// Whether the execution stopped before its last step was executed.
        /// </summary>
        public virtual bool IsUncompleted()
        {
            return ExecutionState == RoutineTestExecutionState.Executing && ExecutingStep != null;
        }

        protected virtual WeightUnit? DetermineDisplayUnit(BaseRoutineTestStep newStep)
        {
            return null;
        }

        /// <summary>
        /// Cancels the executing step and ends the execution with the cancel result.
        /// </summary>
        public void Cancel(AsyncCallback cancelDoneCallback)
        {
            var step = ExecutingStep;
            if (ExecutionState != RoutineTestExecutionState.Executing || step == null)
            {
                FinishExecution(RoutineTestExecutionState.Canceled, cancelDoneCallback);
                return;
            }

            step.Cancel(result =>
            {
                IsNotCompleted(result);
                // No step is left before the execution is canceled: the web service's test command
                // reads the canceled state once no step is left.
                ResultData.Result = GetCancelResult();
                FinishExecution(RoutineTestExecutionState.Canceled, cancelDoneCallback);
                FailTest(GetCancelResult());
            });
        }

        /// <summary>
        /// Ends the execution: a test that has its result is completed, any other is canceled.
        /// </summary>
        public void Stop(AsyncCallback stopDoneCallback)
        {
            if (IsUncompleted() && ResultData != null)
            {
                ResultData.Result = GetCancelResult();
            }

            DisposeWeightTrigger();
            ExecutingStep = null;
            var state = ResultData != null && ResultData.Result != GetCancelResult()
                ? RoutineTestExecutionState.Completed
                : RoutineTestExecutionState.Canceled;
            FinishExecution(state, stopDoneCallback);
        }

        /// <summary>
        /// Completes an execution whose steps are all executed.
        /// </summary>
        public void Complete()
        {
            FinishExecution(RoutineTestExecutionState.Completed, null);
            // The web service's test commands wait for the last output step after completing; no
            // print or export is made here, so that step is reached at once.
            OnOutputProgressChanged(1, 1);
        }

        protected void OnOutputProgressChanged(int totalSteps, int currentStep)
        {
            var handler = OutputProgressChanged;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(totalSteps, currentStep));
            }
        }

        private Printing.IPrintJobWithProgressFeedback _printJob;

        /// <summary>
        /// Prints the execution report of this test; the progress goes to OutputProgressChanged.
        /// </summary>
        public void PrintProtocol(PrinterCategory category, Output.Common.OutputResultCallback completionCallback)
        {
            var printService = ServiceLocator.Default.GetInstance<IRoutineTestPrintService>();
            Printing.IPrintJobWithProgressFeedback printJob;
            lock (_lock)
            {
                _printJob = printService.CreatePrintJobWithProgressFeedback()
                    .Setup(() => printService.PrintRoutineTestExecutionReport(this), category)
                    .SetProgressConfiguration(new Printing.ProgressConfiguration(1, 0, false));
                printJob = _printJob;
            }
            printJob.Process(category, (sender, args) => OutputProgressChanged?.Invoke(this, args), completionCallback);
        }

        /// <summary>
        /// Cancels a running output of the execution report.
        /// </summary>
        public void CancelOutput()
        {
            lock (_lock)
            {
                _printJob?.Cancel();
            }
        }

        public void Dispose()
        {
            DisposeWeightTrigger();
            if (_executingStep != null)
            {
                _executingStep.PropertyChanged -= ExecutingStepPropertyChanged;
            }

            TestStepExecuted = null;
            TestStepExecuting = null;
            OutputProgressChanged = null;
        }

        private void FinishExecution(RoutineTestExecutionState state, AsyncCallback finishedCallback)
        {
            if (ResultData != null && ExecutionState == RoutineTestExecutionState.Executing)
            {
                ResultData.EndDate = DateTime.Now;
                Entity.LastExecuted = ResultData.EndDate;
                Entity.LastResult = (int)ResultData.Result;
                if (ResultData.Result == RoutineTestResult.Passed || ResultData.Result == RoutineTestResult.PassedWithWarning)
                {
                    Entity.LastExecutedSuccessfully = ResultData.EndDate;
                }
                else if (RemainingExecutionCount > 0)
                {
                    RemainingExecutionCount--;
                }

                // The last execution is stored with the test, not as a change of its configuration;
                // a transient test is not stored.
                if (!IsTransient)
                {
                    ServiceLocator.Default.GetInstance<IQualityManagementDal>().RoutineTestEntityRepository.Save(Entity);
                }

                ResultData.Save(TestSteps.Where(step => step.ResultData != null).Select(step => step.ResultData).ToList());
            }

            var support = _executionSupport;
            _executionSupport = null;
            ExecutionState = state;
            if (support == null)
            {
                if (finishedCallback != null)
                {
                    AsyncResult.NotifyCompleted(finishedCallback);
                }

                return;
            }

            support.CleanupAfterTestExecution(result =>
            {
                IsNotCompleted(result);
                if (finishedCallback != null)
                {
                    AsyncResult.NotifyCompleted(finishedCallback);
                }
            });
        }

        /// <summary>
        /// Marks <paramref name="result"/> handled; a canceled or faulted result is logged and
        /// reported as not completed.
        /// </summary>
        private static bool IsNotCompleted(AsyncResult result)
        {
            try
            {
                result.RethrowException();
                return false;
            }
            catch (Exception ex)
            {
                Logger.Warn("Routine test execution could not complete an action.", ex);
                return true;
            }
        }

        private void DisposeWeightTrigger()
        {
            var trigger = _weightTrigger;
            _weightTrigger = null;
            if (trigger != null)
            {
                trigger.Dispose();
            }
        }

        private DateTime NextScheduledDate(DateTime date)
        {
            switch (Frequency)
            {
                case SchedulingFrequency.Daily:
                    return date.AddDays(1);
                case SchedulingFrequency.Weekly:
                    return date.AddDays(7);
                case SchedulingFrequency.Monthly:
                    return date.AddMonths(1);
                case SchedulingFrequency.Quarterly:
                    return date.AddMonths(3);
                case SchedulingFrequency.Annually:
                    return date.AddYears(1);
                default:
                    return DateTime.MaxValue;
            }
        }

        private void SetEntityValue<T>(string propertyName, T oldValue, T newValue, Action<T> setValue)
        {
            if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
            {
                CheckConfigurationPermission();
                setValue(newValue);
                RegisterChange(propertyName, oldValue, newValue);
            }
        }

        #endregion

        #region Protocol configuration

        public string ProtocolConfiguration
        {
            get { return Entity.ProtocolConfiguration; }
        }

        public string ProtocolTitle
        {
            get { return Entity.ProtocolTitle; }
        }

        /// <summary>
        /// The key of the title the protocol carries while no title of its own is set.
        /// </summary>
        protected virtual string DefaultProtocolTitleKey
        {
            get { return null; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<IProtocolSectionConfiguration<RoutineTestProtocolSection>> ProtocolSectionConfigurations
        {
            get
            {
                return ModifiableProtocolSectionConfigurations
                    .Select(configuration =>
                    {
                        var frozen = configuration.ShallowCopy();
                        frozen.Freeze();
                        return (IProtocolSectionConfiguration<RoutineTestProtocolSection>)frozen;
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Replaces the section of the same kind with a copy of <paramref name="configuration"/>,
        /// which must be frozen, and writes the result to the test.
        /// </summary>
        public void ChangeProtocolSectionConfiguration(IProtocolSectionConfiguration<RoutineTestProtocolSection> configuration)
        {
            configuration.ThrowIfNull("configuration");
            if (!configuration.IsFrozen)
            {
                throw new ArgumentException("The protocol section configuration must be frozen!");
            }

            var configurations = ModifiableProtocolSectionConfigurations;
            var index = configurations.FindIndex(section => section.Section == configuration.Section);
            if (index < 0)
            {
                throw new ArgumentException("This routine test does not contain following protocol section configuration: " + configuration.Section);
            }

            CheckConfigurationPermission();
            configurations[index] = (IProtocolSectionConfiguration<RoutineTestProtocolSection>)configuration.ShallowCopy();
            SetProtocolSectionConfigurationsOnProperties(configurations, false);
        }

        /// <summary>
        /// Activates the default parts of the section of <paramref name="configuration"/> and, for
        /// a section with a title, returns it to the default title.
        /// </summary>
        public void SetProtocolSectionConfigurationToDefault(IProtocolSectionConfiguration<RoutineTestProtocolSection> configuration)
        {
            var typed = (IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>)configuration.ThrowIfNull("configuration");
            typed.SetActiveParts(GetDefaultActiveProtocolParts(configuration.Section).Intersect(typed.AvailableParts).ToList());
            var withTitle = configuration as IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>;
            if (withTitle != null)
            {
                withTitle.ProtocolTitle = null;
            }
        }

        /// <summary>
        /// Writes the default protocol configuration to the entity, without permission check and
        /// without registering a change.
        /// </summary>
        protected void InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults()
        {
            var configurations = CreateProtocolSectionConfigurations()
                .Cast<IProtocolSectionConfiguration<RoutineTestProtocolSection>>().ToList();
            foreach (var configuration in configurations)
            {
                SetProtocolSectionConfigurationToDefault(configuration);
            }

            SetProtocolSectionConfigurationsOnProperties(configurations, true);
        }

        /// <summary>
        /// The parts a section shows by default; the common sections show all their common parts.
        /// </summary>
        protected virtual IEnumerable<RoutineTestProtocolPart> GetDefaultActiveProtocolParts(RoutineTestProtocolSection section)
        {
            switch (section)
            {
                case RoutineTestProtocolSection.HeaderFooter:
                    return AvailableHeaderFooterParts;
                case RoutineTestProtocolSection.Balance:
                    return AvailableBalanceParts;
                case RoutineTestProtocolSection.TestSummary:
                    return AvailableTestSummaryParts;
                default:
                    return new RoutineTestProtocolPart[0];
            }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableHeaderFooterParts
        {
            get
            {
                return new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.Title,
                    RoutineTestProtocolPart.HeaderDateTime,
                    RoutineTestProtocolPart.CurrentUserId,
                    RoutineTestProtocolPart.Signature,
                    RoutineTestProtocolPart.SeparatingLines,
                    RoutineTestProtocolPart.GroupTitles
                }.AsReadOnly();
            }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableBalanceParts
        {
            get
            {
                return new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.BalanceType,
                    RoutineTestProtocolPart.BalanceId,
                    RoutineTestProtocolPart.BalanceSerialNumber,
                    RoutineTestProtocolPart.SoftwareVersion
                }.AsReadOnly();
            }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestSummaryParts
        {
            get
            {
                return new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.TestType,
                    RoutineTestProtocolPart.TestName,
                    RoutineTestProtocolPart.TestResult
                }.AsReadOnly();
            }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestDetailsParts
        {
            get { return new List<RoutineTestProtocolPart>().AsReadOnly(); }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestWeightParts
        {
            get { return new List<RoutineTestProtocolPart>().AsReadOnly(); }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestLimitsParts
        {
            get { return new List<RoutineTestProtocolPart>().AsReadOnly(); }
        }

        protected virtual ReadOnlyCollection<RoutineTestProtocolPart> AvailableResultsParts
        {
            get { return new List<RoutineTestProtocolPart>().AsReadOnly(); }
        }

        /// <summary>
        /// The sections every routine test protocol has, in printing order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected virtual List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>> CreateProtocolSectionConfigurations()
        {
            return new List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>
            {
                new ProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>(
                    ServiceLocator.Default.GetInstance<ILocalization>(), RoutineTestProtocolSection.HeaderFooter, AvailableHeaderFooterParts, ProtocolTitle, DefaultProtocolTitleKey),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.Balance, AvailableBalanceParts),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.TestSummary, AvailableTestSummaryParts),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.TestDetails, AvailableTestDetailsParts),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.TestWeight, AvailableTestWeightParts),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.TestLimits, AvailableTestLimitsParts),
                CreateProtocolSectionConfiguration(RoutineTestProtocolSection.Results, AvailableResultsParts)
            };
        }

        protected static ProtocolSectionConfiguration<RoutineTestProtocolSection, TProtocolPart> CreateProtocolSectionConfiguration<TProtocolPart>(
            RoutineTestProtocolSection section, ReadOnlyCollection<TProtocolPart> availableParts)
        {
            return new ProtocolSectionConfiguration<RoutineTestProtocolSection, TProtocolPart>(section, availableParts);
        }

        /// <summary>
        /// A section configuration that also carries the protocol title; an empty title stands for
        /// the default title of the test.
        /// </summary>
        protected ProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart> CreateProtocolSectionConfiguration(
            RoutineTestProtocolSection section, ReadOnlyCollection<RoutineTestProtocolPart> availableParts, string protocolTitle)
        {
            return new ProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>(
                ServiceLocator.Default.GetInstance<ILocalization>(), section, availableParts, protocolTitle, DefaultProtocolTitleKey);
        }

        private List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> ModifiableProtocolSectionConfigurations
        {
            get
            {
                if (_protocolSectionConfigurations == null)
                {
                    var storedParts = ParseParts(ProtocolConfiguration);
                    var configurations = CreateProtocolSectionConfigurations();
                    foreach (var configuration in configurations)
                    {
                        configuration.SetActiveParts(storedParts.Intersect(configuration.AvailableParts).ToList());
                    }

                    _protocolSectionConfigurations = configurations.Cast<IProtocolSectionConfiguration<RoutineTestProtocolSection>>().ToList();
                }

                return _protocolSectionConfigurations;
            }
        }

        private void SetProtocolSectionConfigurationsOnProperties(IList<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurations, bool onEntityOnly)
        {
            var headerFooter = configurations
                .OfType<IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>>()
                .SingleOrDefault(configuration => configuration.Section == RoutineTestProtocolSection.HeaderFooter);
            var title = headerFooter == null || headerFooter.IsDefaultProtocolTitle ? null : headerFooter.ProtocolTitle;
            var parts = string.Join(",", configurations
                .OfType<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>()
                .SelectMany(configuration => configuration.ActiveParts)
                .Select(part => ((int)part).ToString(CultureInfo.InvariantCulture)).ToArray());

            var changed = Entity.ProtocolTitle != title || Entity.ProtocolConfiguration != parts;
            Entity.ProtocolTitle = title;
            Entity.ProtocolConfiguration = parts;
            _protocolSectionConfigurations = null;

            if (!onEntityOnly && changed)
            {
                RegisterChange("ProtocolConfiguration", string.Empty, "{GlobalChanged}");
            }
        }

        private static IList<RoutineTestProtocolPart> ParseParts(string protocolConfiguration)
        {
            if (string.IsNullOrEmpty(protocolConfiguration) || protocolConfiguration == IndicatorForNewlyIntroducedProtocolConfiguration)
            {
                return new List<RoutineTestProtocolPart>();
            }

            return protocolConfiguration.Split(',')
                .Select(item => (RoutineTestProtocolPart)int.Parse(item, CultureInfo.InvariantCulture))
                .ToList();
        }

        #endregion
    }
}
