/*
 * Builds the printed result protocol of a routine test as a tree of Report and ReportLine parts.
 * The constructor looks up the section configurations and reads the group title and separating
 * line flags from the HeaderFooter section. It then assembles the top level from two leading
 * lines, the header, the balance block, the test body and the footer. GetReportBody picks the body
 * by test kind (powder dosing, sensitivity, repeatability or eccentricity), after the summary,
 * details, tare, test weight and limits blocks that all other kinds share. Most lines sit in a
 * conditional Report whose flag comes from the section configuration, while the data adapter
 * supplies the printed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    /// <summary>
    /// Derives from Report and fills the inherited ReportParts in its constructor. GetReportBody
    /// and GetPowderDosingTestReportBody are public and take a sub report flag, which moves all
    /// outline levels one deeper when it is true.
    /// </summary>
    public class RoutineTestResultReport : Report
    {
        /// <summary>
        /// Source of every printed value and of the test kind flags. It is kept in a field because
        /// the instance methods that build the body read it after the constructor has started
        /// building the parts.
        /// </summary>
        private readonly RoutineTestResultReportDataAdapter _adapter;
        /// <summary>
        /// Section configurations copied into a list, or null when the constructor received null.
        /// Every section lookup passes this list on through the helper wrappers at the end of the
        /// class.
        /// </summary>
        private readonly List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> _configurations;
        /// <summary>
        /// GroupTitles flag of the HeaderFooter section, read once in the constructor. It gates
        /// every group heading that the instance methods build.
        /// </summary>
        private readonly bool _areGroupTitlesActive;

        /// <summary>
        /// Assigns the fields before building ReportParts, because GetReportBody reads
        /// _configurations, _adapter and _areGroupTitlesActive. Moving the assignments below the
        /// array would make it read unset fields. Both the GroupTitles and the SeparatingLines
        /// flags come from the HeaderFooter section.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public RoutineTestResultReport(
            IEnumerable<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurations,
            RoutineTestResultReportDataAdapter adapter,
            bool showCombinedWeightIds)
        {
            // A null sequence leaves _configurations null instead of throwing, and that null list
            // is then handed to every section lookup.
            if (configurations != null)
            {
                _configurations = configurations.ToList();
            }

            // The adapter goes through ThrowIfNull under its parameter name before it is stored.
            // The header below uses the parameter, and the body uses the field holding the same
            // object.
            _adapter = adapter.ThrowIfNull("adapter");
            // The HeaderFooter section is fetched in its titled form because the header may print
            // its ProtocolTitle. The Balance section only needs the plain form.
            var headerFooterConfigurationWithTitle = GetConfigurationWithTitle(_configurations, RoutineTestProtocolSection.HeaderFooter);
            var balanceConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.Balance);

            _areGroupTitlesActive = IsPartActive(headerFooterConfigurationWithTitle, RoutineTestProtocolPart.GroupTitles);
            // SeparatingLines is a show flag while the inherited property is a suppress flag,
            // hence the negation. An active SeparatingLines part sets SuppressSeparatingLines to
            // false.
            this.SuppressSeparatingLines = !IsPartActive(headerFooterConfigurationWithTitle, RoutineTestProtocolPart.SeparatingLines);

            // The entry order is the print order: an empty line and an empty SectionBreak1 line,
            // then the header, the balance block, the body built as a top-level report
            // (isSubReport false) and the footer.
            ReportParts = new IReportPart[]
            {
                new ReportLine(string.Empty),
                new ReportLine(Outline.SectionBreak1, string.Empty),
                GetHeader(adapter, headerFooterConfigurationWithTitle),
                GetBalanceBody(balanceConfiguration, _areGroupTitlesActive),
                GetReportBody(false, showCombinedWeightIds),
                GetFooter(headerFooterConfigurationWithTitle),
            };
        }

        /// <summary>
        /// Chooses the title key for repeatability-style tests. Powder dosing is checked before
        /// dosing automation, so an adapter with both flags set gets the powder dosing title, and
        /// plain repeatability is the fallback. It is reached only from GetReportTitle after
        /// IsRepeatabilityTest proved true.
        /// </summary>
        private static string GetRepeatabilityTestTitle(RoutineTestResultReportDataAdapter adapter)
        {
            if (adapter.IsPowderDosingTest)
            {
                return "{StripPrintoutPowderDosingTestResult}";
            }
            else if (adapter.IsRepeatabilityTestWithDosingAutomation)
            {
                return "{StripPrintoutRepeatabilityTestWithDosingAutomationResult}";
            }

            return "{StripPrintoutRepeatabilityTestResult}";
        }

        /// <summary>
        /// Puts the balance block inside an outer Report gated on any Balance part being active, so
        /// with none active neither the heading nor the info prints. Inside it, the heading depends
        /// only on the group title flag, and each of the four info items depends on its own part.
        /// The finished block then passes through the inherited FinalizeBodyWithSeparatingLine.
        /// </summary>
        private static IReport GetBalanceBody(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            bool areGroupTitlesActive)
        {
            var report = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(IsAnyPartOfSectionConfigurationActive(configuration))
                    {
                        ReportParts = new IReportPart[]
                        {
                            new Report(
                                areGroupTitlesActive,
                                new ReportLine(
                                    Outline.ReportHeader1,
                                    "{StripPrintoutBalance}")),
                            ReportTemplate.GetBalanceInfoContent(
                                IsPartActive(configuration, RoutineTestProtocolPart.BalanceType),
                                IsPartActive(configuration, RoutineTestProtocolPart.BalanceId),
                                IsPartActive(configuration, RoutineTestProtocolPart.BalanceSerialNumber),
                                IsPartActive(configuration, RoutineTestProtocolPart.SoftwareVersion)),
                        },
                    },
                },
            };

            var result = FinalizeBodyWithSeparatingLine(report);
            return result;
        }

        /// <summary>
        /// Passes the title, the adapter and three on/off flags (title, date/time, current user) to
        /// the header template. The configuration may be null here, and IsPartActive is still
        /// called with it.
        /// </summary>
        private static IReportPart GetHeader(
            RoutineTestResultReportDataAdapter adapter,
            IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration)
        {
            // Without a HeaderFooter configuration, the title comes from the test kind through
            // GetReportTitle, which throws for an unknown kind. With a configuration, its
            // ProtocolTitle is used and the test kind is not consulted.
            var title = configuration == null ? GetReportTitle(adapter) : configuration.ProtocolTitle;

            var result = ReportTemplate.GetHeaderInfo(
                title,
                adapter,
                IsPartActive(configuration, RoutineTestProtocolPart.Title),
                IsPartActive(configuration, RoutineTestProtocolPart.HeaderDateTime),
                IsPartActive(configuration, RoutineTestProtocolPart.CurrentUserId));

            return result;
        }

        /// <summary>
        /// Maps the test kind flags to a title key in the order sensitivity, repeatability,
        /// eccentricity, and the first true flag wins. With no flag set it throws
        /// NotImplementedException naming TestType. A new test kind therefore needs a branch here
        /// whenever the report is built without a HeaderFooter configuration.
        /// </summary>
        private static string GetReportTitle(RoutineTestResultReportDataAdapter adapter)
        {
            if (adapter.IsSensitivityTest)
            {
                return "{StripPrintoutSensitivityTestResult}";
            }

            if (adapter.IsRepeatabilityTest)
            {
                return GetRepeatabilityTestTitle(adapter);
            }

            if (adapter.IsEccentricityTest)
            {
                return "{StripPrintoutEccentricityTestResult}";
            }

            throw new NotImplementedException("Missing report title for test type '{0}'.".FormatInvariant(adapter.TestType));
        }

        /// <summary>
        /// Builds the test body. Powder dosing returns early with its own fixed layout and ignores
        /// the configurations and showCombinedWeightIds. Every other kind gets the shared blocks
        /// and then, by kind, the sensitivity steps, the repeatability measurements or the
        /// eccentricity steps.
        /// </summary>
        public IReportPart GetReportBody(bool isSubReport, bool showCombinedWeightIds)
        {
            // The two offsets shift outline levels. For a top-level report, headings move one
            // level up (-1) and body lines stay put (0). For a sub report, both move one level
            // down (+1). Example: a Header1 of level L prints at L-1 at top level and at L+1 in a
            // sub report.
            int outlineOffset = isSubReport ? 1 : 0;
            int header1Offset = isSubReport ? 1 : -1;

            // Checked before any section lookup, so the powder dosing body never reads the section
            // configurations.
            if (_adapter.IsPowderDosingTest)
            {
                return GetPowderDosingTestReportBody(isSubReport);
            }

            // All sections are looked up up front. Results is read only by the sensitivity,
            // repeatability and eccentricity branches further down.
            var testSummaryConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.TestSummary);
            var testDetailsConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.TestDetails);
            // Tare specification is the only section fetched with the optional lookup. Its block
            // prints only when some step HasTare and a part is active. It shows the first step
            // with a tare, and FirstOrDefault yields null when no step has one, which
            // GetTareSpecPart handles.
            var tareSpecConfiguration = GetOptionalConfiguration(_configurations, RoutineTestProtocolSection.TareSpecification);
            var testWeightConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.TestWeight);
            // The test weight and limits blocks below are also gated by the adapter's
            // IncludeTestWeight and IncludeLimits flags. The limits block here uses the
            // adapter-level warning and control values, and the test weight list is built without
            // a header separator.
            var limitsConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.TestLimits);
            var resultsConfiguration = GetConfiguration(_configurations, RoutineTestProtocolSection.Results);

            // ReportParts is built as a List so the kind-specific branches below can Add to it;
            // the arrays used elsewhere are fixed-size and would reject Add. For every non-powder
            // test, the five shared blocks print in this order ahead of whatever the branches
            // append.
            var mainReport =
                new Report
                {
                    ReportParts = new List<IReportPart>
                    {
                        GetTestSummaryReportPart(testSummaryConfiguration, header1Offset, outlineOffset),
                        GetDetailReportPart(testDetailsConfiguration, header1Offset, outlineOffset),
                        new Report(_adapter.WeightTestStepResultReportDataAdapters.Any(wtsr => wtsr.HasTare) && IsAnyPartOfSectionConfigurationActive(tareSpecConfiguration), GetTareSpecPart(tareSpecConfiguration, _areGroupTitlesActive, header1Offset, outlineOffset, RoutineTestResultReportDataAdapter.TareSpecHeader, _adapter.WeightTestStepResultReportDataAdapters.FirstOrDefault(wtsr => wtsr.HasTare))),
                        new Report(_adapter.IncludeTestWeight && IsAnyPartOfSectionConfigurationActive(testWeightConfiguration), GetTestWeightsPart(testWeightConfiguration, isSubReport, showCombinedWeightIds, false, header1Offset)),
                        new Report(_adapter.IncludeLimits && IsAnyPartOfSectionConfigurationActive(limitsConfiguration), GetLimitsPart(limitsConfiguration, _areGroupTitlesActive, header1Offset, outlineOffset, RoutineTestResultReportDataAdapter.LimitsHeader, _adapter.WarningLimitValue, _adapter.ControlLimitValue)),
                    },
                };

            // A sensitivity test adds one block per weight step: an optional test weight heading,
            // the step's test weights, the step's own limits, and the step results. These come
            // after the shared blocks, so the report can show the adapter-level limits and each
            // step's limits as well.
            if (_adapter.IsSensitivityTest)
            {
                // Must list exactly the result parts printed below, because it decides whether the
                // results sub-block appears at all. A part that is printed but missing here would
                // vanish whenever it is the only active one.
                var sensitivityTestResultParts = new[]
                {
                    RoutineTestProtocolPart.Weight,
                    RoutineTestProtocolPart.Deviation,
                    RoutineTestProtocolPart.State,
                    RoutineTestProtocolPart.LevelState,
                    RoutineTestProtocolPart.ZeroTare,
                };

                // Each step's test weights are listed without a gate of their own, and their
                // fields come from the TestWeight section flags. In the results, HasTare switches
                // the weight label to the net weight key and makes the ZeroTare part print the
                // tare weight instead of zero. The two ZeroTare lines have opposite conditions, so
                // at most one appears.
                mainReport.ReportParts.Add(
                    ReportList.Create(
                        _adapter.WeightTestStepResultReportDataAdapters,
                        weightTestStepResultReportDataAdapter =>
                        {
                            // The counter lives inside the per-step lambda, so it restarts at 0
                            // for each step. With the post-increment, the first weight of a step
                            // sees 0 and gets no SectionBreak1 line, and later weights see 1, 2,
                            // and so on and get one. Breaks therefore fall only between weights.
                            var testWeightCount = 0;
                            return new Report
                            {
                                ReportParts = new IReportPart[]
                                {
                                        new Report(_areGroupTitlesActive && IsAnyPartOfSectionConfigurationActive(testWeightConfiguration), new ReportLine(GetOutline(Outline.Header1, header1Offset), weightTestStepResultReportDataAdapter.TestWeightHeader)),
                                        ReportList.Create(
                                            weightTestStepResultReportDataAdapter.TestWeightReportDataAdapters,
                                            testWeightReportDataAdapter =>
                                            {
                                                var report = new Report();
                                                report.ReportParts = new IReportPart[]
                                                {
                                                    new Report((testWeightCount++) != 0, new ReportLine(Outline.SectionBreak1, string.Empty)),
                                                    new TestWeightReport(testWeightReportDataAdapter, isSubReport, false, showCombinedWeightIds, ConvertToTestWeightReportParts(testWeightConfiguration)),
                                                };

                                                return report;
                                            }),

                                        new Report(
                                            IsAnyPartOfSectionConfigurationActive(limitsConfiguration),
                                            GetLimitsPart(
                                                limitsConfiguration,
                                                _areGroupTitlesActive,
                                                header1Offset,
                                                outlineOffset,
                                                weightTestStepResultReportDataAdapter.LimitsHeader,
                                                weightTestStepResultReportDataAdapter.WarningLimitValue,
                                                weightTestStepResultReportDataAdapter.ControlLimitValue)),
                                        new Report(
                                            IsAnyGivenPartOfSectionConfigurationActive(resultsConfiguration, sensitivityTestResultParts),
                                            new Report(
                                                _areGroupTitlesActive,
                                                new ReportLine(
                                                    GetOutline(Outline.Header1, header1Offset),
                                                    weightTestStepResultReportDataAdapter.ResultHeader)),
                                            new Report(
                                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.Weight),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    weightTestStepResultReportDataAdapter.HasTare ? "{StripPrintoutRoutineTestStepNetWeight}" : "{StripPrintoutRoutineTestStepWeight}",
                                                    weightTestStepResultReportDataAdapter.Weight)),
                                            new Report(
                                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.Deviation),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    "{StripPrintoutRoutineTestStepWeightDeviation}",
                                                    weightTestStepResultReportDataAdapter.Deviation)),
                                            new Report(
                                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.State),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    "{StripPrintoutRoutineTestStepStatus}",
                                                    weightTestStepResultReportDataAdapter.Status)),
                                            new Report(
                                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.LevelState),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    "{StripPrintoutRoutineTestStepLevelState}",
                                                    weightTestStepResultReportDataAdapter.LevelState)),
                                            new Report(
                                                !weightTestStepResultReportDataAdapter.HasTare && IsPartActive(resultsConfiguration, RoutineTestProtocolPart.ZeroTare),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    "{StripPrintoutRoutineTestStepZero}",
                                                    weightTestStepResultReportDataAdapter.Zero)),
                                            new Report(
                                                weightTestStepResultReportDataAdapter.HasTare && IsPartActive(resultsConfiguration, RoutineTestProtocolPart.ZeroTare),
                                                new ReportLine(
                                                    GetOutline(Outline.Body1, outlineOffset),
                                                    "{StripPrintoutRoutineTestStepTareWeight}",
                                                    weightTestStepResultReportDataAdapter.TareWeight))),
                                },
                            };
                        }));
            }

            // Names the four result parts that both repeatability measurement builders print. The
            // branch below adds measurements only when at least one of them is active.
            var usedPartsInRepeatabilityTest = GetUsedResultProtocolPartsForRepeatablityTest();

            // A repeatability test with none of those four parts active adds nothing here unless
            // IsEccentricityTest is also true. A sub report gets a heading per step, while a
            // top-level report gets one Measurements heading and labels that carry result ids.
            if (_adapter.IsRepeatabilityTest && IsAnyGivenPartOfSectionConfigurationActive(resultsConfiguration, usedPartsInRepeatabilityTest))
            {
                mainReport.ReportParts.Add(
                    isSubReport
                        ? GetMeasurementsReportForRepeatablityTestAsSubReport(
                            resultsConfiguration,
                            header1Offset,
                            outlineOffset)
                        : GetMeasurementsReportForRepeatablityTest(
                            resultsConfiguration,
                            header1Offset,
                            outlineOffset));
            }
            else if (_adapter.IsEccentricityTest)
            {
                // The first step is printed apart from the rest: it reports weight and deviation,
                // while the later steps report centre deviation. The order of these two calls is
                // the print order.
                AddEccentricityFirstStepResultPart(resultsConfiguration, mainReport, header1Offset, outlineOffset);
                AddEccentricityRemainingStepsResultParts(resultsConfiguration, mainReport, header1Offset, outlineOffset);

                // Only the eccentricity body is finalized with a separating line in this method.
                // The cast throws InvalidCastException if FinalizeBodyWithSeparatingLine returns
                // anything other than a Report.
                mainReport = (Report)FinalizeBodyWithSeparatingLine(mainReport);
            }
            
            return mainReport;
        }

        /// <summary>
        /// The summary block is gated as a whole by any TestSummary part being active. Inside it,
        /// the heading depends only on the group title flag. Standard deviation also needs
        /// IsRepeatabilityTest, so it is left out whenever that flag is false, even with the part
        /// active.
        /// </summary>
        private Report GetTestSummaryReportPart(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> testSummaryConfiguration,
            int header1Offset,
            int outlineOffset)
        {
            return new Report(
                        IsAnyPartOfSectionConfigurationActive(testSummaryConfiguration),
                        new Report(
                            _areGroupTitlesActive,
                            new ReportLine(
                                GetOutline(Outline.Header1, header1Offset),
                                "{StripPrintoutRoutineTestSummaryHeader}")),
                        new Report(
                            IsPartActive(testSummaryConfiguration, RoutineTestProtocolPart.TestType),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestType}",
                                _adapter.TestType)),
                        new Report(
                            IsPartActive(testSummaryConfiguration, RoutineTestProtocolPart.TestName),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestName}",
                                _adapter.Name)),
                        new Report(
                            IsPartActive(testSummaryConfiguration, RoutineTestProtocolPart.TestResult),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestResult}",
                                _adapter.TestResult)),
                        new Report(
                            _adapter.IsRepeatabilityTest && IsPartActive(testSummaryConfiguration, RoutineTestProtocolPart.StandardDeviation),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestStandardDeviation}",
                                _adapter.StandardDeviation)));
        }

        /// <summary>
        /// The details block is gated like the summary, by any TestDetails part being active.
        /// Preparation instructions also need the adapter's ShowPreparationInstruction, so an
        /// active part alone does not print them. Every other item follows its own part flag only.
        /// </summary>
        private Report GetDetailReportPart(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> testDetailsConfiguration,
            int header1Offset,
            int outlineOffset)
        {
            return new Report(
                        IsAnyPartOfSectionConfigurationActive(testDetailsConfiguration),
                        new Report(
                            _areGroupTitlesActive,
                            new ReportLine(
                                GetOutline(Outline.Header1, header1Offset),
                                "{StripPrintoutRoutineTestDetailsHeader}")),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.TestTrigger),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestTrigger}",
                                _adapter.Trigger)),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.LevelingAtStart),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestLevelingAtTestStart}",
                                _adapter.LevelingAtStartTest)),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.Temperature),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestTemperature}",
                                _adapter.Temperature)),
                        new Report(
                            _adapter.ShowPreparationInstruction && IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.PreparationInstructions),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestPreparationInstruction}",
                                _adapter.PreparationInstruction)),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.TestStartDateTime),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestFrom}",
                                _adapter.From)),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.TestEndDateTime),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestTo}",
                                _adapter.To)),
                        new Report(
                            IsPartActive(testDetailsConfiguration, RoutineTestProtocolPart.TestExecutorUserId),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestUserId}",
                                _adapter.UserId)));
        }

        /// <summary>
        /// Returns a new array on each call. Keep it in step with the parts read by both
        /// repeatability measurement builders. Deviation is not among them, so a Results
        /// configuration with only Deviation active gives a repeatability test no measurements.
        /// </summary>
        private static RoutineTestProtocolPart[] GetUsedResultProtocolPartsForRepeatablityTest()
        {
            return new[]
            {
                RoutineTestProtocolPart.Weight,
                RoutineTestProtocolPart.State,
                RoutineTestProtocolPart.LevelState,
                RoutineTestProtocolPart.ZeroTare,
            };
        }

        /// <summary>
        /// Builds the adapter-level test weight list: an optional heading, then one
        /// TestWeightReport per entry of TestWeightReportDataAdapters, each wrapped in its own
        /// Report. Only the heading uses header1Offset; TestWeightReport receives isSubReport
        /// instead of an offset. The configuration is converted to flags inside the lambda, once
        /// per entry.
        /// </summary>
        private IReportPart[] GetTestWeightsPart(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            bool isSubReport,
            bool showCombinedWeightIds,
            bool showHeaderSeparator,
            int header1Offset)
        {
            return new IReportPart[]
            {
                new Report(
                    _areGroupTitlesActive,
                    new ReportLine(
                        GetOutline(Outline.Header1, header1Offset),
                        "{StripPrintoutRoutineTestTestWeightHeader}")),
                ReportList.Create(
                    _adapter.TestWeightReportDataAdapters,
                    testWeightReportDataAdapter =>
                    {
                        var report = new Report();
                        report.ReportParts = new IReportPart[]
                        {
                            new TestWeightReport(testWeightReportDataAdapter, isSubReport, showHeaderSeparator, showCombinedWeightIds, ConvertToTestWeightReportParts(configuration)),
                        };

                        return report;
                    }),
            };
        }

        /// <summary>
        /// ORs the flag of each active part into one TestWeightReportParts value. Example: active
        /// TestWeightId and NominalWeight give TestWeightId | NominalWeight, and an empty
        /// ActiveParts gives None, which selects no fields. Any active part outside the mapping
        /// makes GetTestWeightReportPart throw, so this configuration must hold only test weight
        /// parts.
        /// </summary>
        private static TestWeightReportParts ConvertToTestWeightReportParts(IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration)
        {
            // if the part is not selectable we don't want to use the configuration, we want to display it always.
            if (configuration == null)
            {
                return TestWeightReportParts.All;
            }

            // Starting from None means the result holds exactly the mapped active parts and
            // nothing else.
            var testWeightReportParts = TestWeightReportParts.None;
            foreach (var protocolPart in configuration.ActiveParts)
            {
                testWeightReportParts |= GetTestWeightReportPart(protocolPart);
            }

            return testWeightReportParts;
        }

        /// <summary>
        /// Maps the 14 test weight protocol parts one to one onto flags of the same name. Any other
        /// part, including a result or limit part, throws NotSupportedException naming the enum
        /// type and value. A new test weight part needs a case here.
        /// </summary>
        private static TestWeightReportParts GetTestWeightReportPart(RoutineTestProtocolPart protocolPart)
        {
            switch (protocolPart)
            {
                case RoutineTestProtocolPart.TestWeightId:
                    return TestWeightReportParts.TestWeightId;
                case RoutineTestProtocolPart.WeightClass:
                    return TestWeightReportParts.WeightClass;
                case RoutineTestProtocolPart.NominalWeight:
                    return TestWeightReportParts.NominalWeight;
                case RoutineTestProtocolPart.DosingHeadType:
                    return TestWeightReportParts.DosingHeadType;
                case RoutineTestProtocolPart.DosingHeadId:
                    return TestWeightReportParts.DosingHeadId;
                case RoutineTestProtocolPart.ActualWeight:
                    return TestWeightReportParts.ActualWeight;
                case RoutineTestProtocolPart.WeightSetId:
                    return TestWeightReportParts.WeightSetId;
                case RoutineTestProtocolPart.CertificateId:
                    return TestWeightReportParts.CertificateId;
                case RoutineTestProtocolPart.CertificateDate:
                    return TestWeightReportParts.CertificateDate;
                case RoutineTestProtocolPart.NextCalibrationDate:
                    return TestWeightReportParts.NextCalibrationDate;
                case RoutineTestProtocolPart.WeightType:
                    return TestWeightReportParts.WeightType;
                case RoutineTestProtocolPart.CombinedMinimumWeightClass:
                    return TestWeightReportParts.CombinedMinimumWeightClass;
                case RoutineTestProtocolPart.CombinedUsedNominalWeights:
                    return TestWeightReportParts.CombinedUsedNominalWeights;
                case RoutineTestProtocolPart.CombinedUsedActualWeights:
                    return TestWeightReportParts.CombinedUsedActualWeights;
                default:
                    var message = "Mapping for {0}.{1} is not supported.".FormatInvariant(typeof(RoutineTestProtocolPart).Name, protocolPart);
                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Adds the first step's result block only when at least one step exists and one of the
        /// five listed parts is active. The Any() check comes first and &amp;&amp; stops there, so
        /// the [0] accesses are never reached on an empty list. Unlike the other result blocks,
        /// this one ignores HasTare: the label is always the plain weight key, and ZeroTare always
        /// prints Zero.
        /// </summary>
        private void AddEccentricityFirstStepResultPart(IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> resultsConfiguration, Report result, int header1Offset, int outlineOffset)
        {
            var testStepResultPartsForFirstStep = new[]
            {
                RoutineTestProtocolPart.Weight,
                RoutineTestProtocolPart.Deviation,
                RoutineTestProtocolPart.State,
                RoutineTestProtocolPart.LevelState,
                RoutineTestProtocolPart.ZeroTare,
            };

            // The five parts listed above must match the lines printed below. A printed part
            // missing from the list could be active and still not print when it is the only active
            // one.
            if (_adapter.WeightTestStepResultReportDataAdapters.Any() && IsAnyGivenPartOfSectionConfigurationActive(resultsConfiguration, testStepResultPartsForFirstStep))
            {
                result.ReportParts.Add(
                    new Report
                    {
                        ReportParts = new IReportPart[]
                        {
                            new Report(
                                _areGroupTitlesActive,
                                new ReportLine(
                                    GetOutline(Outline.Header1, header1Offset),
                                    _adapter.WeightTestStepResultReportDataAdapters[0].ResultHeader)),
                            new Report(
                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.Weight),
                                new ReportLine(
                                    GetOutline(Outline.Body1, outlineOffset),
                                    "{StripPrintoutRoutineTestStepWeight}",
                                    _adapter.WeightTestStepResultReportDataAdapters[0].Weight)),
                            new Report(
                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.Deviation),
                                new ReportLine(
                                    GetOutline(Outline.Body1, outlineOffset),
                                    "{StripPrintoutRoutineTestStepWeightDeviation}",
                                    _adapter.WeightTestStepResultReportDataAdapters[0].Deviation)),
                            new Report(
                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.State),
                                new ReportLine(
                                    GetOutline(Outline.Body1, outlineOffset),
                                    "{StripPrintoutRoutineTestStepStatus}",
                                    _adapter.WeightTestStepResultReportDataAdapters[0].Status)),
                            new Report(
                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.LevelState),
                                new ReportLine(
                                    GetOutline(Outline.Body1, outlineOffset),
                                    "{StripPrintoutRoutineTestStepLevelState}",
                                    _adapter.WeightTestStepResultReportDataAdapters[0].LevelState)),
                            new Report(
                                IsPartActive(resultsConfiguration, RoutineTestProtocolPart.ZeroTare),
                                new ReportLine(
                                    GetOutline(Outline.Body1, outlineOffset),
                                    "{StripPrintoutRoutineTestStepZero}",
                                    _adapter.WeightTestStepResultReportDataAdapters[0].Zero)),
                        },
                    });
            }
        }

        /// <summary>
        /// Lists the steps after the first, each with its own heading and up to three lines.
        /// Skip(1) yields nothing for zero or one steps, so only the gate on the three listed parts
        /// decides whether the list is added. The CenterDeviation part prints the step's Deviation
        /// value under the centre deviation label.
        /// </summary>
        private void AddEccentricityRemainingStepsResultParts(IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> resultsConfiguration, Report result, int header1Offset, int outlineOffset)
        {
            var testStepResultPartsForRemainingSteps = new[]
            {
                RoutineTestProtocolPart.CenterDeviation,
                RoutineTestProtocolPart.State,
                RoutineTestProtocolPart.LevelState,
            };

            if (IsAnyGivenPartOfSectionConfigurationActive(resultsConfiguration, testStepResultPartsForRemainingSteps))
            {
                result.ReportParts.Add(
                    ReportList.Create(
                        _adapter.WeightTestStepResultReportDataAdapters.Skip(1),
                        weightTestStepResultReportDataAdapter => new Report
                        {
                            ReportParts = new IReportPart[]
                            {
                                new Report(
                                    _areGroupTitlesActive,
                                    new ReportLine(
                                        GetOutline(Outline.Header1, header1Offset),
                                        weightTestStepResultReportDataAdapter.ResultHeader)),
                                new Report(
                                    IsPartActive(resultsConfiguration, RoutineTestProtocolPart.CenterDeviation),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepCenterWeightDeviation}",
                                        weightTestStepResultReportDataAdapter.Deviation)),
                                new Report(
                                    IsPartActive(resultsConfiguration, RoutineTestProtocolPart.State),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepStatus}",
                                        weightTestStepResultReportDataAdapter.Status)),
                                new Report(
                                    IsPartActive(resultsConfiguration, RoutineTestProtocolPart.LevelState),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepLevelState}",
                                        weightTestStepResultReportDataAdapter.LevelState)),
                            },
                        }));
            }
        }

        /// <summary>
        /// Fixed layout with no configuration checks: a summary heading with three lines, then the
        /// statistics, dosing head and target limit groups, then the measurements. The groups are
        /// gated by IsPowderDosingTest, which is always true when GetReportBody calls this. A
        /// direct call for another kind prints only the summary and the measurements.
        /// </summary>
        public IReportPart GetPowderDosingTestReportBody(bool subReport)
        {
            var outlineOffset = subReport ? 1 : 0;
            var header1Offset = subReport ? 1 : -1;

            // ReportParts is a List so the measurements can be appended at the end. The tolerance
            // label is the only one translated here: Translate runs on the key and ± is prefixed,
            // so a translation such as Tolerance becomes ±Tolerance. Every other label is passed
            // as the key itself.
            var report = new Report
            {
                ReportParts = new List<IReportPart>
                {
                    new ReportLine(GetOutline(Outline.Header1, header1Offset), "{StripPrintoutRoutineTestSummaryHeader}"),
                    new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutRoutineTestType}", _adapter.TestType),
                    new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutRoutineTestName}", _adapter.Name),
                    new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutRoutineTestResult}", _adapter.TestResult),

                    new Report(_adapter.IsPowderDosingTest)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(GetOutline(Outline.Header1, header1Offset), "{StripPrintoutPowderDosingTestStatisticsHeader}"),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStatisticsCount}", _adapter.PowderTestRepetitionCount),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStatisticsMinimum}", _adapter.PowderTestMinimum),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStatisticsMaximum}", _adapter.PowderTestMaximum),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStatisticsAverage}", _adapter.PowderTestAverage),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStatisticsStandardDeviation}", _adapter.PowderTestStandardDeviation),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutMethodSettingsProtocolAverageDosingTime}", _adapter.PowderTestAverageTimeInS),
                        },
                    },

                    new Report(_adapter.IsPowderDosingTest)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(GetOutline(Outline.Header1, header1Offset), "{StripPrintoutPowderDosingTestDosingHeadHeader}"),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestDosingHeadType}", _adapter.PowderTestDosingHeadType),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestDosingHeadId}", _adapter.PowderTestDosingHeadId),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestDosingHeadSubstance}", _adapter.PowderTestSubstance),
                        },
                    },

                    new Report(_adapter.IsPowderDosingTest)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(GetOutline(Outline.Header1, header1Offset), "{StripPrintoutPowderDosingTestTargetLimitsHeader}"),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestTargetLimitsTarget}", _adapter.PowderTestTargetWeight),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), StringHelper.Format("±{0}", "{StripPrintoutPowderDosingTestTargetLimitsTolerance}".Translate()), _adapter.PowderTestTolerance),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestTargetLimitsStandardDeviationLimit}", _adapter.PowderTestStandardDeviationLimit),
                            new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestTargetLimitsDosingTimeLimit}", _adapter.PowderTestDosingTimeLimitInS),
                        },
                    },
                },
            };

            // Appended after the initializer, so the measurements always print last, below the
            // target limits.
            report.ReportParts.Add(GetMeasurementsReportForPowderDosingTest(header1Offset, outlineOffset));

            return report;
        }

        /// <summary>
        /// Numbers the powder dosing steps. The index is local to this call and is bumped in the
        /// lambda before the label is built, so the first step is labelled with the translated net
        /// weight text and 1, the second with 2, and so on. Each step prints its weight and dosing
        /// duration with no configuration gate.
        /// </summary>
        private IReport GetMeasurementsReportForPowderDosingTest(int header1Offset, int outlineOffset)
        {
            var index = 0;

            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(GetOutline(Outline.Header1, header1Offset), "{StripPrintoutRoutineTestMeasurementsHeader}"),
                    ReportList.Create(
                        _adapter.PowderDosingTestStepResultReportDataAdapters,
                        adapter =>
                        {
                            // The increment comes before the label is formatted, so numbering
                            // starts at 1 rather than 0.
                            index++;
                            return new Report
                            {
                                ReportParts = new IReportPart[]
                                {
                                    new ReportLine(GetOutline(Outline.Body1, outlineOffset), StringHelper.Format("{0} {1}", "{StripPrintoutRoutineTestStepNetWeight}".Translate(), index), adapter.Weight),
                                    new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutPowderDosingTestStepDosingTime}", adapter.DosingDurationInS),
                                },
                            };
                        }),
                },
            };
        }

        /// <summary>
        /// Sub report variant of the repeatability measurements. It has no shared Measurements
        /// heading; instead each step has its own ResultHeader heading gated by the group title
        /// flag, and the labels are the plain weight or net weight keys. HasTare picks the net
        /// label and swaps the ZeroTare line from Zero to TareWeight.
        /// </summary>
        private IReport GetMeasurementsReportForRepeatablityTestAsSubReport(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            int header1Offset,
            int outlineOffset)
        {
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    ReportList.Create(
                        _adapter.WeightTestStepResultReportDataAdapters,
                        weightTestStepResultReportDataAdapter => new Report
                        {
                            ReportParts = new IReportPart[]
                            {
                                new Report(
                                    _areGroupTitlesActive,
                                    new ReportLine(
                                        GetOutline(Outline.Header1, header1Offset),
                                        weightTestStepResultReportDataAdapter.ResultHeader)),
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.Weight),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        weightTestStepResultReportDataAdapter.HasTare ? "{StripPrintoutRoutineTestStepNetWeight}" : "{StripPrintoutRoutineTestStepWeight}",
                                        weightTestStepResultReportDataAdapter.Weight)),
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.State),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepStatus}",
                                        weightTestStepResultReportDataAdapter.Status)),
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.LevelState),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepLevelState}",
                                        weightTestStepResultReportDataAdapter.LevelState)),
                                new Report(
                                    !weightTestStepResultReportDataAdapter.HasTare && IsPartActive(configuration, RoutineTestProtocolPart.ZeroTare),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepZero}",
                                        weightTestStepResultReportDataAdapter.Zero)),
                                new Report(
                                    weightTestStepResultReportDataAdapter.HasTare && IsPartActive(configuration, RoutineTestProtocolPart.ZeroTare),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepTareWeight}",
                                        weightTestStepResultReportDataAdapter.TareWeight)),
                            },
                        }),
                },
            };
        }

        /// <summary>
        /// Top-level variant: one Measurements heading gated by the group title flag. Each step's
        /// weight line carries the adapter's WeightLabelWithResultId, or NetLabelWithResultId when
        /// HasTare, so steps are told apart by the label rather than by a heading. State, level
        /// state and the Zero/TareWeight choice follow the same rules as the sub report variant.
        /// </summary>
        private IReport GetMeasurementsReportForRepeatablityTest(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            int header1Offset,
            int outlineOffset)
        {
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(
                        _areGroupTitlesActive,
                        new ReportLine(
                            GetOutline(Outline.Header1, header1Offset),
                            "{StripPrintoutRoutineTestMeasurementsHeader}")),
                    ReportList.Create(
                        _adapter.WeightTestStepResultReportDataAdapters,
                        weightTestStepResultReportDataAdapter => new Report
                        {
                            ReportParts = new IReportPart[]
                            {
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.Weight),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        weightTestStepResultReportDataAdapter.HasTare
                                            ? weightTestStepResultReportDataAdapter.NetLabelWithResultId
                                            : weightTestStepResultReportDataAdapter.WeightLabelWithResultId,
                                        weightTestStepResultReportDataAdapter.Weight)),
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.State),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepStatus}",
                                        weightTestStepResultReportDataAdapter.Status)),
                                new Report(
                                    IsPartActive(configuration, RoutineTestProtocolPart.LevelState),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepLevelState}",
                                        weightTestStepResultReportDataAdapter.LevelState)),
                                new Report(
                                    !weightTestStepResultReportDataAdapter.HasTare && IsPartActive(configuration, RoutineTestProtocolPart.ZeroTare),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepZero}",
                                        weightTestStepResultReportDataAdapter.Zero)),
                                new Report(
                                    weightTestStepResultReportDataAdapter.HasTare && IsPartActive(configuration, RoutineTestProtocolPart.ZeroTare),
                                    new ReportLine(
                                        GetOutline(Outline.Body1, outlineOffset),
                                        "{StripPrintoutRoutineTestStepTareWeight}",
                                        weightTestStepResultReportDataAdapter.TareWeight)),
                            },
                        }),
                },
            };
        }

        /// <summary>
        /// Shared by the adapter-level limits and each sensitivity step's limits, which is why the
        /// heading text and values are parameters. It has no section gate of its own, so callers
        /// wrap it with IsAnyPartOfSectionConfigurationActive. The ControlLimit part is printed
        /// under the error limit label.
        /// </summary>
        private static IReportPart[] GetLimitsPart(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            bool areGroupTitlesActive,
            int header1Offset,
            int outlineOffset,
            string limitsHeader,
            string warningLimitValue,
            string controlLimitValue)
        {
            return new IReportPart[]
            {
                new Report(
                    areGroupTitlesActive,
                    new ReportLine(
                        GetOutline(Outline.Header1, header1Offset),
                        limitsHeader)),
                new Report(
                    IsPartActive(configuration, RoutineTestProtocolPart.WarningLimit),
                    new ReportLine(
                        GetOutline(Outline.Body1, outlineOffset),
                        "{StripPrintoutRoutineTestWarningLimit}",
                        warningLimitValue)),
                new Report(
                    IsPartActive(configuration, RoutineTestProtocolPart.ControlLimit),
                    new ReportLine(
                        GetOutline(Outline.Body1, outlineOffset),
                        "{StripPrintoutRoutineTestErrorLimit}",
                        controlLimitValue)),
            };
        }

        /// <summary>
        /// The outer gate hides the whole block when no step with a tare was found. Every part is
        /// still constructed as an argument, though, so the null checks on the step adapter keep
        /// construction from dereferencing null, and the empty strings fill the lines only while
        /// the block is hidden.
        /// </summary>
        private static IReportPart[] GetTareSpecPart(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            bool areGroupTitlesActive,
            int header1Offset,
            int outlineOffset,
            string tareSpecHeader,
            WeightTestStepResultReportDataAdapter weightTestStepResultReportDataAdapter)
        {
            return new IReportPart[]
            {
                new Report(weightTestStepResultReportDataAdapter != null)
                {
                    ReportParts = new IReportPart[]
                    {
                        new Report(
                            areGroupTitlesActive,
                            new ReportLine(
                                GetOutline(Outline.Header1, header1Offset),
                                tareSpecHeader)),
                        new Report(
                            IsPartActive(configuration, RoutineTestProtocolPart.TareName),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestStepTareName}",
                                (weightTestStepResultReportDataAdapter != null) ? weightTestStepResultReportDataAdapter.TareName : string.Empty)),
                        new Report(
                            IsPartActive(configuration, RoutineTestProtocolPart.MinTareWeight),
                            new ReportLine(
                                GetOutline(Outline.Body1, outlineOffset),
                                "{StripPrintoutRoutineTestStepMinTare}",
                                (weightTestStepResultReportDataAdapter != null) ? weightTestStepResultReportDataAdapter.MinTare : string.Empty)),
                    },
                },
            };
        }

        /// <summary>
        /// Adds the offset to the level of the outline it receives and returns that outline. It is
        /// called with Outline.Header1 or Outline.Body1 and the offsets from GetReportBody.
        /// Example: an offset of -1 turns a Header1 of level L into L-1 for a top-level report.
        /// </summary>
        private static Outline GetOutline(Outline outline, int outlineOffset)
        {
            outline.Level += outlineOffset;
            return outline;
        }

        /// <summary>
        /// An active Signature part selects the template footer with a signature field; otherwise
        /// the plain footer is used.
        /// </summary>
        private static IReportPart GetFooter(IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration)
        {
            if (IsPartActive(configuration, RoutineTestProtocolPart.Signature))
            {
                return ReportTemplate.GetReportFooterWithSignatureField();
            }

            return ReportTemplate.GetReportFooter();
        }

        #region helper

        /// <summary>
        /// Fixes the helper's generic arguments to the routine test section and part enums. The
        /// constructor and GetReportBody look up every section through this wrapper or the two
        /// below.
        /// </summary>
        private static IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> GetConfiguration(List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurationList, RoutineTestProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>(configurationList, section);
        }

        /// <summary>
        /// Used only for the TareSpecification section; every other section goes through
        /// GetConfiguration or GetConfigurationWithTitle.
        /// </summary>
        private static IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> GetOptionalConfiguration(List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurationList, RoutineTestProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetOptionalConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>(configurationList, section);
        }

        /// <summary>
        /// Used only for the HeaderFooter section, whose title and part flags feed the header, the
        /// separating line setting and the footer.
        /// </summary>
        private static IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart> GetConfigurationWithTitle(List<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurationList, RoutineTestProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>(configurationList, section);
        }

        /// <summary>
        /// All three predicate wrappers pass true as the helper's last argument. Changing that
        /// value here changes every visibility decision in the report, including those made for
        /// configurations that may be null.
        /// </summary>
        private static bool IsPartActive(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            RoutineTestProtocolPart part)
        {
            return ProtocolConfigurationReportHelper
                .IsPartActive(configuration, part, true);
        }

        /// <summary>
        /// Gates whole blocks (summary, details, balance, tare, test weights, limits) on any part
        /// of the section being active.
        /// </summary>
        private static bool IsAnyPartOfSectionConfigurationActive(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration)
        {
            return ProtocolConfigurationReportHelper
                .IsAnyPartOfSectionConfigurationActive(configuration, true);
        }

        /// <summary>
        /// Used for result blocks, which test only the parts they actually print rather than the
        /// whole Results section.
        /// </summary>
        private static bool IsAnyGivenPartOfSectionConfigurationActive(
            IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration,
            RoutineTestProtocolPart[] partsToInclude)
        {
            return ProtocolConfigurationReportHelper
                .IsAnyGivenPartOfSectionConfigurationActive(configuration, partsToInclude, true);
        }

        #endregion
    }
}
