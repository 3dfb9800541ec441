using System;

using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// This is the descendant of the general WeighingResultItemTemplate for Titration.
    /// </summary>
    internal class TitrationItemTemplate : WeighingResultItemTemplate, ITitrationItemTemplate
    {
        private const int FactorPrecision = 4;
        private const int DensityPrecision = 4;

        private ITitrationMethod TtitrationMethod
        {
            // Casting requires the method to implement ITitrationMethod; any other method raises
            // InvalidCastException on first use.
            get { return (ITitrationMethod)Method; }
        }

        /// <summary>
        /// Gets or sets the density specified in the item template.
        /// </summary>
        /// <value>
        /// The density specified in the item template.
        /// </value>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the use case is inappropriate, that's when the method is safety relevant and thus read-only.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when an attempt is made to set an invalid density, e.g. a negative value, or to set the density
        /// to <c>null</c> whereby the method forces a value.
        /// </exception>
        public decimal? Density
        {
            get
            {
                // An unset density reads as 1.0000, so this getter never returns null and the
                // setter's old value is never null.
                decimal densityOrDefault = Entity.Decimal1 ?? 1.0000M;
                return NumberHelper.EnsurePrecision(densityOrDefault, DensityPrecision);
            }

            set
            {
                // Null never clears the stored density here. It throws when the method requires a
                // density, and is otherwise ignored. Only a change of IsDensityMandatory clears
                // the stored value.
                if (value == null)
                {
                    if (TtitrationMethod.IsDensityMandatory)
                    {
                        string message = ValidationHelper.ValidateMandatoryInput(null);
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    return;
                }

                decimal? oldDensity = Density;
                decimal newDensity = value.Value;

                // Decimal equality ignores scale, so 1.5 equals a stored 1.5000 and no data change
                // is made. An entered value of 1.5 has precision 1, not 4, so PropertyChanged is
                // raised and the display re-reads the getter's 1.5000.
                if ((oldDensity == newDensity) && oldDensity != null)
                {
                    if (NumberHelper.GetPrecision(newDensity) != DensityPrecision)
                    {
                        // The setter may be called to correct the appearance of the density, but that does not involve
                        // any change to the data. Hence, no check for write access relevant.
                        OnPropertyChanged("Density", false);
                    }

                    return;
                }

                // This runs before validation, so on a read-only method even an invalid value
                // raises InvalidOperationException rather than ArgumentOutOfRangeException.
                CheckWriteAccess();

                string validationMessage = MethodsValidation.ValidateTitrationDensity(newDensity);
                if (string.IsNullOrEmpty(validationMessage) == false)
                {
                    throw new ArgumentOutOfRangeException("value", validationMessage);
                }

                // The value is stored and logged rounded to four places, so the recorded change
                // matches what the getter returns.
                decimal ensuredPrecisionDensity = NumberHelper.EnsurePrecision(newDensity, DensityPrecision);
                Entity.Decimal1 = ensuredPrecisionDensity;
                RegisterChange("Density", oldDensity, ensuredPrecisionDensity);
            }
        }

        /// <summary>
        /// Gets or sets the factor specified in the item template.
        /// </summary>
        /// <value>
        /// The factor specified in the item template.
        /// </value>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the use case is inappropriate, that's when the method is safety relevant and thus read-only.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when an attempt is made to set an invalid factor, e.g. a negative value, or to set the factor
        /// to <c>null</c> whereby the method forces a value.
        /// </exception>
        public decimal? Factor
        {
            get
            {
                decimal factorOrDefault = Entity.Decimal2 ?? 1.0000M;
                return NumberHelper.EnsurePrecision(factorOrDefault, FactorPrecision);
            }

            set
            {
                // Null is ignored unless the method requires a factor, in which case it throws.
                if (value == null)
                {
                    if (TtitrationMethod.IsFactorMandatory)
                    {
                        string message = ValidationHelper.ValidateMandatoryInput(null);
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    return;
                }

                decimal? oldFactor = Factor;
                decimal newFactor = value.Value;

                // This follows the same rules as Density: values equal apart from scale only
                // refresh the display, and precision is forced to four places.
                if ((oldFactor == newFactor) && (oldFactor != null))
                {
                    if (NumberHelper.GetPrecision(newFactor) != FactorPrecision)
                    {
                        // The setter may be called to correct the appearance of the factor, but that does not involve
                        // any change to the data. Hence, no check for write access relevant.
                        OnPropertyChanged("Factor", false);
                    }

                    return;
                }

                // Write access is checked before the factor is validated.
                CheckWriteAccess();

                string validationMessage = MethodsValidation.ValidateTitrationFactor(newFactor);
                if (string.IsNullOrEmpty(validationMessage) == false)
                {
                    throw new ArgumentOutOfRangeException("value", validationMessage);
                }

                decimal ensuredPrecisionFactor = NumberHelper.EnsurePrecision(newFactor, FactorPrecision);
                Entity.Decimal2 = ensuredPrecisionFactor;
                RegisterChange("Factor", oldFactor, ensuredPrecisionFactor);
            }
        }

        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            var clonedTemplate = new TitrationItemTemplate(this, method, newTemplateGroup);
            return clonedTemplate;
        }

        protected override void ApplyMethodChanges(string propertyName)
        {
            // The base handling runs first. Only the two mandatory flags affect this template; any
            // other property name is ignored here.
            base.ApplyMethodChanges(propertyName);
            switch (propertyName)
            {
                case "IsDensityMandatory":
                    ResetDensityDueToIsDensityMandatoryChange();
                    break;

                case "IsFactorMandatory":
                    ResetFactorDueToIsFactorMandatoryChange();
                    break;
            }
        }

        private void ResetDensityDueToIsDensityMandatoryChange()
        {
            // When the method stops requiring a density, the stored value is cleared and the
            // getter falls back to 1.0000. The change is still recorded against the previous
            // value.
            if (!TtitrationMethod.IsDensityMandatory)
            {
                decimal? oldDensity = Density;
                Entity.Decimal1 = null;
                RegisterChange("Density", oldDensity, null);
            }
            else
            {
                // Recalculate density null value to default value
                decimal? density = Density;
                // The stored value is left as it is. The change is logged from null to the
                // getter's value, which is 1.0000 when nothing is stored.
                RegisterChange("Density", null, density);
            }
        }

        private void ResetFactorDueToIsFactorMandatoryChange()
        {
            if (!TtitrationMethod.IsFactorMandatory)
            {
                decimal? oldFactor = Factor;
                // With the entity value cleared, the getter reports the default of 1.0000.
                Entity.Decimal2 = null;
                RegisterChange("Factor", oldFactor, null);
            }
            else
            {
                // Recalculate factor null value to default value
                decimal? factor = Factor;
                RegisterChange("Factor", null, factor);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitrationItemTemplate" /> class used by the Clone method.
        /// </summary>
        /// <param name="original">The original specification.</param>
        /// <param name="method">The method to use for the new TitrationItemTemplate .</param>
        /// <param name="newTemplateGroup">Indicates whether the clone go with a new item template group or with that one of the original.</param>
        private TitrationItemTemplate(TitrationItemTemplate original, IWeighingMethod method, bool newTemplateGroup)
            : base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            // The original's group is kept only when no new group is requested. Otherwise the
            // group set by the base constructor stays.
            if (newTemplateGroup == false)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }

            // A clone of a deleted template stays marked as deleted.
            IsDeleted = original.IsDeleted;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitrationItemTemplate" /> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="method">The method to use for the new TitrationItemTemplate.</param>
        public TitrationItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method)
            : base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TitrationItemTemplate" /> class with a given entity.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="entity">The database entity containing the configuration.</param>
        /// <param name="method">The method to use for the new TitrationItemTemplate.</param>
        public TitrationItemTemplate(ILoadcellSettings loadcellSettings, global::PRIRONOR.DaVinci.Database.ItemTemplateEntity entity, global::PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.IWeighingMethod method)
            : base(loadcellSettings, entity, method)
        {
        }
    }
}
