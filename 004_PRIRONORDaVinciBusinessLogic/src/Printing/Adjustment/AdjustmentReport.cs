/*
 * Builds the print layout for an adjustment protocol as a tree of report parts. The constructor
 * copies the section configurations into a list and looks up the header/footer and balance
 * sections. From the header section it reads the switches for group titles and separating lines.
 * It then assembles, in print order, a blank line, a section break, the header, the balance block,
 * the adjustment body and the footer. Each group and each line is wrapped in a Report built with
 * the condition under which it belongs, and these conditions mix configured part switches with
 * flags from the data adapter. The public GetReportBody can also build the body alone with outline
 * levels shifted one deeper for sub-report use.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    /// <summary>
    /// The converter for the adjustment report.
    /// </summary>
    public class AdjustmentReport : Report
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentReport"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AdjustmentReport(
            IEnumerable<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurations,
            AdjustmentReportDataAdapter adapter,
            bool showCombinedWeightIds)
        {
            // The caller may pass null for configurations. In that case the list stays null and is
            // handed to every lookup helper as it is, so the helpers decide what a missing
            // configuration set means.
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> sectionConfigurations = null;
            if (configurations != null)
            {
                // ToList enumerates the caller's sequence exactly once. The lookups below each
                // walk the list again, so a lazy or one-shot enumerable is never re-run.
                sectionConfigurations = configurations.ToList();
            }

            // The adapter is checked only after the configurations are copied. Both GetHeader and
            // the body read properties from it, so it must be present before any part is built.
            ParameterHelper.ThrowIfNull(adapter, "adapter");

            // Get all the independent configurations.
            var headerConfiguration = GetConfigurationWithTitle(sectionConfigurations, AdjustmentProtocolSection.HeaderFooter);
            // The balance section goes through the plain lookup, while the header uses the titled
            // lookup because GetHeader needs the ProtocolTitle property that only the titled
            // interface offers.
            var balanceConfiguration = GetConfiguration(sectionConfigurations, AdjustmentProtocolSection.Balance);

            // Get all the relevant configuration parameters.
            var areGroupTitlesActive = IsPartActive(headerConfiguration, AdjustmentProtocolPart.GroupTitles);
            // This sets the inherited SuppressSeparatingLines property to the inverse of the
            // SeparatingLines part switch. Separating lines are therefore suppressed exactly when
            // that part is not active in the header configuration.
            SuppressSeparatingLines = !IsPartActive(headerConfiguration, AdjustmentProtocolPart.SeparatingLines);

            // IsSubReport is false here, so GetReportBody computes an outline offset of 0 and body
            // headings keep their base levels. ShowGroupTitles is the same flag that is passed
            // separately to the balance block, so group titles are switched on or off consistently
            // across the balance and body sections.
            var reportParameters = new AdjustmentReportParameters
                                       {
                                           IsSubReport = false,
                                           ShowGroupTitles = areGroupTitlesActive,
                                           ShowCombinedWeightIds = showCombinedWeightIds
                                       };

            // The array order is the print order. The header and footer both read the same header
            // configuration, while the balance block and body read their own sections. The body
            // receives the full list because it looks up five sections itself.
            ReportParts = new IReportPart[]
                              {
                                  new ReportLine(string.Empty),
                                  new ReportLine(Outline.SectionBreak1, string.Empty),
                                  GetHeader(adapter, headerConfiguration),
                                  GetBalanceBody(balanceConfiguration, areGroupTitlesActive),
                                  GetReportBody(adapter, sectionConfigurations, reportParameters),
                                  GetFooter(headerConfiguration)
                              };
        }

        #region Header

        /// <summary>
        /// The header text, the three header switches and the adapter are handed to the shared
        /// header template. The result is then passed through FinalizeBodyWithSeparatingLine, the
        /// same finishing step that the balance block uses.
        /// </summary>
        private static IReportPart GetHeader(
            AdjustmentReportDataAdapter adapter,
            IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration)
        {
            // The title comes from the configured ProtocolTitle when a header configuration was
            // found. Otherwise it falls back to adapter.ReportTitle, so a missing header
            // configuration still yields a title text.
            var report = configuration == null ? adapter.ReportTitle : configuration.ProtocolTitle;

            return FinalizeBodyWithSeparatingLine(ReportTemplate.GetHeaderInfo(
                report,
                adapter,
                IsPartActive(configuration, AdjustmentProtocolPart.Title),
                IsPartActive(configuration, AdjustmentProtocolPart.HeaderDateTime),
                IsPartActive(configuration, AdjustmentProtocolPart.CurrentUserId)));
        }

        /// <summary>
        /// The balance block nests three levels. The outer Report depends on whether any part of
        /// the balance section is active. Inside it, the group title line depends on
        /// areGroupTitlesActive. The balance details come from the template, which receives one
        /// switch each for type, id, serial number and software version.
        /// </summary>
        private static IReport GetBalanceBody(
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration,
            bool areGroupTitlesActive)
        {
            // The extra enclosing Report holds no condition of its own; it only exists so that the
            // finishing separating-line step wraps the whole conditional balance group.
            return FinalizeBodyWithSeparatingLine(new Report
                       {
                           ReportParts = new IReportPart[]
                                             {
                                                 new Report(IsAnyPartOfSectionConfigurationActive(configuration))
                                                     {
                                                         // When group titles are off, the balance details are
                                                         // still listed without their header line, as long as
                                                         // the section has an active part.
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new Report(areGroupTitlesActive)
                                                                                   {
                                                                                       // The header line uses the fixed Outline.Header1
                                                                                       // level, so it is not shifted like the body headings
                                                                                       // that go through GetOutline.
                                                                                       ReportParts = new IReportPart[]
                                                                                                         {
                                                                                                             new ReportLine(
                                                                                                                 Outline.Header1,
                                                                                                                 "{StripPrintoutBalance}")
                                                                                                         }
                                                                                   },
                                                                               ReportTemplate.GetBalanceInfoContent(
                                                                                   IsPartActive(
                                                                                       configuration,
                                                                                       AdjustmentProtocolPart.BalanceType),
                                                                                   IsPartActive(
                                                                                       configuration,
                                                                                       AdjustmentProtocolPart.BalanceId),
                                                                                   IsPartActive(
                                                                                       configuration,
                                                                                       AdjustmentProtocolPart.
                                                                                           BalanceSerialNumber),
                                                                                   IsPartActive(
                                                                                       configuration,
                                                                                       AdjustmentProtocolPart.
                                                                                           SoftwareVersion))
                                                                           }
                                                     }
                                             }
                       });
        }

        #endregion

        #region Report body

        /// <summary>
        /// This is public and static so that callers can build the adjustment body alone with their
        /// own parameters, for example with IsSubReport set to true. It looks up the five body
        /// sections and builds them in a fixed order: summary, details, limits, test weights and
        /// results.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static IReportPart GetReportBody(
            AdjustmentReportDataAdapter adapter,
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurations,
            AdjustmentReportParameters parameters)
        {
            // The offset is 1 for a sub-report and 0 otherwise. For example, a Header1 heading in
            // a sub-report is printed one outline level deeper than in a standalone report.
            var outlineOffset = parameters.IsSubReport ? 1 : 0;

            // Summary, details and results use the plain lookup, while weight and limits use the
            // optional lookup. The two lookups are separate helper methods, so their handling of a
            // missing section may differ.
            var summaryConfiguration = GetConfiguration(configurations, AdjustmentProtocolSection.AdjustmentSummary);
            var detailsConfiguration = GetConfiguration(configurations, AdjustmentProtocolSection.AdjustmentDetails);
            // A null weight configuration is handled explicitly further down.
            // ConvertToTestWeightReportParts turns null into all test weight parts.
            var weightConfiguration = GetOptionalConfiguration(configurations, AdjustmentProtocolSection.AdjustmentWeight);
            var limitsConfiguration = GetOptionalConfiguration(configurations, AdjustmentProtocolSection.AdjustmentLimits);
            // The results configuration feeds both the section condition and each line condition
            // in GetResultReport.
            var resultsConfiguration = GetConfiguration(configurations, AdjustmentProtocolSection.Results);

            // The array is typed ReportPart[] rather than IReportPart[], so every section
            // builder's return type (Report or ReportList) must be assignable to ReportPart.
            var reportBody = new Report
                                {
                                    ReportParts = new ReportPart[]
                                                      {
                                                          GetSummaryReport(
                                                              adapter,
                                                              parameters,
                                                              summaryConfiguration,
                                                              outlineOffset),
                                                          GetDetailsReport(
                                                              adapter,
                                                              parameters,
                                                              detailsConfiguration,
                                                              outlineOffset),
                                                          GetLimitsReport(
                                                              adapter,
                                                              parameters,
                                                              limitsConfiguration,
                                                              outlineOffset),
                                                          GetWeightReport(adapter, parameters, weightConfiguration),
                                                          GetResultReport(
                                                              adapter,
                                                              parameters,
                                                              resultsConfiguration,
                                                              outlineOffset)
                                                      }
                                };

            // The body is returned without a separating-line finish, unlike the header and balance
            // parts built in this class.
            return reportBody;
        }

        /// <summary>
        /// The summary section depends on any summary part being active. Inside it, the group title
        /// depends on ShowGroupTitles, and type, result and adjustment-done lines each depend on
        /// their own part switch. The adjustment method line depends only on
        /// adapter.IsServiceAdjustment and no configured part, so it appears for service
        /// adjustments whenever the section itself is shown.
        /// </summary>
        private static Report GetSummaryReport(
            AdjustmentReportDataAdapter adapter,
            AdjustmentReportParameters parameters,
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> summaryConfiguration,
            int outlineOffset)
        {
            return new Report(IsAnyPartOfSectionConfigurationActive(summaryConfiguration))
                       {
                           ReportParts = new IReportPart[]
                                             {
                                                 new Report(parameters.ShowGroupTitles)
                                                     {
                                                         // The group title line carries only a resource key
                                                         // and no value. Its heading level is shifted by
                                                         // outlineOffset through GetOutline.
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Header1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentSummaryHeader}")
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         summaryConfiguration,
                                                         AdjustmentProtocolPart.AdjustmentType))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentType}",
                                                                                   adapter.AdjustmentType)
                                                                           }
                                                     },
                                                 new Report(adapter.IsServiceAdjustment)
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentMethod}",
                                                                                   adapter.AdjustmentMethod)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         summaryConfiguration,
                                                         AdjustmentProtocolPart.AdjustmentStatus))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentResult}",
                                                                                   adapter.Result)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         summaryConfiguration,
                                                         AdjustmentProtocolPart.BalanceAdjusted))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutIsAdjustmentDone}",
                                                                                   adapter.IsAdjustmentDone)
                                                                           }
                                                     }
                                             }
                       };
        }

        /// <summary>
        /// The details section depends on any details part being active. The cancelation reason
        /// line depends only on adapter.IsCanceled, so no configured part can hide it while the
        /// section is shown. Trigger, cell temperature, level state, test date/time and executor
        /// user id each map to one adapter value behind their own part switch.
        /// </summary>
        private static Report GetDetailsReport(
            AdjustmentReportDataAdapter adapter,
            AdjustmentReportParameters parameters,
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> detailsConfiguration,
            int outlineOffset)
        {
            return new Report(IsAnyPartOfSectionConfigurationActive(detailsConfiguration))
                       {
                           ReportParts = new IReportPart[]
                                             {
                                                 new Report(parameters.ShowGroupTitles)
                                                     {
                                                         // As in the other sections, the header line is
                                                         // nested in the section Report. It is only reached
                                                         // when the section condition is true, and it
                                                         // additionally depends on ShowGroupTitles.
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Header1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentDetailsHeader}")
                                                                           }
                                                     },
                                                 new Report(adapter.IsCanceled)
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentCancelationReason}",
                                                                                   adapter.CancelationResult)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         detailsConfiguration,
                                                         AdjustmentProtocolPart.AdjustmentTrigger))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentTrigger}",
                                                                                   adapter.Trigger)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         detailsConfiguration,
                                                         AdjustmentProtocolPart.CellTemperature))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentTemperature}",
                                                                                   adapter.Temperature)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         detailsConfiguration,
                                                         AdjustmentProtocolPart.LevelState))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentInLevel}",
                                                                                   adapter.InLevel)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         detailsConfiguration,
                                                         AdjustmentProtocolPart.TestDateAndTime))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentCreatedAt}",
                                                                                   adapter.CreatedAt)
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(
                                                         detailsConfiguration,
                                                         AdjustmentProtocolPart.AdjustmentExecutorUserId))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentUserName}",
                                                                                   adapter.UserName)
                                                                           }
                                                     }
                                             }
                       };
        }

        /// <summary>
        /// Here the adapter's IsLimitSectionAvailable flag is combined with the configuration. If
        /// the adapter reports no limit section, the whole limits block is left out no matter which
        /// parts are active, and because of the &amp;&amp; short-circuit the configuration is not
        /// even consulted. Inside, the warning limit prints WarningTolerance and the control limit
        /// part prints ErrorTolerance under the error-limit label.
        /// </summary>
        private static Report GetLimitsReport(
            AdjustmentReportDataAdapter adapter,
            AdjustmentReportParameters parameters,
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> limitsConfiguration,
            int outlineOffset)
        {
            // The limits configuration comes from the optional lookup and may be null; the section
            // and part checks hand that value to the shared helper unchanged.
            return
                new Report(adapter.IsLimitSectionAvailable && IsAnyPartOfSectionConfigurationActive(limitsConfiguration))
                    {
                        ReportParts = new IReportPart[]
                                          {
                                              new Report(parameters.ShowGroupTitles)
                                                  {
                                                      // The header line uses the same outline shift as the
                                                      // other body sections so that limits stay aligned
                                                      // with summary and details in a sub-report.
                                                      ReportParts = new IReportPart[]
                                                                        {
                                                                            new ReportLine(
                                                                                GetOutline(
                                                                                    Outline.Header1,
                                                                                    outlineOffset),
                                                                                "{StripPrintoutAdjustmentLimitsHeader}")
                                                                        }
                                                  },
                                              new Report(
                                                  IsPartActive(
                                                      limitsConfiguration,
                                                      AdjustmentProtocolPart.WarningLimit))
                                                  {
                                                      ReportParts = new IReportPart[]
                                                                        {
                                                                            new ReportLine(
                                                                                GetOutline(
                                                                                    Outline.Body1,
                                                                                    outlineOffset),
                                                                                "{StripPrintoutAdjustmentWarningLimit}",
                                                                                adapter.WarningTolerance)
                                                                        }
                                                  },
                                              new Report(
                                                  IsPartActive(limitsConfiguration, AdjustmentProtocolPart.ControlLimit))
                                                  {
                                                      ReportParts = new IReportPart[]
                                                                        {
                                                                            new ReportLine(
                                                                                GetOutline(
                                                                                    Outline.Body1,
                                                                                    outlineOffset),
                                                                                "{StripPrintoutAdjustmentErrorLimit}",
                                                                                adapter.ErrorTolerance)
                                                                        }
                                                  }
                                          }
                    };
        }

        /// <summary>
        /// This produces one entry per element of adapter.TestWeightReportDataAdapters, each built
        /// by the lambda into a TestWeightReport. Unlike the other sections, no outline offset is
        /// passed. Instead IsSubReport itself goes to TestWeightReport, along with the header
        /// switch, the combined-weight-id switch and the active test weight parts.
        /// </summary>
        private static ReportList GetWeightReport(
            AdjustmentReportDataAdapter adapter,
            AdjustmentReportParameters parameters,
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> weightConfiguration)
        {
            // The header switch is computed once for all weights and needs both group titles and
            // at least one active weight part. This is the only body section where the title
            // condition is passed down as a value instead of being nested under the section
            // condition.
            var showHeader = parameters.ShowGroupTitles && IsAnyPartOfSectionConfigurationActive(weightConfiguration);
            // The lambda captures parameters, showHeader and weightConfiguration, and
            // ConvertToTestWeightReportParts runs again each time it is invoked. A weight
            // configuration holding an unmapped part therefore throws when an item is built, not
            // when this method returns.
            return ReportList.Create(
                adapter.TestWeightReportDataAdapters,
                testWeightReportDataAdapter =>
                new Report
                    {
                        ReportParts = new IReportPart[]
                                          {
                                              new TestWeightReport(
                                                  testWeightReportDataAdapter,
                                                  parameters.IsSubReport,
                                                  showHeader,
                                                  parameters.ShowCombinedWeightIds,
                                                  ConvertToTestWeightReportParts(weightConfiguration))
                                          }
                    });
        }

        /// <summary>
        /// The results section depends on any results part being active. The correction line
        /// depends only on its part switch. The as-found lines also require adapter.AsFoundActive,
        /// and the as-left lines require adapter.AsLeftActive, so an active part is ignored when
        /// the adapter reports that phase as inactive. The print order is correction, as-found
        /// deviation, as-left deviation, as-found result and as-left result.
        /// </summary>
        private static Report GetResultReport(
            AdjustmentReportDataAdapter adapter,
            AdjustmentReportParameters parameters,
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> resultsConfiguration,
            int outlineOffset)
        {
            // If no results part is active, the whole block, including its group title, is left
            // out even when the adapter has as-found or as-left data.
            return new Report(IsAnyPartOfSectionConfigurationActive(resultsConfiguration))
                       {
                           ReportParts = new IReportPart[]
                                             {
                                                 new Report(parameters.ShowGroupTitles)
                                                     {
                                                         // Every body section repeats this title pattern,
                                                         // with a resource key in braces and a Header1 level
                                                         // shifted by the offset.
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Header1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentResultHeader}")
                                                                           }
                                                     },
                                                 new Report(
                                                     IsPartActive(resultsConfiguration, AdjustmentProtocolPart.Correction))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentAdjustedValue}",
                                                                                   adapter.AdjustedValue)
                                                                           }
                                                     },
                                                 new Report(
                                                     adapter.AsFoundActive &&
                                                     IsPartActive(
                                                         resultsConfiguration,
                                                         AdjustmentProtocolPart.DeviationAsFound))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentAsFoundDeviation}",
                                                                                   adapter.AsFoundDeviation)
                                                                           }
                                                     },
                                                 new Report(
                                                     adapter.AsLeftActive &&
                                                     IsPartActive(
                                                         resultsConfiguration,
                                                         AdjustmentProtocolPart.DeviationAsLeft))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentAsLeftDeviation}",
                                                                                   adapter.AsLeftDeviation)
                                                                           }
                                                     },
                                                 new Report(
                                                     adapter.AsFoundActive &&
                                                     IsPartActive(
                                                         resultsConfiguration,
                                                         AdjustmentProtocolPart.ResultAsFound))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentAsFoundResult}",
                                                                                   adapter.AsFoundResult)
                                                                           }
                                                     },
                                                 new Report(
                                                     adapter.AsLeftActive &&
                                                     IsPartActive(
                                                         resultsConfiguration,
                                                         AdjustmentProtocolPart.ResultAsLeft))
                                                     {
                                                         ReportParts = new IReportPart[]
                                                                           {
                                                                               new ReportLine(
                                                                                   GetOutline(
                                                                                       Outline.Body1,
                                                                                       outlineOffset),
                                                                                   "{StripPrintoutAdjustmentAsLeftResult}",
                                                                                   adapter.AsLeftResult)
                                                                           }
                                                     }
                                             }
                       };
        }

        #endregion

        #region Footer

        /// <summary>
        /// Both branches return a template footer, and the only difference is whether the signature
        /// field variant is used. The same header/footer configuration that drives the header
        /// decides this through its Signature part.
        /// </summary>
        private static IReportPart GetFooter(
            IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration)
        {
            // The check goes through the shared part helper, so a null configuration is decided
            // there as for every other part switch.
            if (IsPartActive(configuration, AdjustmentProtocolPart.Signature))
            {
                return ReportTemplate.GetReportFooterWithSignatureField();
            }

            return ReportTemplate.GetReportFooter();
        }

        #endregion

        /// <summary>
        /// The level is raised by the offset, which GetReportBody sets to 0 or 1. For example, a
        /// level-1 heading with offset 1 becomes level 2. The checked context makes an int overflow
        /// throw OverflowException instead of wrapping to a negative level.
        /// </summary>
        private static Outline GetOutline(Outline outline, int outlineOffset)
        {
            // The parameter is modified and returned. Whether the caller's Outline value is
            // affected depends on whether Outline is a value type or a reference type.
            outline.Level = checked(outline.Level + outlineOffset);
            return outline;
        }

        /// <summary>
        /// This turns the weight section's active parts into a TestWeightReportParts flag set that
        /// TestWeightReport receives. A null configuration yields All, so every test weight field
        /// is requested. A configuration with no active parts yields None. For example, active
        /// TestWeightId and WeightClass give TestWeightId | WeightClass.
        /// </summary>
        private static TestWeightReportParts ConvertToTestWeightReportParts(
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration)
        {
            if (configuration == null)
            {
                // Returning All here is a separate decision from the section and title checks,
                // which pass the null configuration to the shared helper instead.
                return TestWeightReportParts.All;
            }

            // Starting from None and OR-ing each mapped flag makes duplicate active parts
            // harmless, since setting the same flag twice leaves the result unchanged.
            var result = TestWeightReportParts.None;

            foreach (var protocolPart in configuration.ActiveParts)
            {
                // Each active part must be one of the twelve parts mapped below; any other part
                // makes the conversion throw.
                result |= GetTestWeightReportPart(protocolPart);
            }

            return result;
        }

        /// <summary>
        /// This maps each of the twelve test-weight-related protocol parts to the flag of the same
        /// name in TestWeightReportParts, one to one. Every other AdjustmentProtocolPart value,
        /// such as header or balance parts, reaches the default branch.
        /// </summary>
        private static TestWeightReportParts GetTestWeightReportPart(AdjustmentProtocolPart protocolPart)
        {
            switch (protocolPart)
            {
                case AdjustmentProtocolPart.TestWeightId:
                    return TestWeightReportParts.TestWeightId;
                case AdjustmentProtocolPart.WeightClass:
                    return TestWeightReportParts.WeightClass;
                case AdjustmentProtocolPart.NominalWeight:
                    return TestWeightReportParts.NominalWeight;
                case AdjustmentProtocolPart.ActualWeight:
                    return TestWeightReportParts.ActualWeight;
                case AdjustmentProtocolPart.WeightSetId:
                    return TestWeightReportParts.WeightSetId;
                case AdjustmentProtocolPart.CertificateId:
                    return TestWeightReportParts.CertificateId;
                case AdjustmentProtocolPart.CertificateDate:
                    return TestWeightReportParts.CertificateDate;
                case AdjustmentProtocolPart.NextCalibrationDate:
                    return TestWeightReportParts.NextCalibrationDate;
                case AdjustmentProtocolPart.WeightType:
                    return TestWeightReportParts.WeightType;
                case AdjustmentProtocolPart.CombinedMinimumWeightClass:
                    return TestWeightReportParts.CombinedMinimumWeightClass;
                case AdjustmentProtocolPart.CombinedUsedNominalWeights:
                    return TestWeightReportParts.CombinedUsedNominalWeights;
                case AdjustmentProtocolPart.CombinedUsedActualWeights:
                    return TestWeightReportParts.CombinedUsedActualWeights;
                default:
                    // The message names the enum type and the value. For example, an unmapped
                    // Title part gives "Mapping for AdjustmentProtocolPart.Title is not
                    // supported.", with FormatInvariant keeping the text culture-independent.
                    var message = StringExtensions.FormatInvariant(
                        "Mapping for {0}.{1} is not supported.", typeof(AdjustmentProtocolPart).Name, protocolPart);
                    // The exception is not caught in this class. It propagates out of the lambda
                    // in GetWeightReport to whoever builds the weight entries.
                    throw new System.NotSupportedException(message);
            }
        }

        /// <summary>
        /// Fixes the type arguments of the shared helper for this protocol's section and part
        /// enums. Each wrapper passes the list, which may be null, straight through.
        /// </summary>
        private static IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> GetConfiguration(
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurationList,
            AdjustmentProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>(configurationList, section);
        }

        /// <summary>
        /// This is the same shape of wrapper as GetConfiguration, but it goes to the helper's
        /// optional lookup, which this class uses for the weight and limits sections.
        /// </summary>
        private static IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> GetOptionalConfiguration(
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurationList,
            AdjustmentProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetOptionalConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>(configurationList, section);
        }

        /// <summary>
        /// The titled variant is used only for the HeaderFooter section, whose configuration
        /// supplies ProtocolTitle for the header and the Signature switch for the footer.
        /// </summary>
        private static IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart> GetConfigurationWithTitle(
            List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurationList,
            AdjustmentProtocolSection section)
        {
            return ProtocolConfigurationReportHelper.GetConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>(configurationList, section);
        }

        private static bool IsPartActive(
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration,
            AdjustmentProtocolPart part)
        {
            // Every part check in this class goes through here. The fixed true argument therefore
            // applies in the same way to header, balance, body and footer switches, including when
            // the configuration is null.
            return ProtocolConfigurationReportHelper.IsPartActive(configuration, part, true);
        }

        private static bool IsAnyPartOfSectionConfigurationActive(
            IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration)
        {
            // Section-level checks use the same fixed true argument as the part checks. This
            // decides whether a whole section, including its group title, is built at all.
            return ProtocolConfigurationReportHelper.IsAnyPartOfSectionConfigurationActive(configuration, true);
        }
    }
}
