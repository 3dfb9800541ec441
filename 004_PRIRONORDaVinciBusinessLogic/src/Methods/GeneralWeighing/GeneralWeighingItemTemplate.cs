namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    ///     Represents a general weighing item.
    /// </summary>
    internal class GeneralWeighingItemTemplate : WeighingResultItemTemplate, IInternalGeneralWeighingItemTemplate
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralWeighingItemTemplate"/> class.
        /// </summary>
        private GeneralWeighingItemTemplate(GeneralWeighingItemTemplate original, IWeighingMethod method, bool newTemplateGroup) : base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            // With a new template group the clone keeps whatever group the base constructor gives
            // it instead of the original's.
            if (!newTemplateGroup)
            {
                this.ItemTemplateGroup = original.ItemTemplateGroup;
            }

            // IsDeleted is copied here because the clone would otherwise not carry the original's
            // deleted state.
            this.IsDeleted = original.IsDeleted;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralWeighingItemTemplate"/> class.
        /// </summary>
        public GeneralWeighingItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method) : base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralWeighingItemTemplate"/> class.
        /// </summary>
        public GeneralWeighingItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity, IWeighingMethod method) : base(loadcellSettings, entity, method)
        {
        }

        /// <summary>
        ///     Removes the weight values that use the custom unit from the configuration.
        /// </summary>
        public void RemoveCustomUnitValues()
        {
            // Unlike the item version, this suspends no change lock and reports nothing, so
            // callers cannot tell whether anything was cleared. Null values are skipped.
            if (this.LowerTolerance != null && this.LowerTolerance.Unit == WeightUnit.Custom1)
            {
                this.LowerTolerance = null;
            }

            if (this.UpperTolerance != null && this.UpperTolerance.Unit == WeightUnit.Custom1)
            {
                this.UpperTolerance = null;
            }

            if (this.TargetWeight != null && this.TargetWeight.Unit == WeightUnit.Custom1)
            {
                this.TargetWeight = null;
            }
        }

        /// <inheritdoc />
        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            // The copy gets a clone of the original entity.
            return new GeneralWeighingItemTemplate(this, method, newTemplateGroup);
        }
    }
}
