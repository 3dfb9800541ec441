/*
 * Builds the printed layout of one routine test as a nested tree of report parts, read from a
 * RoutineTestReportDataAdapter. The static GetReportBody returns a Report whose ReportParts array
 * holds lines, lists and nested Reports in section order: title, type and name, specification,
 * tare steps, weight steps, test weights, error management, planning and protocol configuration.
 * Each optional block is a nested Report constructed with an adapter flag, which ties that block
 * to one adapter property. The method keeps no state and only reads the adapter. The protocol
 * section is delegated to RoutineTestProtocolConfigurationReport.GetReportBody.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    /// <summary>
    /// Derives from Report but adds only a static member. GetReportBody builds and returns a plain
    /// Report, not a RoutineTestReport instance, so callers need no instance of this class.
    /// </summary>
    public class RoutineTestReport : Report
    {
        /// <summary>
        /// Each line pairs an Outline level with a brace-wrapped key and, for value lines, an
        /// adapter property. Header2 lines open sections, and Header4/Body4 lines sit inside
        /// per-item blocks. The adapter is dereferenced from the first entry on, so a null adapter
        /// throws before anything is built. IsRepeatabilityTestWithDosingAutomation is checked
        /// three times in negated form: around ShowInstructionBefore, around the no-test-weight
        /// notice together with IsNoTestWeightSelected, and on each test weight block.
        /// IsRepeatabilityTest alone governs the repetition count line.
        /// </summary>
        public static IReportPart GetReportBody(RoutineTestReportDataAdapter adapter)
        {
            // Conditions nest. Start time, the notification lines and both weekday blocks sit
            // inside the HasPlanningInformation Report, and WeekdayOccurrence sits one level
            // deeper, under IsPreferredWeekdaySet inside the IsFrequencyMonthly block, so it is
            // grouped under three conditions. SchedulingFrequency, BlockOnError and the section
            // headers sit outside any conditional Report. The tare step blocks use a fixed header
            // key, while the weight step blocks use each step's TestStepHeader as their header.
            // IsProtocolPrintingAvailable serves both as the condition of the last Report and as
            // an argument to the protocol body builder. Moving an entry in this array moves it
            // relative to its section header lines.
            return new Report
                {
                    ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Header1, adapter.TestTitle, adapter.Name),
                            new ReportLine(Outline.Header2, "{StripPrintoutRoutineTestTypeAndNameHeader}"), 
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestTestType}" ,  adapter.TestType),
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestName}",  adapter.Name),
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestIsEnabled}",  adapter.IsEnabled),
                            new Report(!adapter.IsRepeatabilityTestWithDosingAutomation)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestShowInstructionBefore}" ,  adapter.ShowInstructionBefore)
                                        }
                                },
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestShouldPrintToStrip}",  adapter.ShouldPrintToStrip),
                            new ReportLine(Outline.Header2, "{StripPrintoutRoutineTestSpecificationHeader}"),
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestResultCalculation}", adapter.ResultCalculation), 
                            new Report(adapter.IsRepeatabilityTest)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineRepetitionCount}",  adapter.RepetitionCount)
                                        }
                                },
                            ReportList.Create(adapter.TareTestStepReportDataAdapters,
                                tareTestStepReportDataAdapter => new Report
                                    {
                                        ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Header4, "{StripPrintoutRoutineTestTareTestStepHeader}"),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTareTestStepName}", tareTestStepReportDataAdapter.TareName),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTareTestStepWeight}",  tareTestStepReportDataAdapter.TareWeight)
                                            }
                                    }),
                            ReportList.Create(adapter.WeightTestStepReportDataAdapters,
                                weightTestStepReportDataAdapter => new Report
                                    {
                                        ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Header4, weightTestStepReportDataAdapter.TestStepHeader),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightNominalWeight}" ,weightTestStepReportDataAdapter.NominalWeight),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightWeightClass}", weightTestStepReportDataAdapter.WeightClass), 
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightWarningLimit}", weightTestStepReportDataAdapter.WarningTolerance),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightErrorLimit}",  weightTestStepReportDataAdapter.ErrorTolerance) 
                                            }
                                    }),
                            new Report(adapter.IsNoTestWeightSelected && !adapter.IsRepeatabilityTestWithDosingAutomation)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Header2, "{StripPrintoutRoutineTestWeightsHeader}"),
                                            new ReportLine( Outline.Body2, "{StripPrintoutRoutineTestNoTestWeightSelected}")
                                        }
                                },
                            ReportList.Create(adapter.TestWeightReportDataAdapters,
                                testWeightReportDataAdapter => new Report(!adapter.IsRepeatabilityTestWithDosingAutomation)
                                    {
                                        ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Header4, "{StripPrintoutRoutineTestTestWeightHeader}"),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightName}",  testWeightReportDataAdapter.Name),
                                                new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestTestWeightId}", testWeightReportDataAdapter.WeightId)
                                            }
                                    }),
                            new ReportLine(Outline.Header2, "{StripPrintoutRoutineTestErrorManagementHeader}"),
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestBlockOnError}",  adapter.BlockOnError),
                            new Report(adapter.IsBlockOnErrorActive)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestRetryCount}",  adapter.RetryCount)
                                        }
                                },
                            new ReportLine(Outline.Header2, "{StripPrintoutRoutineTestPlanningHeader}"),
                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestSchedulingFrequency}", adapter.SchedulingFrequency), 
                            new Report(adapter.HasPlanningInformation)
                                {
                                    ReportParts = new IReportPart[]
                                        {    
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestStartTime}",   adapter.StartTime), 
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestNotificationTime}",   adapter.NotificationTime), 
                                            new ReportLine(Outline.Body2, "{StripPrintoutRoutineTestNotificationInterval}",   adapter.NotificationInterval), 

                                            new Report(adapter.IsFrequencyWeekly)
                                                {
                                                    ReportParts = new IReportPart[]
                                                        {
                                                            new ReportLine(Outline.Header4, "{StripPrintoutRoutineTestPreferredWeekdays}"),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysMonday}" , adapter.IsMondayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysTuesday}", adapter.IsTuesdayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysWednesday}", adapter.IsWednesdayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysThursday}" ,adapter.IsThursdayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysFriday}"	, adapter.IsFridayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysSaturday}", adapter.IsSaturdayPreferred),
                                                            new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysSunday}", adapter.IsSundayPreferred)
                                                        }
                                                },
                                            new Report(adapter.IsFrequencyMonthly)
                                                {
                                                    ReportParts = new IReportPart[]
                                                        {
                                                            new ReportLine(Outline.Header4, "{StripPrintoutRoutineTestPreferredWeekday}"),
                                                            new ReportLine(Outline.Body4, "{StripPrintoutAdjustmentSettingsPreferredWeekday}" ,  adapter.PreferredWeekday), 
                                                            new Report(adapter.IsPreferredWeekdaySet)
                                                                {
                                                                    ReportParts = new IReportPart[]
                                                                        {
                                                                            new ReportLine(Outline.Body4, "{StripPrintoutAdjustmentSettingsWeekdayOccurrence}" ,  adapter.WeekdayOccurrence)
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                }, 
                            new Report(adapter.IsProtocolPrintingAvailable)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            RoutineTestProtocolConfigurationReport.GetReportBody(adapter.ProtocolConfigurationReportDataAdapter, adapter.IsProtocolPrintingAvailable)
                                        }
                                }, 
                        }
                };
        }
    }
}
