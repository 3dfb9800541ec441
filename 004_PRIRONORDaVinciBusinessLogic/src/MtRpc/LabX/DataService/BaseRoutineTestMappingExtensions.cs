/*
 * Maps routine tests to and from the LabX RPC test definition contract. ToTestDefinition flattens
 * a routine test into a TestDefinition: it derives the wire test type from the test kind, its
 * automation and its counts of weighing and tare steps, and turns each weight step, together with
 * a tare step directly before it, into one test point. ToRoutineTest builds a new concrete test
 * from a definition, and UpdateFromTestDefinition writes a definition into an existing test. Both
 * first check the definition's test points against the expected step layout and then share
 * InternalUpdateFromDefinition. That method writes the points back into the weight steps by
 * position, so the point count must already match the weight-step count.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.LabXContracts.Midl;

    internal static class BaseRoutineTestMappingExtensions
    {
        /// <summary>
        /// Builds the wire contract field by field. The weekday bit set is split into one boolean
        /// per day. Repetitions is int.MinValue for any test that is not a RepeatabilityTest.
        /// </summary>
        public static TestDefinition ToTestDefinition(this BaseRoutineTest routineTest)
        {
            var output = new TestDefinition
                         {
                             Id = routineTest.ExternalId.ToRpcGuid(true),
                             VersionId = routineTest.ModificationId.ToRpcGuid(true),
                             TestType = GetTestType(routineTest),
                             Name = routineTest.Name,
                             Reference = routineTest.UseActualWeight
                                             ? CalculationReference.ActualWeight
                                             : CalculationReference.NominalWeight,
                             IsEnabled = routineTest.IsEnabled,
                             IsLocked = routineTest.IsGwpLocked,
                             IsGwpRelevant = routineTest.IsGwpLocked,
                             ShowPreparationInstructions = routineTest.ShowInstructionBefore,
                             IsAutomaticStripPrintEnabled = routineTest.ShouldPrintToStrip,
                             BlockBalanceOnError = routineTest.BlockOnError,
                             AllowedRetriesUntilBlock = routineTest.RetryCount,
                             TestSchedule = new TestSchedule
                                            {
                                                TestScheduleType = routineTest.Frequency.ToTestScheduleType(),
                                                StartTime = new RpcDateTime
                                                            {
                                                                Hour = routineTest.StartTime.Hour,
                                                                Minute = routineTest.StartTime.Minute,
                                                                Second = routineTest.StartTime.Second
                                                            },
                                                NotificationHoursBeforeTest = routineTest.NotificationTime,
                                                NotificationRepetitionIntervalHours = routineTest.NotificationInterval,
                                                OccurrenceOfWeekday = routineTest.WeekdayOccurrences.ToOccurrenceOfWeekday(),
                                                ExecuteOnMonday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Monday),
                                                ExecuteOnTuesday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Tuesday),
                                                ExecuteOnWednesday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Wednesday),
                                                ExecuteOnThursday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Thursday),
                                                ExecuteOnFriday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Friday),
                                                ExecuteOnSaturday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Saturday),
                                                ExecuteOnSunday = IsExecutableOnWeekday(routineTest.Weekdays, SchedulingWeekdays.Sunday)
                                            },
                             TestPoints = GetTestPointsOutput(routineTest.TestSteps),
                             Repetitions = GetRepetitionsOutput(routineTest)
                         };

            return output;
        }

        public static BaseRoutineTest ToRoutineTest(this TestDefinition testDefinition, bool isTransient)
        {
            // CreateTestObject picks the concrete class from TestType and throws if the test
            // points do not fit that type's step layout, so no object is created for a definition
            // that fails the check.
            var routineTest = CreateTestObject(testDefinition, isTransient);

            // The external id is set only on creation; UpdateFromTestDefinition leaves an existing
            // test's id as it is.
            routineTest.ExternalId = testDefinition.Id.ToGuid();
            InternalUpdateFromDefinition(routineTest, testDefinition);

            return routineTest;
        }

        public static void UpdateFromTestDefinition(this BaseRoutineTest routineTest, TestDefinition testDefinition)
        {
            // The type is derived from the existing test's steps, so a definition cannot turn, for
            // example, an SE1 test into an SE2 test. A test whose steps map to Undefined is
            // accepted here only together with an Undefined definition.
            if (testDefinition.TestType != GetTestType(routineTest))
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Test type {0} in definition does not match type in test {1}", testDefinition.TestType, routineTest.ExternalId);
                throw new ArgumentException(message, "testDefinition");
            }

            // The expected layout comes from the test's current steps rather than from the
            // definition's type. The definition must carry exactly one point per weight step, and
            // tare data exactly when the test has a tare step.
            var numberOfWeightSteps = routineTest.TestSteps.OfType<WeightTestStep>().Count();
            var containsTareStep = routineTest.TestSteps.OfType<TareTestStep>().Any();
            CheckTestDefinitionParameter(testDefinition, numberOfWeightSteps, containsTareStep);

            InternalUpdateFromDefinition(routineTest, testDefinition);
        }

        private static void InternalUpdateFromDefinition(BaseRoutineTest routineTest, TestDefinition testDefinition)
        {
            // Overwrites every mapped scalar and schedule field and then the weight and tare
            // steps. Nothing is merged with the previous values of these fields.
            routineTest.ModificationId = testDefinition.VersionId.ToGuid();
            routineTest.Name = testDefinition.Name;
            routineTest.IsEnabled = testDefinition.IsEnabled;
            // Throws ArgumentOutOfRangeException for a reference other than ActualWeight or
            // NominalWeight. By then, the version id, name and enabled flag have already been
            // written.
            routineTest.UseActualWeight = GetUseActualWeight(testDefinition.Reference);
            routineTest.ShowInstructionBefore = testDefinition.ShowPreparationInstructions;
            routineTest.ShouldPrintToStrip = testDefinition.IsAutomaticStripPrintEnabled;
            routineTest.BlockOnError = testDefinition.BlockBalanceOnError;
            routineTest.RetryCount = testDefinition.AllowedRetriesUntilBlock;
            SetRepetitionCount(testDefinition, routineTest);
            routineTest.Frequency = testDefinition.TestSchedule.TestScheduleType.ToSchedulingFrequency();
            // The time of day is first reset to 06:00:00 on the existing date, so a definition
            // without a start time gets that default. With 14:30:00 in the definition, the result
            // is the same date at 14:30:00.
            routineTest.StartTime = routineTest.StartTime.Date + new TimeSpan(6, 0, 0);
            if (testDefinition.TestSchedule.StartTime != null)
            {
                routineTest.StartTime = routineTest.StartTime.Date + new TimeSpan(
                    testDefinition.TestSchedule.StartTime.Hour,
                    testDefinition.TestSchedule.StartTime.Minute, 
                    testDefinition.TestSchedule.StartTime.Second);
            }

            routineTest.NotificationTime = testDefinition.TestSchedule.NotificationHoursBeforeTest;
            routineTest.NotificationInterval = testDefinition.TestSchedule.NotificationRepetitionIntervalHours;
            routineTest.WeekdayOccurrences = testDefinition.TestSchedule.OccurrenceOfWeekday.ToWeekdayOccurrence();
            routineTest.Weekdays = GetScheduledWeekdays(testDefinition.TestSchedule);
            // Runs last and addresses weight steps by position, which relies on the point count
            // having been checked by the caller.
            ApplyTestPointSpecification(testDefinition.TestPoints, routineTest.TestSteps);
        }

        /// <summary>
        /// Derives the wire type from the test kind and its steps. Repeatability maps only when
        /// there is exactly one weighing step: exactly one tare step gives ARPT1 with dosing
        /// automation or RPT1 otherwise, and any other tare count gives RP1. Sensitivity gives SET1
        /// or SET2 when any tare step exists, and SE1 or SE2 otherwise. The 1 variants are chosen
        /// for exactly one weighing step and the 2 variants for any other count. Every remaining
        /// case stays Undefined.
        /// </summary>
        private static TestType GetTestType(BaseRoutineTest routineTest)
        {
            var output = TestType.Undefined;

            switch (routineTest.TestType)
            {
                case RoutineTestType.Eccentricity:
                    output = TestType.EC;
                    break;
                case RoutineTestType.Repeatability:
                    if (routineTest.TestSteps.Count(step => step.StepType == RoutineTestStepType.Weighing) == 1)
                    {
                        if (routineTest.TestSteps.Count(step => step.StepType == RoutineTestStepType.Tare) == 1)
                        {
                            output = routineTest.Automation == RoutineTestAutomation.Dosing
                                         ? TestType.ARPT1
                                         : TestType.RPT1;
                        }
                        else
                        {
                            output = TestType.RP1;
                        }
                    }
                    break;
                case RoutineTestType.Sensitivity:
                    if (routineTest.TestSteps.Any(step => step.StepType == RoutineTestStepType.Tare))
                    {
                        output = routineTest.TestSteps.Count(s => s.StepType == RoutineTestStepType.Weighing) == 1
                                     ? TestType.SET1
                                     : TestType.SET2;
                    }
                    else
                    {
                        output = routineTest.TestSteps.Count(s => s.StepType == RoutineTestStepType.Weighing) == 1
                                     ? TestType.SE1
                                     : TestType.SE2;
                    }
                    break;
            }

            return output;
        }

        /// <summary>
        /// Emits one point per WeightTestStep in step order and skips all other steps. Tare text
        /// and minimum tare come only from a TareTestStep standing directly before the weight step.
        /// So steps [Tare, Weight] give one point with tare data, while [Weight, Tare] give one
        /// point without.
        /// </summary>
        private static TestPointSpecification[] GetTestPointsOutput(IEnumerable<BaseRoutineTestStep> testSteps)
        {
            var outputPoints = new List<TestPointSpecification>();
            for (var i = 0; i < testSteps.Count(); ++i)
            {
                var weightStep = testSteps.ElementAt(i) as WeightTestStep;
                if (weightStep != null)
                {
                    var outputPoint = new TestPointSpecification()
                                      {
                                          NominalWeight = GetNominalWeightOutput(weightStep),
                                          WeightClass = weightStep.WeightClass.ToWeightClass()
                                      };

                    // A warning limit is emitted only when both its value and its unit are set.
                    if (weightStep.WarningToleranceValue.HasValue && weightStep.WarningToleranceUnit.HasValue)
                    {
                        outputPoint.WarningLimit = new MassValue
                                                       {
                                                           Value = weightStep.WarningToleranceValue.ToRpcDecimal(),
                                                           Unit = weightStep.WarningToleranceUnit.Value.ToMassUnit()
                                                       };
                    }

                    // The control limit is emitted whenever the unit is set, whatever the value
                    // holds.
                    if (weightStep.ErrorToleranceUnit.HasValue)
                    {
                        outputPoint.ControlLimit = new MassValue
                                                       {
                                                           Value = weightStep.ErrorToleranceValue.ToRpcDecimal(),
                                                           Unit = weightStep.ErrorToleranceUnit.Value.ToMassUnit()
                                                       };
                    }

                    // The first step has no predecessor, so a weight step at index 0 never carries
                    // tare data.
                    if (i > 0)
                    {
                        var tareStep = testSteps.ElementAt(i - 1) as TareTestStep;

                        if (tareStep != null)
                        {
                            outputPoint.TareText = tareStep.TareName;
                            // Without a unit, the tare text is still sent but MinimumTare stays
                            // unset.
                            if (tareStep.TareValueUnit != null)
                            {
                                outputPoint.MinimumTare = new MassValue
                                                              {
                                                                  Value = tareStep.TareValue.ToRpcDecimal(),
                                                                  Unit = tareStep.TareValueUnit.Value.ToMassUnit()
                                                              };
                            }
                        }
                    }

                    outputPoints.Add(outputPoint);
                }
            }

            return outputPoints.ToArray();
        }

        private static MassValue GetNominalWeightOutput(WeightTestStep weightTestStep)
        {
            var nominalWeight = new MassValue();
            // Without a unit, the value is still sent and Unit keeps its default.
            if (weightTestStep.NominalWeightUnit != null)
            {
                nominalWeight.Unit = weightTestStep.NominalWeightUnit.Value.ToMassUnit();
            }

            nominalWeight.Value = weightTestStep.NominalWeight.ToRpcDecimal();

            return nominalWeight;
        }

        private static int GetRepetitionsOutput(BaseRoutineTest routineTest)
        {
            // Stays int.MinValue for every test that is not a RepeatabilityTest.
            var repetitions = int.MinValue; 
            var repeatabilityTest = routineTest as RepeatabilityTest;

            if (repeatabilityTest != null)
            {
                repetitions = repeatabilityTest.RepetitionCount;
            }

            return repetitions;
        }

        private static bool IsExecutableOnWeekday(SchedulingWeekdays weekDays, SchedulingWeekdays weekDay)
        {
            // SchedulingWeekdays is used as a bit set; a day counts as enabled when its bit is
            // present in the combined value.
            return (weekDays & weekDay) != 0;
        }

        /// <summary>
        /// Maps the wire type to a concrete test class and to the layout that class needs. EC, RP1
        /// and SE1 take one point without tare; RPT1, SET1 and ARPT1 take one point with tare. SE2
        /// takes two points without tare, and SET2 takes two points with tare. Undefined and any
        /// other value throw ArgumentOutOfRangeException.
        /// </summary>
        private static BaseRoutineTest CreateTestObject(TestDefinition definition, bool isTransient)
        {
            BaseRoutineTest routineTest = null;
            switch (definition.TestType)
            {
                case TestType.EC:
                    CheckTestDefinitionParameter(definition, 1, false);
                    routineTest = new EccentricityTest(isTransient);
                    break;

                case TestType.RPT1:
                    CheckTestDefinitionParameter(definition, 1, true);
                    routineTest = new RepeatabilityTest(true, isTransient);
                    break;

                case TestType.RP1:
                    CheckTestDefinitionParameter(definition, 1, false);
                    routineTest = new RepeatabilityTest(false, isTransient);
                    break;

                case TestType.SE2:
                    CheckTestDefinitionParameter(definition, 2, false);
                    routineTest = new SensitivityTest(2, false, isTransient);
                    break;

                case TestType.SE1:
                    CheckTestDefinitionParameter(definition, 1, false);
                    routineTest = new SensitivityTest(1, false, isTransient);
                    break;

                case TestType.SET2:
                    CheckTestDefinitionParameter(definition, 2, true);
                    routineTest = new SensitivityTest(2, true, isTransient);
                    break;

                case TestType.SET1:
                    CheckTestDefinitionParameter(definition, 1, true);
                    routineTest = new SensitivityTest(1, true, isTransient);
                    break;

                case TestType.ARPT1:
                    CheckTestDefinitionParameter(definition, 1, true);
                    routineTest = new RepeatabilityTestWithDosingAutomation(isTransient);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("definition");
            }

            return routineTest;
        }

        /// <summary>
        /// Enforces the point layout for a test type. The number of points must equal
        /// testStepCount. When useTare is set, exactly one point must carry MinimumTare; otherwise
        /// no point may. For SET2, two points with one tare pass. Two tares fail with the one-step
        /// message, and no tare fails with the no-tare message.
        /// </summary>
        private static void CheckTestDefinitionParameter(TestDefinition definition, int testStepCount, bool useTare)
        {
            if (definition.TestPoints.Length != testStepCount)
            {
                throw new ArgumentOutOfRangeException(
                    "definition", "Number of test steps in definition do not match test type.");
            }

            if (useTare)
            {
                if (definition.TestPoints.Count(step => step.MinimumTare != null) == 0)
                {
                    throw new ArgumentException("No tare values available.", "definition");
                }
            }

            // Rejects tare data for types without a tare step, such as SE1 or EC.
            if (definition.TestPoints.Any(step => step.MinimumTare != null) && !useTare)
            {
                throw new ArgumentException("Tare values available but test type does not contain tare step.", "definition");
            }

            if (useTare)
            {
                if (definition.TestPoints.Count(step => step.MinimumTare != null) != 1)
                {
                    throw new ArgumentException("Only one step can contain tare data.", "definition");
                }
            }
        }

        /// <summary>
        /// Only a RepeatabilityTest takes Repetitions; for other tests the field is ignored.
        /// </summary>
        private static void SetRepetitionCount(TestDefinition testDefinition, BaseRoutineTest routineTest)
        {
            var repeatabilityTest = routineTest as RepeatabilityTest;

            if (repeatabilityTest != null)
            {
                repeatabilityTest.RepetitionCount = testDefinition.Repetitions;
            }
        }

        private static bool GetUseActualWeight(CalculationReference reference)
        {
            switch (reference)
            {
                case CalculationReference.ActualWeight:
                    return true;
                case CalculationReference.NominalWeight:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("reference");
            }
        }

        /// <summary>
        /// Rebuilds the bit set from the seven booleans. Monday and Friday alone give Monday |
        /// Friday, and all false give None.
        /// </summary>
        private static SchedulingWeekdays GetScheduledWeekdays(TestSchedule testSchedule)
        {
            var scheduledWeekDays = SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnMonday ? SchedulingWeekdays.Monday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnTuesday ? SchedulingWeekdays.Tuesday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnWednesday ? SchedulingWeekdays.Wednesday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnThursday ? SchedulingWeekdays.Thursday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnFriday ? SchedulingWeekdays.Friday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnSaturday ? SchedulingWeekdays.Saturday : SchedulingWeekdays.None;
            scheduledWeekDays |= testSchedule.ExecuteOnSunday ? SchedulingWeekdays.Sunday : SchedulingWeekdays.None;

            return scheduledWeekDays;
        }

        /// <summary>
        /// Writes the i-th point into the i-th WeightTestStep in step order. ElementAt throws if
        /// there are more points than weight steps, which the earlier count check rules out.
        /// </summary>
        private static void ApplyTestPointSpecification(
            IEnumerable<TestPointSpecification> specifications,
            IEnumerable<BaseRoutineTestStep> testSteps)
        {
            for (var i = 0; i < specifications.Count(); ++i)
            {
                var testPointSpecification = specifications.ElementAt(i);

                var weightStep = testSteps.OfType<WeightTestStep>().ElementAt(i);
                weightStep.WeightClass = testPointSpecification.WeightClass.ToWeightClass();
                // The nominal weight is always overwritten, both unit and value, since every point
                // carries one.
                weightStep.NominalWeightUnit = testPointSpecification.NominalWeight.Unit.ToWeightUnit();
                weightStep.NominalWeight = testPointSpecification.NominalWeight.Value.ToNullableDecimal();
                // An absent limit clears both value and unit, so a limit dropped from the
                // definition is removed from the step.
                if (testPointSpecification.WarningLimit != null)
                {
                    weightStep.WarningToleranceUnit = testPointSpecification.WarningLimit.Unit.ToWeightUnit();
                    weightStep.WarningToleranceValue = testPointSpecification.WarningLimit.Value.ToNullableDecimal();
                }
                else
                {
                    weightStep.WarningToleranceValue = null;
                    weightStep.WarningToleranceUnit = null;
                }

                // Control limits follow the same rule: present means overwrite, absent means clear
                // both fields.
                if (testPointSpecification.ControlLimit != null)
                {
                    weightStep.ErrorToleranceUnit = testPointSpecification.ControlLimit.Unit.ToWeightUnit();
                    weightStep.ErrorToleranceValue = testPointSpecification.ControlLimit.Value.ToNullableDecimal();
                }
                else
                {
                    weightStep.ErrorToleranceValue = null;
                    weightStep.ErrorToleranceUnit = null;
                }

                // The weight step's position in the full step list is needed to find a tare step
                // standing directly before it.
                var position = testSteps.IndexOf(step => step == weightStep);
                if (position > 0)
                {
                    var tareStep = testSteps.ElementAt(position - 1) as TareTestStep;
                    if (tareStep != null)
                    {
                        // The tare data comes from the first point that carries MinimumTare, not
                        // necessarily from point i. First throws if no point has one; the earlier
                        // check requires exactly one whenever the test type includes tare.
                        var tareSpecification = specifications.First(spec => spec.MinimumTare != null);

                        tareStep.TareName = tareSpecification.TareText;
                        tareStep.TareValueUnit = tareSpecification.MinimumTare.Unit.ToWeightUnit();
                        tareStep.TareValue = tareSpecification.MinimumTare.Value.ToNullableDecimal();
                    }
                }
            }
        }
    }
}
