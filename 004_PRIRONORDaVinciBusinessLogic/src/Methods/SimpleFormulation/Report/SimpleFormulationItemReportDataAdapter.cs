/*
 * Builds the item-specific report body for a simple formulation result. It does this as a tree of
 * Report parts, each gated by a condition given to its constructor. Conditions combine the item
 * and result section configurations with method flags: mandatory molar mass or purity, substance
 * amount calculation, concentration unit. Result data also feeds them: whether target or
 * tolerances are set, and whether alibi memory is available. Text for the formulation values is
 * prepared first, and concentration text comes from GetConcentration. Loadcell settings and the
 * optional alibi memory service are fetched from the service locator when the adapter is
 * constructed.
 */
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Report
{
	using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

	/// <summary>
	/// Implementation of report data adapter for simple formulation results.
	/// </summary>
	public class SimpleFormulationItemReportDataAdapter: WeighingResultItemReportDataAdapter
	{
		/// <summary>
		/// Required at construction and handed to the weight report parts.
		/// </summary>
		private readonly ILoadcellSettings _loadcellSettings;
		/// <summary>
		/// May stay null when no alibi memory service is obtained; the alibi line checks for that.
		/// </summary>
		private readonly IAlibiMemoryService _alibiMemoryService;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SimpleFormulationItemReportDataAdapter(ISimpleFormulationItem item):
			base(item)
		{
			_loadcellSettings =
				ServiceLocator.Default.GetInstance<ILoadcellSettings>();
			// Optional lookup, so a missing alibi service does not stop the adapter from being
			// created.
			ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
		}

		/// <inheritdoc/>
		public override IReportPart GetItemSpecificBody(
			IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
		{
			// Item-level and result-level part switches are read from separate sections of the
			// same configuration list.
			var itemSpecificConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
			var resultSectionConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
			var item = (ISimpleFormulationItem) Item;
			// Both casts assume the base's item and method are the simple formulation types; other
			// types throw InvalidCastException.
			var method = (ISimpleFormulationMethod) Method;
			var includeSimpleFormulationMolMass = method.IsMolarMassMandatory;
			// Text is built only when the method requires molar mass. The line is hidden in the
			// opposite case anyway, so ValueNotDefined is a placeholder.
			var molMass = method.IsMolarMassMandatory
				? string.Format(CultureInfo.InvariantCulture, "{0} {1}", item.MolarMass, "{StripPrintoutTaskUnitGramPerMol}".Translate())
				: ValueNotDefined;
			var includeSimpleFormulationPurity = method.IsPurityMandatory;
			var purity = method.IsPurityMandatory
				? string.Format(CultureInfo.InvariantCulture, "{0} {1}", item.Purity, "{StripPrintoutTaskUnitPercent}".Translate())
				: ValueNotDefined;
			// Visibility follows the method's calculation flag, while the text follows whether the
			// item holds a value. An enabled line with a null amount therefore shows
			// ValueNotDefined.
			var includeSimpleFormulationSubstanceAmount = method.CalculateSubstanceAmount;
			var substanceAmount = item.SubstanceAmount == null
				? ValueNotDefined
				: string.Format(
					CultureInfo.InvariantCulture,
					"{0} {1}",
					NumberHelper.ToString(item.SubstanceAmount),
					"{StripPrintoutTaskUnitMol}".Translate());
			// Visibility depends on the method requiring a concentration unit. The value is
			// resolved now, so an unlisted unit with a non-null concentration throws even if the
			// line ends up hidden.
			var includeSimpleFormulationConcentration = method.IsConcentrationUnitMandatory;
			var concentration = GetConcentration(item, method);

			// Each formulation line appears only when its configuration part is active and the
			// matching method flag is true. Result details follow, each gated by its own
			// configuration part, with the weight parts supplied by FirstResult.
			var body = new Report
			{
				ReportParts = new IReportPart[]
				{
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.MolMass) && includeSimpleFormulationMolMass)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMolMass}", molMass)
						}
					},
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.Purity) && includeSimpleFormulationPurity)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemPurity}", purity)
						}
					},					
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.SubstanceAmount) && includeSimpleFormulationSubstanceAmount)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemSubstanceAmount}", substanceAmount)
						}
					},
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.Concentration) && includeSimpleFormulationConcentration)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemConcentration}", concentration)
						}
					},
					new Report(
						resultSectionConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, FirstResult.ResultTimestamp)
						}
					},
					FirstResult.GetWeightReportParts(resultSectionConfiguration, _loadcellSettings, IsPreTared),
					new Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId)
						}
					},
					new Report(itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved)
						}
					},
					new Report(resultSectionConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability)
						}
					},
					new Report(itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(
								Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState)
						}
					},
					new Report(itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState)
						}
					},
					new Report(itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh)
						}
					},
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.ToleranceState) &&
						IsTargetWeightSet &&
						(IsLowerToleranceSet || IsUpperToleranceSet))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState)
						}
					},
					new Report(
						itemSpecificConfiguration.IsPartActive(MethodProtocolPartItem.TargetTolerances) &&
						(IsTargetWeightSet || IsUpperToleranceSet || IsLowerToleranceSet))
					{
						ReportParts = new IReportPart[]
						{
							new Report(IsTargetWeightSet)
							{
								// The group shows when its part is active and any of target, upper
								// or lower tolerance is set. Each child is gated again by its own
								// flag, so an unset value never prints. The target weight uses an
								// aligned weight line.
								ReportParts = new IReportPart[]
								{
									new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeight}", TargetWeight)
								}
							},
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
									new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLowerTolerance}", LowerTolerance)
								}
							}
						}
					}
				}
			};

			// Only the tree is returned here; which lines print is settled by the conditions
			// passed to each Report.
			return body;
		}

		/// <summary>
		/// Returns concentration diplay string.
		/// </summary>
		private static string GetConcentration(ISimpleFormulationItem simpleFormulationItem, ISimpleFormulationMethod simpleFormulationMethod)
		{
			// A null concentration returns before the unit switch, so an unlisted unit cannot
			// throw in that case.
			if (simpleFormulationItem.Concentration == null)
			{
				return ValueNotDefined;
			}

			string unit;

			// Unit keys are kept untranslated until the result is built, so translation happens
			// once at the end.
			switch (simpleFormulationMethod.ConcentrationUnit)
			{
				case ConcentrationUnit.Percent:
					unit = "{StripPrintoutTaskUnitPercent}";
					break;

				case ConcentrationUnit.MolPerLiter:
					unit = "{StripPrintoutTaskUnitMolPerLiter}";
					break;

				case ConcentrationUnit.MillimolPerLiter:
					unit = "{StripPrintoutTaskUnitMillimolPerLiter}";
					break;

				case ConcentrationUnit.MicrogramPerMilliliter:
					unit = "{StripPrintoutTaskUnitMicrogramPerMilliliter}";
					break;

				case ConcentrationUnit.MilligramPerLiter:
					unit = "{StripPrintoutTaskUnitMilligramPerLiter}";
					break;

				case ConcentrationUnit.MilligramPerMilliliter:
					unit = "{StripPrintoutTaskUnitMilligramPerMilliliter}";
					break;

				case ConcentrationUnit.GramPerMilliliter:
					unit = "{StripPrintoutTaskUnitGramPerMilliliter}";
					break;

				case ConcentrationUnit.GramPerLiter:
					unit = "{StripPrintoutTaskUnitGramPerLiter}";
					break;

				default:
					// An unlisted unit throws rather than printing a value without a unit.
					// Extending ConcentrationUnit needs a case here and in the label data mapping.
					throw new System.InvalidOperationException("Unknown concentration unit: " + simpleFormulationMethod.ConcentrationUnit);
			}

			// Joins the number as NumberHelper formats it and the translated unit. Invariant
			// culture affects only the format string, for example "value unit".
			var result = string.Format(
				CultureInfo.InvariantCulture,
				"{0} {1}",
				NumberHelper.ToString(simpleFormulationItem.Concentration),
				unit.Translate());

			return result;
		}
	}
}
