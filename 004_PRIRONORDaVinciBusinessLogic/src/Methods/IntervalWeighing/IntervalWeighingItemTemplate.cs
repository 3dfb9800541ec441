/*
 * Supplies the interval-weighing item template, which adds no behaviour to the shared weighing
 * template and only defines how instances are built from an entity or loadcell settings and cloned
 * against a weighing method.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    internal class IntervalWeighingItemTemplate : WeighingItemTemplate, IIntervalWeighingItemTemplate
    {
        #region constructors
        /// <summary>
        /// Copy constructor behind Clone: the new template gets the entity returned by the
        /// original's Entity.Clone() and is bound to the given method.
        /// </summary>
        private IntervalWeighingItemTemplate(IntervalWeighingItemTemplate original, IWeighingMethod method, bool newTemplateGroup) :
            base((ItemTemplateEntity)original.Entity.Clone(), method)
        {
            // When newTemplateGroup is true the group is not copied, so the clone keeps whatever
            // group the base constructor set.
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }

            // The deleted flag is copied here as well, so a clone of a deleted template is also
            // deleted.
            this.IsDeleted = original.IsDeleted;
        }

        /// <summary>
        /// Builds the template on a default entity made from the loadcell settings.
        /// </summary>
        public IntervalWeighingItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method) :
            base(CreateAndInitializeDefaultEntity(loadcellSettings), method)
        {
        }

        public IntervalWeighingItemTemplate(ItemTemplateEntity entity, IWeighingMethod method) :
            base(entity, method)
        {
        }
        #endregion


        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            return new IntervalWeighingItemTemplate(this, method, newTemplateGroup);
        }
    }
}
