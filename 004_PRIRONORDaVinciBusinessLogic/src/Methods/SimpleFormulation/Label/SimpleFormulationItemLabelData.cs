/*
 * Supplies label-printing text for a simple formulation item. GetFieldValue turns the item's
 * target weight, tolerances, tolerance verdict, molar mass, purity, substance amount and
 * concentration into display strings. GetFieldLabel gives translated captions for the same eight
 * field IDs. Every other field ID goes to the WeighingResultItemLabelData base, so both switches
 * must list the same fields. Missing values print as "---", and molar mass and purity print only
 * when the item's task method, cast to ISimpleFormulationMethod, marks them as mandatory.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Label
{
	/// <summary>
	/// Implementation of <see cref="ILabelData{T}"/> for <see cref="ISimpleFormulationItem"/>.
	/// </summary>
	public class SimpleFormulationItemLabelData: WeighingResultItemLabelData
	{
		/// <summary>
		/// Same object the base receives, kept with its specific type so the formulation-only
		/// properties can be read.
		/// </summary>
		private readonly ISimpleFormulationItem _item;

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleFormulationItemLabelData(ISimpleFormulationItem item, ILabelData<LabelFieldId> parentData):
			base(item, parentData)
		{
			// The base constructor has already run with item before this null check is reached.
			_item = ParameterHelper.ThrowIfNull(item, "item");
		}

		/// <summary>
		/// Returns string of the specified existing particular field.
		/// </summary>
		public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
		{
			switch (textFieldId)
			{
				case LabelFieldId.TargetWeight:
					return _item.TargetWeight.Format("---");

				case LabelFieldId.UpperTolerance:
					// A tolerance prints "---" whenever no target weight is set, even if the
					// tolerance itself has a value.
					return _item.TargetWeight == null ? "---" : _item.UpperTolerance.Format("---");

				case LabelFieldId.LowerTolerance:
					return _item.TargetWeight == null ? "---" : _item.LowerTolerance.Format("---");

				case LabelFieldId.InTolerance:
					// Nullable result: null gives "---", true gives the translated inside text,
					// false the translated outside text.
					var inTolerance = _item.InTolerance;
					return inTolerance == null
						? "---"
						: (_item.InTolerance.Value
							? "{LabelPrintoutLabelFieldIdInToleranceInside}".Translate()
							: "{LabelPrintoutLabelFieldIdInToleranceOutside}".Translate());

				case LabelFieldId.MolMass:
					// The cast assumes the task's method is an ISimpleFormulationMethod; any other
					// method type throws InvalidCastException here.
					if (!((ISimpleFormulationMethod)_item.Task.Method).IsMolarMassMandatory)
					{
						return "---";
					}
					// Produces the molar mass, a space, then the translated gram-per-mol unit
					// text.
					return "{0} {1}".Format(_item.MolarMass, "{StripPrintoutTaskUnitGramPerMol}".Translate());

				case LabelFieldId.Purity:
					if (!((ISimpleFormulationMethod)_item.Task.Method).IsPurityMandatory)
					{
						return "---";
					}
					return "{0} {1}".Format(_item.Purity, "{StripPrintoutTaskUnitPercent}".Translate());

				case LabelFieldId.SubstanceAmount:
					// Unlike molar mass and purity, no method flag is checked here; only a null
					// amount yields "---".
					if (_item.SubstanceAmount == null)
					{
						return "---";
					}

					return "{0} {1}".Format(
						NumberHelper.ToString(_item.SubstanceAmount),
						"{StripPrintoutTaskUnitMol}".Translate());

				case LabelFieldId.Concentration:
					if (_item.Concentration == null)
					{
						return "---";
					}

					// The unit comes from the method, not the item. An unlisted unit throws only
					// once a concentration value exists, because a null value returns above first.
					return "{0} {1}".Format(
						NumberHelper.ToString(_item.Concentration),
						GetUnitOfConcentration(((ISimpleFormulationMethod)_item.Task.Method).ConcentrationUnit));

				default:
					// Fields not specific to simple formulation, such as the common weighing
					// result fields, are handled by the base.
					return base.GetFieldValue(textFieldId, printVariables);
			}
		}

		/// <summary>
		/// Returns string of the specified existing particular field label, translated into the language set in application.
		/// </summary>
		/// <param name="textFieldId">Field ID</param>
		/// <returns>Field label string</returns>
		public override string GetFieldLabel(LabelFieldId textFieldId)
		{
			switch (textFieldId)
			{
				case LabelFieldId.TargetWeight:
				case LabelFieldId.UpperTolerance:
				case LabelFieldId.LowerTolerance:
				case LabelFieldId.InTolerance:
				case LabelFieldId.MolMass:
				case LabelFieldId.Purity:
				case LabelFieldId.SubstanceAmount:
				case LabelFieldId.Concentration:
					// Captions come straight from the enum member's label translation.
					return textFieldId.TranslateLabelPrintoutEnum();

				default:
					return base.GetFieldLabel(textFieldId);
			}
		}

		/// <summary>
		/// Return translated unit text for specified concentration unit.
		/// </summary>
		/// <param name="unit">Concentration unit.</param>
		/// <returns>Translated unit.</returns>
		private static string GetUnitOfConcentration(ConcentrationUnit unit)
		{
			// Maps each unit to its translated text. The report adapter's GetConcentration maps
			// the same set, so the two must be kept in step.
			switch (unit)
			{
				case ConcentrationUnit.Percent:
					return "{StripPrintoutTaskUnitPercent}".Translate();

				case ConcentrationUnit.MolPerLiter:
					return "{StripPrintoutTaskUnitMolPerLiter}".Translate();

				case ConcentrationUnit.MillimolPerLiter:
					return "{StripPrintoutTaskUnitMillimolPerLiter}".Translate();

				case ConcentrationUnit.MicrogramPerMilliliter:
					return "{StripPrintoutTaskUnitMicrogramPerMilliliter}".Translate();

				case ConcentrationUnit.MilligramPerLiter:
					return "{StripPrintoutTaskUnitMilligramPerLiter}".Translate();

				case ConcentrationUnit.MilligramPerMilliliter:
					return "{StripPrintoutTaskUnitMilligramPerMilliliter}".Translate();

				case ConcentrationUnit.GramPerMilliliter:
					return "{StripPrintoutTaskUnitGramPerMilliliter}".Translate();

				case ConcentrationUnit.GramPerLiter:
					return "{StripPrintoutTaskUnitGramPerLiter}".Translate();

				default:
					// A new ConcentrationUnit member needs a case here, or printing its
					// concentration fails instead of showing a value without a unit.
					throw new InvalidOperationException("Unknown concentration unit: " + unit);
			}
		}
	}
}
