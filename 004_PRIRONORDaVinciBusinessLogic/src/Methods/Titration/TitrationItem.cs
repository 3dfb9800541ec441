/*
 * Keeps a titration item's density and factor as optional overrides in the entity's Decimal1 and
 * Decimal2 slots. When no override is stored, the template's values are used instead. The setters
 * skip unchanged values, check that changes are allowed, validate, store the value through
 * NumberHelper at four-digit precision and raise a property change. When the item template is
 * replaced, an override is cleared only if the template's own value for it changed.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    internal class TitrationItem : WeighingResultItem, ITitrationItem
    {
        #region Const

        /// <summary>
        /// Used for Factor both when it is read from and when it is written to the entity.
        /// </summary>
        private const int FactorPrecision = 4;
        private const int DensityPrecision = 4;

        #endregion

        #region Ctor

        /// <summary>
        /// New items start from a fresh default entity; the other constructor wraps an existing
        /// one.
        /// </summary>
        public TitrationItem(ITitrationTask task, ITitrationItemTemplate itemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(WeighingItem.CreateAndInitDefaultEntity(), task, itemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
        }

        public TitrationItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        #endregion

        #region Properties

        public decimal? Density
        {
            get
            {
                // A null override means the item follows its template.
                var value = Entity.Decimal1;

                if (value != null)
                    return NumberHelper.EnsurePrecision(value.Value, DensityPrecision);

                return TitrationItemTemplate.Density;
            }
            set
            {
                var currentValue = Entity.Decimal1;

                if (value == currentValue)
                {
                    // decimal equality ignores scale, so 1.2 against a stored 1.2000 lands here:
                    // nothing is stored, but a notification with false is still raised.
                    if (value != null && NumberHelper.GetPrecision(value.Value) != DensityPrecision)
                        OnPropertyChanged("Density", false);

                    return;
                }

                // Reached only after the equality shortcut, so assigning the current value never
                // runs this check.
                ThrowIfChangingIsNotAllowed();

                if (value != null)
                {
                    var error = MethodsValidation.ValidateTitrationDensity(value.Value);

                    // A non-empty message rejects the value before the entity is touched.
                    if (!string.IsNullOrEmpty(error))
                        throw new ArgumentOutOfRangeException("value", error);
                }

                // Assigning null removes the override, so the getter falls back to the template
                // density.
                Entity.Decimal1 = value != null
                    ? NumberHelper.EnsurePrecision(value.Value, DensityPrecision)
                    : (decimal?)null;

                OnPropertyChanged("Density");
            }
        }

        /// <summary>
        /// Mirrors Density, using Decimal2, ValidateTitrationFactor and FactorPrecision.
        /// </summary>
        public decimal? Factor
        {
            get
            {
                var value = Entity.Decimal2;

                if (value != null)
                    return NumberHelper.EnsurePrecision(value.Value, FactorPrecision);

                return TitrationItemTemplate.Factor;
            }
            set
            {
                var currentValue = Entity.Decimal2;

                if (value == currentValue)
                {
                    if (value != null && NumberHelper.GetPrecision(value.Value) != FactorPrecision)
                        OnPropertyChanged("Factor", false);

                    return;
                }

                ThrowIfChangingIsNotAllowed();

                if (value != null)
                {
                    var error = MethodsValidation.ValidateTitrationFactor(value.Value);

                    if (!string.IsNullOrEmpty(error))
                        throw new ArgumentOutOfRangeException("value", error);
                }

                Entity.Decimal2 = value != null
                    ? NumberHelper.EnsurePrecision(value.Value, FactorPrecision)
                    : (decimal?)null;

                OnPropertyChanged("Factor");
            }
        }

        private ITitrationItemTemplate TitrationItemTemplate
        {
            // Throws InvalidCastException if the template is not a titration template.
            get { return (ITitrationItemTemplate)ItemTemplate; }
        }

        #endregion

        #region IMethodsItem Members

        /// <summary>
        /// Base changes are applied first. For example, a template density going from 1.0 to 1.1
        /// clears a user-set density so Density then reads 1.1, while a factor override is kept if
        /// the template factor is unchanged.
        /// </summary>
        protected override void ApplyItemTemplateChanges(IWeighingItemTemplate oldTemplate, IWeighingItemTemplate newTemplate)
        {
            base.ApplyItemTemplateChanges(oldTemplate, newTemplate);

            // Both casts throw if either template is not a titration template.
            var oldTitrationItemTemplate = (ITitrationItemTemplate)oldTemplate;
            var newTitrationItemTemplate = (ITitrationItemTemplate)newTemplate;

            var oldDensity = oldTitrationItemTemplate.Density;
            var newDensity = newTitrationItemTemplate.Density;

            if (oldDensity != newDensity)
            {
                var defaultValue = (decimal?)null;
                Entity.Decimal1 = defaultValue;
                OnPropertyChanged("Density");
            }

            var oldFactor = oldTitrationItemTemplate.Factor;
            var newFactor = newTitrationItemTemplate.Factor;

            if (oldFactor != newFactor)
            {
                var defaultValue = (decimal?)null;
                Entity.Decimal2 = defaultValue;
                OnPropertyChanged("Factor");
            }
        }

        #endregion

    }
}
