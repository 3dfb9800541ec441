/*
 * Extends the weighing result item with dosing data. The sample position lives in the entity's
 * Int6 field and accepts a value only after MethodsValidation approves it. The public
 * SetResultIdValue methods forward to the base's entity setters so callers can set the three
 * result IDs directly.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Results;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Contract;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    internal class DosingItem : WeighingResultItem, IInternalDosingItem
    {
        public DosingItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, 
            IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        public DosingItem(ItemEntity entity, IWeighingTask task, IWeighingItemTemplate template, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, template, weighingItemComponentFactory, weighingMethodService)
        {
        }

        public int? SamplePosition
        {
            get { return Entity.Int6; }
            set
            {
                // An equal value, including null when the field is already null, returns early
                // with no validation and no notification.
                var currentValue = SamplePosition;
                if (value == currentValue)
                {
                    return;
                }
                var validationError = MethodsValidation.ValidateSamplePosition(value);
                if (!string.IsNullOrEmpty(validationError))
                {
                    // A rejected position throws before the entity is touched, so the old value is
                    // kept.
                    throw new ArgumentOutOfRangeException("value", validationError);
                }
                Entity.Int6 = value;
                OnPropertyChanged("SamplePosition");
            }
        }

        /// <summary>
        /// Each of the three setters forwards to the matching base entity setter; this class adds
        /// no logic of its own to them.
        /// </summary>
        public void SetResultIdValue1(string resultIdValue1)
        {
            SetResultIdValue1OnEntity(resultIdValue1);
        }
        public void SetResultIdValue2(string resultIdValue2)
        {
            SetResultIdValue2OnEntity(resultIdValue2);
        }
        public void SetResultIdValue3(string resultIdValue3)
        {
            SetResultIdValue3OnEntity(resultIdValue3);
        }
    }
}
