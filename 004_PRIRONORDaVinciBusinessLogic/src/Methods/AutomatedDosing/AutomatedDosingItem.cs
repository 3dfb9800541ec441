/*
 * Represents a single automated-dosing item that adds a substance name to the generic dosing item.
 * The name lives in the item entity's String1 field and falls back to the item template's value
 * while the entity holds null. Writes go through SetSubstanceNameOnEntity, which skips unchanged
 * values, checks that changing is allowed, enforces a 0 to 20 length range and raises a change
 * notification. Results are built by the component factory as dosing weighing results, and
 * WriteBackToItemTemplate copies the effective substance name back to the template.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.Database;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    internal class AutomatedDosingItem : DosingItem, IInternalAutomatedDosingItem
    {
        /// <summary>
        /// Builds a new item on a freshly created default entity and binds it to the task and the
        /// automated-dosing item template.
        /// </summary>
        public AutomatedDosingItem(IAutomatedDosingTask automatedDosingTask, IAutomatedDosingItemTemplate automatedDosingItemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(WeighingItem.CreateAndInitDefaultEntity(), automatedDosingTask, automatedDosingItemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        /// Rebuilds an item around an existing entity; no template is passed, so the substance name
        /// fallback depends on the ItemTemplate the base resolves.
        /// </summary>
        public AutomatedDosingItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        public string SubstanceName
        {
            // Only null falls back to the template; an empty string stored on the entity is
            // returned as is.
            get { return Entity.String1 ?? AutomatedDosingItemTemplate.SubstanceName; }
            set
            {
                // SaveProperty receives both an entity setter and a template setter for the same
                // value.
                SaveProperty(() => SetSubstanceNameOnEntity(value),
                             template => ((IAutomatedDosingItemTemplate)template).SubstanceName = value);
            }
        }
        
        /// <summary>
        /// Writes straight to the entity and leaves the template untouched.
        /// </summary>
        public void SetSubstanceName(string substanceName)
        {
            SetSubstanceNameOnEntity(substanceName);
        }

        private void SetSubstanceNameOnEntity(string newSubstanceName)
        {
            var currentSubstanceName = Entity.String1;
            // An unchanged value returns before the access check, so reassigning the current name
            // never throws and raises no notification.
            if (newSubstanceName == currentSubstanceName)
            {
                return;
            }
            ThrowIfChangingIsNotAllowed();
            // Any non-empty message from the validator becomes an ArgumentOutOfRangeException and
            // the entity stays unchanged.
            var validationError = Helpers.ValidationHelper.ValidateTextLength(newSubstanceName, 0, 20);
            if (!string.IsNullOrEmpty(validationError))
            {
                throw new ArgumentOutOfRangeException("newSubstanceName", validationError);
            }
            Entity.String1 = newSubstanceName;
            OnPropertyChanged("SubstanceName");
        }

        public override void WriteBackToItemTemplate(IInternalWeighingItemTemplate template)
        {
            base.WriteBackToItemTemplate(template);
            // The cast throws InvalidCastException if the template is not an automated-dosing
            // template.
            var itemTemplate = (IAutomatedDosingItemTemplate)template;
            // Uses the getter, so when the entity holds null the template receives its own current
            // name back.
            itemTemplate.SubstanceName = SubstanceName;
        }

        private IAutomatedDosingItemTemplate AutomatedDosingItemTemplate
        {
            get { return (IAutomatedDosingItemTemplate)ItemTemplate; }
        }

        protected override IInternalWeighingResult CreateResult(ResultEntity resultEntity, DosingHeadResultEntity dosingHeadResultEntity)
        {
            var result = ItemComponentFactory.CreateDosingWeighingResult(this, resultEntity, dosingHeadResultEntity);
            return result;
        }

        public override IWeighingResult CreateNewResult()
        {
            var result = ItemComponentFactory.CreateDosingWeighingResult();
            return result;
        }

    }

}
