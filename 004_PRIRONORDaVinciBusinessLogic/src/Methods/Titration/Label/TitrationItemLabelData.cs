/*
 * Supplies the titration-specific text for an item label. GetFieldValue and GetFieldLabel answer
 * target weight, both tolerances, tolerance verdict, density and factor from the wrapped titration
 * item, and pass every other field id to the weighing label data this class extends. Values are
 * computed from the item's current state on each call.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Label
{
    public class TitrationItemLabelData : WeighingResultItemLabelData
    {
        private readonly ITitrationItem _item;

        public TitrationItemLabelData(ITitrationItem item, ILabelData<LabelFieldId> parentData)
            : base(item, parentData)
        {
            // Keeps the item under its titration type so that Density, Factor and the tolerance
            // values can be read without a cast.
            _item = ParameterHelper.ThrowIfNull(item, "item");
        }

        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            switch (textFieldId)
            {
                case LabelFieldId.TargetWeight:
                    return _item.TargetWeight.Format("---");
                case LabelFieldId.UpperTolerance:
                    // A tolerance only has meaning next to a target, so without a target weight
                    // the placeholder is printed even if a tolerance value exists.
                    if (_item.TargetWeight == null)
                    {
                        return "---";
                    }

                    return _item.UpperTolerance.Format("---");
                case LabelFieldId.LowerTolerance:
                    if (_item.TargetWeight == null)
                    {
                        return "---";
                    }

                    return _item.LowerTolerance.Format("---");
                case LabelFieldId.InTolerance:
                    var inTolerance = _item.InTolerance;
                    // InTolerance is nullable. Null means there is no verdict and prints the
                    // placeholder, while true and false map to the translated inside and outside
                    // texts.
                    if (inTolerance == null)
                    {
                        return "---";
                    }

                    return LocalizationHelper.Translate(_item.InTolerance.Value ? "{LabelPrintoutLabelFieldIdInToleranceInside}" : "{LabelPrintoutLabelFieldIdInToleranceOutside}");
                case LabelFieldId.Density:
                    // Density always carries the fixed g/ml unit, so a density of 1.2 prints as
                    // "1.2 g/ml", with the digits as StringHelper.Format renders them.
                    return StringHelper.Format("{0} {1}", _item.Density, "g/ml");
                case LabelFieldId.Factor:
                    return StringHelper.Format("{0}", _item.Factor);
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            // The same six titration fields handled in GetFieldValue get their caption from the
            // translated enum value, and any other id falls back to the weighing captions.
            switch (textFieldId)
            {
                case LabelFieldId.TargetWeight:
                case LabelFieldId.UpperTolerance:
                case LabelFieldId.LowerTolerance:
                case LabelFieldId.InTolerance:
                case LabelFieldId.Density:
                case LabelFieldId.Factor:
                    return textFieldId.TranslateLabelPrintoutEnum();
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }
    }
}
