/*
 * Turns the automatic weight value settings into a printable report section. GetReportBody takes
 * the AutomaticWeightValueReportDataAdapters collection from a BalanceSettingsReportDataAdapter
 * and passes it to ReportList.Create with a lambda that builds one Report tree per element. Every
 * ReportLine pairs a brace-wrapped label key with a string property of that element. Every nested
 * Report takes one of the element's bool properties as its constructor argument. So the lines
 * printed for an element follow the communication settings its properties read when the lambda
 * runs.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
	/// <summary>
	/// Derives from Report but adds no instance members; the class only hosts the static factory
	/// below.
	/// </summary>
	public class AutomaticWeightValueReport: Report
	{
		/// <summary>
		/// Builds each tree in a fixed shape: a Header2 heading, the output mode line, the protocol
		/// block and then the continuous block, with every value line at Body3. Worked case:
		/// Protocol mode with target MtSicsCustom gives the heading, the mode, the target and the
		/// SICS lines, and skips the HID block because IsHidTargetActive is false for that target.
		/// With Both, the HID block appears and the SICS block does not. A mode that is neither
		/// Protocol nor Continuous leaves only the heading and the mode line. Inside each target
		/// block, a field length line sits in its own nested Report right after the on/off line it
		/// depends on, so HidNetIndicatorFieldLength prints only when IsHidNetIndicatorActive is
		/// true.
		/// </summary>
		public static IReportPart GetReportBody(BalanceSettingsReportDataAdapter adapter)
		{
			// Each element of this collection gets its own heading and full block, with values
			// read from the SystemSettings.Communication object that the element's constructor
			// stored.
			var collection = adapter.AutomaticWeightValueReportDataAdapters;

			// Nesting follows the settings: target and field lines only under protocol mode, HID
			// fields only for the USB HID or Both target, and the custom PRIRONOR-SICS fields only
			// for that target. Continuous mode shows just its rate and format.
			return ReportList.Create<AutomaticWeightValueReportDataAdapter>(collection, (AutomaticWeightValueReportDataAdapter automaticWeightValueReportDataAdapter) => new Report
				{
					ReportParts = new IReportPart[]
					{
						new ReportLine(Outline.Header2, "{StripPrintoutUsbHidSettingsHeader}"),
						new ReportLine(Outline.Body3, "{StripPrintoutAutomaticWeightValueOutputModeLabel}", automaticWeightValueReportDataAdapter.OutputMode),

						new Report(automaticWeightValueReportDataAdapter.IsProtocolOutputModeActive)
						{
							ReportParts = new IReportPart[]
							{
								new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingsResultTransferTarget}", automaticWeightValueReportDataAdapter.Target),

								new Report(automaticWeightValueReportDataAdapter.IsHidTargetActive)
								{
									ReportParts = new IReportPart[]
									{
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsHidResultId1Enabled}", automaticWeightValueReportDataAdapter.HidResultId1),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsHidResultId2Enabled}", automaticWeightValueReportDataAdapter.HidResultId2),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsHidDateEnabled}", automaticWeightValueReportDataAdapter.HidDate),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsHidTimeEnabled}", automaticWeightValueReportDataAdapter.HidTime),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsNetIndicatorEnabled}", automaticWeightValueReportDataAdapter.HidNetIndicator),

										new Report(automaticWeightValueReportDataAdapter.IsHidNetIndicatorActive)
										{
											ReportParts = new[]
											{
												new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingNetIndicatorFieldLength}", automaticWeightValueReportDataAdapter.HidNetIndicatorFieldLength)
											}
										},
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingWeightValueFieldLength}", automaticWeightValueReportDataAdapter.HidWeightFieldLength),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsPlusSignEnabled}", automaticWeightValueReportDataAdapter.HidSign),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsSignPositionDetached}", automaticWeightValueReportDataAdapter.HidSignPosition),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingDecimalDelimiter}", automaticWeightValueReportDataAdapter.HidDecimalDelimiter),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingIsUnitFieldEnabledValue}", automaticWeightValueReportDataAdapter.HidUnit),

										new Report(automaticWeightValueReportDataAdapter.IsHidUnitActive)
										{
											ReportParts = new[]
											{
												new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingUnitFieldLength}", automaticWeightValueReportDataAdapter.HidUnitFieldLength)
											}
										},
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingFieldDelimiter}", automaticWeightValueReportDataAdapter.HidFieldDelimiter),
										new ReportLine(Outline.Body3, "{StripPrintoutUsbHidSettingEndOfLineCharacter}", automaticWeightValueReportDataAdapter.HidEndOfLineCharacter)
									}
								},
								
								new Report(automaticWeightValueReportDataAdapter.IsCustomMtSicsTargetActive)
								{
									ReportParts = new IReportPart[]
									{
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingIsNetIndicatorEnabled}", automaticWeightValueReportDataAdapter.SicsNetIndicator),

										new Report(automaticWeightValueReportDataAdapter.IsSicsNetIndicatorActive)
										{
											ReportParts = new[]
											{
												new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingNetIndicatorFieldLength}", automaticWeightValueReportDataAdapter.SicsNetIndicatorFieldLength)
											}
										},
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingWeightValueFieldLength}", automaticWeightValueReportDataAdapter.SicsWeightFieldLength),
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingIsPlusSignEnabled}", automaticWeightValueReportDataAdapter.SicsSign),
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingIsSignPositionDetached}", automaticWeightValueReportDataAdapter.SicsSignPosition),
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingDecimalDelimiter}", automaticWeightValueReportDataAdapter.SicsDecimalDelimiter),
										new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingIsUnitFieldEnabledValue}", automaticWeightValueReportDataAdapter.SicsUnit),

										new Report(automaticWeightValueReportDataAdapter.IsSicsUnitActive)
										{
											ReportParts = new[]
											{
												new ReportLine(Outline.Body3, "{StripPrintoutSicsSettingUnitFieldLength}", automaticWeightValueReportDataAdapter.SicsUnitFieldLength),
											}
										},
									}
								}
							}
						},

						new Report(automaticWeightValueReportDataAdapter.IsContinuousOutputModeActive)
						{
							ReportParts = new[]
							{
								new ReportLine(Outline.Body3, "{StripPrintoutContinuousModeUpdatesPerSecondLabel}", automaticWeightValueReportDataAdapter.ContinuousModeUpdatesPerSecond),
								new ReportLine(Outline.Body3, "{StripPrintoutContinuousWeightOutputFormatLabel}", automaticWeightValueReportDataAdapter.ContinuousModeOutputFormat)
							}
						}
					}
				}
				);
		}
	}
}
