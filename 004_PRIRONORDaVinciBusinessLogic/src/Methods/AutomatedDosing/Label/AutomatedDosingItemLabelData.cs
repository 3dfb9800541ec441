/*
 * Supplies label values and captions for an automated dosing item. It adds sample position, target
 * weight, tolerances, the tolerance verdict, dosing head information and dosing duration to the
 * fields of WeighingResultItemLabelData. Each call inspects the item's Result afresh: a result
 * exposing a dosing head result feeds the head fields, and a dosing weighing result feeds the
 * duration. Fields not handled here fall through to the base class and from there to LabelData and
 * the parent data. Missing data prints as NoValueAvailable.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Label
{
    public class AutomatedDosingItemLabelData : WeighingResultItemLabelData
    {
        /// <summary>
        /// Kept with its full dosing type because the base class stores the item only as
        /// IWeighingResultItem, in a private field.
        /// </summary>
        private readonly IAutomatedDosingItem _item;
        public AutomatedDosingItemLabelData(IAutomatedDosingItem item, ILabelData<LabelFieldId> parentData) : base(item, parentData)
        {
            _item = item.ThrowIfNull("item");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            // If Result is null or does not provide a dosing head result, result stays null. The
            // same happens when the provider's DosingHeadResult is null. In each case every dosing
            // head field prints NoValueAvailable.
            var dosingHeadResult = _item.Result as IDosingHeadResultProvider;
            Methods.Fundamentals.IDosingHeadResult result = null;
            if (dosingHeadResult != null)
            {
                result = dosingHeadResult.DosingHeadResult;
            }
            
            // Null unless the result carries dosing weighing data, in which case the duration
            // field is filled from it.
            var dosingResult = _item.Result as IDosingWeighingResult; 

            switch (textFieldId)
            {
                case LabelFieldId.SamplePosition:
                    // Falls back to the placeholder when NumberHelper.ToString returns null.
                    return NumberHelper.ToString(_item.SamplePosition) ?? NoValueAvailable;
                case LabelFieldId.TargetWeight:
                    return _item.TargetWeight.Format(NoValueAvailable);
                case LabelFieldId.UpperTolerance:
                    return _item.UpperTolerance == null ? NoValueAvailable : _item.UpperTolerance.Format(NoValueAvailable);
                case LabelFieldId.LowerTolerance:
                    return _item.LowerTolerance == null ? NoValueAvailable : _item.LowerTolerance.Format(NoValueAvailable);
                case LabelFieldId.InTolerance:
                    // Three states: no verdict prints the placeholder, true prints the translated
                    // "inside" text and false prints the "outside" text.
                    return !_item.InTolerance.HasValue ? NoValueAvailable : (_item.InTolerance.Value ? "{LabelPrintoutLabelFieldIdInToleranceInside}".Translate() : "{LabelPrintoutLabelFieldIdInToleranceOutside}".Translate());
                case LabelFieldId.DosingHeadInfoSubstance:
                    return result == null ? NoValueAvailable : result.SubstanceName;
                case LabelFieldId.DosingHeadInfoLotId:
                    return result == null ? NoValueAvailable: result.LotId;
                case LabelFieldId.DosingHeadInfoFillingDate:
                    // Both the head result and its nullable date must be present before the date
                    // is formatted.
                    return result == null || result.HeadFillingDate == null ? NoValueAvailable : result.HeadFillingDate.Value.ToDateTimeString();
                case LabelFieldId.DosingHeadInfoExpiryDate:
                    return result == null || result.ExpiryDate == null ? NoValueAvailable : result.ExpiryDate.Value.ToDateTimeString();
                case LabelFieldId.DosingHeadInfoId1:
                    // The ID value goes through a "{0}" format so that it is printed as text
                    // whatever its type.
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id1Value);
                case LabelFieldId.DosingHeadInfoId2:
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id2Value);
                case LabelFieldId.DosingHeadInfoId3:
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id3Value);
                case LabelFieldId.DosingDuration:
                    // Prints the number and the translated seconds unit separated by a space, so a
                    // duration of 12 becomes "12" followed by the unit text.
                    return dosingResult == null ? NoValueAvailable : StringHelper.Format("{0} {1}", NumberHelper.ToString(dosingResult.DosingDurationInS), "{StripPrintoutTaskItemUnitSecond}".Translate());
                    
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }
        /// <summary>
        /// Captions for the fixed dosing fields are their translated enum names. The three ID
        /// captions are taken from the dosing head result's own ID names, so they change with the
        /// item's result and become the placeholder when no head result exists.
        /// </summary>
        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            var dosingHeadResult = _item.Result as IDosingHeadResultProvider;
            Methods.Fundamentals.IDosingHeadResult result = null;
            if (dosingHeadResult != null)
            {
                result = dosingHeadResult.DosingHeadResult;
            }

            switch (textFieldId)
            {
                case LabelFieldId.TargetWeight:
                case LabelFieldId.UpperTolerance:
                case LabelFieldId.LowerTolerance:
                case LabelFieldId.InTolerance:
                case LabelFieldId.SamplePosition:
                case LabelFieldId.DosingDuration:
                case LabelFieldId.DosingHeadInfoSubstance:
                case LabelFieldId.DosingHeadInfoLotId:
                case LabelFieldId.DosingHeadInfoFillingDate:
                case LabelFieldId.DosingHeadInfoExpiryDate:
                    return textFieldId.TranslateLabelPrintoutEnum();
                case LabelFieldId.DosingHeadInfoId1:
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id1Name);
                case LabelFieldId.DosingHeadInfoId2:
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id2Name);
                case LabelFieldId.DosingHeadInfoId3:
                    return result == null ? NoValueAvailable : StringHelper.Format("{0}", result.Id3Name);
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }
    }
}
