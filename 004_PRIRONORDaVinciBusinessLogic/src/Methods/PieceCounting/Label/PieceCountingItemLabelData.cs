/*
 * Supplies label text for a piece counting item. It answers the target weight, tolerance,
 * in-tolerance and reference piece fields from the item, and hands every other field id to
 * WeighingResultItemLabelData. Missing values print as the placeholder ---.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Label
{
	public class PieceCountingItemLabelData : WeighingResultItemLabelData
	{
		private readonly IPieceCountingItem _item;

		public PieceCountingItemLabelData(IPieceCountingItem item, ILabelData<LabelFieldId> parentData) : base(item, parentData)
		{
			// The base constructor receives the item first; this check then guards the copy kept
			// for the overrides below.
			_item = ParameterHelper.ThrowIfNull(item, "item");
		}

		public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
		{
			switch (textFieldId)
			{
				case LabelFieldId.TargetWeight:
					return _item.TargetWeight.Format("---");
				case LabelFieldId.UpperTolerance:
					// Both tolerance fields show --- whenever no target weight is set, even if a
					// tolerance value exists.
					return _item.TargetWeight == null ? "---" : _item.UpperTolerance.Format("---");
				case LabelFieldId.LowerTolerance:
					return _item.TargetWeight == null ? "---" : _item.LowerTolerance.Format("---");
				case LabelFieldId.InTolerance:
					// A null result prints ---, while true and false pick the inside or outside
					// text key before translation.
					return _item.InTolerance == null ? "---" : LocalizationHelper.Translate(_item.InTolerance.Value ? "{LabelPrintoutLabelFieldIdInToleranceInside}" : "{LabelPrintoutLabelFieldIdInToleranceOutside}");
				case LabelFieldId.ReferenceAverageWeightForOnePiece:
						return _item.AverageWeightForOnePiece.Format("---");
				case LabelFieldId.ReferenceNumberOfPieces:
						return StringHelper.Format("{0}", _item.ReferenceNumberOfPieces);
				default:
					return base.GetFieldValue(textFieldId, printVariables);
			}
		}

		public override string GetFieldLabel(LabelFieldId textFieldId)
		{
			switch (textFieldId)
			{
				case LabelFieldId.TargetWeight:
				case LabelFieldId.UpperTolerance:
				case LabelFieldId.LowerTolerance:
				case LabelFieldId.InTolerance:
						// Both case groups end in the same translated enum name, and ids not
						// listed get the base label.
						return textFieldId.TranslateLabelPrintoutEnum();
				case LabelFieldId.ReferenceAverageWeightForOnePiece:
				case LabelFieldId.ReferenceNumberOfPieces:
					return textFieldId.TranslateLabelPrintoutEnum();
				default:
					return base.GetFieldLabel(textFieldId);
			}
		}
	}
}
