/*
 * Holds one item of a formulation weighing method and can derive its target weight from molar
 * mass, purity and target concentration. These three values live in the entity's Decimal1/Int1,
 * Decimal2/Int2 and Decimal3/Int3 columns. Each setter checks write access, validates, stores
 * value and precision, records the change, then recalculates. When the method's mode is
 * TargetConcentrationBased, TargetWeight returns a cached value that UpdatedCalculatedTargetWeight
 * refreshes; otherwise the base target weight applies. Changes to the method's properties come in
 * through ApplyMethodChanges, which recalculates or resets values when a mandatory flag changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
	internal class SimpleFormulationItemTemplate : WeighingResultItemTemplate, ISimpleFormulationItemTemplate
	{
        /// <summary>
        /// Appended to the molar mass text in change records only; the stored value carries no
        /// unit.
        /// </summary>
        private const string MolarMassUnitSuffix = " g/mol";
        private const string PurityUnitSuffix = " %";
        /// <summary>
        /// Zero is both the reading of an unset target concentration and the value that
        /// ResetTargetConcentrationDueToConcentrationUnitChange compares against to decide whether
        /// anything needs resetting.
        /// </summary>
        private static readonly decimal DefaultTargetConcentration = 0;

        /// <summary>
        /// Kept so Clone can hand the same factory to the copy, which then creates its own target
        /// weight calculator.
        /// </summary>
        private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;
        private readonly ITargetWeightCalculator _targetWeightCalculator;
        /// <summary>
        /// Only refreshed in TargetConcentrationBased mode, so in any other mode it may hold a
        /// stale value; TargetWeight reads it only in that mode.
        /// </summary>
        private Weight _calculatedTargetWeight;


        /// <summary>
        /// Clone constructor: the new template works on the result of Clone on the original's
        /// entity, not on the same entity object, and copies the deletion flag.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private SimpleFormulationItemTemplate(IFormulationCalculatorFactory formulationCalculatorFactory,
                                             SimpleFormulationItemTemplate original,
                                             IWeighingMethod method,
                                             bool newTemplateGroup)
            : base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _formulationCalculatorFactory = formulationCalculatorFactory;
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            // With newTemplateGroup true the group is left as the base constructor set it, so the
            // copy does not join the original's group.
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }

            IsDeleted = original.IsDeleted;

            // The calculator must already be assigned here, since this call can reach
            // CalculateTargetWeight; the same order holds in every constructor.
            UpdatedCalculatedTargetWeight();
        }

        /// <summary>
        /// Builds a template on a freshly created default entity for the given loadcell settings.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SimpleFormulationItemTemplate(ILoadcellSettings loadcellSettings, IFormulationCalculatorFactory formulationCalculatorFactory, IWeighingMethod method)
            : base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _formulationCalculatorFactory = formulationCalculatorFactory;
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            UpdatedCalculatedTargetWeight();
        }

        /// <summary>
        /// Wraps an existing entity, for example one loaded from the database.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SimpleFormulationItemTemplate(ILoadcellSettings loadcellSettings, IFormulationCalculatorFactory formulationCalculatorFactory, ItemTemplateEntity entity, IWeighingMethod method)
            : base(loadcellSettings, entity, method)
        {
            ParameterHelper.ThrowIfNull(formulationCalculatorFactory, "formulationCalculatorFactory");

            _formulationCalculatorFactory = formulationCalculatorFactory;
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            UpdatedCalculatedTargetWeight();
        }

        public ValueWithPrecision MolarMass
        {
            get
            {
                // An unset Decimal1 reads as 1, and precision is applied only when Int1 is set;
                // with both null the getter returns ValueWithPrecision.Create(1).
                decimal value = Entity.Decimal1 ?? 1m;
                var precision = Entity.Int1;
                return precision != null
                    ? ValueWithPrecision.Create(value, precision.Value)
                    : ValueWithPrecision.Create(value);
            }
            set
            {
                ValueWithPrecision oldValue = MolarMass;
                // Assigning an equal value does nothing: no write access check, no change record
                // and no recalculation.
                if (oldValue != value)
                {
                    // Write access is checked before validation, and validation runs before the
                    // entity is touched, so a rejected value leaves the stored molar mass
                    // unchanged.
                    CheckWriteAccess();

                    string errorMessage = MethodsValidation.ValidateMolarMass(this, value);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.Decimal1 = value.Value;
                    Entity.Int1 = value.Precision;

                    // Old and new texts use the ValueWithPrecision string form plus " g/mol"; the
                    // target weight is then recalculated because the amount-of-substance formula
                    // depends on molar mass.
                    RegisterChange("MolarMass", oldValue + MolarMassUnitSuffix, value + MolarMassUnitSuffix);
                    UpdatedCalculatedTargetWeight();
                }
            }
        }

        public ValueWithPrecision Purity
        {
            get
            {
                // An unset purity reads as 100 rather than 0.
                decimal value = Entity.Decimal2 ?? 100m;
                var precision = Entity.Int2;
                return precision != null
                    ? ValueWithPrecision.Create(value, precision.Value)
                    : ValueWithPrecision.Create(value);
            }
            set
            {
                ValueWithPrecision oldValue = Purity;
                if (oldValue != value)
                {
                    CheckWriteAccess();

                    string errorMessage = MethodsValidation.ValidatePurity(this, value);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.Decimal2 = value.Value;
                    Entity.Int2 = value.Precision;

                    RegisterChange("Purity", oldValue + PurityUnitSuffix, value + PurityUnitSuffix);
                    UpdatedCalculatedTargetWeight();
                }
            }
        }

        public override WeightUnit DisplayUnit
        {
            get => base.DisplayUnit;
            set
            {
                // The calculator returns its weight in DisplayUnit, so a concentration-based
                // target weight has to be recalculated after the unit changes.
                base.DisplayUnit = value;

                if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    UpdatedCalculatedTargetWeight();
                }
            }
        }

        public override Weight TargetWeight
        {
            // In concentration-based mode the cached calculated weight replaces the stored target
            // weight.
            get => SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased ? _calculatedTargetWeight : base.TargetWeight;
            set
            {
                // In concentration-based mode the target weight is derived only, so any direct
                // assignment throws.
                if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
                {
                    throw new InvalidOperationException("Setting of target weight is not allowed");
                }

                base.TargetWeight = value;
            }
        }

        public ValueWithPrecision TargetConcentration
        {
            get
            {
                decimal value = Entity.Decimal3 ?? DefaultTargetConcentration;
                var precision = Entity.Int3;
                return precision != null
                    ? ValueWithPrecision.Create(value, precision.Value)
                    : ValueWithPrecision.Create(value);
            }
            set
            {
                ValueWithPrecision oldTargetConcentration = TargetConcentration;
                if (oldTargetConcentration != value)
                {
                    CheckWriteAccess();

                    // Unlike molar mass and purity, the validator receives only the decimal part,
                    // without its precision.
                    string errorMessage = MethodsValidation.ValidateTargetConcentration(this, value.Value);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.Decimal3 = value.Value;
                    Entity.Int3 = value.Precision;

                    // Both old and new values are formatted with the method's current
                    // concentration unit.
                    string oldValue = FormatTargetConcentrationWithUnit(oldTargetConcentration.Value);
                    string newValue = FormatTargetConcentrationWithUnit(value.Value);
                    RegisterChange("TargetConcentration", oldValue, newValue);
                    UpdatedCalculatedTargetWeight();
                }
            }
        }

        private string FormatTargetConcentrationWithUnit(decimal targetConcentration)
        {
            string result = FormatTargetConcentrationWithUnit(targetConcentration, SimpleFormulationMethod.ConcentrationUnit);
            return result;
        }

        /// <summary>
        /// Takes the unit explicitly so a reset can format the old value with the unit that was in
        /// force before the change.
        /// </summary>
        private static string FormatTargetConcentrationWithUnit(decimal targetConcentration, ConcentrationUnit concentrationUnit)
        {
            string concentrationUnitString = MethodsValueTranslator.Translate(concentrationUnit);
            string result = targetConcentration + " " + concentrationUnitString;
            return result;
        }

        private ISimpleFormulationMethod SimpleFormulationMethod
        {
            // Method must implement ISimpleFormulationMethod, or this cast throws
            // InvalidCastException.
            get { return (ISimpleFormulationMethod)Method; }
        }

        public void ResetTargetConcentrationDueToConcentrationUnitChange(ConcentrationUnit oldConcentrationUnit, ConcentrationUnit newConcentrationUnit)
        {
            decimal oldTargetConcentration = TargetConcentration.Value;
            // A target concentration that already reads 0 is left alone. Otherwise clearing both
            // columns makes the getter return 0, so a value of 5 is recorded as 5 with the old
            // unit changing to 0 with the new unit.
            if (oldTargetConcentration != DefaultTargetConcentration)
            {
                CheckWriteAccess();

                Entity.Decimal3 = null;
                Entity.Int3 = null;

                string oldValue = FormatTargetConcentrationWithUnit(oldTargetConcentration, oldConcentrationUnit);
                string newValue = FormatTargetConcentrationWithUnit(TargetConcentration.Value, newConcentrationUnit);
                RegisterChange("TargetConcentration", oldValue, newValue);
                UpdatedCalculatedTargetWeight();
            }
        }

        public void ResetHasChangedAfterMethodClone()
        {
            // Lets callers clear the change flag on a template copied along with its method, so
            // the copy does not start out marked as changed.
            HasChanged = false;
        }

        protected override void ApplyMethodChanges(string propertyName)
        {
            // The base handling runs first, and property names not listed below need nothing extra
            // here.
            base.ApplyMethodChanges(propertyName);

            switch (propertyName)
            {
                case "ConcentrationUnit":
                case "FlaskVolume":
                case "ReferenceWeight":
                case "TargetWeightCalculationMode":
                    // Each of these method properties feeds CalculateTargetWeight or decides
                    // whether it runs.
                    UpdatedCalculatedTargetWeight();
                    break;
                case "IsMolarMassMandatory":
                    ResetMolarMassDueToIsMolarMassMandatoryChange();
                    break;
                case "IsPurityMandatory":
                    ResetPurityDueToIsPurityMandatoryChange();
                    break;
                case "IsTargetConcentrationMandatory":
                    ResetTargetConcentrationDueToIsTargetConcentrationMandatoryChange();
                    break;
            }
        }

        private void ResetMolarMassDueToIsMolarMassMandatoryChange()
        {
            // When molar mass stops being mandatory, the stored value is cleared so the getter
            // falls back to 1, and the change is recorded from the old text to null without
            // recalculating.
            if (!SimpleFormulationMethod.IsMolarMassMandatory)
            {
                ValueWithPrecision oldValue = MolarMass;

                Entity.Decimal1 = null;
                Entity.Int1 = null;

                string oldFormattedValue = oldValue.Value + MolarMassUnitSuffix;
                RegisterChange("MolarMass", oldFormattedValue, null);
            }
            else
            {
                // When it becomes mandatory, the current reading is recorded as newly appearing
                // and the target weight is recalculated.
                string newFormattedValue = MolarMass.Value + MolarMassUnitSuffix;
                RegisterChange("MolarMass", null, newFormattedValue);
                UpdatedCalculatedTargetWeight();
            }
        }

        private void ResetPurityDueToIsPurityMandatoryChange()
        {
            // The same pattern as molar mass: clearing makes Purity read 100 again.
            if (!SimpleFormulationMethod.IsPurityMandatory)
            {
                decimal oldPurity = Purity.Value;

                Entity.Decimal2 = null;
                Entity.Int2 = null;

                string oldFormattedValue = oldPurity + PurityUnitSuffix;
                RegisterChange("Purity", oldFormattedValue, null);
            }
            else
            {
                string newFormattedValue = Purity.Value + PurityUnitSuffix;
                RegisterChange("Purity", null, newFormattedValue);
                UpdatedCalculatedTargetWeight();
            }
        }

        private void ResetTargetConcentrationDueToIsTargetConcentrationMandatoryChange()
        {
            // Clearing makes TargetConcentration read 0; the old value is formatted with the
            // method's current unit.
            if (!SimpleFormulationMethod.IsTargetConcentrationMandatory)
            {
                ValueWithPrecision oldTargetConcentration = TargetConcentration;

                Entity.Decimal3 = null;
                Entity.Int3 = null;

                string oldFormattedValue = FormatTargetConcentrationWithUnit(oldTargetConcentration.Value);
                RegisterChange("TargetConcentration", oldFormattedValue, null);
            }
            else
            {
                string newFormattedValue = FormatTargetConcentrationWithUnit(TargetConcentration.Value);
                RegisterChange("TargetConcentration", null, newFormattedValue);
                UpdatedCalculatedTargetWeight();
            }
        }

        private void UpdatedCalculatedTargetWeight()
        {
            // Does nothing outside concentration-based mode. Inside it, the cache is refreshed and
            // a TargetWeight change is raised, because the getter has no other way to signal that
            // the derived value moved.
            if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
            {
                _calculatedTargetWeight = CalculateTargetWeight();
                OnPropertyChanged("TargetWeight", false);
            }
        }

        private Weight CalculateTargetWeight()
        {
            Weight targetWeight;

            // Millimoles or moles per liter need molar mass and flask volume to turn an amount of
            // substance into a mass.
            if ((SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MillimolPerLiter) || (SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.MolPerLiter))
            {
                targetWeight = _targetWeightCalculator.CalculateTargetWeightFromConcentrationInAmountOfSubstance(TargetConcentration.Value, SimpleFormulationMethod.ConcentrationUnit, SimpleFormulationMethod.FlaskVolume, MolarMass.Value, Purity.Value, DisplayUnit);
            }
            else if (SimpleFormulationMethod.ConcentrationUnit == ConcentrationUnit.Percent)
            {
                targetWeight = _targetWeightCalculator.CalculateTargetWeightFromConcentrationInPercent(TargetConcentration.Value, SimpleFormulationMethod.ReferenceWeight, Purity.Value, DisplayUnit);
            }
            else
            {
                // Any other concentration unit is treated as a mass per volume, which needs flask
                // volume but not molar mass.
                targetWeight = _targetWeightCalculator.CalculateTargetWeightFromConcentrationInWeight(TargetConcentration.Value, SimpleFormulationMethod.ConcentrationUnit, SimpleFormulationMethod.FlaskVolume, Purity.Value, DisplayUnit);
            }

            return targetWeight;
        }

        protected override void UpdateTargetWeightBecauseOfInvalidTargetUnit(WeightUnit oldTargetUnit, WeightUnit newTargetUnit)
        {
            // A derived target weight is recalculated in the new display unit instead of being
            // converted by the base logic.
            if (SimpleFormulationMethod.TargetWeightCalculationMode == TargetWeightCalculationMode.TargetConcentrationBased)
            {
                UpdatedCalculatedTargetWeight();
            }
            else
            {
                base.UpdateTargetWeightBecauseOfInvalidTargetUnit(oldTargetUnit, newTargetUnit);
            }
        }

        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            // The calculator factory is passed on so the copy satisfies the same non-null rule as
            // the public constructors.
            return new SimpleFormulationItemTemplate(_formulationCalculatorFactory, this, method, newTemplateGroup);
        }
	}
}
