/*
 * Supplies label-print text for the target-weight, tolerance and in-tolerance fields of a general
 * weighing item, and hands every other field to the WeighingResultItemLabelData base. Absent data
 * is shown as the "---" placeholder. The four fields get their captions from
 * MethodsValueTranslator.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Label 
{
  using PRIRONOR.DaVinci.Base.Localization;

  public class GeneralWeighingItemLabelData : WeighingResultItemLabelData
  {
    private readonly IGeneralWeighingItem _item;

    public GeneralWeighingItemLabelData(IGeneralWeighingItem item, ILabelData<LabelFieldId> parentData) :
      base(item, parentData)
    {
      _item = ParameterHelper.ThrowIfNull(item, "item");
    }

    public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
    {
      switch (textFieldId)
      {
        case LabelFieldId.TargetWeight:
          return _item.TargetWeight.Format("---");
        case LabelFieldId.UpperTolerance:
          // Tolerances are printed only when a target weight exists; without one the placeholder
          // is shown even if a tolerance value is set.
          var upperToleranceOutput = _item.TargetWeight != null ? _item.UpperTolerance.Format("---") : "---";
          return upperToleranceOutput;
        case LabelFieldId.LowerTolerance:
          var lowerToleranceOutput = _item.TargetWeight != null ? _item.LowerTolerance.Format("---") : "---";
          return lowerToleranceOutput;
        case LabelFieldId.InTolerance:
          var inTolerance = _item.InTolerance;
          const string labelKey = "{LabelPrintoutLabelFieldIdInToleranceInside}";
          const string labelKeyOutside = "{LabelPrintoutLabelFieldIdInToleranceOutside}";

          // InTolerance has three states: null prints the placeholder, while true and false choose
          // the inside or the outside localization key.
          if (inTolerance == null)
          {
            return "---";
          }
          else
          {
            return LocalizationHelper.Translate(_item.InTolerance.Value ? labelKey : labelKeyOutside);
          }
        default:
          return base.GetFieldValue(textFieldId, printVariables);
      }
    }

    public override string GetFieldLabel(LabelFieldId textFieldId)
    {
      switch (textFieldId)
      {
        // These four cases are the same fields handled in GetFieldValue; all other fields fall
        // through to the base captions.
        case LabelFieldId.TargetWeight:
        case LabelFieldId.UpperTolerance:
        case LabelFieldId.LowerTolerance:
        case LabelFieldId.InTolerance:
          return MethodsValueTranslator.TranslateLabelPrintoutEnum(textFieldId);
        default:
          return base.GetFieldLabel(textFieldId);
      }
    }
  }
}
