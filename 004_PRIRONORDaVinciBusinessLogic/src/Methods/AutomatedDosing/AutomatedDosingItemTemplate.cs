/*
 * Defines an automated dosing item template whose state lives in an item template entity, adding a
 * substance name kept in the entity's String1 field. Construction and cloning pass through to the
 * weighing result base class, and a clone can either keep the original's template group or leave a
 * new one.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    class AutomatedDosingItemTemplate : WeighingResultItemTemplate, IAutomatedDosingItemTemplate
    {
        private AutomatedDosingItemTemplate(AutomatedDosingItemTemplate original, IWeighingMethod method,
            bool newTemplateGroup)
            : base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            // When a new group is requested, ItemTemplateGroup stays as the base constructor left
            // it.
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }
            this.IsDeleted = original.IsDeleted;
        }

        /// <summary>
        /// Starts from a default entity built for these loadcell settings.
        /// </summary>
        public AutomatedDosingItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method)
            : base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
        }

        public AutomatedDosingItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity, IWeighingMethod method)
            : base(loadcellSettings, entity, method)
        {
        }

        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            return new AutomatedDosingItemTemplate(this, method, newTemplateGroup);
        }
        
        public string SubstanceName
        {
            get
            {
                return Entity.String1;
            }
            set
            {
                string oldValue = SubstanceName;
                // Assigning the current value returns before the write-access check, so it never
                // throws or registers a change.
                if (oldValue == value)
                {
                    return;
                }
                CheckWriteAccess();
                // Lengths outside 0 to 20 produce a message, and the throw below leaves the entity
                // unchanged.
                string errorMessage = ValidationHelper.ValidateTextLength(value, 0, 20);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }
                Entity.String1 = value;
                RegisterChange("SubstanceName", oldValue, value);
            }
        }
    }
}
