/*
 * Lays out the automated dosing part of the method settings printout from an
 * AutomatedDosingMethodSettingsReportDataAdapter as flagged nested Reports. The section header
 * prints only when the dosing position block or the number of samples block will print. Inside the
 * dosing position block, the vial-detect flag picks exactly one follow-up line: the fine
 * adjustment setting when vial detect is enabled, the safe position setting when it is disabled.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
	using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

	public static class AutomatedDosingMethodSettingsReport
	{
		public static IReportPart GetReportBody(AutomatedDosingMethodSettingsReportDataAdapter adapter)
		{
			// A null adapter throws here, before any block is built.
			ParameterHelper.ThrowIfNull(adapter, "adapter");
			var report = new Report
				{
					ReportParts = new IReportPart[]
						{
							// Dosing specific settings
							new Report(adapter.DosingPositionConfigurationReportDataAdapter.IsDosingPositionConfigurable || adapter.IsNumberOfSamplesDefinable)
								{
									// The header flag ORs the two section flags below; if a
									// section is added or its condition changes, this condition
									// must change with it.
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsAutomatedDosingHeader}"),
											}
								},
							new Report(adapter.DosingPositionConfigurationReportDataAdapter.IsDosingPositionConfigurable)
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsVialDetectLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabledValue),
												new Report(adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabled)
													{
														ReportParts = new IReportPart[]
																{
																	new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsVialDetectFineAdjustmentLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectFineAdjustmentEnabledValue)
																}
													},
												new Report(!adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabled)
													{
														ReportParts = new IReportPart[]
																{
																	new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSafePositionLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsSafePositionEnabled)
																}
													},
											}
								},
							new Report(adapter.IsNumberOfSamplesDefinable)
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsNumberOfSamplesLabel}", adapter.NumberOfSamples), 
											}
								}
						}
				};
			// The outer Report has no flag argument, so visibility rests entirely on the inner
			// flags.
			return report;
		}
	}
}
