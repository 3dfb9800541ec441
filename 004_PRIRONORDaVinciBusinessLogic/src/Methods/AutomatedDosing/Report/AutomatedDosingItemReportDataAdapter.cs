/*
 * Builds the printed body for one automated dosing item as a tree of nested Report blocks, where
 * each Report's constructor flag decides whether that block prints. The constructor takes
 * localization, resolves the loadcell settings and, if one is registered, the alibi memory
 * service. GetItemSpecificBody reads the item and result protocol section configurations to choose
 * which lines appear, and pulls values from this adapter and from the wrapped dosing result.
 * GetSamplePositionBody builds the sample-changer position as a separate block. FirstResult
 * creates a new DosingResultReportDataAdapter on every read, so one body build touches several
 * equal but distinct result adapters.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
	using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

	/// <summary>
	/// Item, Method, target weight, tolerances, tolerance state and the pre-tare flag are read from
	/// the base adapter; this class adds the dosing-specific result, sample position and title.
	/// </summary>
	public class AutomatedDosingItemReportDataAdapter : WeighingResultItemReportDataAdapter
	{
		/// <summary>
		/// Passed to every DosingResultReportDataAdapter that FirstResult creates.
		/// </summary>
		private readonly ILocalization _localization;
		/// <summary>
		/// Handed to the result's weight parts so they can format weights with the loadcell
		/// configuration.
		/// </summary>
		private readonly ILoadcellSettings _loadcellSettings;
		/// <summary>
		/// Stays null when no alibi memory service is registered.
		/// </summary>
		private readonly IAlibiMemoryService _alibiMemoryService;

		public AutomatedDosingItemReportDataAdapter(IAutomatedDosingItem item, ILocalization localization)
			: base(item)
		{
			// A null localization throws here, before any service lookup runs.
			_localization = ParameterHelper.ThrowIfNull(localization, "localization");
			// GetInstance is used here because weight formatting always needs loadcell settings.
			_loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
			// TryGetInstance lets the adapter run without alibi memory; the Result ID block checks
			// for null before reading IsEnabled.
			ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
		}

		public override WeighingResultReportDataAdapter FirstResult
		{
			get
			{
				// The header key is passed through untranslated with its braces, for the result
				// adapter to resolve.
				return new DosingResultReportDataAdapter(Item.Result, Method, "{StripPrintoutMethodSettingsProtocolDosingHeadInformation}", _localization);
			}
		}

		public IReportPart GetSamplePositionBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> itemSectionConfiguration)
		{
			var automatedDosingItem = (IAutomatedDosingItem)Item;
			// When the formatter returns null, the line prints ValueNotDefined instead of an empty
			// value.
			var samplePosition = NumberHelper.ToString(automatedDosingItem.SamplePosition) ?? ValueNotDefined;
			// The block is always returned; the SamplePosition part setting only flags it on or
			// off.
			var report = new Report(itemSectionConfiguration.IsPartActive(MethodProtocolPartItem.SamplePosition))
				{
					ReportParts = new IReportPart[]
						{
							// Sample Changer Information
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemSamplePosition}", samplePosition),
						}
				};
			return report;
		}

		public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
		{
			// The item section controls tolerance state, targets, GWP mode, static detection,
			// leveling and min-weigh lines; the result section controls the timestamp, weight
			// parts, dosing duration and stability.
			var itemPartConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
			var resultPartConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
			// FirstResult in this class always returns a DosingResultReportDataAdapter, so this
			// cast holds; the typed reference supplies DosingDurationInS.
			var firstResult = (DosingResultReportDataAdapter)FirstResult;
			// Children print in array order, so reordering this array changes the printout layout.
			var report = new Report
				{
					ReportParts = new IReportPart[]
						{
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.ToleranceState) && IsTargetWeightSet && (IsLowerToleranceSet || IsUpperToleranceSet))
								{
									// Tolerance state is meaningful only against a target, so it
									// needs a target weight and at least one tolerance, in
									// addition to the part being active.
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState)
											}
								},
							// Target Value
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.TargetTolerances) && (IsTargetWeightSet || IsUpperToleranceSet || IsLowerToleranceSet))
								{
									ReportParts = new IReportPart[]
											{
												// Target Weight
												new Report(IsTargetWeightSet)
													{
														// Example: target set, upper tolerance set, lower
														// not set, TargetTolerances active: target and upper
														// lines print. No section break follows, because the
														// break sits inside the lower-tolerance block.
														ReportParts = new IReportPart[]
																{
																	new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeight}", TargetWeight),
																}
													},
												// Tolerances
												new Report(IsUpperToleranceSet)
													{
														ReportParts = new IReportPart[]
																{
																	new ReportLine(Outline.Body1, "{StripPrintoutTaskItemUpperTolerance}", UpperTolerance)
																}
													},
												new Report(IsLowerToleranceSet)
													{
														ReportParts = new IReportPart[]
																{
																	new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLowerTolerance}", LowerTolerance),
																	new ReportLine(Outline.SectionBreak1, string.Empty)
																}
													},
											}
								},
							// Start Weighing Result
							new Report(resultPartConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, FirstResult.ResultTimestamp), 
												new ReportLine(Outline.SectionBreak1, string.Empty)
											}
								},
							FirstResult.GetWeightReportParts(resultPartConfiguration, _loadcellSettings, IsPreTared),
							// Result ID
							new Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled)
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId)
											}
								},
							// Additional Task Information
							new Report(resultPartConfiguration.IsPartActive(MethodProtocolPart.DosingDuration))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskDosingDuration}", firstResult.DosingDurationInS),
												new ReportLine(Outline.SectionBreak1, string.Empty)
											}
								},
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved)
											}
								},
							new Report(resultPartConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability),
											}
								},
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState)
											}
								},
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState)
											}
								},
							new Report(itemPartConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState))
								{
									ReportParts = new IReportPart[]
											{
												new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh)
											}
								}
						}
				};

			// The Result ID block depends only on alibi memory being enabled, not on any protocol
			// part setting.
			return report;
		}

		/// <summary>
		/// Unlike the result adapters, this title is translated through LocalizationHelper, not the
		/// injected _localization.
		/// </summary>
		public string DosingItemSpecificTitle
		{
			get
			{
				// Joins the translated dosing header and ResultIdDefault with one space.
				var title = LocalizationHelper.Translate("{StripPrintoutTaskItemDosingHeader}") + " " + ResultIdDefault;

				return title;
			}
		}
	}
}
