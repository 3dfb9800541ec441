namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    ///     Represents a general weighing item.
    /// </summary>
    internal class GeneralWeighingItem : WeighingResultItem, IInternalGeneralWeighingItem
    {
        /// <summary>
        ///     Indicates whether or not the check of the result change is suspended.
        /// </summary>
        private bool _resultCheckSuspended;

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralWeighingItem"/> class.
        /// </summary>
        public GeneralWeighingItem(IGeneralWeighingTask task, IGeneralWeighingItemTemplate itemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService) : base(WeighingItem.CreateAndInitDefaultEntity(), task, itemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralWeighingItem"/> class.
        /// </summary>
        internal GeneralWeighingItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService) : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        ///     Removes the weight values that use the custom unit from the configuration.
        /// </summary>
        /// <returns>
        ///     <c>True</c> if one of the values that use the custom unit is removed.
        /// </returns>
        public bool RemoveCustomUnitValues()
        {
            // Suspend the change lock checked in ThrowIfChangingIsNotAllowed so the values below
            // can be cleared even while changes are otherwise locked. The flag must be set before
            // the first assignment.
            this._resultCheckSuspended = true;

            var resultChanged = false;
            try
            {
                // A null value has no unit and is left as it is, so an item without a tolerance or
                // target reports no change.
                if (this.LowerTolerance != null && this.LowerTolerance.Unit == WeightUnit.Custom1)
                {
                    this.LowerTolerance = null;
                    resultChanged = true;
                }

                if (this.UpperTolerance != null && this.UpperTolerance.Unit == WeightUnit.Custom1)
                {
                    this.UpperTolerance = null;
                    resultChanged = true;
                }

                if (this.TargetWeight != null && this.TargetWeight.Unit == WeightUnit.Custom1)
                {
                    this.TargetWeight = null;
                    resultChanged = true;
                }

                // A custom display unit counts as a result change even though this method does not
                // reset the display unit.
                if (this.DisplayUnit == WeightUnit.Custom1)
                {
                    resultChanged = true;
                }
            }
            finally
            {
                // Cleared in finally so that a throwing setter does not leave the item permanently
                // unlocked.
                this._resultCheckSuspended = false;
            }

            return resultChanged;
        }

        /// <inheritdoc />
        protected override void ThrowIfChangingIsNotAllowed()
        {
            // Only the suspended path in RemoveCustomUnitValues skips the base check; all other
            // changes still go through it.
            if (!this._resultCheckSuspended)
            {
                base.ThrowIfChangingIsNotAllowed();
            }
        }
    }
}
