/*
 * Runs a repeatability check on a balance: one configured cycle of a zero step, an optional tare
 * step and one weight step is copied at start so that the same load is weighed RepetitionCount
 * times. When every step has a result, the net weights of all weight steps give a standard
 * deviation, and the main weight step's error and warning tolerances decide Failed,
 * PassedWithWarning or Passed. An out-of-level reading on any weight step turns the verdict into
 * Failed. The TestSteps list is shared state: Start appends the copies to it in place, and later
 * steps pick up the first chosen test weight through ExecutingStepPropertyChanged. The protocol
 * overrides add the standard deviation and test weight parts, plus a tare specification section
 * only when a tare step exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Mathematics;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Repeatability test
    /// </summary>
    public class RepeatabilityTest : BaseRoutineTest, IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>
    {
        /// <summary>
        /// Used by ActivateTriggerForTare to set how much of the net load must come off before the
        /// tare trigger fires: the threshold is gross minus 70% of net, e.g. gross 1.2 and net 1.0
        /// give 1.2 - 0.7 = 0.5.
        /// </summary>
        private const decimal WeightThresholdFactor = 0.3m;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public RepeatabilityTest()
            : this(false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="useTare">
        /// If true use tare in test steps
        /// </param>
        public RepeatabilityTest(bool useTare)
            : this(useTare, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="useTare">
        /// If true use tare in test steps
        /// </param>
        /// <param name="isTransient">
        /// This creates a non persistent test. This is NOT the same as a class that is not persistent,
        /// it just means that no test steps are created.
        /// </param>
        public RepeatabilityTest(bool useTare, bool isTransient)
            : this(
                new RoutineTestEntity
                {
                    TestType = (int)RoutineTestType.Repeatability
                },
                null, true, isTransient)
        {
            // GenerateSteps resolves ILoadcellSettings through the service locator, so that
            // service must be registered before this constructor runs.
            TestSteps = GenerateSteps(useTare);

            // Written straight to the entity, not through RepetitionCount, so no permission check,
            // range check or change registration happens; 10 matches the getter's fallback.
            Entity.RepetitionCount = 10;
            // Replaces the "RP1" built by the internal constructor, which sees null steps on this
            // path; the result is "RPT1" with a tare step and "RP1" without.
            Abbreviation = "RP" + (useTare ? "T" : string.Empty) + "1";
            Name = Abbreviation;

            // Needed here because the internal constructor only applies protocol defaults when
            // stored steps are passed in.
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            // Runs last so that the setup assignments above are not reported as user changes.
            ResetChanged();
        }

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="steps">
        /// The steps.
        /// Should be null.
        /// </param>
        /// <param name="initDefaults">
        /// Initializes default test steps.
        /// </param>
        /// <param name="isTransient">
        /// This creates a non persistent test. This is NOT the same as a class that is not persistent,
        /// it just means that no test steps are created.
        /// </param>
        internal RepeatabilityTest(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps, bool initDefaults, bool isTransient)
            : base(entity, steps, initDefaults, isTransient)
        {
            // For loaded tests the abbreviation comes from the stored steps: any step of tare type
            // gives "RPT1", otherwise "RP1".
            Abbreviation = "RP";
            if (steps != null)
            {
                Abbreviation += steps.Any(s => s.StepType == (int)RoutineTestStepType.Tare) ? "T" : string.Empty;
                // The exact type check keeps derived test classes from getting this class's
                // protocol defaults during base construction.
                if (GetType() == typeof(RepeatabilityTest))
                {
                    // Defaults are applied for new tests, or when the stored configuration still
                    // holds the marker value for a newly introduced protocol configuration.
                    if (initDefaults || ProtocolConfiguration == IndicatorForNewlyIntroducedProtocolConfiguration)
                    {
                        InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
                    }
                }
            }
            Abbreviation += "1";
            // Clears the change tracking raised by the base constructor and the assignments above,
            // so a freshly loaded test is not marked as changed.
            ResetChanged();
        }

        #endregion

        #region Temporary generated steps

        /// <summary>
        /// Generate default routine test steps
        /// </summary>
        /// <param name="useTare">
        /// The use tare.
        /// </param>
        /// <returns>
        /// List of routine test steps.
        /// </returns>
        protected IEnumerable<BaseRoutineTestStep> GenerateSteps(bool useTare)
        {
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // The default error tolerance is 20 balance resolution steps, e.g. a resolution of
            // 0.0001 gives 0.002; the unit set below is kilogram, so the resolution is used as a
            // kilogram value.
            decimal defaultErrorTolerance = 20 * loadcellSettings.BalanceResolution;

            // Order is zero, optional tare, then weight; Start and GetResult find each role by
            // taking the first step of its type.
            var steps = new List<BaseRoutineTestStep> { new ZeroTestStep() };
            if (useTare)
            {
                steps.Add(new TareTestStep());
            }

            // Only the weight step gets a back reference to this test and the default error
            // tolerance; no warning tolerance is set, so the warning check in GetResult is skipped
            // until one is configured.
            steps.Add(
                new WeightTestStep
                {
                    RoutineTest = this,
                    ErrorToleranceUnit = WeightUnit.Kilogram,
                    ErrorToleranceValue = defaultErrorTolerance,
                    WeightClass = WeightClass.None
                });
            return steps;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets RepetitionCount
        /// </summary>
        public int RepetitionCount
        {
            get
            {
                // An unset entity value reads as 10, the same default the public constructor
                // writes.
                return Entity.RepetitionCount.GetValueOrDefault(10);
            }

            set
            {
                // Writing the current value does nothing, and so needs no configuration
                // permission.
                if (value != Entity.RepetitionCount || Entity.RepetitionCount == null)
                {
                    CheckConfigurationPermission();
                    // The permission check runs first, so a caller without permission gets that
                    // error even for an out-of-range value; the accepted range is 2 to 15
                    // inclusive.
                    if (value < 2 || value > 15)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value must be between 2 and 15!");
                    }

                    // The old value is read through the getter, so an unset entity reports 10 as
                    // the previous value.
                    var oldValue = RepetitionCount;
                    Entity.RepetitionCount = value;
                    RegisterChange("RepetitionCount", oldValue, RepetitionCount);
                }
            }
        }

        #endregion

        /// <summary>
        /// Get human readable name of the step
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The get routine test step name.
        /// </returns>
        protected override string GetRoutineTestStepName(int index)
        {
            // The step index is passed as the argument of the translated text.
            return BlUtilities.Localization.Translate("{RoutineTestStepsRepeatabilityWeightItemName}", index);
        }

        /// <summary>
        /// Starts this routinetest
        /// </summary>
        /// <param name="trigger">
        /// The trigger.
        /// </param>
        /// <param name="routineTestExecutionSupport">
        /// The routine test execution interface.
        /// </param>
        /// <returns>
        /// The start.
        /// </returns>
        internal override bool Start(RoutineTestTrigger trigger, IRoutineTestExecutionSupport routineTestExecutionSupport)
        {
            CheckExecutionPermission();

            // First throws when there is no weight step or zero step, so both are required; the
            // tare step is optional and may be null.
            var mainWeightStep = (WeightTestStep)TestSteps.First(s => s is WeightTestStep);
            var hasTareStep = (TareTestStep)TestSteps.FirstOrDefault(s => s is TareTestStep);
            var zeroStep = (ZeroTestStep)TestSteps.First(s => s is ZeroTestStep);
            var replicateSteps = new List<BaseRoutineTestStep>();
            // Copies are numbered after the existing steps. For example, with zero, tare and
            // weight steps and RepetitionCount 10, nine rounds add 18 steps with SortOrder 3 to
            // 20, giving 10 weight steps in total.
            var i = TestSteps.Count();

            try
            {
                // The flag is set only while copying, and the finally block clears it even if a
                // Clone call throws.
                IsCloningTestStepsForExecution = true;

                // Set on the main step before any copy is taken, so each weighing is not judged on
                // its own; the verdict comes from the spread computed in GetResult.
                mainWeightStep.IgnoreTolerances = true;
                // Runs RepetitionCount - 1 times because the original weight step counts as the
                // first repetition.
                for (var r = 0; r < RepetitionCount - 1; r++)
                {
                    BaseRoutineTestStep newTestStep;

                    // Each repeat starts with a copy of the tare step when one exists and with a
                    // copy of the zero step otherwise.
                    if (hasTareStep != null)
                    {
                        newTestStep = (BaseRoutineTestStep)hasTareStep.Clone();
                        newTestStep.SortOrder = i++;
                        replicateSteps.Add(newTestStep);
                    }
                    else
                    {
                        newTestStep = (BaseRoutineTestStep)zeroStep.Clone();
                        newTestStep.SortOrder = i++;
                        replicateSteps.Add(newTestStep);
                    }

                    newTestStep = (BaseRoutineTestStep)mainWeightStep.Clone();

                    newTestStep.SortOrder = i++;
                    replicateSteps.Add(newTestStep);
                }
            }
            finally
            {
                IsCloningTestStepsForExecution = false;
            }

            ((List<BaseRoutineTestStep>)TestSteps).AddRange(replicateSteps);

            // The copies were appended just above by casting TestSteps to List, which throws
            // InvalidCastException if it holds another collection type; the notification then lets
            // the UI show the expanded list.
            OnPropertyChanged("TestSteps");

            // The base class executes the expanded sequence.
            return base.Start(trigger, routineTestExecutionSupport);
        }

        /// <summary>
        /// Gets the result depending on the error.
        /// Only uses the error in case of an error.
        /// </summary>
        /// <param name="lastStepError">
        /// Possible error from a weighting made after last test step.
        /// </param>
        /// <returns>
        /// The Result value.
        /// </returns>
        protected override RoutineTestResult GetResult(TestStepError lastStepError)
        {
            // The statistics run only when every step, copies included, has a result that is not
            // Unknown.
            if (AreAllStepsExecuted())
            {
                // The net weights of the original and all copied weight steps, skipping any
                // without a net value, make up the sample for the standard deviation.
                var weightListOfData = TestSteps.Where(s => s is WeightTestStep && s.ResultData != null && s.ResultData.NetWeightValue.HasValue)
                                    .Select(s => s.ResultData.NetWeightValue.Value).ToList();

                var mainWeightStep = (WeightTestStep)TestSteps.First(s => s is WeightTestStep);
                // The main weight step must have a unit and a net weight at this point; Value
                // throws otherwise.
                var unit = mainWeightStep.ResultData.WeightUnit.Value;
                var mainNetWeight = mainWeightStep.ResultData.NetWeightValue.Value;
                // Rounded to one more decimal than the unit's precision, e.g. a unit with
                // precision 4 gives a deviation with 5 decimals.
                var standardDeviation = NumberHelper.RoundAndAddUnwantedTrailingZeros(
                    (decimal)Statistics.CalculateStandardDeviation(weightListOfData),
                    unit.GetPrecision() + 1);

                // Stored before the tolerance checks, so the deviation is recorded even when the
                // test fails.
                RoutineTestData.StandardDeviation = standardDeviation;

                // IsInsideLimit gets the main net weight as the reference value and that weight
                // plus the standard deviation as the compared value, so only the spread is
                // measured against the tolerance.
                if (mainWeightStep.ErrorToleranceUnit.HasValue
                   && mainWeightStep.ErrorToleranceValue.HasValue)
                {
                    if (!WeightHelper.IsInsideLimit(
                        mainWeightStep.ErrorToleranceValue.Value,
                        mainWeightStep.ErrorToleranceUnit.Value,
                        mainNetWeight,
                        unit,
                        standardDeviation + mainNetWeight,
                        unit))
                    {
                        RoutineTestData.DeviationResult = RoutineTestDeviationResult.OutsideControlLimits;
                        // An error limit breach returns at once, so the warning and out-of-level
                        // checks are skipped.
                        return RoutineTestResult.Failed;
                    }
                }

                // The warning check runs only when both the warning value and its unit are
                // configured; a breach lowers Passed to PassedWithWarning.
                var returnValue = RoutineTestResult.Passed;
                if (mainWeightStep.WarningToleranceUnit.HasValue
                   && mainWeightStep.WarningToleranceValue.HasValue
                   && !WeightHelper.IsInsideLimit(
                        mainWeightStep.WarningToleranceValue.Value,
                        mainWeightStep.WarningToleranceUnit.Value,
                        mainNetWeight,
                        unit,
                        standardDeviation + mainNetWeight,
                        unit))
                {
                    RoutineTestData.DeviationResult = RoutineTestDeviationResult.OutsideWarningLimits;
                    returnValue = RoutineTestResult.PassedWithWarning;
                }

                // When no limit was breached, the deviation result is recorded as Ok.
                if (ResultData.DeviationResult == null)
                {
                    this.RoutineTestData.DeviationResult = RoutineTestDeviationResult.Ok;
                }

                // An out-of-level reading overrides Passed or PassedWithWarning with Failed, while
                // the deviation result stays as recorded above.
                var result = CheckIfWeightStepsHaveAnOutOfLevelError();
                return result ? RoutineTestResult.Failed : returnValue;
            }

            // If execution is unattended then we can treat an error as a Fail
            return UnattendedExecution && lastStepError != TestStepError.None ? RoutineTestResult.Failed : RoutineTestResult.Failed;
        }

        private bool CheckIfWeightStepsHaveAnOutOfLevelError()
        {
            var weightSteps = TestSteps.Where(s => s.ResultData != null && s is WeightTestStep);
            // A null level flag counts as fulfilled; only an explicit false fails the test.
            var hasAnOutOfLevelError = weightSteps.Any(s => s.ResultData.IsInLevelRequirementFulfilled != null && s.ResultData.IsInLevelRequirementFulfilled.Value == false);

            return hasAnOutOfLevelError;
        }

        /// <summary>
        /// This methods defines the behavior to wait for balance to be unloaded after testing
        /// before tare step.
        /// One should override this method if one the the tests need special processing.
        /// </summary>
        /// <param name="tareTestStep">
        /// The tare test step.
        /// </param>
        /// <param name="previousStep">
        /// will be the loadcell step that last stood in loadcell or null if no step have to be weighted
        /// </param>
        protected override void ActivateTriggerForTare(TareTestStep tareTestStep, BaseRoutineTestStep previousStep)
        {
            // A tare step without a tare value and unit cannot be armed, so it is rejected before
            // any trigger is created.
            if (tareTestStep.TareValue == null || tareTestStep.TareValueUnit == null)
            {
                throw new InvalidOperationException("Tare test step has no valid tare weight");
            }

            // When there is no earlier weighing, as for the first tare after zeroing, the base
            // behaviour is used.
            if (previousStep == null || previousStep.StepType != RoutineTestStepType.Weight)
            {
                base.ActivateTriggerForTare(tareTestStep, previousStep);
                return;
            }

            // The trigger fires once most of the load has been lifted; see WeightThresholdFactor
            // for a worked value, which keeps the gross unit of the earlier step.
            var thresholdWeight = previousStep.ResultData.GrossWeightValue.Value - (previousStep.ResultData.NetWeightValue.Value * (1 - WeightThresholdFactor));
            var weightValue = new WeightValue { Weight = (double)thresholdWeight, Unit = previousStep.ResultData.WeightUnit.Value };

            // Fires when the gross weight falls below the threshold; automatic execution is
            // enabled only if the tare step is executable and the earlier step supports automatic
            // weight detection.
            CreateWeightTrigger(weightValue, WeightType.Gross, TriggerType.FallingBelowThreshold, tareTestStep.IsExecutable && previousStep.IsAutoWeightDetectionSupported, null, AutomaticExecuteStepFired);
        }

        private bool AreAllStepsExecuted()
        {
            // Steps without result data make this false straight away, so the Result check below
            // never reads null data; an empty step list counts as fully executed.
            if (TestSteps.Count(s => s.ResultData == null) == 0)
            {
                return TestSteps.Count(s => s.ResultData.Result == RoutineTestStepResult.Unknown) == 0;
            }

            return false;
        }

        /// <summary>
        /// The executing step property changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        protected override void ExecutingStepPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The base handling runs first, then test weight propagation.
            base.ExecutingStepPropertyChanged(sender, args);

            // The first test weight chosen is copied to every other weight step that has none, so
            // repeats reuse it without asking again; steps that already have a weight keep it.
            if (args.PropertyName == "TestWeight")
            {
                var weightStep = sender as WeightTestStep;
                if (weightStep != null && weightStep.TestWeight != null)
                {
                    TestSteps.OfType<WeightTestStep>().Where(ws => ws != sender && ws.TestWeight == null).DoForEach(ws => ws.TestWeight = weightStep.TestWeight);
                }
            }
        }

        /// <summary>
        /// Resets the changed flag
        /// </summary>
        public sealed override void ResetChanged()
        {
            // Sealed because the constructors call this method, so derived classes cannot change
            // what runs during construction.
            base.ResetChanged();
        }

        #region Validation

        /// <summary>
        /// The validate routine test warning and error tolerance limit.
        /// </summary>
        /// <returns>
        /// True if valid, otherwise false.
        /// </returns>
        public bool ValidateToleranceLimit()
        {
            // Only the first weight step is checked, since the copies made by Start take their
            // tolerances from it; First throws if there is none.
            var weightStep = (WeightTestStep)TestSteps.First(s => s.StepType == RoutineTestStepType.Weight);

            // skip validation if tolerance not configured
            if (weightStep.WarningToleranceValue.HasValue && weightStep.WarningToleranceUnit.HasValue)
            {
                // Any non-null message makes the result false and the message itself is dropped; a
                // tolerance missing its value or unit is not checked at all.
                var errorString = RoutineTestValidation.ValidateRoutineTestWarningTolerance(weightStep.WarningToleranceValue, weightStep.WarningToleranceUnit.Value, true);

                if (errorString != null)
                {
                    return false;
                }
            }

            // skip validation if tolerance not configured
            if (weightStep.ErrorToleranceValue.HasValue && weightStep.ErrorToleranceUnit.HasValue)
            {
                var errorString = RoutineTestValidation.ValidateRoutineTestErrorTolerance(weightStep.ErrorToleranceValue, weightStep.ErrorToleranceUnit.Value, true);

                if (errorString != null)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region IProtocolSectionConfigurationProvider

        protected override IEnumerable<RoutineTestProtocolPart> GetDefaultActiveProtocolParts(RoutineTestProtocolSection section)
        {
            // Base parts come first, then the parts this test adds for the given section.
            var availableParts = new List<RoutineTestProtocolPart>();
            availableParts.AddRange(base.GetDefaultActiveProtocolParts(section));

            switch (section)
            {
                case RoutineTestProtocolSection.TestSummary:
                    // repeatabilitytest related default options
                    availableParts.Add(RoutineTestProtocolPart.StandardDeviation);
                    break;

                case RoutineTestProtocolSection.TestWeight:
                    // repeatabilitytest related default options
                    availableParts.Add(RoutineTestProtocolPart.TestWeightId);
                    availableParts.Add(RoutineTestProtocolPart.WeightClass);
                    availableParts.Add(RoutineTestProtocolPart.ActualWeight);
                    availableParts.Add(RoutineTestProtocolPart.WeightType);
                    availableParts.Add(RoutineTestProtocolPart.CombinedMinimumWeightClass);
                    availableParts.Add(RoutineTestProtocolPart.CombinedUsedNominalWeights);
                    availableParts.Add(RoutineTestProtocolPart.CombinedUsedActualWeights);
                    break;

                case RoutineTestProtocolSection.TareSpecification:
                    // repeatabilitytest related default options
                    if (!IsTareStepInTestSteps)
                    {
                        // The tare section has no defaults without a tare step, so asking for it
                        // throws instead of returning an empty list.
                        throw new ArgumentOutOfRangeException("Sensitivity test without tare step does not support protocol section: " + section);
                    }
                    availableParts.Add(RoutineTestProtocolPart.TareName);
                    availableParts.Add(RoutineTestProtocolPart.MinTareWeight);
                    break;

                // These sections keep only the base class defaults.
                case RoutineTestProtocolSection.HeaderFooter:
                case RoutineTestProtocolSection.Balance:
                case RoutineTestProtocolSection.TestDetails:
                case RoutineTestProtocolSection.TestLimits:
                case RoutineTestProtocolSection.Results:
                    break;

                default:
                    // Any section not listed above is rejected.
                    throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
            }
            return availableParts;
        }

        private bool IsTareStepInTestSteps
        {
            get
            {
                // Checks the current list, so the result is the same before and after Start adds
                // copies, as copies only repeat existing step types.
                return TestSteps.Any(step => step is TareTestStep);
            }
        }

        protected override string DefaultProtocolTitleKey
        {
            get
            {
                return "{StripPrintoutRepeatabilityTestResult}";
            }
        }

        protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestSummaryParts
        {
            get
            {
                // The standard deviation is listed before the base summary parts.
                var testSummaryParts = new List<RoutineTestProtocolPart> { RoutineTestProtocolPart.StandardDeviation };
                testSummaryParts.AddRange(base.AvailableTestSummaryParts);
                return new ReadOnlyCollection<RoutineTestProtocolPart>(testSummaryParts);
            }
        }

        protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestDetailsParts
        {
            get
            {
                // repeatabilitytest related default options
                var parts = new List<RoutineTestProtocolPart> { RoutineTestProtocolPart.PreparationInstructions };
                parts.AddRange(base.AvailableTestDetailsParts);
                return new ReadOnlyCollection<RoutineTestProtocolPart>(parts);
            }
        }

        /// <summary>
        /// Returns null without a tare step; CreateProtocolSectionConfigurations reads it only when
        /// a tare step exists.
        /// </summary>
        private ReadOnlyCollection<RoutineTestProtocolPart> AvailableTareSpecificationParts
        {
            get
            {
                if (!IsTareStepInTestSteps)
                {
                    return null;
                }

                return new ReadOnlyCollection<RoutineTestProtocolPart>(new[] { RoutineTestProtocolPart.TareName, RoutineTestProtocolPart.MinTareWeight });
            }
        }

        protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestWeightParts
        {
            get
            {
                // repeatabilitytest related default options
                var parts = new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.TestWeightId,
                    RoutineTestProtocolPart.WeightClass,
                    RoutineTestProtocolPart.ActualWeight,
                    RoutineTestProtocolPart.WeightSetId,
                    RoutineTestProtocolPart.CertificateId,
                    RoutineTestProtocolPart.CertificateDate,
                    RoutineTestProtocolPart.NextCalibrationDate,
                    RoutineTestProtocolPart.WeightType,
                    RoutineTestProtocolPart.CombinedMinimumWeightClass,
                    RoutineTestProtocolPart.CombinedUsedNominalWeights,
                    RoutineTestProtocolPart.CombinedUsedActualWeights,
                };
                parts.AddRange(base.AvailableTestWeightParts);
                return new ReadOnlyCollection<RoutineTestProtocolPart>(parts);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected override List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>> CreateProtocolSectionConfigurations()
        {
            // The tare specification section is added to the base sections only when the test has
            // a tare step, matching the defaults in GetDefaultActiveProtocolParts.
            var defaultConfigurations = base.CreateProtocolSectionConfigurations();

            // repeatabilitytest related default options
            if (IsTareStepInTestSteps)
            {
                var configurations = new List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>
                {
                    CreateProtocolSectionConfiguration(RoutineTestProtocolSection.TareSpecification, AvailableTareSpecificationParts)
                };
                defaultConfigurations.AddRange(configurations);
            }

            return defaultConfigurations;
        }

        #endregion
    }
}
