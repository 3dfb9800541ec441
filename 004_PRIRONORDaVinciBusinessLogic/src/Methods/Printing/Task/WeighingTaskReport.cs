/*
 * Builds the printed protocol of a finished weighing task as a tree of nested Report parts, driven
 * by per-section protocol configurations and a WeighingTaskReportDataAdapter that supplies the
 * values. The constructor looks up the HeaderFooter, Balance, Quality and Task configurations
 * once, then asks one static builder per section for its subtree in printed order: header,
 * balance, quality, task, items, footer. Each part is wrapped in a Report whose Boolean argument
 * switches that subtree on or off, so configuration flags and adapter availability flags decide
 * what prints without branching around the tree. The adapter is tested at run time against the
 * SQC, automated dosing and solution adapter types, which adds time-span, dosing-head and
 * sample-position parts. Most section builders finish through
 * FinalizeBodyWithSeparatingLineAndGroupTitle, which drops empty sections and adds an optional
 * group title and a trailing section break.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Report on weighing task, making use of data obtained from <see cref="WeighingTaskReportDataAdapter"/>
    /// to generate a parameterized report.
    /// </summary>
    public class WeighingTaskReport : Report
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingTaskReport" /> class.
        /// </summary>
        /// <param name="configurations">The configurations.</param>
        /// <param name="adapter">An adapter with weighing task data.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public WeighingTaskReport(
            IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            WeighingTaskReportDataAdapter adapter)
        {
            // ToList materializes the configurations once, so the four lookups below and the later
            // item lookups in GetWeighingItemsBody scan the same list instead of enumerating the
            // caller's sequence again.
            var configurationList = configurations.ThrowIfNull("configuration").ToList();
            // Only the HeaderFooter section is fetched through the "WithTitle" variant, because
            // GetHeader needs its ProtocolTitle. Every lookup goes through Single, so a section
            // that is missing or listed twice throws InvalidOperationException while the report is
            // being built.
            var sectionConfigurationHeaderFooter = WeighingTaskReport.GetConfigurationWithTitle<MethodProtocolPart>(
                configurationList,
                MethodProtocolSection.HeaderFooter);
            // Balance and Quality share the MethodProtocolPart enum with HeaderFooter, while Task
            // uses MethodProtocolPartTask; a configuration stored with a different part type fails
            // at the cast inside GetConfiguration with InvalidCastException.
            var sectionConfigurationBalance = WeighingTaskReport.GetConfiguration<MethodProtocolPart>(
                configurationList,
                MethodProtocolSection.Balance);
            var sectionConfigurationQuality = WeighingTaskReport.GetConfiguration<MethodProtocolPart>(
                configurationList,
                MethodProtocolSection.Quality);
            var sectionConfigurationTask = WeighingTaskReport.GetConfiguration<MethodProtocolPartTask>(
                configurationList,
                MethodProtocolSection.Task);

            // The group-title flag is read once from the HeaderFooter section and passed to the
            // balance, quality, task and item builders, so a single switch controls every section
            // heading such as "balance" or "quality".
            var areGroupTitlesActive = sectionConfigurationHeaderFooter.IsPartActive(MethodProtocolPart.GroupTitles);
            // SuppressSeparatingLines is a property of the report itself, set from configuration
            // before ReportParts is filled.
            this.SuppressSeparatingLines = sectionConfigurationHeaderFooter.IsPartActive(MethodProtocolPart.SuppressSeparatingLines);

            // The array order is the printed order. GetFooter returns either the signature footer
            // or a closing EndOfReport1 line, never both, so the tree ends correctly whichever
            // footer setting is active.
            this.ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.EndOfReport1, string.Empty),
                   
                    // insert information about customer, protocol title and paging at the very beginning of 
                    // the report.
                    WeighingTaskReport.GetHeader(adapter, sectionConfigurationHeaderFooter),

                    // information about the balance used in the weighing task
                    WeighingTaskReport.GetBalanceBody(sectionConfigurationBalance, areGroupTitlesActive),

                    // information about tolerances, calibration 
                    WeighingTaskReport.GetQualityBody(adapter, sectionConfigurationQuality, areGroupTitlesActive),

                    // Method identifier, task identifiers, task specific information rounds the info
                    // about the task performed
                    WeighingTaskReport.GetTaskBody(adapter, sectionConfigurationTask, areGroupTitlesActive),

                    // finally all about the items, starting with the method name 
                    WeighingTaskReport.GetWeighingItemsBody(adapter, configurationList, areGroupTitlesActive),

                    // When there is no user footer we need a ReportEndOfLine as a last line
                    // of the body, otherwise the report ends with a series ReportLine outline which
                    // leads to uncatchable exception later.
                    WeighingTaskReport.GetFooter(sectionConfigurationHeaderFooter)
                };

            // Align receives the finished report, so it has to run after ReportParts is assigned;
            // moving it earlier would hand it a report with no parts.
            ReportLineAlignedWeight.Align(this);
        }

        /// <summary>
        /// Finalizes the body with a separating ReportLine after the title with all elements in
        /// the report body section.
        /// </summary>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <param name="reportBody">The report body with the content.</param>
        /// <param name="title">The title which shows up above the body.</param>
        /// <param name="headerOutline">The outline of the title string.</param>
        /// <returns>A report</returns>
        public static IReport FinalizeBodyWithSeparatingLineAndGroupTitle(
            bool areGroupTitlesActive,
            IReport reportBody, 
            string title, 
            Outline headerOutline
        )
        {
            // An empty body yields EmptyReport with no group title and no section break, so
            // switched-off sections leave no stray headings or blank separators in the printout.
            if (Report.CheckIsEmptyReport(reportBody))
            {
                // Callers put this value straight into their part arrays, so returning the shared
                // EmptyReport is enough to make the section vanish from the tree.
                return Report.EmptyReport;
            }

            // The result has three parts in order: a title sub-report whose switch is
            // areGroupTitlesActive, the unchanged body, and a SectionBreak1 line. If
            // areGroupTitlesActive is false, only the body and the break print.
            var ret = new Report
                {
                    ReportParts = new IReportPart[]
                        {   
                            new Report(
                                areGroupTitlesActive)
                            {
                                // The title string is passed as it comes; the callers in this
                                // class pass either a "{...}" localization key or a title already
                                // built from adapter data, as GetWeighingItemTitle does.
                                ReportParts = new IReportPart[]
                                { 
                                    new ReportLine(headerOutline, title),
                                }
                            },
                            
                            reportBody,
                            new ReportLine(Outline.SectionBreak1, string.Empty)
                        }
                };
            // Because this method is public and static, any section builder can reuse the same
            // title-plus-break layout; here the quality, task, dosing-head and item sections use
            // it.
            return ret;
        }

        /// <summary> Formats and adds information
        /// about customer, protocol title and paging at the very beginning
        /// of the report.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReport GetHeader(
            WeighingTaskReportDataAdapter adapter,
            IProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart> configuration)
        {
            // The header template gets the protocol title plus three independent switches: header
            // block, header date and user id. The adapter is passed whole so the template can read
            // customer and paging data from it.
            var header = ReportTemplate.GetHeaderInfo(
                configuration.ProtocolTitle,
                adapter,
                configuration.IsPartActive(MethodProtocolPart.Header),
                configuration.IsPartActive(MethodProtocolPart.HeaderDate),
                configuration.IsPartActive(MethodProtocolPart.UserId));
            // The header has no group title, so it is closed with the base class helper that
            // appends only a separating line, not with
            // FinalizeBodyWithSeparatingLineAndGroupTitle.
            var ret = Report.FinalizeBodyWithSeparatingLine(header);
            return ret;
        }

        /// <summary>
        /// Formats and adds information about
        /// the balance used in the weighing task
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReport GetBalanceBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration, bool areGroupTitlesActive)
        {
            // Two switches nest here: the outer one hides the whole balance group unless at least
            // one of the four balance parts is active, and the inner one shows the balance heading
            // only when group titles are on.
            var balance = new Report
                {
                    ReportParts = new IReportPart[]
                        {
                            new Report(
                                IsAnyBalanceSectionActive(configuration))
                            {
                                // The content call receives the same four flags that
                                // IsAnyBalanceSectionActive combines, so the outer switch is on
                                // exactly when the content has at least one line to print.
                                ReportParts = new IReportPart[]
                                    { 
                                        new Report(
                                            areGroupTitlesActive)
                                        {
                                            // Unlike the quality and task sections, the balance
                                            // heading comes from the template's
                                            // GetBalanceInfoHeader inside the body, so the closing
                                            // step below adds only a separator, not a second
                                            // title.
                                            ReportParts = new IReportPart[]
                                            { 
                                                ReportTemplate.GetBalanceInfoHeader()
                                            }   
                                        },

                                        ReportTemplate.GetBalanceInfoContent(
                                            configuration.IsPartActive(MethodProtocolPart.BalanceType),
                                            configuration.IsPartActive(MethodProtocolPart.BalanceId),
                                            configuration.IsPartActive(MethodProtocolPart.BalanceSerialNumber),
                                            configuration.IsPartActive(MethodProtocolPart.SoftwareVersion))
                                    }
                            }
                        }
                };
            // Closed with the base separator helper. The outer switch argument decides whether the
            // body has content, and the helper's own handling of that body decides what is added.
            var ret = Report.FinalizeBodyWithSeparatingLine(balance);
            return ret;
        }

        /// <summary>
        /// Determines whether [is any balance section active] [the specified configuration].
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// <c>true</c>: if [is any balance section active] [the specified configuration]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsAnyBalanceSectionActive(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration)
        {
            // Logical OR over the four parts GetBalanceBody passes to GetBalanceInfoContent. If a
            // new balance part is added to that call, it must also be added here, or the group
            // stays hidden when only the new part is enabled.
            var ret = configuration.IsPartActive(MethodProtocolPart.BalanceType) ||
                        configuration.IsPartActive(MethodProtocolPart.BalanceId) ||
                        configuration.IsPartActive(MethodProtocolPart.BalanceSerialNumber) ||
                        configuration.IsPartActive(MethodProtocolPart.SoftwareVersion);
            return ret;
        }

        /// <summary>
        /// Determines whether [is any quality section active] [the specified configuration].
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// <c>true</c>: if [is any quality section active] [the specified configuration]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsAnyQualitySectionActive(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration)
        {
            // Nine parts feed the quality group switch. The routine-test block also needs
            // adapter.IsRoutineTestAvailable, so this check can be true while that block stays
            // off, for example when only RoutineTestName is active and no routine test is
            // available.
            var ret = configuration.IsPartActive(MethodProtocolPart.ToleranceProfile) ||
                      configuration.IsPartActive(MethodProtocolPart.ToleranceProfileLiquid) ||
                      configuration.IsPartActive(MethodProtocolPart.AdjustmentDateAndTime) ||
                      configuration.IsPartActive(MethodProtocolPart.RoutineTestName) ||
                      configuration.IsPartActive(MethodProtocolPart.RoutineTestLastExecutionDate) ||
                      configuration.IsPartActive(MethodProtocolPart.RoutineTestResult) ||
                      configuration.IsPartActive(MethodProtocolPart.TaskGwpApprovedState) ||
                      configuration.IsPartActive(MethodProtocolPart.TaskLevelingState) ||
                      configuration.IsPartActive(MethodProtocolPart.TaskMinWeighState);
            return ret;
        }

        /// <summary>
        /// Formats and adds information about tolerances, calibration
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <returns>
        /// a report.
        /// </returns>
        private static IReport GetQualityBody(
            WeighingTaskReportDataAdapter adapter, 
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration,
            bool areGroupTitlesActive
        )
        {
            // The suffix selects a different localization key for the three state lines. With
            // group titles on, the key is "{StripPrintoutTaskGwpApprovedState}"; with them off, it
            // becomes "{StripPrintoutTaskGwpApprovedStateQuality}", a label that can stand without
            // the group heading.
            var body = areGroupTitlesActive ? string.Empty : "Quality";
            
            // Only automated dosing adapters expose LiquidToleranceProfileName here. For any other
            // adapter type, device starts as an empty string.
            var ad2 = adapter as AutomatedDosingTaskReportDataAdapter;
            // device holds the liquid tolerance profile name printed in the liquid block below;
            // that block also requires one of the two casts to succeed, so the empty default is
            // never printed there.
            var device = ad2 != null ? ad2.LiquidToleranceProfileName : string.Empty;

            // The solution cast runs after the automated dosing one. If an adapter matched both
            // types, the solution value assigned here would be the one printed.
            var adSolution = adapter as SolutionTaskReportDataAdapter;
            if (adSolution != null)
            {
                device = adSolution.LiquidToleranceProfileName;
            }
            
            // The outer switch hides the whole quality group when none of the listed parts is
            // active. ToleranceProfileLiquid is part of that check, so enabling only that part
            // still prints its line.
            var quality = new Report(IsAnyQualitySectionActive(configuration))
                {
                    ReportParts = new IReportPart[]
                        {
                            new Report(
                                configuration.IsPartActive(MethodProtocolPart.ToleranceProfile))
                            {
                                // Each quality item is a Header3 label line followed by a Body3
                                // value line. The value lines pass a localization key together
                                // with the adapter value to be shown under it.
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Header3, "{StripPrintoutTaskToleranceProfileHeader}"),      
                                        new ReportLine(Outline.Body3, "{StripPrintoutTaskToleranceProfileName}", adapter.ToleranceProfileName)
                                    }
                            },

                            new Report(
                                configuration.IsPartActive(MethodProtocolPart.ToleranceProfileLiquid)
                                && (ad2 != null || adSolution != null))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Header3, "{StripPrintoutTaskToleranceProfileLiquidHeader}"),      
                                        new ReportLine(Outline.Body3, "{StripPrintoutTaskToleranceProfileLiquidName}", device)
                                    }
                            },
                            new Report(
                                configuration.IsPartActive(MethodProtocolPart.AdjustmentDateAndTime))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Header3, "{StripPrintoutTaskLastAdjustmentHeader}"),      
                                        new ReportLine(Outline.Body3, "{StripPrintoutTaskLastAdjustmentTimestamp}", adapter.LastAdjustmentTimestamp)
                                    }
                            },
                            new Report(
                                adapter.IsRoutineTestAvailable && (configuration.IsPartActive(MethodProtocolPart.RoutineTestName)
                                || configuration.IsPartActive(MethodProtocolPart.RoutineTestResult)
                                || configuration.IsPartActive(MethodProtocolPart.RoutineTestLastExecutionDate)))
                            {
                                // ReportList.Create builds one entry per routine test summary
                                // adapter through the lambda. Each entry has a Header4 heading and
                                // then name, result and last execution date lines, each behind its
                                // own configuration switch.
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Header3, "{StripPrintoutTaskRoutineTestsHeader}"),
                                        ReportList.Create(
                                            adapter.RoutineTestSummaryReportDataAdapters,
                                            routineTestSummaryReportAdapter => new Report
                                            {
                                                ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(
                                                            Outline.Header4,
                                                            "{StripPrintoutTaskRoutineTestHeader}"),
                                                        new Report(
                                                            configuration.IsPartActive(
                                                                MethodProtocolPart.RoutineTestName))
                                                        {
                                                            ReportParts = new IReportPart[]
                                                                {
                                                                    new ReportLine(
                                                                        Outline.Body4,
                                                                        "{StripPrintoutRoutineTestSummaryName}",
                                                                        routineTestSummaryReportAdapter.Name),
                                                                }
                                                        },
                                                        new Report(
                                                            configuration.IsPartActive(
                                                                MethodProtocolPart.RoutineTestResult))
                                                        {
                                                            ReportParts = new IReportPart[]
                                                                {
                                                                    new ReportLine(
                                                                        Outline.Body4,
                                                                        "{StripPrintoutRoutineTestSummaryResult}",
                                                                        routineTestSummaryReportAdapter.Result),
                                                                }
                                                        },
                                                        new Report(
                                                            configuration.IsPartActive(
                                                                MethodProtocolPart.RoutineTestLastExecutionDate))
                                                        {
                                                            ReportParts = new IReportPart[]
                                                                {
                                                                    new ReportLine(
                                                                        Outline.Body4,
                                                                        "{StripPrintoutRoutineTestSummaryLastExecutionDate}",
                                                                        routineTestSummaryReportAdapter.LastExecutionDate),
                                                                }
                                                        },
                                                    }
                                            })
                                    }
                            },
                            new Report(
                                configuration.IsPartActive(MethodProtocolPart.TaskGwpApprovedState))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Body1, "{StripPrintoutTaskGwpApprovedState" + body + "}", adapter.GwpApproved)
                                    }
                            },
                            new Report(
                                configuration.IsPartActive(MethodProtocolPart.TaskLevelingState))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Body1, "{StripPrintoutTaskLevelingState" + body + "}", adapter.LevelingState)
                                    }
                            },
                             new Report(
                                configuration.IsPartActive(MethodProtocolPart.TaskMinWeighState))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(Outline.Body1, "{StripPrintoutTaskMinWeighState" + body + "}", adapter.MinWeigh)
                                    }
                            },
                        }
                };
                // The quality group gets the Header1 title "{StripPrintoutTaskQualityHeader}" when
                // group titles are on. If every inner switch is off, the empty check in the helper
                // can drop the whole section.
                var ret = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(
                    areGroupTitlesActive,
                    quality,
                    "{StripPrintoutTaskQualityHeader}", 
                    Outline.Header1);
                return ret;
        }

        /// <summary>
        /// Formats and adds information about
        /// method identifier, task identifiers, 
        /// task specific information rounds the info
        /// about the task performed
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReport GetTaskBody(
            WeighingTaskReportDataAdapter adapter,
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration,
            bool areGroupTitlesActive)
        {
            // Only SQC weighing adapters contribute a time-span part; any other adapter puts
            // EmptyReport first in the task body, and that prints nothing.
            var sqcWeigh = adapter as SqcWeighingTaskReportDataAdapter;
            // The time-span part is built by the SQC adapter from the task configuration, so its
            // own switches are decided there.
            var sqcTimeSpanReport = sqcWeigh != null ? sqcWeigh.GetTimeSpanReportPart(configuration) : Report.EmptyReport;

            // The task body order is: SQC time span, method name, method comment, task
            // identifiers, then the adapter's task-specific body. The name, comment and identifier
            // blocks each end with their own SectionBreak1, placed inside their switch so a hidden
            // block leaves no separator.
            var task = new Report
                {
                    ReportParts = new IReportPart[]
                        { 
                            sqcTimeSpanReport,

                            // present method name
                            new Report(configuration.IsPartActive(MethodProtocolPartTask.MethodName))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(
                                            Outline.Body1,
                                            "{StripPrintoutTaskMethodName}",
                                            adapter.MethodName),
                                        new Report(configuration.IsPartActive(MethodProtocolPartTask.MethodName))
                                            {
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(Outline.SectionBreak1, string.Empty)
                                                    }
                                            }
                                    }
                            },

                             new Report(configuration.IsPartActive(MethodProtocolPartTask.MethodComment))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new ReportLine(
                                            Outline.Body1,
                                            "{StripPrintoutTaskMethodComment}",
                                            adapter.MethodComment),
                                        new Report(configuration.IsPartActive(MethodProtocolPartTask.MethodComment))
                                            {
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(Outline.SectionBreak1, string.Empty)
                                                    }
                                            }
                                    }
                            },

                            new Report(configuration.IsPartActive(MethodProtocolPartTask.TaskIdentifiers) && 
                                        (adapter.IsIdentifier1Available || adapter.IsIdentifier2Available || adapter.IsIdentifier3Available))
                            {
                                ReportParts = new IReportPart[]
                                    { 
                                        new Report(
                                            adapter.IsIdentifier1Available)
                                            {
                                                // Identifier lines use the adapter's IdentifierName
                                                // as the label text instead of a "{...}" key, so
                                                // whatever name the adapter holds is printed as the
                                                // label.
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(
                                                            Outline.Body1,
                                                            adapter.IdentifierName1,
                                                            adapter.IdentifierValue1)
                                                    }
                                            },
                                        new Report(
                                            adapter.IsIdentifier2Available)
                                            {
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(
                                                            Outline.Body1,
                                                            adapter.IdentifierName2,
                                                            adapter.IdentifierValue2)
                                                    }
                                            },
                                        new Report(
                                            adapter.IsIdentifier3Available)
                                            {
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(
                                                            Outline.Body1,
                                                            adapter.IdentifierName3,
                                                            adapter.IdentifierValue3)
                                                    }
                                            },
                                        new Report(
                                                    configuration.IsPartActive(MethodProtocolPartTask.TaskIdentifiers) && 
                                                   (adapter.IsIdentifier1Available || adapter.IsIdentifier2Available || adapter.IsIdentifier3Available))
                                            {
                                                ReportParts = new IReportPart[]
                                                    { 
                                                        new ReportLine(Outline.SectionBreak1, string.Empty)
                                                    }
                                            }
                                    }
                            },

                            adapter.GetTaskSpecificBody(configuration)
                        }
                };

            // The task section is titled "{StripPrintoutTaskInfoHeader}" at Header1 level and is
            // dropped entirely if the assembled body counts as empty.
            var ret = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(
                areGroupTitlesActive,
                task,
                "{StripPrintoutTaskInfoHeader}",
                Outline.Header1);
            return ret;
        }

        /// <summary>
        /// Adds information about the items, starting with the method name. 
        /// Adds the items specific information considering the required ParameterSet.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="configurations">The configurations.</param>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReport GetWeighingItemsBody(
            WeighingTaskReportDataAdapter adapter,
            List<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            bool areGroupTitlesActive)
        {
            // The parts are collected in a mutable list because their number depends on the
            // adapter type and the item count: each automated dosing item adds two parts and each
            // solution item adds three.
            var itemReports = new List<IReportPart>();

            // For SQC tasks, a summary over all items is placed before the individual item
            // reports.
            var sqcAdapter = adapter as SqcWeighingTaskReportDataAdapter;
            if (sqcAdapter != null)
            {
                // The Item section configuration is looked up here and again for every item in
                // GetWeighingItemBody; both lookups go through Single, so a missing Item section
                // throws as soon as an item is processed.
                var itemConfiguration = WeighingTaskReport.GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
                // The summary is built by the SQC adapter's own items adapter with the Item
                // configuration and the group-title flag, and it lands first in the list.
                var summaryBody = sqcAdapter.WeighingItemsReportDataAdapter.GetItemsSpecificBody(itemConfiguration, areGroupTitlesActive);
                itemReports.Add(summaryBody);
            }
            
            // General item reports
            foreach (var item in adapter.WeighingResultItemReportDataAdapters)
            {
                // Item reports in the AutomatedDosingTask add pots of information: an item with two 
                // DosingHeads containing results are created for every sample. A weighing item
                // of yet unknown type will be created after each DosingHead, all rounding
                // information for the whole item.
                var ad = item as AutomatedDosingItemReportDataAdapter;
                // For an automated dosing item, its dosing-head part is added before the item
                // body, so the printout shows the dosing head first and then the item.
                if (ad != null)
                {
                    // The explicit cast throws InvalidCastException if FirstResult holds any other
                    // type, so automated dosing items must carry a DosingResultReportDataAdapter
                    // as their first result.
                    var dosingHeadResult = (DosingResultReportDataAdapter)ad.FirstResult;
                    // The dosing-head layout is driven by the separate DosingHead section. The
                    // solution branch uses DosingHeadFirstStep and DosingHeadSecondStep instead,
                    // so each dosing step of a solution can be configured on its own.
                    var dosingHeadConfiguration = WeighingTaskReport.GetConfiguration<MethodProtocolPartItem>(
                        configurations,
                        MethodProtocolSection.DosingHead);
                    var dosingHeadBody = WeighingTaskReport.GetDosingHeadBody(dosingHeadResult, dosingHeadConfiguration, areGroupTitlesActive);
                    itemReports.Add(dosingHeadBody);
                }
                
                // Item reports in the SolutionTask add a lot of information: an item with two 
                // DosingHeads containing results and two solutions are created for every sample. 
                // A weighing item of yet unknown type will be created after each DosingHead 
                // and solution, all rounding information for the whole item.
                var si = item as SolutionItemReportDataAdapter;
                // This check is separate from the automated dosing check, not an else branch. If
                // an item matched both types, both sets of dosing-head parts would be added before
                // its item body.
                if (si != null)
                {
                    // First solution
                    var firstDosingHeadResult = (DosingResultReportDataAdapter)si.FirstResult;
                    // The first solution step reads its configuration from DosingHeadFirstStep and
                    // its data from FirstResult. Both are used together in GetDosingHeadBody, so
                    // the step's layout and values stay paired.
                    var firstDosingHeadConfiguration = WeighingTaskReport.GetConfiguration<MethodProtocolPartItem>(
                        configurations,
                        MethodProtocolSection.DosingHeadFirstStep);
                    var firstDosingHeadBody = WeighingTaskReport.GetDosingHeadBody(
                        firstDosingHeadResult, 
                        firstDosingHeadConfiguration, 
                        areGroupTitlesActive);
                    itemReports.Add(firstDosingHeadBody);

                    // Second solution
                    var secondDosingHeadResult = (DosingResultReportDataAdapter)si.SecondResult;
                    // The second step mirrors the first, with SecondResult and
                    // DosingHeadSecondStep. The same cast rule applies: SecondResult must be a
                    // DosingResultReportDataAdapter.
                    var secondDosingHeadConfiguration = WeighingTaskReport.GetConfiguration<MethodProtocolPartItem>(
                        configurations,
                        MethodProtocolSection.DosingHeadSecondStep);
                    var secondDosingHeadBody = WeighingTaskReport.GetDosingHeadBody(
                        secondDosingHeadResult,
                        secondDosingHeadConfiguration,
                        areGroupTitlesActive);
                    itemReports.Add(secondDosingHeadBody);
                }
                
                // Final item report.
                var itemBody = WeighingTaskReport.GetWeighingItemBody(item, configurations, areGroupTitlesActive);
                // Every item, whatever its type, ends with its own item body. For example, a
                // solution task with two samples produces the parts first step, second step, item,
                // first step, second step, item.
                itemReports.Add(itemBody);
            }

            // The list goes straight into ReportParts. With no items and no SQC summary, this is a
            // Report with no parts.
            var ret = new Report
                {
                    ReportParts = itemReports,
                };

            return ret;
        }

        /// <summary>
        /// Turns one dosing result into a titled section. The dosing result adapter supplies both
        /// the content, built from the given section configuration, and the title key, so the title
        /// is whatever key the adapter reports.
        /// </summary>
        private static IReport GetDosingHeadBody(
            DosingResultReportDataAdapter adapter,
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> configuration,
            bool areGroupTitlesActive)
        {
            var reportPart = adapter.GetDosingHeadReportPart(configuration);
            var reportPartTitleKey = adapter.DosingHeadReportPartTitleKey;
            // The title key is passed through unchanged and printed at Header1 level when group
            // titles are on; an empty dosing-head part is dropped together with its title.
            var ret = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(
                areGroupTitlesActive,
                reportPart,
                reportPartTitleKey,
                Outline.Header1);
            return ret;
        }

        /// <summary>
        /// Formats and adds information about
        /// the items. Adds the items specific information considering the required
        /// ParameterSet.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="configurations">The configurations.</param>
        /// <param name="areGroupTitlesActive">Indicates if titles such as "balance" or "quality" are printed.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReport GetWeighingItemBody(
            WeighingResultItemReportDataAdapter adapter,
            List<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            bool areGroupTitlesActive)
        {
            // Every item uses the same Item section configuration, whatever its adapter type, for
            // identifiers, quick state, exclusion display and sample position.
            var configuration = WeighingTaskReport.GetConfiguration<MethodProtocolPartItem>(
                configurations,
                MethodProtocolSection.Item);

            // An item is hidden only when it is excluded and excluded items are not configured to
            // print. For example, with IsExcluded true and ExcludedItems off, the flag is true and
            // the whole item body below is switched off.
            var isInvisibleExcludedItem = adapter.IsExcluded && !configuration.IsPartActive(MethodProtocolPartItem.ExcludedItems);

            // Solution items are checked before automated dosing items; each builds its sample
            // position from the Item configuration, and any other item type gets EmptyReport.
            var reportSamplePosition = adapter is SolutionItemReportDataAdapter
                                           ? ((SolutionItemReportDataAdapter)adapter).GetSamplePositionBody(configuration)
                                           : (adapter is AutomatedDosingItemReportDataAdapter ? ((AutomatedDosingItemReportDataAdapter)adapter).GetSamplePositionBody(configuration) : Report.EmptyReport);
            
            // The identifiers block sits behind the ResultIdentifiers switch, and each of the
            // three identifiers is further gated by its own availability flag. The sample position
            // part follows it in the same report.
            var oneItem = new Report
                {
                    ReportParts = new []
                    {
                        new Report(configuration.IsPartActive(MethodProtocolPartItem.ResultIdentifiers))
                        {
                            ReportParts = new []
                                {
                                    new Report(
                                        adapter.IsIdentifier1Available)
                                        {
                                            // As in the task identifiers, the label is the
                                            // adapter's IdentifierName text, not a localization
                                            // key.
                                            ReportParts = new IReportPart[]
                                                { 
                                                    new ReportLine(
                                                        Outline.Body1,
                                                        adapter.IdentifierName1,
                                                        adapter.IdentifierValue1),
                                                }
                                        },
                                    new Report(
                                        adapter.IsIdentifier2Available)
                                        {
                                            ReportParts = new IReportPart[]
                                                { 
                                                    new ReportLine(
                                                        Outline.Body1,
                                                        adapter.IdentifierName2,
                                                        adapter.IdentifierValue2),
                                                }
                                        },
                                    new Report(
                                        adapter.IsIdentifier3Available)
                                        {
                                            ReportParts = new IReportPart[]
                                                { 
                                                    new ReportLine(
                                                        Outline.Body1,
                                                        adapter.IdentifierName3,
                                                        adapter.IdentifierValue3),
                                                }   
                                        }
                                },
                        },
                        reportSamplePosition
                    }
                };
            // The identifier and sample-position part gets only a separating line, with no title;
            // the item title is added once around the whole item further down.
            var itemSpecificPart = WeighingTaskReport.FinalizeBodyWithSeparatingLine(oneItem);

            // The visibility switch wraps every item part, including the quick state, exclusion
            // notes and item-specific values, so a hidden excluded item prints nothing in its
            // body.
            var ret = new Report(
                isInvisibleExcludedItem == false)
                {
                    ReportParts = new IReportPart[]
                    { 
                        itemSpecificPart,

                        new Report(
                            configuration.IsPartActive(MethodProtocolPartItem.QuickState))
                        {
                            ReportParts = new IReportPart[]
                                { 
                                    new ReportLine(
                                        Outline.Body1,
                                        "{StripPrintoutTaskItemQuickState}",
                                        adapter.QuickState),
                                }
                        },

                        new Report(adapter.IsExcluded)
                        {
                            ReportParts = new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body1,
                                        "{StripPrintoutTaskItemExcluded}",
                                        "{StripPrintoutTaskItemExcludedYes}"),
                                    new Report(adapter.IsExcluded)
                                        {
                                            ReportParts = new IReportPart[]
                                                { 
                                                    new ReportLine(Outline.SectionBreak1, string.Empty),
                                                }
                                        },
                                    new ReportLine(
                                        Outline.Body1,
                                        "{StripPrintoutTaskItemExclusionComment}",
                                        adapter.Comment),
                                    new Report(adapter.IsExcluded)
                                        {
                                            ReportParts = new IReportPart[]
                                                                   {
                                                                       new ReportLine(
                                                                           Outline.SectionBreak1,
                                                                           string.Empty),
                                                                   }
                                        }
                                }
                        },

                        // print the values specific to one item
                        adapter.GetItemSpecificBody(configurations)
                    }
                };

            // The title is computed per item and then passed to the common finalizer as plain
            // text, not as a "{...}" key.
            var itemTitle = WeighingTaskReport.GetWeighingItemTitle(adapter);
            // The item is wrapped with its title at Header1 level plus a closing section break,
            // following the same layout as the quality and task sections.
            var ret2 = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(
                areGroupTitlesActive,
                ret,
                itemTitle,
                Outline.Header1);
            return ret2;
        }

        /// <summary>
        /// Formats and adds report footer information.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        /// a report
        /// </returns>
        private static IReportPart GetFooter(IProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart> configuration)
        {
            // The two sub-reports have complementary switches on the Footer part, so exactly one
            // of them is active for any configuration.
            var footer = new Report
                {
                    ReportParts = new List<IReportPart>
                        {
                            new Report(configuration.IsPartActive(MethodProtocolPart.Footer))
                                {
                                    // With the footer active, the report ends with the signature
                                    // line, a blank line and the template footer; with it
                                    // inactive, it ends with a single EndOfReport1 line.
                                    ReportParts = new IReportPart[]
                                                      {
                                                          new ReportLine(
                                                              Outline.ReportHeader1, 
                                                              "{StripPrintoutSignature}"),
                                                          new ReportLine(
                                                             string.Empty),
                                                          ReportTemplate.GetReportFooter()
                                                      }
                                },
                            new Report(!configuration.IsPartActive(MethodProtocolPart.Footer))
                                {
                                    ReportParts = new IReportPart[]
                                                      {
                                                          new ReportLine(Outline.EndOfReport1, string.Empty)
                                                      }
                                }
                        }
                };

            return footer;
        }

        /// <summary>
        /// Gets the name of the weighing item.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <returns>a string</returns>
        private static string GetWeighingItemTitle(WeighingResultItemReportDataAdapter adapter)
        {
            // item name is dependent on the used method
            var adapterAutomatedDosing = adapter as AutomatedDosingItemReportDataAdapter;
            // Dosing-based items carry their own title, which replaces the generic item header
            // plus result id.
            if (adapterAutomatedDosing != null)
            {
                return adapterAutomatedDosing.DosingItemSpecificTitle;
            }

            // The solution title check follows the automated dosing one, so an adapter matching
            // both would get the automated dosing title.
            var adapterSolution = adapter as SolutionItemReportDataAdapter;
            if (adapterSolution != null)
            {
                return adapterSolution.DosingItemSpecificTitle;
            }

            // Generic items are titled with the translated item header, a space, then the default
            // result id. If the header translates to "Item" and ResultIdDefault is "3", the title
            // is "Item 3".
            var ret = LocalizationHelper.Translate("{StripPrintoutTaskItemHeader}") + " " + adapter.ResultIdDefault;
            return ret;
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <typeparam name="TProtocolPart">The type of the protocol part.</typeparam>
        /// <param name="configurationList">The configuration list.</param>
        /// <param name="section">The section.</param>
        /// <returns>A <see cref="ProtocolSectionConfiguration{TProtocolPart}"/></returns>
        private static IProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart> GetConfiguration<TProtocolPart>(
            List<IProtocolSectionConfiguration<MethodProtocolSection>> configurationList, MethodProtocolSection section)
        {
            // Single needs exactly one configuration for the section: none, or more than one,
            // throws InvalidOperationException. The cast then throws InvalidCastException if that
            // entry was built with a different part enum than TProtocolPart.
            var ret = (IProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>)configurationList.Single(
                config => config.Section == section);
            return ret;
        }

        /// <summary>
        /// Same lookup as GetConfiguration, but it casts to the interface that also carries a
        /// protocol title; it is used for the HeaderFooter section, whose title GetHeader prints.
        /// </summary>
        private static IProtocolSectionConfigurationWithTitle<MethodProtocolSection, TProtocolPart> GetConfigurationWithTitle<TProtocolPart>(
            List<IProtocolSectionConfiguration<MethodProtocolSection>> configurationList, MethodProtocolSection section)
        {
            // A HeaderFooter entry that implements only the plain configuration interface fails
            // this cast, so that section must be supplied as a configuration with a title.
            var ret = (IProtocolSectionConfigurationWithTitle<MethodProtocolSection, TProtocolPart>)configurationList.Single(
                config => config.Section == section);
            return ret;
        }
    }
}
