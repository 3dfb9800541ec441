/*
 * Base for routine test steps stored as a RoutineTestStepEntity. FromEntity turns a stored row
 * into a Weight, Zero or Tare step, and most properties read and write straight through the
 * entity. An executor must call StartExecution to supply the door open and close actions before a
 * subclass's CaptureResult runs. Subclasses then build result data with CreateData and SetResult,
 * map device outcomes to TestStepError with GetError, and report back through NotifyCaller.
 * Audit-trail entries are written only when the owning routine test enables them, and property and
 * action names are turned into brace-wrapped translation keys.
 */
using System;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.MassProperties;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public abstract class BaseRoutineTestStep : DatabaseObject<BaseRoutineTestStep, RoutineTestStepEntity>, ICloneable
    {
        /// <summary>
        /// The doubled braces escape to literal braces, so formatting this with step type Weight
        /// yields "{RoutineTestAuditTrailStepObjectNameWeight}", a key in single braces.
        /// </summary>
        private const string AuditTrailObjectNameFormat = "{{RoutineTestAuditTrailStepObjectName{0}}}";
        private const string AuditTrailParameterFormat = "{{RoutineTestAuditTrailParameterStep{0}}}";
        private const string AuditTrailAdded = "{RoutineTestAuditTrailStepActionAdded}";
        private const string AuditTrailDeleted = "{RoutineTestAuditTrailStepActionDeleted}";
        private const string AuditTrailUpdated = "{RoutineTestAuditTrailStepActionUpdated}";

        private RoutineTestStepData _resultData;
        private bool _isExecutable;
        private bool _isExecutionDone;

        /// <summary>
        /// The entity is null-checked with ThrowIfNull before the base constructor receives it.
        /// </summary>
        protected BaseRoutineTestStep(RoutineTestStepEntity entity)
            : base(entity.ThrowIfNull("entity"))
        {
        }

        /// <summary>
        /// Builds the concrete step for a stored row; in this method only the weight step has the
        /// owning routine test assigned, so Zero and Tare steps leave here with RoutineTest at
        /// whatever their own creation set.
        /// </summary>
        internal static BaseRoutineTestStep FromEntity(RoutineTestStepEntity e, BaseRoutineTest routineTest)
        {
            BaseRoutineTestStep step;
            // The stored integer is cast to RoutineTestStepType; any value without a case below,
            // including an integer outside the enum, throws ArgumentOutOfRangeException.
            switch ((RoutineTestStepType)e.ThrowIfNull("e").StepType)
            {
                case RoutineTestStepType.Weight:
                    step = WeightTestStep.Create(e);
                    step.RoutineTest = routineTest;
                    break;
                case RoutineTestStepType.Zero:
                    step = ZeroTestStep.Create(e);
                    break;
                case RoutineTestStepType.Tare:
                    step = TareTestStep.Create(e);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("e");
            }

            // Runs last, after construction and the RoutineTest assignment, so the step returned
            // by FromEntity has been through ResetChanged after all of its setup.
            step.ResetChanged();
            return step;
        }

        public virtual BaseRoutineTest RoutineTest { get; internal set; }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// False for any step without an owning routine test, which CheckConfigurationPermission
        /// and IsAuditTrailEnabled also depend on.
        /// </summary>
        public virtual bool IsConfigured
        {
            get { return RoutineTest != null; }
        }

        public virtual bool IsAutoWeightDetectionSupported
        {
            get { return true; }
        }

        public long? StepId
        {
            // Null while the entity has no database id.
            get { return Entity.EntityId; }
        }

        public long TestId
        {
            get { return Entity.RoutineTestId; }
            internal set
            {
                // Only a different value is written and announced, so reassigning the current id
                // raises no change notification; SortOrder below follows the same rule.
                if (value != Entity.RoutineTestId)
                {
                    Entity.RoutineTestId = value;
                    OnPropertyChanged("TestId");
                }
            }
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

        public DateTime CreatedAt
        {
            // The stored value is converted with DateTime.ToLocalTime, which treats an Unspecified
            // kind as UTC and leaves a Local kind unchanged.
            get { return Entity.CreatedAt.ToLocalTime(); }
        }

        public RoutineTestStepType StepType
        {
            get { return (RoutineTestStepType)Entity.StepType; }
        }

        /// <summary>
        /// Kept on the object only, not in the entity; CreateData copies it into each result
        /// record.
        /// </summary>
        public string ResultId
        {
            get;
            set;
        }

        public RoutineTestStepData ResultData
        {
            get
            {
                return _resultData;
            }
            protected set
            {
                // Compared by reference, so assigning a new instance with equal contents still
                // raises the notification.
                if (!ReferenceEquals(value, _resultData))
                {
                    _resultData = value;
                    OnPropertyChanged("ResultData", false);
                }
            }
        }

        /// <summary>
        /// Both door actions stay null until StartExecution supplies them;
        /// CloseAutoDoorsWithResultHandling calls CloseAutoDoors without a null check.
        /// </summary>
        protected Action OpenAutoDoors { get; private set; }

        protected CloseAutoDoorsDelegate CloseAutoDoors { get; private set; }

        public bool IsExecutable
        {
            get { return _isExecutable; }
            protected set
            {
                if (value != _isExecutable)
                {
                    _isExecutable = value;
                    OnPropertyChanged("IsExecutable", false);
                }
            }
        }

        public bool IsExecutionDone
        {
            get { return _isExecutionDone; }
            protected set
            {
                if (value != _isExecutionDone)
                {
                    _isExecutionDone = value;
                    OnPropertyChanged("IsExecutionDone", false);
                }
            }
        }

        internal abstract void CaptureResult(Action<TestStepError> resultCallback);

        internal abstract void Cancel(AsyncCallback cancelDoneCallback);

        /// <summary>
        /// With no owning routine test there is nothing to check and the call returns silently.
        /// </summary>
        protected internal void CheckConfigurationPermission()
        {
            if (RoutineTest != null)
            {
                RoutineTest.CheckConfigurationPermission();
            }
        }

        // <Summary>
        // This operation must be called when the execution of the step begins. 
        // It's the responsibility of the executor to take care about this.
        // </Summary>
        public void StartExecution(Action openDoorAction, CloseAutoDoorsDelegate closeDoorAction)
        {
            // Both actions are checked with ThrowIfNull, so StartExecution needs non-null open and
            // close actions.
            OpenAutoDoors = openDoorAction.ThrowIfNull("openAutoDoors");
            CloseAutoDoors = closeDoorAction.ThrowIfNull("closeAutoDoors");
        }

        // Set result of this test step.
        protected virtual void SetResult(MainResult result, RoutineTestStepData routineTestStepData)
        {
            // The load cell module does not generate the full result with load cell data,
            // the overload and underload command does not create one, therefor we have check explicitly.
            if (result == null)
            {
                // The result record must not be null even when the device result is.
                routineTestStepData.Result = RoutineTestStepResult.Unknown;
                return;
            }

            // Only an Ok state is mapped to Ok here; every other state, such as Cancel or Timeout,
            // becomes Unknown, and overriding steps can refine this.
            switch (result.Properties.State)
            {
                case ResultState.Ok:
                    routineTestStepData.Result = RoutineTestStepResult.Ok;
                    break;

                default:
                    routineTestStepData.Result = RoutineTestStepResult.Unknown;
                    break;
            }
        }

        protected static TestStepError GetError(MainResult result)
        {
            // If the result, its properties, its display weight or the display weight's properties
            // is null, the method falls through to Error.
            if (result != null && result.Properties != null && result.DisplayWeight != null && result.DisplayWeight.Properties != null)
            {
                // Check if result is below or above the available measurement range (out of spec because outside available range).
                switch (result.DisplayWeight.NetValue.Status)
                {
                    // Weight status is checked before the result state, so a result whose state is
                    // Ok but whose net status is Overload returns Overload.
                    case WeightStatus.TypeOver:
                    case WeightStatus.Overload:
                        return TestStepError.Overload;
                    case WeightStatus.TypeUnder:
                    case WeightStatus.Underload:
                        return TestStepError.Underload;
                }

                switch (result.Properties.State)
                {
                    case ResultState.Ok:
                        return TestStepError.None;
                    case ResultState.Cancel:
                        return TestStepError.Canceled;
                    case ResultState.Timeout:
                        // For example, a timed-out result with gross value "-0.3" returns
                        // OutOfSpecification when legal-for-trade and Timeout when not.
                        var value = result.DisplayWeight.GrossValue.Value.ParseDecimalNormalized();
                        if (result.DisplayWeight.Properties.Lft.IsLegalForTrade() && value < 0)
                        {
                            // Show a special GUI message that the zero return of the balance is exceeded.
                            return TestStepError.OutOfSpecification;
                        }

                        return TestStepError.Timeout;
                    default:
                        return TestStepError.Error;
                }
            }

            return TestStepError.Error;
        }

        /// <summary>
        /// Maps adjustment outcomes one to one; any state not listed becomes Error.
        /// </summary>
        protected static TestStepError GetError(AdjustmentState state)
        {
            switch (state)
            {
                case AdjustmentState.Success:
                    return TestStepError.None;
                case AdjustmentState.Canceled:
                    return TestStepError.Canceled;
                case AdjustmentState.Timeout:
                    return TestStepError.Timeout;
                case AdjustmentState.Overload:
                    return TestStepError.Overload;
                case AdjustmentState.Underload:
                    return TestStepError.Underload;
                case AdjustmentState.NegativeGrossRangeExceeded:
                    return TestStepError.NegativeGrossWeight;
                case AdjustmentState.AboveZeroRangeExceeded:
                    return TestStepError.AboveZeroRange;
                case AdjustmentState.BelowZeroRangeExceeded:
                    return TestStepError.BelowZeroRange;
                default:
                    return TestStepError.Error;
            }
        }

        /// <summary>
        /// Needs RoutineTest set, since its TestId is read without a null check; a missing step or
        /// test id is recorded as -1.
        /// </summary>
        protected virtual RoutineTestStepData CreateData(MainResult result)
        {
            var data = new RoutineTestStepData
                           {
                               OriginalId = Entity.EntityId ?? -1,
                               TestId = RoutineTest.TestId ?? -1,
                               StepType = StepType,
                               ResultId = ResultId
                           };

            var levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
            data.InLevel = levelingMonitor.BalanceInLevel;
            // The requirement counts as met when the balance is level or leveling warnings are
            // off, e.g. not level with mode Off gives InLevel false but requirement fulfilled
            // true.
            data.IsInLevelRequirementFulfilled =
                levelingMonitor.BalanceInLevel || levelingMonitor.WarningMode == Settings.LevelingWarningMode.Off;

            // With no device result, only ids, step type and leveling are filled and the weight
            // fields keep their defaults.
            if (result != null)
            {
                // Each weight's normalized value and precision come from the same raw value
                // string.
                data.GrossWeightValue = WeightHelper.GetWeightValueNormalized(result.DisplayWeight.GrossValue.Value);
                data.GrossWeightPrecision = WeightHelper.GetWeightPrecision(result.DisplayWeight.GrossValue.Value);
                data.NetWeightValue = WeightHelper.GetWeightValueNormalized(result.DisplayWeight.NetValue.Value);
                data.NetWeightPrecision = WeightHelper.GetWeightPrecision(result.DisplayWeight.NetValue.Value);
                data.TareWeightValue = WeightHelper.GetWeightValueNormalized(result.DisplayWeight.TareValue.Value);
                data.TareWeightPrecision = WeightHelper.GetWeightPrecision(result.DisplayWeight.TareValue.Value);
                data.TareUnit = result.DisplayWeight.TareValue.Unit;
                data.WeightUnit = result.DisplayWeight.Properties.Unit;
                data.LegalForTrade = result.DisplayWeight.Properties.Lft;
                data.StableWeight = result.DisplayWeight.Properties.Stable;
                data.BelowMinWeigh = null;
                data.ResultTimestamp = result.Properties.LocalTimestamp;
            }

            return data;
        }

        protected virtual void NotifyCaller(Action<TestStepError> callback, TestStepError stepError)
        {
            // A null callback is ignored, so callers can run a step without wanting the error.
            if (callback != null)
            {
                callback(stepError);
            }
        }

        /// <summary>
        /// Requires StartExecution first, because CloseAutoDoors is null before it.
        /// </summary>
        protected void CloseAutoDoorsWithResultHandling(Action action, string messageIfFailed)
        {
            CloseAutoDoors(result =>
            {
                // The follow-up action runs after a completed, canceled or faulted close, so the
                // step continues even if the doors fail to close.
                result.Handle(
                    completed => action(),
                    canceled => action(),
                    faultedResult =>
                    {
                        // The fault is rethrown only to filter it: a SpectraException is logged as
                        // a warning and the action still runs, while any other exception type
                        // leaves the handler before the action is reached.
                        try
                        {
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            Log.Warn(messageIfFailed, faultedResult.Exception);
                        }

                        action();
                    });
            });
        }

        protected internal override void Reset()
        {
            // A new step has no stored row to reload, so its current values are kept.
            if (IsNew)
            {
                return;
            }

            // Load old data from database to reset settings.
            var daVinciDatabase = ServiceLocator.Default.GetInstance<DaVinciDatabase>();
            var db = daVinciDatabase.QualityManagementDal;
            // Reloads the row by id; FirstOrDefault passes null on to Reset if the row is gone.
            var entity =
                db.RoutineTestStepEntityRepository.SelectByEntityId(Entity.EntityId)
                    .FirstOrDefault();
            Reset(entity);
        }

        /// <summary>
        /// When set, WriteAuditTrail returns before writing anything.
        /// </summary>
        internal bool SuppressAuditTrailEntries { get; set; }

        public override bool IsAuditTrailEnabled
        {
            // Auditing follows the owning test; a step with no routine test never counts as
            // audited.
            get { return RoutineTest != null && RoutineTest.IsAuditTrailEnabled; }
        }

        protected override string TranslatePropertyName(string propertyName)
        {
            // For example "NominalWeight" becomes
            // "{RoutineTestAuditTrailParameterStepNominalWeight}".
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        protected override string TranslateAction(ActionType action)
        {
            // Only Add, Delete and Update have keys; any other action throws
            // NotSupportedException.
            switch (action)
            {
                case ActionType.Add:
                    return AuditTrailAdded;
                case ActionType.Delete:
                    return AuditTrailDeleted;
                case ActionType.Update:
                    return AuditTrailUpdated;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }

        public override void WriteAuditTrail()
        {
            if (SuppressAuditTrailEntries)
            {
                return;
            }

            var objectName = string.Format(CultureInfo.InvariantCulture, AuditTrailObjectNameFormat, StepType);
            // SortOrder is zero-based, so it is shifted to a one-based step number, e.g. SortOrder
            // 2 is written as "3".
            WriteAuditTrail(objectName, (SortOrder + 1).ToString(CultureInfo.InvariantCulture));
        }

        internal static readonly string[] AuditTrailSpecificPropertyTranslation = new[]
            {
                "TareName",
                "TareValue",
                "TareValueUnit",
                "NominalWeight",
                "NominalWeightUnit",
                "WeightClass",
                "WarningToleranceValue",
                "WarningToleranceUnit",
                "ErrorToleranceValue",
                "ErrorToleranceUnit",
            };

        private static readonly ILog Log = LogManager.GetLogger(typeof(BaseRoutineTestStep));

        public abstract object Clone();
    }
}
