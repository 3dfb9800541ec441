/*
 * Supplies label values and captions for one weighing result item: weight, tare weight, quick
 * state and three result IDs. The captions of the result IDs come from the item's task method.
 * Unhandled fields go to LabelData, which resolves attribute-marked fields and otherwise forwards
 * to the parent data. LabelConfiguration takes the item label layout from the task's method.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.WeighingAccessories.ISignet400;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    public class WeighingResultItemLabelData : LabelData<LabelFieldId>, ILabelDataAdapter<LabelFieldId>
    {
        #region Constructors/Destructor

        /// <summary>
        /// parentData is required here, because the LabelData constructor throws on null.
        /// </summary>
        public WeighingResultItemLabelData(IWeighingResultItem item, ILabelData<LabelFieldId> parentData) : base(parentData)
        {
            _item = item.ThrowIfNull("item");
        }

        #endregion

        #region Fields

        private readonly IWeighingResultItem _item;

        #endregion

        #region Methods

        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            switch (textFieldId)
            {
                case LabelFieldId.Weight:
                    var result = _item.Result;
                    if (result == null)
                    {
                        return NoValueAvailable;
                    }
                    // Any tare status other than TareNo prints the net weight. Only TareNo prints
                    // the gross weight.
                    if (result.TareStatus != Devices.MtRpc.Weighing.TareStatus.TareNo)
                    {
                        return result.NetWeight.TryFormat(NoValueAvailable);
                    }
                    return result.GrossWeight.TryFormat(NoValueAvailable);
                case LabelFieldId.TareWeight:
                    // The tare weight is printed whatever the tare status is. Only a missing
                    // result gives the placeholder.
                    if (_item.Result == null) return NoValueAvailable;
                    return _item.Result.TareWeight.TryFormat(NoValueAvailable);
                case LabelFieldId.QuickState:
                    return _item.QuickState.TranslateLabelPrintoutEnum();
                case LabelFieldId.ResultId1:
                    // Null and empty IDs both print the placeholder rather than an empty field.
                    if (String.IsNullOrEmpty(_item.ResultIdValue1)) return NoValueAvailable;
                    return _item.ResultIdValue1;
                case LabelFieldId.ResultId2:
                    if (String.IsNullOrEmpty(_item.ResultIdValue2)) return NoValueAvailable;
                    return _item.ResultIdValue2;
                case LabelFieldId.ResultId3:
                    if (String.IsNullOrEmpty(_item.ResultIdValue3)) return NoValueAvailable;
                    return _item.ResultIdValue3;
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case LabelFieldId.Weight:
                case LabelFieldId.TareWeight:
                    // Without a result the caption is built as for a weighing without tare.
                    return textFieldId.TranslateLabelPrintoutEnum(_item.Result != null ? _item.Result.TareStatus : Devices.MtRpc.Weighing.TareStatus.None);
                case LabelFieldId.QuickState:
                    return textFieldId.TranslateLabelPrintoutEnum();
                case LabelFieldId.ResultId1:
                    // The caption comes straight from the method's configured ID name, with no
                    // placeholder fallback.
                    return _item.Task.Method.ResultIdName1;
                case LabelFieldId.ResultId2:
                    return _item.Task.Method.ResultIdName2;
                case LabelFieldId.ResultId3:
                    return _item.Task.Method.ResultIdName3;
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }

        #endregion

        /// <summary>
        /// Resolves the layout for item labels. It throws NotSupportedException when the task's
        /// method does not provide item labels.
        /// </summary>
        public ILabelConfiguration<LabelFieldId> LabelConfiguration
        {
            get
            {
                var itemLabelProvider = _item.Task.Method as IItemLabelProvider;
                if (itemLabelProvider == null)
                {
                    throw new NotSupportedException("Method of weighing item needs to implement IItemLabelProvider");
                }

                return itemLabelProvider.ItemLabel;
            }
        }
    }
}
