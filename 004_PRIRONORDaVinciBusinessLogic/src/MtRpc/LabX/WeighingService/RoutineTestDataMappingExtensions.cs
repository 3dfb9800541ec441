/*
 * Turns a finished routine test and its steps into the LabX TestResult contract. ToTestResult
 * fills the top-level fields and converts every step through ToTestStepResult, passing each one
 * the test's single temperature. It then adjusts the result by test type: eccentricity tests get
 * center deviations and a maximum-deviation position, and manual-robot MinWeigh tests get
 * dosing-head data. The step conversion relies on the private helpers for the weight state, the
 * legal-for-trade flag and the optional weight values. No state is shared, and each call builds
 * new contract objects.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    using System;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.LabXContracts.Midl;

    /// <summary>
    /// The class has the methods to map RoutineTest results to LabXContracts.
    /// </summary>
    internal static class RoutineTestDataMappingExtensions
    {
        /// <summary>
        /// Convert IRoutineTestData to the TestResult to send to the LabX.
        /// </summary>
        /// <param name="testData">The result of any RoutineTest scenario.</param>
        /// <param name="toleranceProfileId">The used tolerance profile id.</param>
        /// <param name="lastTestWeight">The last used Test weight.</param>
        /// <returns>The converted TestResult.</returns>
        public static TestResult ToTestResult(this IRoutineTestData testData, Guid toleranceProfileId, ITestWeight lastTestWeight)
        {
            // Every step result is built from the same test-level temperature, so all steps report
            // the same rounded value.
            var result = new TestResult
            {
                ResultState = LabXWeighingValueConverter.ToTestResultState(testData.Result),
                Trigger = LabXWeighingValueConverter.ToTestTrigger(testData.Trigger),
                ToleranceProfileId = toleranceProfileId.ToRpcGuid(true),
                InclinometerStateAtStart = LabXWeighingValueConverter.ToInclinometerState(testData.InLevel),
                Temperature = LabXWeighingValueConverter.RoundTemperatureValue(testData.Temperature),
                TestStartTime = testData.StartDate.ToRpcDateTime(),
                TestEndTime = testData.EndDate.ToRpcDateTime(),
                WerePreparationInstructionsConfirmed = testData.InstructionConfirmed,
                TestStepResults = testData.StepData.Select(step => step.ToTestStepResult(testData.Temperature)).ToArray()
            };

            // When a standard deviation exists, its unit comes from the first step of type Weight.
            // LINQ First throws if there is no such step.
            if (testData.StandardDeviation != null)
            {
                result.StandardDeviation = new MassValue
                {
                    Value = testData.StandardDeviation.ToRpcDecimal(),
                    Unit = testData.StepData.First(step => step.StepType == RoutineTestStepType.Weight).WeightUnit.ToMassUnit()
                };
            }

            // For eccentricity tests, the first positional step is left as it is.
            if (testData.TestType == RoutineTestType.Eccentricity)
            {
                // Each later positional step moves its target deviation into DeviationFromCenter
                // and clears DeviationFromTarget. The elements of the array built above are
                // changed in place.
                result.TestStepResults.Where(step => step.TestStepType == TestStepType.Positional).Skip(1).DoForEach(
                    step =>
                    {
                        step.DeviationFromCenter = step.DeviationFromTarget;
                        step.DeviationFromTarget = null;
                    });

                // Among the same later positional steps, the one with the largest absolute
                // deviation is chosen, and a missing deviation counts as 0. For deviations -0.3,
                // 0.2 and null, the step with -0.3 is chosen. OrderByDescending is stable, so on a
                // tie the earliest step wins.
                var maxDeviationStep =
                    testData.StepData.Where(step => step.StepType == RoutineTestStepType.Positional).Skip(1)
                        .OrderByDescending(step => step.WeightDeviationValue == null ? 0 : Math.Abs(step.WeightDeviationValue.Value))
                        .FirstOrDefault();

                // This is null when there are no positional steps after the first, and then
                // neither max field is set.
                if (maxDeviationStep != null)
                {
                    // The reported value is the absolute deviation, so -0.3 becomes 0.3. A missing
                    // deviation becomes 0 and a missing unit becomes gram.
                    result.MaxDeviationFromCenter = new MassValue
                    {
                        Value = maxDeviationStep.WeightDeviationValue.HasValue ? Math.Abs(maxDeviationStep.WeightDeviationValue.Value).ToRpcDecimal() : 0m.ToRpcDecimal(),
                        Unit = maxDeviationStep.WeightUnit.HasValue ? maxDeviationStep.WeightUnit.Value.ToMassUnit() : MassUnit.Gram
                    };
                    // The position is the step's index in the whole StepData list, so
                    // non-positional steps before it also count toward the number that is cast to
                    // the enum.
                    result.MaxDeviationTestPosition =
                        (EccentricityTestPosition)(ushort)testData.StepData.IndexOf(i => i == maxDeviationStep);
                }
            }

            // The `as` cast gives null when the last weight is not an individual test weight, and
            // then head data is not set.
            var weightMinWeighHeadWeight = lastTestWeight as IIndividualTestWeight;
            if (testData.TestType == RoutineTestType.MinWeigh && testData.Automation == RoutineTestAutomation.Manual_Robot && weightMinWeighHeadWeight != null)
            {
                result.TestHeadData = new MinWeighTestHeadData
                {
                    HeadType = weightMinWeighHeadWeight.DosingHeadType,
                    HeadId = weightMinWeighHeadWeight.DosingHeadUid
                };
            }

            return result;
        }

        /// <summary>
        /// Convert RoutineTestStepData to TestStepResult to send to the LabX.
        /// </summary>
        /// <param name="stepData">The result of any RoutineTest scenario step.</param>
        /// <param name="temperature">The last measured temperature.</param>
        /// <returns>The converted TestStepResult.</returns>
        public static TestStepResult ToTestStepResult(this RoutineTestStepData stepData, decimal? temperature)
        {
            var result = new TestStepResult
            {
                TestStepId = stepData.ResultId,
                TestStepType = stepData.StepType.ToTestStepType(),
                InclinometerState = stepData.InLevel.ToInclinometerState(),
                TestStepResultState = stepData.Result.ToTestStepResultState(),
                WeightMeasurement = new WeightMeasurement()
            };
            // A deviation is set only when both a value and a unit exist. It is taken from the
            // precision-adjusted value and not from the raw deviation.
            if (stepData.WeightDeviationValue != null && stepData.WeightUnit != null)
            {
                result.DeviationFromTarget = new MassValue
                {
                    Value = stepData.WeightDeviationPrecisionValue.ToRpcDecimal(),
                    Unit = stepData.WeightUnit.Value.ToMassUnit()
                };
            }

            // Gross and net use WeightUnit, while tare uses its own TareUnit. A missing weight
            // leaves its field null, as CreateWeightMeasurementValue returns.
            result.WeightMeasurement.Timestamp = stepData.ResultTimestamp.ToRpcDateTime();
            result.WeightMeasurement.GrossWeight = CreateWeightMeasurementValue(stepData.GrossWeightValue, stepData.GrossWeightPrecision, stepData.WeightUnit);
            result.WeightMeasurement.NetWeight = CreateWeightMeasurementValue(stepData.NetWeightValue, stepData.NetWeightPrecision, stepData.WeightUnit);
            result.WeightMeasurement.TareWeight = CreateWeightMeasurementValue(stepData.TareWeightValue, stepData.TareWeightPrecision, stepData.TareUnit);

            result.WeightMeasurement.State =
                new WeightMeasurementResultState
                {
                    State = GetWeightState(stepData),
                    IsPreTare = false,
                    OutOfLevel = (!stepData.InLevel).ToRpcBool(),
                    Stable = stepData.StableWeight ?? false,
                    Temperature = LabXWeighingValueConverter.RoundTemperatureValue(temperature),
                    IsMeasurementLegalForTradeApproved = IsLegalForTrade(stepData.LegalForTrade),
                    IsMeasurementGwpApproved = false,
                    GwpNokReasons = new GwpNokReason[0]
                };

            return result;
        }

        /// <summary>
        /// Returns BelowMinWeigh only when the step's flag is true. A false or null flag gives
        /// Gross.
        /// </summary>
        private static WeightState GetWeightState(RoutineTestStepData stepData)
        {
            var weightState = WeightState.Gross;
            if (stepData.BelowMinWeigh != null && stepData.BelowMinWeigh == true && stepData.BelowMinWeigh != null)
            {
                weightState = WeightState.BelowMinWeigh;
            }

            return weightState;
        }

        /// <summary>
        /// Null or the modes None and NonLftWithLftDisplay give false. Every other mode counts as
        /// legal for trade.
        /// </summary>
        private static bool IsLegalForTrade(LftMode? lftMode)
        {
            var result = false;
            if (lftMode != null)
            {
                result = lftMode.Value != LftMode.None && lftMode.Value != LftMode.NonLftWithLftDisplay;
            }

            return result;
        }

        /// <summary>
        /// Returns null when there is no weight. Otherwise a missing unit defaults to gram and a
        /// missing precision defaults to 0.
        /// </summary>
        private static WeightMeasurementValue CreateWeightMeasurementValue(decimal? weight, byte? precision, WeightUnit? unit)
        {
            WeightMeasurementValue result = null;
            if (weight.HasValue)
            {
                result = new WeightMeasurementValue
                {
                    Value = new MassValue
                    {
                        Value = weight.ToRpcDecimal(),
                        Unit = unit != null ? unit.Value.ToMassUnit() : MassUnit.Gram
                    },
                    Precision = precision ?? 0
                };
            }

            return result;
        }
    }
}
