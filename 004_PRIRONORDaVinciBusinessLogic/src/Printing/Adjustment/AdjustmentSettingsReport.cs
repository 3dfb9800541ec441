/*
 * Builds the printed report of adjustment settings from an AdjustmentSettingsReportDataAdapter.
 * The report is a tree of parts: a header with balance information, the settings body and a
 * footer. Each nested Report takes an adapter flag such as IsInternalAdjustment,
 * IsLimitSectionAvailable, HasScheduleTimes or HasStartTimeN, and groups its lines under that
 * flag. The protocol configuration section comes from AdjustmentProtocolConfigurationReport and
 * sits next to the internal-adjustment block, so it depends only on IsProtocolPrintingAvailable.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment {
	public class AdjustmentSettingsReport : Report {
		
        /// <summary>
        /// Private, because only ReportBody reads it.
        /// </summary>
        private AdjustmentSettingsReportDataAdapter Adapter { get; set; }

		public AdjustmentSettingsReport(AdjustmentSettingsReportDataAdapter adapter) {
			// The adapter must be assigned before ReportParts, because building ReportParts calls
			// ReportBody, which reads Adapter; in the other order ReportBody would dereference a
			// null adapter.
			Adapter = adapter; 
			// Parts are listed in print order: the header titled with the settings-report key and
			// fed by the adapter, then the body, then the footer.
			ReportParts = new IReportPart[] {
				ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutAdjustmentSettingsReportTitle}", adapter), 
                ReportBody,	ReportTemplate.GetReportFooter()
			};
		}
        
        /// <summary>
        /// Each read builds a new report tree from the adapter's current values; the constructor
        /// reads it only once.
        /// </summary>
        public IReport ReportBody {
			get {
                // Specification, limits, error management and scheduling all sit inside the
                // IsInternalAdjustment group, so other strategies print only the strategy line
                // and, if available, the protocol section. Within the schedule, the three
                // start-time slots and the seven weekday lines sit under HasScheduleTimes; the
                // schedule header line is printed even when no times are set.
                return new Report {
					ReportParts =  new IReportPart[] {
					    new ReportLine(Outline.Header1, Adapter.BodyTitle), 
                        new ReportLine(Outline.Header2, "{StripPrintoutAdjustmentSettingsStrategyHeader}"), 
                        new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsStrategy}", Adapter.AdjustmentType), 
                        new Report(Adapter.IsInternalAdjustment) {
                            ReportParts = new IReportPart[] {
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsAutomaticPrint}", Adapter.AutomaticPrint),    
                                new ReportLine(Outline.Header2, "{StripPrintoutAdjustmentSettingsSpecificationHeader}"), 
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsAsFoundTest}", Adapter.AsFoundActive), 
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsAsLeftTest}", Adapter.AsLeftActive),
					            new Report(Adapter.IsLimitSectionAvailable) {
					                ReportParts =  new IReportPart[] {
						                new ReportLine(Outline.Header4, "{StripPrintoutAdjustmentSettingsLimitsHeader}"), 
                                        new ReportLine(Outline.Body4, "{StripPrintoutAdjustmentSettingsLimitsWarning}", Adapter.WarnLimit), 
                                        new ReportLine(Outline.Body4, "{StripPrintoutAdjustmentSettingsLimitsControl}", Adapter.ErrorLimit)
						            }
                                },
					            new ReportLine(Outline.Header2, "{StripPrintoutAdjustmentSettingsErrorManagementHeader}"), 
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsBalanceBlocking}", Adapter.BlockOnError), 
                                new ReportLine(Outline.Header2, "{StripPrintoutAdjustmentSettingsPlanningHeader}"), 
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsStartOnLeveling}", Adapter.StartAfterLeveling), 
                                new ReportLine(Outline.Body2, "{StripPrintoutAdjustmentSettingsStartWithTemperatureChange}", Adapter.StartAfterTemperatureChange), 
                                new ReportLine(Outline.Header4, "{StripPrintoutAdjustmentSettingsSchedule}", Adapter.ScheduleTimesInfo),
                                new Report(Adapter.HasScheduleTimes) {
									ReportParts =  new IReportPart[] {
                                        new Report(Adapter.HasStartTime1) {
                                            // Each start-time label is one shared resource
                                            // translated with its slot number (1, 2 or 3), and
                                            // each slot has its own HasStartTime flag, so unused
                                            // slots are left out.
                                            ReportParts = new IReportPart[] {
                                                new ReportLine(Outline.Body4, LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 1), Adapter.StartTime1)
                                                }
                                            },
                                        new Report(Adapter.HasStartTime2) {
                                            ReportParts = new IReportPart[] {
                                               new ReportLine(Outline.Body4, LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 2), Adapter.StartTime2)
                                            }
                                        },
                                       new Report(Adapter.HasStartTime3) {
                                            ReportParts = new IReportPart[] {
                                               new ReportLine(Outline.Body4, LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 3), Adapter.StartTime3)
                                            }
                                        },
									    new ReportLine(Outline.Header4, "{StripPrintoutAdjustmentSettingsPreferredWeekdays}"), 
                                        new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysMonday}", Adapter.IsMondayPreferred), 
                                        new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysTuesday}", Adapter.IsTuesdayPreferred), 
					                    new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysWednesday}", Adapter.IsWednesdayPreferred), 
                                        new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysThursday}", Adapter.IsThursdayPreferred), 
                                        new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysFriday}", Adapter.IsFridayPreferred), 
                                        new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysSaturday}", Adapter.IsSaturdayPreferred), 
					                    new ReportLine(Outline.Body4, "{GlobalSchedulingWeekdaysSunday}", Adapter.IsSundayPreferred)
									}
								}
							}
						},
                        new Report(Adapter.IsProtocolPrintingAvailable) {
                            ReportParts = new IReportPart[] { AdjustmentProtocolConfigurationReport.GetReportBody(Adapter.ProtocolConfigurationReportDataAdapter, Adapter.IsProtocolPrintingAvailable) }
                        }
                    }
                }; 
            }
        }
   }

}
