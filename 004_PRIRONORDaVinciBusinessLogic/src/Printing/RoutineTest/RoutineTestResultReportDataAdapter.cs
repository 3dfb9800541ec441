namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// The report data adapter for the routine test result.
    /// </summary>
    public class RoutineTestResultReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// The name of the composite WeightSteps.
        /// </summary>
        public const string WeightStepsName = "WeightSteps";

        private readonly IRoutineTestData testData;

        private readonly RoutineTestStepData weightStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutineTestResultReportDataAdapter"/> class.
        /// </summary>
        /// <param name="testData">The test data.</param>
        public RoutineTestResultReportDataAdapter(IRoutineTestData testData)
        {
            // A null test data object is rejected here, so every property below may read
            // this.testData without a null check.
            this.testData = ParameterHelper.ThrowIfNull(testData, "testData");
            // Starts empty so that, when StepData is null, the weight step stays null and the
            // weight adapter list is empty rather than null.
            var weightSteps = new List<RoutineTestStepData>();
            if (this.testData.StepData != null)
            {
                // The step data is materialized once so the two filters below enumerate it a
                // single time.
                var data = this.testData.StepData.ToList();
                weightSteps = data.Where(s => s.StepType == RoutineTestStepType.WeightTest).ToList();
                // Only assigned when StepData is present; otherwise this list stays null, which
                // IsPowderDosingTest allows for.
                this.PowderDosingTestStepResultReportDataAdapters =
                    data.Where(s => s.StepType == RoutineTestStepType.PowderDosing)
                        .Select(s => new PowderDosingTestStepResultReportDataAdapter(s))
                        .ToList();
            }

            // Only the first weight test step supplies the unit and tolerances for the overall
            // standard deviation and limits; later steps only get their own adapters.
            this.weightStep = weightSteps.Any() ? weightSteps.First() : null;
            // DateTimeNow is copied at construction, so a later change to this adapter's
            // DateTimeNow does not reach the step adapters.
            this.WeightTestStepResultReportDataAdapters =
                weightSteps.Select(weightStep => new WeightTestStepResultReportDataAdapter(this.testData, weightStep)
                                                     {
                                                         DateTimeNow = this.DateTimeNow
                                                     })
                           .ToList();
        }

        /// <summary>
        /// Gets the weight test step result report data adapters.
        /// </summary>
        /// <value>The weight test step result report data adapters.</value>
        public IList<WeightTestStepResultReportDataAdapter> WeightTestStepResultReportDataAdapters { get; private set; }

        /// <summary>
        /// Gets the powder dosing test step result report data adapters.
        /// </summary>
        /// <value>The powder dosing test step result report data adapters.</value>
        public IList<PowderDosingTestStepResultReportDataAdapter> PowderDosingTestStepResultReportDataAdapters { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is sensitivity test.
        /// </summary>
        /// <value><c>true</c> if this instance is sensitivity test; otherwise, <c>false</c>.</value>
        public bool IsSensitivityTest
        {
            get
            {
                return this.testData.TestType == RoutineTestType.Sensitivity;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is repeatability test.
        /// </summary>
        /// <value><c>true</c> if this instance is repeatability test; otherwise, <c>false</c>.</value>
        public bool IsRepeatabilityTest
        {
            get
            {
                return this.testData.TestType == RoutineTestType.Repeatability;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is eccentricity test.
        /// </summary>
        /// <value><c>true</c> if this instance is eccentricity test; otherwise, <c>false</c>.</value>
        public bool IsEccentricityTest
        {
            get
            {
                return this.testData.TestType == RoutineTestType.Eccentricity;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is repeatability test with dosing automation.
        /// </summary>
        /// <value><c>true</c> if this instance is repeatability test with dosing automation; otherwise, <c>false</c>.</value>
        public bool IsRepeatabilityTestWithDosingAutomation
        {
            get
            {
                // Dosing automation only counts for a repeatability test; any other test type with
                // the same automation gives false.
                return this.IsRepeatabilityTest && this.testData.Automation == RoutineTestAutomation.Dosing;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is powder dosing test.
        /// </summary>
        /// <value><c>true</c> if this instance is powder dosing test; otherwise, <c>false</c>.</value>
        public bool IsPowderDosingTest
        {
            get
            {
                // Null check is needed because the list is never assigned when StepData was null.
                return this.PowderDosingTestStepResultReportDataAdapters != null &&
                       this.PowderDosingTestStepResultReportDataAdapters.Any();
            }
        }

        /// <summary>
        /// Gets the created at.
        /// </summary>
        /// <value>The created at.</value>
        public string CreatedAt
        {
            get { return FormatDateTime(this.testData.CreatedAt); }
        }

        /// <summary>
        /// Gets the type of the test.
        /// </summary>
        /// <value>The type of the test.</value>
        public string TestType
        {
            get { return this.testData.Abbreviation; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this.testData.Name;
            }
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public RoutineTestResult Result
        {
            get { return this.testData.Result; }
        }

        /// <summary>
        /// Gets the test result.
        /// </summary>
        /// <value>The test result.</value>
        public string TestResult
        {
            get
            {
                // Any result outside passed, passed with warning and failed, including values
                // added later, is printed as cancelled.
                switch (this.testData.Result)
                {
                    case RoutineTestResult.Passed:
                        return LocalizationHelper.Translate("{StripPrintoutRoutineTestResultPassed}");
                    case RoutineTestResult.PassedWithWarning:
                        return LocalizationHelper.Translate("{StripPrintoutRoutineTestResultPassedWithWarning}");
                    case RoutineTestResult.Failed:
                        return LocalizationHelper.Translate("{StripPrintoutRoutineTestResultFailed}");
                    default:
                        return LocalizationHelper.Translate("{StripPrintoutRoutineTestResultCancelled}");
                }
            }
        }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        /// <value>The standard deviation.</value>
        public string StandardDeviation
        {
            get
            {
                // With no weight step the unit is passed as null, so the deviation is formatted
                // without a unit.
                return FormatNotMeasuredWeight(this.testData.StandardDeviation, this.weightStep == null ? (WeightUnit?)null : this.weightStep.WeightUnit);
            }
        }

        /// <summary>
        /// Gets the trigger.
        /// </summary>
        /// <value>The trigger.</value>
        public string Trigger
        {
            get
            {
                // Every trigger other than automatic is printed as manual.
                return this.testData.Trigger == RoutineTestTrigger.Automatic ? LocalizationHelper.Translate("{StripPrintoutRoutineTestTriggerAutomatic}") : LocalizationHelper.Translate("{StripPrintoutRoutineTestTriggerManual}");
            }
        }

        /// <summary>
        /// Gets the leveling at start test.
        /// </summary>
        /// <value>The leveling at start test.</value>
        public string LevelingAtStartTest
        {
            get { return TranslateLevelState(this.testData.InLevel); }
        }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        /// <value>The temperature.</value>
        public string Temperature
        {
            // One decimal place, so 21.46 prints as "21.5 °C".
            get { return StringHelper.Format("{0:F1} °C", this.testData.Temperature); }
        }

        /// <summary>
        /// Gets a value indicating whether [show preparation instruction].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show preparation instruction]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowPreparationInstruction
        {
            get { return this.testData.InstructionConfirmed; }
        }

        /// <summary>
        /// Gets the preparation instruction.
        /// </summary>
        /// <value>The preparation instruction.</value>
        public string PreparationInstruction
        {
            get
            {
                return this.testData.InstructionConfirmed
                           ? LocalizationHelper.Translate("{StripPrintoutRoutineTestPreparationInstructionConfirmed}")
                           : LocalizationHelper.Translate("{StripPrintoutRoutineTestPreparationInstructionNotShown}");
            }
        }

        /// <summary>
        /// Gets from.
        /// </summary>
        /// <value>From.</value>
        public string From
        {
            get { return FormatDateTime(this.testData.StartDate); }
        }

        /// <summary>
        /// Gets to.
        /// </summary>
        /// <value>To.</value>
        public string To
        {
            get { return FormatDateTime(this.testData.EndDate); }
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string UserId
        {
            // A null user name gives an empty string, while a present name is translated and then
            // passed through the not-available check.
            get { return this.testData.UserName != null ? Base.GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(this.testData.UserName)) : string.Empty; }
        }


        /// <summary>
        /// Gets a value indicating whether to include test weight.
        /// </summary>
        /// <value><c>true</c> if getting test weight should be included; otherwise, <c>false</c>.</value>
        public bool IncludeTestWeight
        {
            // Sensitivity tests never list test weights, even when weight steps exist.
            get { return this.testData.TestType != RoutineTestType.Sensitivity && this.TestWeightReportDataAdapters.Any(); }
        }

        /// <summary>
        /// Gets the test weight report data adapters.
        /// </summary>
        /// <value>The test weight report data adapters.</value>
        public IEnumerable<TestWeightReportDataAdapter> TestWeightReportDataAdapters
        {
            get
            {
                // The test weights come from the first weight step only; an empty list is returned
                // so callers can enumerate without a null check.
                return !this.WeightTestStepResultReportDataAdapters.Any()
                           ? new List<TestWeightReportDataAdapter>()
                           : this.WeightTestStepResultReportDataAdapters.First().TestWeightReportDataAdapters;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to include limits.
        /// </summary>
        /// <value>
        /// <c>true</c> if limits should be included; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeLimits
        {
            // Mirrors IncludeTestWeight's rule: limits are hidden for sensitivity tests and when
            // no weight step exists, in which case the limit values below are empty.
            get { return this.testData.TestType != RoutineTestType.Sensitivity && this.weightStep != null; }
        }

        /// <summary>
        /// Gets the limits header.
        /// </summary>
        /// <value>The limits header.</value>
        public static string LimitsHeader
        {
            get { return LocalizationHelper.Translate("{StripPrintoutRoutineTestLimitsHeader}"); }
        }

        /// <summary>
        /// Gets the tare spec header.
        /// </summary>
        /// <value>The tare spec header.</value>
        public static string TareSpecHeader
        {
            get { return LocalizationHelper.Translate("{StripPrintoutRoutineTestTareSpecHeader}"); }
        }

        /// <summary>
        /// Gets the warning limit value.
        /// </summary>
        /// <value>The warning limit value.</value>
        public string WarningLimitValue
        {
            get
            {
                if (this.weightStep == null)
                {
                    return string.Empty;
                }

                // The last flag is true only for repeatability tests, so those limits are
                // formatted differently from eccentricity limits.
                return FormatToleranceWeight(
                            this.weightStep.WarningToleranceValue,
                            this.weightStep.WarningToleranceUnit,
                            this.testData.TestType == RoutineTestType.Repeatability);
            }
        }

        /// <summary>
        /// Gets the control limit value.
        /// </summary>
        /// <value>The control limit value.</value>
        public string ControlLimitValue
        {
            get
            {
                if (this.weightStep == null)
                {
                    return string.Empty;
                }

                return FormatToleranceWeight(
                            this.weightStep.ErrorToleranceValue,
                            this.weightStep.ErrorToleranceUnit,
                            this.testData.TestType == RoutineTestType.Repeatability);
            }
        }

        /// <summary>
        /// Gets the type of the powder test dosing head.
        /// </summary>
        /// <value>The type of the powder test dosing head.</value>
        public string PowderTestDosingHeadType
        {
            get
            {
                // Unlike the weight values below, missing powder data yields null here rather than
                // the not-defined text.
                if (this.testData.PowderTestData == null)
                {
                    return null;
                }

                return this.testData.PowderTestData.DosingHeadType;
            }
        }

        /// <summary>
        /// Gets the identifier of the powder test dosing head.
        /// </summary>
        /// <value>The identifier of the powder test dosing head.</value>
        public string PowderTestDosingHeadId
        {
            get
            {
                if (this.testData.PowderTestData == null)
                {
                    return null;
                }

                return this.testData.PowderTestData.DosingHeadId;
            }
        }

        /// <summary>
        /// Gets the powder test substance.
        /// </summary>
        /// <value>The powder test substance.</value>
        public string PowderTestSubstance
        {
            get
            {
                if (this.testData.PowderTestData == null)
                {
                    return null;
                }

                return this.testData.PowderTestData.SubstanceName;
            }
        }

        /// <summary>
        /// Gets the powder test repetition count.
        /// </summary>
        /// <value>The powder test repetition count.</value>
        public string PowderTestRepetitionCount
        {
            get
            {
                if (this.testData.PowderTestData == null)
                {
                    return null;
                }

                // Zero decimals, so the count prints as a whole number.
                return StringHelper.Format("{0:F0}", this.testData.PowderTestData.Count);
            }
        }

        /// <summary>
        /// Gets the powder test minimum.
        /// </summary>
        /// <value>The powder test minimum.</value>
        public string PowderTestMinimum
        {
            get
            {
                // Minimum and maximum are formatted as measured weights, while average, deviation,
                // target and limits use the not-measured format.
                var minimum = this.testData.PowderTestData != null
                                  ? this.testData.PowderTestData.Minimum
                                  : null;
                return minimum != null
                           ? FormatMeasuredWeight(minimum.Value, minimum.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test maximum.
        /// </summary>
        /// <value>The powder test maximum.</value>
        public string PowderTestMaximum
        {
            get
            {
                var maximum = this.testData.PowderTestData != null
                                  ? this.testData.PowderTestData.Maximum
                                  : null;
                return maximum != null
                           ? FormatMeasuredWeight(maximum.Value, maximum.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test average.
        /// </summary>
        /// <value>The powder test average.</value>
        public string PowderTestAverage
        {
            get
            {
                var average = this.testData.PowderTestData != null
                                  ? this.testData.PowderTestData.Average
                                  : null;
                return average != null
                           ? FormatNotMeasuredWeight(average.Value, average.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test standard deviation.
        /// </summary>
        /// <value>The powder test standard deviation.</value>
        public string PowderTestStandardDeviation
        {
            get
            {
                var standardDeviation = this.testData.PowderTestData != null
                                            ? this.testData.PowderTestData.StandardDeviation
                                            : null;
                return standardDeviation != null
                           ? FormatNotMeasuredWeight(
                               standardDeviation.Value,
                               standardDeviation.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test average time in s.
        /// </summary>
        /// <value>The powder test average time in s.</value>
        public string PowderTestAverageTimeInS
        {
            get
            {
                if (this.testData.PowderTestData == null)
                {
                    // Missing powder data prints the not-defined text here, but the dosing time
                    // limit returns null instead.
                    return ValueNotDefined;
                }

                // One decimal place, so 12.34 prints as "12.3 s".
                return StringHelper.Format(
                            "{0:F1} s",
                            this.testData.PowderTestData.AverageDosingTimeInS);
            }
        }

        /// <summary>
        /// Gets the powder test target weight.
        /// </summary>
        /// <value>The powder test target weight.</value>
        public string PowderTestTargetWeight
        {
            get
            {
                var targetWeight = this.testData.PowderTestData != null
                                       ? this.testData.PowderTestData.TargetWeight
                                       : null;
                return targetWeight != null
                           ? FormatNotMeasuredWeight(targetWeight.Value, targetWeight.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test tolerance.
        /// </summary>
        /// <value>The powder test tolerance.</value>
        public string PowderTestTolerance
        {
            get
            {
                var tolerance = this.testData.PowderTestData != null
                                    ? this.testData.PowderTestData.Tolerance
                                    : null;
                return tolerance != null
                           ? FormatNotMeasuredWeight(
                               tolerance.Value,
                               tolerance.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test standard deviation limit.
        /// </summary>
        /// <value>The powder test standard deviation limit.</value>
        public string PowderTestStandardDeviationLimit
        {
            get
            {
                var standardDeviationLimit = this.testData.PowderTestData != null
                                                 ? this.testData.PowderTestData.StandardDeviationLimit
                                                 : null;
                return standardDeviationLimit != null
                           ? FormatNotMeasuredWeight(
                               standardDeviationLimit.Value,
                               standardDeviationLimit.Unit)
                           : ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the powder test dosing time limit in s.
        /// </summary>
        /// <value>The powder test dosing time limit in s.</value>
        public string PowderTestDosingTimeLimitInS
        {
            get
            {
                if (this.testData.PowderTestData == null)
                {
                    return null;
                }

                // Zero decimals, so a limit of 30 prints as "30 s".
                return StringHelper.Format(
                            "{0:F0} s",
                            this.testData.PowderTestData.DosingTimeLimitInS);
            }
        }
    }
}
