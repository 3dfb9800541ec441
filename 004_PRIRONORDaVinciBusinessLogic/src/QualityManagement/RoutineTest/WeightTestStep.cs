/*
 * Configures and runs one weighing step of a routine test. The step's nominal weight, weight class
 * and warning and error tolerances are stored in a RoutineTestStepEntity; each setter validates
 * the value, writes the entity, registers the change and recomputes IsExecutable. The test weight
 * is held only in memory and must pass IsAcceptable. CaptureResult closes the auto doors, then
 * FetchWeight marks the step as executing and requests a main result, and EvaluateResult builds
 * the step data through CreateData and SetResult and maps the outcome to a TestStepError for the
 * caller. Cancel and EvaluateResult share _lock and the IsExecuting flag, so a result that arrives
 * after a cancel is reported as Canceled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Database.Type;
using PRIRONOR.DaVinci.Database.Type.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// A test step executing a weighing (output data: weight readout value).
    /// </summary>
    public partial class WeightTestStep : BaseRoutineTestStep
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(WeightTestStep));

        /// <summary>
        /// The environment aware weighing service.
        /// </summary>
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;

        /// <summary>
        /// Is executing?
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Lock for multithreaded access. 
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Weight to use for this test step - might be null if true test weight is determined later on.
        /// </summary>
        private ITestWeight _testWeight;

        /// <summary>
        /// Creates a new instance of the <see cref="WeightTestStep"/> class.
        /// </summary>
        public WeightTestStep()
            : this(
                new RoutineTestStepEntity
                {
                    StepType = (byte)RoutineTestStepType.Weight,
                    WeightClass = (int)PRIRONOR.DaVinci.Database.WeightClass.None
                })
        {
            // A blank step has no nominal weight or tolerances, so it is marked not executable
            // directly instead of through UpdateState, which Create calls for steps loaded from an
            // entity.
            IsExecutable = false;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="WeightTestStep"/> class.
        /// </summary>
        /// <param name="entity">
        /// Database entity.
        /// </param>
        private WeightTestStep(RoutineTestStepEntity entity)
            : base(entity)
        {
            // The tolerance units are read once, here, and later checks in the warning and error
            // unit setters use this snapshot, whereas the NominalWeightUnit setter asks the
            // service again on every change.
            AvailableToleranceUnits = ServiceLocator.Default.GetInstance<IToleranceProfileService>().AvailableToleranceUnits;

            // The weighing service is resolved once per instance and reused by every FetchWeight
            // call.
            _environmentAwareWeighingService = ServiceLocator.Default.GetInstance<IEnvironmentAwareWeighingService>();
        }
        
        /// <summary>
        /// Gets a value indicating whether this routine test step is configured.
        /// </summary>
        public override bool IsConfigured =>
            base.IsConfigured
            && NominalWeight != null
            && NominalWeightUnit != null
            && ErrorToleranceValue != null
            && ErrorToleranceUnit != null;

        /// <summary>
        /// Gets or sets a value indicating whether the auto weight detection is supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if the auto weight detection is supported; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAutoWeightDetectionSupported => TestWeight is IIndividualTestWeight;

        /// <inheritdoc />
        public override BaseRoutineTest RoutineTest => base.RoutineTest;

        /// <summary>
        /// Gets or sets the nominal weight.
        /// </summary>
        public decimal? NominalWeight
        {
            get
            {
                // The entity keeps the value and its precision in separate columns, so the getter
                // passes the stored precision back through NumberHelper.EnsurePrecision rather
                // than returning the raw value.
                return Entity.NominalWeight == null
                    ? (decimal?)null
                    : NumberHelper.EnsurePrecision(Entity.NominalWeight.Value, Entity.NominalWeightPrecision);
            }

            set
            {
                // NumberHelper.IsSame decides whether anything changed; an equal value is a no-op
                // with no permission check, no validation and no change record.
                if (!NumberHelper.IsSame(NominalWeight, value))
                {
                    // The permission check runs before validation and before any write to the
                    // entity.
                    CheckConfigurationPermission();

                    // Validation uses the current nominal unit, or WeightUnit.None when no unit is
                    // set yet, so the same number can be accepted or refused depending on whether
                    // the unit was assigned first.
                    string errorMessage = RoutineTestValidation.ValidateRoutineTestNominalWeight(value, NominalWeightUnit ?? WeightUnit.None);

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        // On rejection the exception carries the validator's message and the
                        // entity is left unchanged.
                        throw new ArgumentOutOfRangeException(nameof(value), errorMessage);
                    }

                    // The old value is read before the entity write so that RegisterChange
                    // receives the old and new values.
                    var oldValue = NominalWeight;
                    Entity.NominalWeight = value;
                    // Precision is derived from the assigned value and cleared together with it
                    // when null, keeping the two columns consistent for the getter.
                    Entity.NominalWeightPrecision = value == null ? (int?)null : NumberHelper.GetPrecision(value.Value);

                    // Recording the change comes before UpdateState, so IsExecutable is
                    // recalculated from the already updated entity.
                    RegisterChange(nameof(NominalWeight), oldValue, value);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the nominal weight unit.
        /// </summary>
        public WeightUnit? NominalWeightUnit
        {
            get
            {
                var nominalWeightUnit = Entity.NominalWeightUnit;
                // The entity stores the unit as an int; the checked cast to ushort throws
                // OverflowException for a stored value below zero or above 65535 instead of
                // wrapping.
                return nominalWeightUnit.HasValue ? (WeightUnit)checked((ushort)nominalWeightUnit.GetValueOrDefault()) : (WeightUnit?)null;
            }

            set
            {
                // The comparison is done on the int form the entity stores, so null against a null
                // column, or the same unit again, is a no-op.
                if ((value == null ? (int?)null : (int)value.GetValueOrDefault()) != Entity.NominalWeightUnit)
                {
                    CheckConfigurationPermission();
                    // Unlike the tolerance units, the allowed nominal units are fetched from the
                    // service on each real change.
                    var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();

                    // Null is always allowed here and clears the unit; only a non-null unit must
                    // be in the service's list.
                    if (value != null && !toleranceProfileService.AvailableNominalWeightUnits.Contains(value.Value))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    var oldValue = NominalWeightUnit;
                    Entity.NominalWeightUnit = value == null ? (int?)null : (int)value.GetValueOrDefault();

                    // The new value is read back through the getter, so the change record holds
                    // the unit exactly as the entity now yields it.
                    RegisterChange(nameof(NominalWeightUnit), oldValue, NominalWeightUnit);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the WeightClass.
        /// </summary>
        public PRIRONOR.DaVinci.Database.WeightClass WeightClass
        {
            // A null column maps to the enum's default value.
            get { return (PRIRONOR.DaVinci.Database.WeightClass?)Entity.WeightClass ?? default(PRIRONOR.DaVinci.Database.WeightClass); }
            set
            {
                // The enum is compared through its int value against the nullable column, so a
                // null column always counts as a change.
                if ((int?)(int)value != Entity.WeightClass)
                {
                    CheckConfigurationPermission();

                    var oldValue = WeightClass;
                    Entity.WeightClass = (int)value;

                    RegisterChange(nameof(WeightClass), oldValue, WeightClass);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the warning tolerance value.
        /// </summary>
        public decimal? WarningToleranceValue
        {
            get
            {
                return Entity.WarnLimit == null
                    ? (decimal?)null
                    : NumberHelper.EnsurePrecision(Entity.WarnLimit.Value, Entity.WarnLimitPrecision);
            }

            set
            {
                if (!NumberHelper.IsSame(WarningToleranceValue, value))
                {
                    CheckConfigurationPermission();

                    // When no routine test is attached, the null-conditional makes this false and
                    // validation runs with the non-verification rules.
                    var isVerificationTest = RoutineTest?.TestType == RoutineTestType.Verification;

                    string errorMessage = RoutineTestValidation.ValidateRoutineTestWarningTolerance(
                        value,
                        WarningToleranceUnit ?? WeightUnit.None,
                        isVerificationTest);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), errorMessage);
                    }

                    if (value != null)
                    {
                        // For a percent tolerance the value is forced to three decimal places
                        // before storing; this branch looks at the unit already in the entity, so
                        // it applies only if the unit was set before the value.
                        if (Entity.WarnLimitUnit != null && Entity.WarnLimitUnit == (int)WeightUnit.Percent)
                        {
                            value = NumberHelper.EnsurePrecision(value.Value, 3);
                        }
                    }

                    var oldValue = WarningToleranceValue;
                    Entity.WarnLimit = value;
                    Entity.WarnLimitPrecision = value == null ? (int?)null : NumberHelper.GetPrecision(value.Value);

                    // The change record reads the property back, so it holds the value after the
                    // three-place adjustment and precision round trip, not the raw input.
                    RegisterChange(nameof(WarningToleranceValue), oldValue, WarningToleranceValue);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the warning tolerance unit.
        /// </summary>
        public WeightUnit? WarningToleranceUnit
        {
            get
            {
                var warningToleranceUnit = Entity.WarnLimitUnit;
                return warningToleranceUnit.HasValue ? (WeightUnit)checked((ushort)warningToleranceUnit.GetValueOrDefault()) : (WeightUnit?)null;
            }

            set
            {
                if ((value == null ? (int?)null : (int)value.GetValueOrDefault()) != Entity.WarnLimitUnit)
                {
                    CheckConfigurationPermission();

                    // Units are checked against the list captured in the constructor; null always
                    // passes and clears the unit.
                    if (value != null && !AvailableToleranceUnits.Contains(value.Value))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    var oldValue = WarningToleranceUnit;
                    // The unit is written before the percent adjustment below so that the nested
                    // value set already sees Percent in the entity.
                    Entity.WarnLimitUnit = value == null ? (int?)null : (int)value.GetValueOrDefault();

                    // Switching to Percent re-assigns the current warning value through its own
                    // setter, which validates it against the new unit and applies three-place
                    // precision; that nested set registers its own change only if
                    // NumberHelper.IsSame reports a difference.
                    if (value != null && value == WeightUnit.Percent)
                    {
                        if (WarningToleranceValue != null)
                        {
                            WarningToleranceValue = NumberHelper.EnsurePrecision(WarningToleranceValue.Value, 3);
                        }
                    }

                    // This change record is written after any nested value change, so the value
                    // change appears first.
                    RegisterChange(nameof(WarningToleranceUnit), oldValue, WarningToleranceUnit);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the error tolerance value.
        /// </summary>
        public decimal? ErrorToleranceValue
        {
            get
            {
                return Entity.ErrorLimit == null
                    ? (decimal?)null
                    : NumberHelper.EnsurePrecision(Entity.ErrorLimit.Value, Entity.ErrorLimitPrecision);
            }

            set
            {
                if (!NumberHelper.IsSame(ErrorToleranceValue, value))
                {
                    CheckConfigurationPermission();

                    // As for the warning value, a step without a routine test is validated as
                    // non-verification.
                    var isVerificationTest = RoutineTest?.TestType == RoutineTestType.Verification;

                    // The error value follows the same steps as the warning value: permission,
                    // validation against the current unit, percent precision, entity write, change
                    // record, state update.
                    string errorMessage = RoutineTestValidation.ValidateRoutineTestErrorTolerance(
                        value,
                        ErrorToleranceUnit ?? WeightUnit.None,
                        isVerificationTest);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), errorMessage);
                    }

                    if (value != null)
                    {
                        // The three-place rule again depends on the unit already stored in the
                        // entity when the value is set.
                        if (Entity.ErrorLimitUnit != null && Entity.ErrorLimitUnit == (int)WeightUnit.Percent)
                        {
                            value = NumberHelper.EnsurePrecision(value.Value, 3);
                        }
                    }

                    var oldValue = ErrorToleranceValue;
                    Entity.ErrorLimit = value;
                    Entity.ErrorLimitPrecision = value == null ? (int?)null : NumberHelper.GetPrecision(value.Value);

                    RegisterChange(nameof(ErrorToleranceValue), oldValue, ErrorToleranceValue);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the error tolerance unit.
        /// </summary>
        public WeightUnit? ErrorToleranceUnit
        {
            get
            {
                var errorToleranceUnit = Entity.ErrorLimitUnit;
                return errorToleranceUnit.HasValue ? (WeightUnit)checked((ushort)errorToleranceUnit.GetValueOrDefault()) : (WeightUnit?)null;
            }

            set
            {
                if ((value == null ? (int?)null : (int)value.GetValueOrDefault()) != Entity.ErrorLimitUnit)
                {
                    CheckConfigurationPermission();

                    // The error unit is checked against the same cached tolerance unit list as the
                    // warning unit.
                    if (value != null && !AvailableToleranceUnits.Contains(value.Value))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    var oldValue = ErrorToleranceUnit;
                    Entity.ErrorLimitUnit = value == null ? (int?)null : (int)value.GetValueOrDefault();

                    // Switching to Percent re-runs the error value through its setter so the
                    // stored value gets three decimal places, validated against the new unit.
                    if (value != null && value == WeightUnit.Percent)
                    {
                        if (ErrorToleranceValue != null)
                        {
                            ErrorToleranceValue = NumberHelper.EnsurePrecision(ErrorToleranceValue.Value, 3);
                        }
                    }

                    RegisterChange(nameof(ErrorToleranceUnit), oldValue, ErrorToleranceUnit);
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets the available tolerance units.
        /// </summary>
        private IEnumerable<WeightUnit> AvailableToleranceUnits { get; set; }

        /// <summary>
        /// Gets or sets a weight used for this test step. Set value to null to determine the weight later on.
        /// </summary>
        public ITestWeight TestWeight
        {
            get
            {
                return _testWeight;
            }

            set
            {
                // Comparison on the interface type is by reference, so assigning a different
                // object with equal data still counts as a change.
                if (value != _testWeight)
                {
                    // Null is always accepted, leaving the weight to be chosen later; a non-null
                    // weight must satisfy IsAcceptable against the step's current nominal weight,
                    // unit and weight class.
                    if (value != null && !IsAcceptable(value))
                    {
                        throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    _testWeight = value;
                    // The test weight is not stored in the entity, so the change is only announced
                    // through OnPropertyChanged, without RegisterChange or a permission check.
                    OnPropertyChanged(nameof(TestWeight), false);

                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Use gross weight instead of net weight for relevant weight.
        /// </summary>
        internal bool UseGrossWeight { get; set; }

        /// <summary>
        /// Ignore configured weighing tolerances and devaition result.
        /// </summary>
        internal bool IgnoreTolerances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is executing.
        /// </summary>
        private bool IsExecuting
        {
            get
            {
                return _isExecuting;
            }

            set
            {
                // This lock guards the compare-and-set of the flag; Cancel and EvaluateResult
                // already hold _lock when they clear it, so in the shown code _lock is always
                // taken before this one.
                lock (this)
                {
                    if (value != _isExecuting)
                    {
                        _isExecuting = value;
                        // The state is recalculated only on a real transition, so the step turns
                        // non-executable while a weighing runs and executable again afterwards if
                        // it is still configured.
                        UpdateState();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has an actual weight.
        /// </summary>
        private bool HasActualWeight =>
            TestWeight != null && TestWeight.ActualWeight != null && TestWeight.ActualWeightUnit != null;

        /// <summary>
        /// Gets or sets a value indicating whether the internal reference weights are used for this test step.
        /// </summary>
        public bool AreInternalWeightsUsed { get; set; }

        /// <summary>
        /// Gets a value indicating whether the actual weight of the test weight is used.
        /// </summary>
        public bool UseActualWeight => RoutineTest.UseActualWeight && HasActualWeight;

        /// <summary>
        /// Gets the relevant weight value for further computation.
        /// </summary>
        private decimal RelevantWeight => !UseActualWeight ? TestWeight.NominalWeight : TestWeight.ActualWeight.Value;

        /// <summary>
        /// Gets the relevant weight unit for further computation.
        /// </summary>
        private WeightUnit RelevantWeightUnit => !UseActualWeight ? TestWeight.NominalWeightUnit : TestWeight.ActualWeightUnit.Value;

        /// <summary>
        /// Updates the state.
        /// </summary>
        private void UpdateState()
        {
            // All three conditions are needed: for example a fully configured step with a test
            // weight turns non-executable while IsExecuting is true, and a configured step whose
            // TestWeight is null stays non-executable.
            IsExecutable = !IsExecuting && IsConfigured && TestWeight != null;
        }

        /// <inheritdoc />
        protected override void SetResult(MainResult result, RoutineTestStepData routineTestStepData)
        {
            // The base class sets the initial result first; only an Ok result is re-evaluated
            // against the tolerances, so any other base result passes through and DeviationResult
            // is not set here.
            base.SetResult(result, routineTestStepData);

            if (routineTestStepData.Result == RoutineTestStepResult.Ok && !IgnoreTolerances)
            {
                if (TestWeight != null)
                {
                    // RelevantWeight and RelevantWeightUnit dereference TestWeight, which is why
                    // they are read only inside the null check.
                    var nominalWeight = RelevantWeight;
                    var nominalWeightUnit = RelevantWeightUnit;

                    // This comparison always uses the net display value; when it has no normalized
                    // value, the constructor with all bits set and the sign flag builds
                    // decimal.MinValue.
                    decimal measuredWeight = result.DisplayWeight.NetValue.Value.GetWeightValueNormalized() ?? new decimal(-1, -1, -1, true, 0);
                    WeightUnit measuredWeightUnit = result.DisplayWeight.Properties.Unit;

                    // The error limit is checked first, and a reading outside it turns the result
                    // into Error.
                    if (ErrorToleranceValue != null && ErrorToleranceUnit != null)
                    {
                        routineTestStepData.Result =
                            WeightHelper.IsInsideLimit(ErrorToleranceValue.Value, ErrorToleranceUnit.Value, nominalWeight, nominalWeightUnit, measuredWeight, measuredWeightUnit)
                            ? RoutineTestStepResult.Ok
                            : RoutineTestStepResult.Error;
                    }

                    // The warning limit is checked only while the result is still Ok, so an Error
                    // is never downgraded to Warning; with no error limit configured, the warning
                    // limit alone decides.
                    if (routineTestStepData.Result == RoutineTestStepResult.Ok && WarningToleranceValue != null && WarningToleranceUnit != null)
                    {
                        routineTestStepData.Result =
                            WeightHelper.IsInsideLimit(WarningToleranceValue.Value, WarningToleranceUnit.Value, nominalWeight, nominalWeightUnit, measuredWeight, measuredWeightUnit)
                            ? RoutineTestStepResult.Ok
                            : RoutineTestStepResult.Warning;
                    }

                    // DeviationResult mirrors only the tolerance outcome: Error means outside
                    // control limits, Warning outside warning limits, anything else Ok.
                    switch (routineTestStepData.Result)
                    {
                        case RoutineTestStepResult.Error:
                            routineTestStepData.DeviationResult = RoutineTestDeviationResult.OutsideControlLimits;
                            break;
                        case RoutineTestStepResult.Warning:
                            routineTestStepData.DeviationResult = RoutineTestDeviationResult.OutsideWarningLimits;
                            break;
                        default:
                            routineTestStepData.DeviationResult = RoutineTestDeviationResult.Ok;
                            break;
                    }

                    // An unfulfilled level requirement forces Error after DeviationResult is
                    // assigned, so the data can show an Error result while its deviation is Ok.
                    if (routineTestStepData.IsInLevelRequirementFulfilled != null && !routineTestStepData.IsInLevelRequirementFulfilled.Value)
                    {
                        routineTestStepData.Result = RoutineTestStepResult.Error;
                    }
                }
                else
                {
                    // Without a test weight there is nothing to compare against, so an Ok result
                    // becomes Error and DeviationResult stays unset.
                    routineTestStepData.Result = RoutineTestStepResult.Error;
                }
            }
        }

        /// <inheritdoc />
        protected override RoutineTestStepData CreateData(MainResult result)
        {
            // The base data supplies the measured values and WeightUnit that the deviation
            // calculation below relies on.
            var routineTestStepData = base.CreateData(result);

            // The tolerances are copied into the data as a snapshot, so later configuration
            // changes do not alter recorded results.
            routineTestStepData.ErrorToleranceUnit = ErrorToleranceUnit;
            routineTestStepData.ErrorToleranceValue = ErrorToleranceValue;
            routineTestStepData.WarningToleranceUnit = WarningToleranceUnit;
            routineTestStepData.WarningToleranceValue = WarningToleranceValue;
           
            // Deviation and test weight link are filled only when a weight is present and the base
            // data carries a unit; otherwise both stay unset.
            if (TestWeight != null && routineTestStepData.WeightUnit.HasValue)
            {
                routineTestStepData.WeightDeviationValue = CalculateWeightDeviation(routineTestStepData);
                // The step data refers to the test weight through the id returned by this call.
                routineTestStepData.TestWeightId = TestWeight.GetOrCreateHistoryId();
            }

            return routineTestStepData;
        }

        /// <summary>
        /// Calculates the WeightDeviationValue.
        /// </summary>
        /// <param name="data">
        /// The routine test step data.
        /// </param>
        /// <returns>
        /// The result of the weight deviation calculation.
        /// </returns>
        protected virtual decimal? CalculateWeightDeviation(RoutineTestStepData data)
        {
            // The measured side follows UseGrossWeight, so gross steps compare the gross reading
            // and all others the net reading.
            decimal? measuredWeight = UseGrossWeight ? data.GrossWeightValue : data.NetWeightValue;
            // The relevant weight is converted into the data's unit before the subtraction; for
            // example relevant 200 g against a net reading of 199.9987 g gives 0.0013. A null
            // measured value makes the difference null.
            var value = data.WeightUnit.HasValue ? RelevantWeightUnit.ConvertTo(data.WeightUnit.Value, RelevantWeight, true) - measuredWeight : null;
            // Only the size of the deviation is returned, so readings above and below the
            // reference give the same value.
            return value == null ? (decimal?)null : Math.Abs(value.Value);
        }

        /// <summary>
        /// Creates the specified entity.
        /// </summary>
        /// <param name="entity">
        /// Database entity.
        /// </param>
        /// <returns>
        /// The created test step.
        /// </returns>
        internal static WeightTestStep Create(RoutineTestStepEntity entity)
        {
            // Construction only loads the entity; UpdateState must run afterwards so IsExecutable
            // reflects the loaded configuration.
            var item = new WeightTestStep(entity);
            item.UpdateState();

            return item;
        }

        /// <inheritdoc />
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Callback must be called in any case.")]
        internal override void Cancel(AsyncCallback cancelDoneCallback)
        {
            // A null callback throws before the try block, so this failure is not reported through
            // a callback.
            ParameterHelper.ThrowIfNull(cancelDoneCallback, nameof(cancelDoneCallback));
            try
            {
                // The loadcell is asked to cancel only when it is producing a main result and this
                // step started it, so a cancel while idle just completes.
                var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
                lock (_lock)
                {
                    if (loadcell.MainResultCreationState != ResultCreationState.Off &&
                        IsExecuting)
                    {
                        // The flag is cleared under _lock before cancelling the loadcell, so an
                        // EvaluateResult that runs afterwards sees a step that is no longer
                        // executing and reports Canceled.
                        IsExecuting = false;
                        loadcell.CancelMainResult();
                    }
                }

                // The callback is completed whether or not anything was cancelled, and any
                // exception in the block is delivered through NotifyFaulted instead of being
                // thrown.
                AsyncResult.NotifyCompleted(cancelDoneCallback);
            }
            catch (Exception ex)
            {
                AsyncResult.NotifyFaulted(cancelDoneCallback, ex);
            }
        }

        /// <inheritdoc />
        internal override void CaptureResult(Action<TestStepError> resultCallback)
        {
            // CaptureResult refuses to start unless UpdateState found the step configured, not
            // executing and holding a test weight.
            if (!IsExecutable)
            {
                throw new InvalidOperationException("Step is not executable!");
            }

            // Weighing starts only as the continuation of closing the auto doors; the message is
            // used if closing fails.
            CloseAutoDoorsWithResultHandling(() => FetchWeight(resultCallback), "WeightTestStep close auto doors failed.");
        }

        /// <summary>
        /// Executes the weighing step.
        /// </summary>
        /// <param name="resultCallback">The callback to call on finish.</param>
        private void FetchWeight(Action<TestStepError> resultCallback)
        {
            // The flag is set before the request so that EvaluateResult accepts the result and the
            // step turns non-executable while weighing.
            IsExecuting = true;

            // The local function binds the caller's callback, so each result from the service is
            // routed through EvaluateResult with it.
            void ResultCallback(MainResult result) => EvaluateResult(resultCallback, result);

            try
            {
                _environmentAwareWeighingService.CreateMainResult(0, -1, true, ResultCallback);
            }
            catch (OperationRefusedException ex)
            {
                IsExecuting = false;
                Log.Info($"FetchWeight() failed. {ex.GetFullMessage()}");
                resultCallback?.Invoke(TestStepError.Error);
            }
            catch (Exception)
            {
                IsExecuting = false;
                throw;
            }
        }

        /// <summary>
        /// Evaluates the result.
        /// </summary>
        /// <param name="resultCallback">The callback to call on finish.</param>
        /// <param name="result">The main result send by loadcell</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void EvaluateResult(Action<TestStepError> resultCallback, MainResult result)
        {
            // Holding _lock serializes evaluation with Cancel, so a result and a cancel for the
            // same run cannot interleave.
            lock (_lock)
            {
                // A cleared flag means Cancel ran first, so the result is discarded and the caller
                // is told Canceled.
                if (!IsExecuting)
                {
                    NotifyCaller(resultCallback, TestStepError.Canceled);
                    return;
                }

                RoutineTestStepData routineTestStepData = null;
                // The flag starts true so that an exception before the check counts as out of
                // specification, though it is used only when step data exists.
                var isOutOfSpecification = true;

                try
                {
                    // The plausibility check honors UseGrossWeight, unlike the tolerance check in
                    // SetResult.
                    var wt = UseGrossWeight ? result.DisplayWeight.GrossValue : result.DisplayWeight.NetValue;
                    var rw = RelevantWeight;
                    var rwu = RelevantWeightUnit;
                    // The reading must fall inside a fixed 30 percent window around the relevant
                    // weight, as WeightHelper.IsInsideLimit computes it; a missing normalized
                    // value is replaced by decimal.MaxValue (positive sign here) and so is judged
                    // outside.
                    isOutOfSpecification = !WeightHelper.IsInsideLimit(new decimal(30), WeightUnit.Percent, rw, rwu, wt.Value.GetWeightValueNormalized() ?? new decimal(-1, -1, -1, false, 0), result.DisplayWeight.Properties.Unit);

                    // CreateData must run before SetResult, which changes the Result and
                    // DeviationResult of the data it creates.
                    routineTestStepData = CreateData(result);
                    SetResult(result, routineTestStepData);
                }
                catch (Exception ex)
                {
                    Log.Error("Error converting WeightTestStep result!", ex);
                    // Clearing the result makes GetError work from null; step data stays null if
                    // CreateData threw but is kept if SetResult threw.
                    result = null;
                }
                finally
                {
                    // The flag is cleared in finally, on every path, before the caller is
                    // notified.
                    IsExecuting = false;

                    var testStepError = GetError(result);

                    if (routineTestStepData != null)
                    {
                        if (testStepError == TestStepError.None)
                        {
                            // Out of specification takes precedence over an Error result from the
                            // tolerance checks.
                            if (isOutOfSpecification)
                            {
                                testStepError = TestStepError.OutOfSpecification;
                                // In attended, non-automated runs the doors are reopened and the
                                // data dropped, so nothing is stored for the attempt and the
                                // operator can correct it.
                                if (!RoutineTest.UnattendedExecution && RoutineTest.Automation == RoutineTestAutomation.None)
                                {
                                    OpenAutoDoors();
                                    routineTestStepData = null;
                                }
                            }
                            else if (routineTestStepData.Result == RoutineTestStepResult.Error)
                            {
                                testStepError = TestStepError.Error;
                            }
                        }
                        else if (testStepError == TestStepError.Timeout)
                        {
                            // After a timeout the data is dropped only for an unstable weight in
                            // an attended run; otherwise the data is kept and the Timeout error
                            // stands.
                            if (routineTestStepData.StableWeight == false && !RoutineTest.UnattendedExecution)
                            {
                                testStepError = TestStepError.Timeout;
                                routineTestStepData = null;
                            }
                        }
                    }

                    // ResultData may end up null here, and the step counts as done only when no
                    // error remains; the caller is notified while _lock is still held.
                    ResultData = routineTestStepData;
                    IsExecutionDone = testStepError == TestStepError.None;
                    NotifyCaller(resultCallback, testStepError);
                }
            }
        }

        /// <inheritdoc />
        public override object Clone() => this.CloneToType<WeightTestStep>();

        /// <summary>
        /// Gets a value indicating whether the test weight is acceptable.
        /// </summary>
        /// <param name="testWeight">The test weight.</param>
        /// <returns>True, if the test weight is acceptable.</returns>
        public bool IsAcceptable(ITestWeight testWeight)
        {
            // A null or unconfigured test weight is always rejected before its properties are
            // used.
            if (testWeight == null || !testWeight.IsConfigured)
            {
                return false;
            }

            // The test weight's nominal weight must equal the step's nominal weight and unit as
            // IsNominalWeightEqual decides.
            if (!testWeight.IsNominalWeightEqual(NominalWeight, NominalWeightUnit))
            {
                return false;
            }

            // Whether the test weight's class suits the step's class is decided by
            // WeightClassExtensions.IsAcceptable, called with the step's class first.
            if (!PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.WeightClassExtensions.IsAcceptable(WeightClass, testWeight.WeightClass))
            {
                return false;
            }

            // The calibration date check is the last condition; a weight passing all four checks
            // is accepted.
            if (!testWeight.IsCalibrationDateValid(false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the actual weight of the test weight scaled by the given factor.
        /// </summary>
        /// <param name="lowerThresholdFactor">The factor applied to the actual weight.</param>
        /// <returns>The scaled weight value, or null if there is no actual weight.</returns>
        public WeightValue GetActualWeightValue(decimal lowerThresholdFactor)
        {
            // HasActualWeight requires a test weight with both an actual weight and an actual
            // unit, so the .Value reads below are valid.
            if (HasActualWeight)
            {
                // The multiplication is done in decimal and only the product is converted to
                // double; for example 200 with factor 0.98 gives 196, kept in the actual weight's
                // unit.
                var weight = (double)(TestWeight.ActualWeight.Value * lowerThresholdFactor);
                return new WeightValue { Weight = weight, Unit = TestWeight.ActualWeightUnit.Value };
            }

            // Without a known actual weight the caller receives null instead of a scaled nominal
            // weight.
            return null;
        }
    }
}
