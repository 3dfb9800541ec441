/*
 * Builds the per-item body of a general weighing protocol printout from the item's first result.
 * The constructor resolves the loadcell settings and, if one is registered, the alibi memory
 * service from the service locator. GetItemSpecificBody then reads the Item and Result section
 * configurations and nests one Report per printed line or group. Each Report is constructed with a
 * flag that combines a configured protocol part with conditions on the item's data. The weight
 * lines are delegated to FirstResult.GetWeightReportParts, which receives the result
 * configuration, the loadcell settings and IsPreTared.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Report
{
	public class GeneralWeighingItemReportDataAdapter : WeighingResultItemReportDataAdapter
	{
		/// <summary>
		/// Loadcell settings handed to FirstResult.GetWeightReportParts when the weight lines are
		/// built.
		/// </summary>
		private readonly ILoadcellSettings _loadcellSettings;
		/// <summary>
		/// May stay null because it is resolved with TryGetInstance, so every use must check it for
		/// null first.
		/// </summary>
		private readonly IAlibiMemoryService _alibiMemoryService;

		public GeneralWeighingItemReportDataAdapter(IGeneralWeighingItem item)
			: base(item)
		{
			// Loadcell settings are fetched with GetInstance, while the alibi service below uses
			// TryGetInstance, so only the alibi service is treated as optional.
			_loadcellSettings = Base.Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();
			Base.Ioc.ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
		}

		public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
		{
			// Item-section flags decide the approved-mode, static detection, leveling, min-weigh,
			// tolerance-state and target/tolerance lines.
			var protocolItemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
			// Result-section flags decide the timestamp, weight and stability lines.
			var protocolResultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
			// The tolerance-state line needs its part active, a target weight and at least one
			// tolerance; with a target and only an upper tolerance it prints, but with tolerances
			// and no target it does not. The alibi-id line depends only on the service existing
			// and being enabled, not on any protocol part.
			var report = new BusinessLogic.Printing.ReportEngine.Report
			{
				ReportParts =
					new IReportPart[]
				{
					new BusinessLogic.Printing.ReportEngine.Report(protocolResultConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, FirstResult.ResultTimestamp)
						}
					},
					FirstResult.GetWeightReportParts(protocolResultConfiguration, _loadcellSettings, IsPreTared),
					new BusinessLogic.Printing.ReportEngine.Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolResultConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.ToleranceState) && IsTargetWeightSet && (IsLowerToleranceSet || IsUpperToleranceSet))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(protocolItemConfiguration.IsPartActive(MethodProtocolPartItem.TargetTolerances) && (IsTargetWeightSet || IsUpperToleranceSet || IsLowerToleranceSet))
					{
						ReportParts = new IReportPart[]
						{
							new BusinessLogic.Printing.ReportEngine.Report(IsTargetWeightSet)
							{
								// The enclosing group requires at least one of target, upper or
								// lower tolerance to be set, and each line inside carries its own
								// flag. For example, a target with only a lower tolerance yields a
								// group whose flags allow just the target and lower-tolerance
								// lines.
								ReportParts = new IReportPart[]
								{
									new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeight}", TargetWeight)
								}
							},
							new BusinessLogic.Printing.ReportEngine.Report(IsUpperToleranceSet)
							{
								ReportParts = new IReportPart[]
								{
									new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemUpperTolerance}", UpperTolerance)
								}
							},
							new BusinessLogic.Printing.ReportEngine.Report(IsLowerToleranceSet)
							{
								ReportParts = new IReportPart[]
								{
									new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemLowerTolerance}", LowerTolerance)
								}
							},
						}
					}
				}
			};
			return report;
		}
	}
}
