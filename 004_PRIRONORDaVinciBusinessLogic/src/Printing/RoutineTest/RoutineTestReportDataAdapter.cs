/*
 * Turns one BaseRoutineTest into the values a routine-test report prints: translated yes/no and
 * enum texts, culture-invariant numbers, and child adapters for weight steps, tare steps,
 * acceptable test weights and protocol sections. The constructor builds every child adapter list
 * once. The test weights come from ITestWeightService through the service locator and are gathered
 * by InitTestWeights, which must run before the weight adapters are built and before
 * IsNoTestWeightSelected is read. The scalar properties read _data on each access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    public class RoutineTestReportDataAdapter : ReportDataAdapter
    {
        private readonly BaseRoutineTest _data;
        /// <summary>
        /// Null until InitTestWeights runs. It then holds one name-sorted run of acceptable weights
        /// per weight step, so a weight accepted by two steps appears twice.
        /// </summary>
        private List<ITestWeight> _testWeights;

        public RoutineTestReportDataAdapter(BaseRoutineTest data)
        {
            _data = data.ThrowIfNull("data");

            // The lambda captures this counter and advances it as ToList enumerates, so weight
            // steps are numbered 1, 2, 3 in TestSteps order and tare steps are not counted. ToList
            // runs the query exactly once, so reading the property again does not renumber the
            // steps.
            var stepCount = 1;
            WeightTestStepReportDataAdapters = data.TestSteps.Where(t => t.StepType == RoutineTestStepType.Weight).Select(t => new WeightTestStepReportDataAdapter(t as WeightTestStep, stepCount++)).ToList();

            TareTestStepReportDataAdapters =
                data.TestSteps.Where(t => t.StepType == RoutineTestStepType.Tare)
                    .Select(step => new TareTestStepReportDataAdapter(step as TareTestStep))
                    .ToList();

            // Must precede the next statement, which reads _testWeights.
            InitTestWeights();

            TestWeightReportDataAdapters = _testWeights.Select(w => new TestWeightReportDataAdapter(w)).ToList();

            // Only some test classes supply protocol section configurations. For the others the
            // cast yields null, and the protocol adapter receives null instead of a list.
            var protocolSectionConfigurationProvider = _data as IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>;
            // OfType keeps only configurations whose section and part types are the routine-test
            // ones.
            var protocolSectionConfigurations = protocolSectionConfigurationProvider == null ? null :
                protocolSectionConfigurationProvider.ProtocolSectionConfigurations
                    .OfType<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>()
                    .ToList();

            ProtocolConfigurationReportDataAdapter = new RoutineTestProtocolConfigurationReportDataAdapter(protocolSectionConfigurations);
        }

        public IEnumerable<WeightTestStepReportDataAdapter> WeightTestStepReportDataAdapters { get; set; }

        public IEnumerable<TareTestStepReportDataAdapter> TareTestStepReportDataAdapters { get; set; }

        public IEnumerable<TestWeightReportDataAdapter> TestWeightReportDataAdapters { get; set; }

        public RoutineTestProtocolConfigurationReportDataAdapter ProtocolConfigurationReportDataAdapter { get; private set; }

        /// <summary>
        /// For each weight step, filters the full set of known weights by that step's IsAcceptable
        /// and appends the matches sorted by Name; nothing is merged across steps.
        /// </summary>
        private void InitTestWeights()
        {
            var svc = ServiceLocator.Default.GetInstance<ITestWeightService>();
            _testWeights = new List<ITestWeight>();

            foreach (var testStep in _data.TestSteps.Where(t => t.StepType == RoutineTestStepType.Weight))
            {
                var testWeightStep = testStep as WeightTestStep;
                // A step marked Weight that is not a WeightTestStep contributes no weights here.
                if (testWeightStep != null)
                {
                    _testWeights.AddRange(svc.TestWeights.Where(testWeightStep.IsAcceptable).OrderBy(w => w.Name));
                }
            }
        }

        /// <summary>
        /// Decided by TestType, whereas the dosing-automation check below uses the runtime class of
        /// the test.
        /// </summary>
        public bool IsRepeatabilityTest { get { return _data.TestType == RoutineTestType.Repeatability; } }

        public bool IsRepeatabilityTestWithDosingAutomation
        {
            get { return _data is RepeatabilityTestWithDosingAutomation; }
        }

        public string Name { get { return LocalizationHelper.Translate(_data.Name); } }

        /// <summary>
        /// True when there are no weight steps or no step accepts any known weight.
        /// </summary>
        public bool IsNoTestWeightSelected { get { return !_testWeights.Any(); } }

        public string QualifiedTestType
        {
            get
            {
                // Span tests are named by the bare enum name; every other type also encodes its
                // step counts.
                if (_data.TestType == RoutineTestType.Span)
                {
                    return _data.TestType.ToString();
                }
                var tareCount = _data.TestSteps.Count(s => s.StepType == RoutineTestStepType.Tare);
                var weightCount = _data.TestSteps.Count(s => s.StepType == RoutineTestStepType.Weight);

                // Example: a type whose declared name is D, with two weight steps and one tare
                // step, yields D2Tare1; with no tare step it yields D2.
                return StringHelper.Format("{0}{1}{2}", Helpers.ValueTranslator.DeclaredName(_data.TestType), weightCount, tareCount > 0 ? "Tare" + tareCount : string.Empty);
            }
        }

        public string TestTitle
        {
            get
            {
                // The qualified type is spliced into a localization key, e.g. D2Tare1 gives
                // {StripPrintoutRoutineTestQualifiedTestTypeD2Tare1Header}, so each step-count
                // combination needs its own text.
                return LocalizationHelper.Translate("{StripPrintoutRoutineTestQualifiedTestType" + QualifiedTestType + "Header}");
            }
        }

        public string TestType
        {
            get
            {
                // Same key as TestTitle without the Header suffix.
                return LocalizationHelper.Translate("{StripPrintoutRoutineTestQualifiedTestType" + QualifiedTestType + "}");
            }
        }

        public string IsEnabled { get { return ValueTranslator.TranslateYesNo(_data.IsEnabled); } }

        public string ShowInstructionBefore { get { return ValueTranslator.TranslateYesNo(_data.ShowInstructionBefore); } }

        public string ShouldPrintToStrip { get { return ValueTranslator.TranslateYesNo(_data.ShouldPrintToStrip); } }

        public string ResultCalculation { get { return LocalizationHelper.Translate(_data.UseActualWeight ? "{StripPrintoutRoutineTestUseActualWeight}" : "{StripPrintoutRoutineTestUseNominalWeight}"); } }

        public bool IsBlockOnErrorActive { get { return _data.BlockOnError; } }

        public string BlockOnError { get { return ValueTranslator.TranslateYesNo(_data.BlockOnError); } }

        public string RetryCount
        {
            get
            {
                // Retries only apply when the test blocks on error; otherwise the report prints
                // ValueNotAvailable instead of the stored count.
                return !_data.BlockOnError ? ValueNotAvailable : _data.RetryCount.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string SchedulingFrequency { get { return ValueTranslator.TranslateEnum(_data.Frequency); } }

        /// <summary>
        /// The full namespace is needed because the SchedulingFrequency property above hides the
        /// enum type name inside this class.
        /// </summary>
        public bool HasPlanningInformation { get { return _data.Frequency != PRIRONOR.DaVinci.Database.SchedulingFrequency.NoScheduling; } }

        public string StartTime { get { return _data.StartTime.ToTimeString(); } }

        public string NotificationTime { get { return _data.NotificationTime.ToString(CultureInfo.InvariantCulture); } }

        public string NotificationInterval { get { return _data.NotificationInterval.ToString(CultureInfo.InvariantCulture); } }

        public bool IsFrequencyWeekly { get { return _data.Frequency == PRIRONOR.DaVinci.Database.SchedulingFrequency.Weekly; } }

        public bool IsFrequencyMonthly { get { return _data.Frequency == PRIRONOR.DaVinci.Database.SchedulingFrequency.Monthly; } }

        public bool IsPreferredWeekdaySet { get { return _data.Weekdays != SchedulingWeekdays.None; } }

        public string PreferredWeekday
        {
            get
            {
                // Weekdays is a flag set, but only the first set flag in the order
                // EnumHelper.GetValues returns is printed, so Monday plus Friday shows a single
                // day. None never matches because its bitwise AND is always zero. The
                // Is...Preferred properties show every selected day.
                return _data.Weekdays != SchedulingWeekdays.None ?
                    ValueTranslator.TranslateEnum(EnumHelper.GetValues<SchedulingWeekdays>().First(weekday => (_data.Weekdays & weekday) > 0)) : ValueTranslator.TranslateEnum(SchedulingWeekdays.None);
            }
        }

        public string WeekdayOccurrence
        {
            get
            {
                // Same first-set-flag rule as PreferredWeekday, applied to the occurrence flags.
                return
                    _data.WeekdayOccurrences != SchedulingWeekdayOccurrences.None ?
                    ValueTranslator.TranslateEnum(EnumHelper.GetValues<SchedulingWeekdayOccurrences>().First(occurrence => (_data.WeekdayOccurrences & occurrence) > 0)) : ValueTranslator.TranslateEnum(SchedulingWeekdayOccurrences.None);
            }
        }

        public string IsMondayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Monday); } }

        public string IsTuesdayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Tuesday); } }

        public string IsWednesdayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Wednesday); } }

        public string IsThursdayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Thursday); } }

        public string IsFridayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Friday); } }

        public string IsSaturdayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Saturday); } }

        public string IsSundayPreferred { get { return IsWeekdayPreferred(SchedulingWeekdays.Sunday); } }

        /// <summary>
        /// Yes for each day whose bit is set in Weekdays, independent of the other days; with None
        /// every day prints No.
        /// </summary>
        private string IsWeekdayPreferred(SchedulingWeekdays weekday) { return ValueTranslator.TranslateYesNo((_data.Weekdays & weekday) > 0); }

        public string RepetitionCount
        {
            get
            {
                var repeatabilityTest = _data as RepeatabilityTest;
                // Only RepeatabilityTest instances carry a repetition count; other tests print
                // ValueNotAvailable.
                return repeatabilityTest == null ? ValueNotAvailable : repeatabilityTest.RepetitionCount.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Same cast the constructor uses, so this is true exactly when the protocol adapter was
        /// given a non-null list.
        /// </summary>
        public bool IsProtocolPrintingAvailable { get { return _data is IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>; } }
    }
}
