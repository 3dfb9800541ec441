using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Internal implementation of <see cref="ISolutionItemTemplate"/>.
    /// </summary>
    internal class SolutionItemTemplate : WeighingResultItemTemplate, ISolutionItemTemplate
    {
        private const string MolarMassUnitSuffix = " g/mol";
        private const string UnitPercentSuffix = " %";
        /// <summary>
        /// These suffixes are appended only to the audit text, never to stored values.
        /// </summary>
        private const string DensityOfSolutionUnitSuffix = " g/ml";

        /// <summary>
        /// This is the number of decimals for the concentration ratio derived from the dilution
        /// factor.
        /// </summary>
        private const int PrecisionOfTargetConcentration = 8;

        private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;
        private readonly ITargetWeightCalculator _targetWeightCalculator;
        /// <summary>
        /// This is the cached result of UpdatedCalculatedTargetWeightSolute. It is never persisted.
        /// </summary>
        private Weight _targetWeightSolute;

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Needed by the strange implementation of the base class")]
        private SolutionItemTemplate(
            SolutionItemTemplate original,
            IFormulationCalculatorFactory formulationCalculatorFactory,
            IWeighingMethod method,
            bool newTemplateGroup) :
            base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            _formulationCalculatorFactory = formulationCalculatorFactory.ThrowIfNull("formulationCalculatorFactory");
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            // The copy stays in the original's template group unless a new group is requested.
            // Otherwise the base class decides the group.
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }

            // The deleted flag lives outside the cloned entity state, so it is copied explicitly.
            IsDeleted = original.IsDeleted;

            // This recalculates last, once the calculator field is set. The cached solute weight
            // belongs to this instance and is not taken from the original, so it has to be rebuilt
            // from the cloned entity.
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionItemTemplate"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="formulationCalculatorFactory">The formulation calculator factory.</param>
        /// <param name="method">The owning method entity.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Needed by the implementation of the base class")]
        public SolutionItemTemplate(
            ILoadcellSettings loadcellSettings,
            IFormulationCalculatorFactory formulationCalculatorFactory,
            IWeighingMethod method) :
            base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
            _formulationCalculatorFactory = formulationCalculatorFactory.ThrowIfNull("formulationCalculatorFactory");
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            // This runs after both fields are set, because the calculation uses the calculator
            // created just above.
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionItemTemplate"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="entity">The database entity from which to initialize the instance.</param>
        /// <param name="formulationCalculatorFactory">The formulation calculator factory.</param>
        /// <param name="method">The owning method entity.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Needed by the implementation of the base class")]
        public SolutionItemTemplate(
            ILoadcellSettings loadcellSettings,
            ItemTemplateEntity entity,
            IFormulationCalculatorFactory formulationCalculatorFactory,
            IWeighingMethod method) :
            base(loadcellSettings, entity, method)
        {
            _formulationCalculatorFactory = formulationCalculatorFactory.ThrowIfNull("formulationCalculatorFactory");
            _targetWeightCalculator = formulationCalculatorFactory.CreateTargetWeightCalculator();

            // An entity loaded from the database gets its solute weight computed here, since that
            // weight is never stored.
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Creates a clone of the current instance, with a new parent <see cref="IWeighingMethod"/> object. Changes
        /// delegate events to new parent object to work correctly.
        /// </summary>
        /// <param name="method">The new parent of the current instance.</param>
        /// <param name="newTemplateGroup">Flag determining whether a new template group should be created as well.</param>
        /// <returns>
        /// Instance of <see cref="IWeighingItemTemplate"/>, clone of this instance.
        /// </returns>
        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            return new SolutionItemTemplate(this, _formulationCalculatorFactory, method, newTemplateGroup);
        }

        /// <summary>
        /// Gets or sets the name of the substance used for the solute.
        /// </summary>
        /// <value>The name of the substance used for the solute.</value>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public string SubstanceNameSolute
        {
            get
            {
                return Entity.String1;
            }

            set
            {
                var oldValue = SubstanceNameSolute;

                // An unchanged value returns before the write check. Re-assigning the same value
                // on a non-writeable instance therefore does not throw, and no audit entry is
                // recorded.
                if (oldValue == value)
                {
                    return;
                }

                CheckWriteAccess();

                // The name may be empty and at most 20 characters long.
                var error = ValidationHelper.ValidateTextLength(value, 0, 20);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                Entity.String1 = value;
                // The change is recorded only after the entity has been updated, so the audit
                // never lists a value that was rejected.
                RegisterChange("SubstanceNameSolute", oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the substance used for the solvent.
        /// </summary>
        /// <value>The substance name of the solvent.</value>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public string SubstanceNameSolvent
        {
            get
            {
                return Entity.String2;
            }

            set
            {
                var oldValue = SubstanceNameSolvent;

                if (oldValue == value)
                {
                    return;
                }

                CheckWriteAccess();

                // Same rule as for the solute: 0 to 20 characters.
                var error = ValidationHelper.ValidateTextLength(value, 0, 20);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                Entity.String2 = value;
                RegisterChange("SubstanceNameSolvent", oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the unit that <see cref="TargetWeight"/> should be displayed in.
        /// </summary>
        /// <value>The unit that <see cref="TargetWeight"/> should be displayed in.</value>
        public override WeightUnit DisplayUnit
        {
            get { return base.DisplayUnit; }

            set
            {
                base.DisplayUnit = value;
                // The solute weight is expressed in the display unit, so a unit change requires a
                // recalculation.
                UpdatedCalculatedTargetWeightSolute();
            }
        }

        /// <summary>
        /// Gets or sets the target weight.
        /// </summary>
        /// <value>The target weight.</value>
        /// <remarks>
        /// As the target weight is not editable nor stored for this item template, make sure to use it
        /// only from within the method state processing.
        /// </remarks>
        /// <exception cref="InvalidOperationException">Setting of target weight is not allowed.</exception>
        public override Weight TargetWeight
        {
            // This template stores no target weight of its own. It returns the computed
            // TargetWeightSolute.
            get { return TargetWeightSolute; }

            set
            {
                throw new InvalidOperationException("Setting of target weight is not allowed");
            }
        }

        /// <summary>
        /// Ensures that the <see cref="WeighingMethod"/> has stored the latest target weight. For solutions,
        /// the target weight is entered in the weighing manager and thus entered to the entity setting this property.
        /// This method therefore does not do anything.
        /// </summary>
        public override void EnsureCurrentTargetWeightIsSetOnEntity()
        {
            // nothing to do
        }

        /// <summary>
        /// Gets the target weight of the solution in units set by <see cref="TargetWeightSolutionUnit"/>.
        /// </summary>
        /// <value>The target weight of the solution.</value>
        public ValueWithPrecision TargetWeightSolution
        {
            get
            {
                decimal? value = Entity.TargetWeight;
                int? precision = Entity.TargetWeightPrecision;
                return ValueWithPrecision.Create(value, precision);
            }
        }

        /// <summary>
        /// Gets the unit in which the weight of the solution is expressed.
        /// </summary>
        /// <value>The target weight of the solution unit.</value>
        public string TargetWeightSolutionUnit
        {
            get { return SolutionMethod.TargetWeightSolutionUnit; }
        }

        /// <summary>
        /// Sets the target weight of the solution in units set by <see cref="TargetWeightSolutionUnit"/>.
        /// </summary>
        /// <param name="value">The new value.</param>
        public void SetTargetWeightSolution(ValueWithPrecision value)
        {
            var oldValue = TargetWeightSolution;
            if (oldValue == value)
            {
                return;
            }

            CheckWriteAccess();

            // Which validation rules apply depends on the method's concentration unit type.
            bool isTargetConcentrationUnitMolar = SolutionMethod.TargetConcentrationUnitType ==
                                                  ConcentrationUnitType.Volumetric;
            var error = MethodsValidation.ValidateTargetValueSolution(value, isTargetConcentrationUnitMolar);
            if (!string.IsNullOrEmpty(error))
            {
                throw new ArgumentOutOfRangeException("value", error);
            }

            // Null clears both value and precision, so the stored pair never holds a value without
            // its precision or the reverse.
            if (value == null)
            {
                Entity.TargetWeight = null;
                Entity.TargetWeightPrecision = null;
            }
            else
            {
                Entity.TargetWeight = value.Value;
                Entity.TargetWeightPrecision = value.Precision;
            }

            // The audit records both sides as formatted text with the solution unit appended, for
            // example "250 g".
            var oldValueFormatted = oldValue == null
                                        ? null
                                        : StringHelper.Format("{0} {1}", oldValue.GetFormattedValue(),
                                            TargetWeightSolutionUnit);
            var valueFormatted = value == null
                                        ? null
                                        : StringHelper.Format("{0} {1}", value.GetFormattedValue(),
                                            TargetWeightSolutionUnit);

            RegisterChange("TargetWeightSolution", oldValueFormatted, valueFormatted);

            // The solution amount is an input to both calculation branches.
            UpdatedCalculatedTargetWeightSolute();
        }

        /// <summary>
        /// Gets the target weight of the solute.
        /// </summary>
        /// <value>The target weight of the solute in the units determined by <see cref="DisplayUnit"/>.</value>
        public Weight TargetWeightSolute
        {
            get { return _targetWeightSolute; }
        }

        private static ValueWithPrecision DefaultPurity
        {
            get
            {
                // When no purity is stored, reads see 100 with precision 0.
                return ValueWithPrecision.Create(100, 0);
            }
        }

        /// <summary>
        /// Gets or sets the purity of the solute in percent.
        /// </summary>
        /// <value>The purity of the solute in percent. The default value is 100%.</value>
        /// <remarks>
        /// When setting the value to null, the value will be reset to the default of 100%.
        /// </remarks>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        public ValueWithPrecision Purity
        {
            get
            {
                var purity = Entity.Decimal2;
                var purityPrecision = Entity.Int2;

                // A null in the entity is never returned. It is read as the 100% default.
                var purityValueWithPrecision = purity.HasValue ? ValueWithPrecision.Create(purity, purityPrecision) : DefaultPurity;
                return purityValueWithPrecision;
            }

            set
            {
                var oldValue = Purity;
                if (oldValue != value)
                {
                    CheckWriteAccess();

                    var error = MethodsValidation.ValidatePurityForSolution(this, value);
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new ArgumentOutOfRangeException("value", error);
                    }

                    // Storing null clears the entity field, so the getter falls back to 100%.
                    Entity.Decimal2 = value == null? (decimal?) null: value.Value;
                    Entity.Int2 = value == null? (int?) null: value.Precision;

                    // The audit text carries a percent suffix, for example "99.5 %".
                    string oldValueFormatted = (oldValue == null) ? null : oldValue + UnitPercentSuffix;
                    string valueFormatted = (value == null)?null:value + UnitPercentSuffix;
                    RegisterChange("Purity", oldValueFormatted, valueFormatted);

                    UpdatedCalculatedTargetWeightSolute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the molar mass of the solute.
        /// </summary>
        /// <value>The molar mass of the solute in g/mol.</value>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        public ValueWithPrecision MolarMass
        {
            get
            {
                var molarMassDecimal = Entity.Decimal1;
                var molarMassPrecision = Entity.Int1;

                // Molar mass has no default. A missing entity value is passed to
                // ValueWithPrecision.Create as it stands.
                var molarMass = ValueWithPrecision.Create(molarMassDecimal, molarMassPrecision);
                return molarMass;
            }

            set
            {
                var oldValue = MolarMass;
                if (oldValue != value)
                {
                    CheckWriteAccess();

                    var error = MethodsValidation.ValidateMolarMassForSolution(value);
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new ArgumentOutOfRangeException("value", error);
                    }

                    // Value and precision are written as a pair so that reads rebuild the same
                    // ValueWithPrecision.
                    Entity.Decimal1 = value == null ? (decimal?) null : value.Value;
                    Entity.Int1 = value == null ? (int?) null : value.Precision;

                    var oldValueFormatted = oldValue == null ? null : oldValue + MolarMassUnitSuffix;
                    var valueFormatted = value == null ? null : value + MolarMassUnitSuffix;
                    RegisterChange("MolarMass", oldValueFormatted, valueFormatted);

                    UpdatedCalculatedTargetWeightSolute();
                }
            }
        }

        private static ValueWithPrecision DefaultDensityOfSolution
        {
            // When no density is stored, reads see 1.0000 g/ml with precision 4.
            get { return ValueWithPrecision.Create(1.0000m, 4); }
        }

        /// <summary>
        /// Gets or sets the density of the solution.
        /// </summary>
        /// <value>
        /// The density of the solution in g/ml.
        /// </value>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        public ValueWithPrecision DensityOfSolution
        {
            get
            {
                var densityOfSolutionDecimal = Entity.Decimal4;
                var densityOfSolutionPrecision = Entity.Int4;

                // As with purity, a null stored value is read as the default, never as null.
                var densityOfSolution = densityOfSolutionDecimal.HasValue
                                            ? ValueWithPrecision.Create(densityOfSolutionDecimal, densityOfSolutionPrecision)
                                            : DefaultDensityOfSolution;
                return densityOfSolution;
            }

            set
            {
                var oldValue = DensityOfSolution;
                if (oldValue != value)
                {
                    CheckWriteAccess();

                    var error = MethodsValidation.ValidateDensityOfSolution(value);
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new ArgumentOutOfRangeException("value", error);
                    }

                    // Setting null clears the stored density, so later reads return 1.0000 g/ml.
                    Entity.Decimal4 = value == null ? (decimal?) null : value.Value;
                    Entity.Int4 = value == null ? (int?) null : value.Precision;

                    var oldValueFormatted = oldValue == null ? null : oldValue + DensityOfSolutionUnitSuffix;
                    var valueFormatted = value == null ? null : value + DensityOfSolutionUnitSuffix;
                    RegisterChange("DensityOfSolution", oldValueFormatted, valueFormatted);

                    UpdatedCalculatedTargetWeightSolute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the target concentration of the solution.
        /// </summary>
        /// <value>The target concentration.</value>
        /// <remarks>
        /// When setting the value to null, the value will be set to the default (which may be the null value
        /// itself.
        /// </remarks>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        public ValueWithPrecision TargetConcentration
        {
            get
            {
                // only gravimetric solutions have a target concentration
                if (SolutionMethod.SolutionType != SolutionType.Solution)
                {
                    return null;
                }

                var targetConcentrationDecimal = Entity.Decimal3;
                var targetConcentrationPrecision = Entity.Int3;

                return ValueWithPrecision.Create(targetConcentrationDecimal, targetConcentrationPrecision);
            }

            set
            {
                // For non-gravimetric types the old value read here is null even if the entity
                // holds a value.
                var oldValue = TargetConcentration;
                if (oldValue == value)
                {
                    return;
                }

                CheckWriteAccess();

                // Validation takes the method, so whether a value is accepted depends on its
                // solution settings.
                var error = MethodsValidation.ValidateTargetConcentration(SolutionMethod, value);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                Entity.Decimal3 = value == null ? (decimal?) null : value.Value;
                Entity.Int3 = value == null ? (int?) null : value.Precision;

                // The audit suffix uses the method's current concentration unit at the time of the
                // change.
                var suffix = " " + SolutionMethod.ConcentrationUnit;
                var oldValueFormatted = oldValue == null ? null : oldValue + suffix;
                var valueFormatted = value == null ? null : value + suffix;
                RegisterChange("TargetConcentration", oldValueFormatted, valueFormatted);

                UpdatedCalculatedTargetWeightSolute();
            }
        }

        /// <summary>
        /// Gets or sets the concentration tolerance.
        /// </summary>
        /// <value>The concentration tolerance in percent. The default value is 0.1%.</value>
        /// <remarks>
        /// When setting the value to null, the value will be set to its default value 0.1%.
        /// </remarks>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="System.ArgumentException">Attempted to set an illegal value.</exception>
        public ValueWithPrecision ConcentrationTolerance
        {
            get
            {
                var concentrationTolerance = Entity.Decimal5;

                const int precisionOfDefaultValue = 1;
                // The precision is always 1, whether the value was stored or defaulted to 0.1.
                return ValueWithPrecision.Create(concentrationTolerance ?? 0.1m, precisionOfDefaultValue);
            }

            set
            {
                var oldValue = ConcentrationTolerance;
                if (oldValue == value)
                {
                    return;
                }

                CheckWriteAccess();

                var error = MethodsValidation.ValidateConcentrationTolerance(value);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                // The value is stored rounded to one decimal, which matches the fixed precision 1
                // the getter reports. Its own precision is not stored.
                Entity.Decimal5 = value == null ? (decimal?) null : NumberHelper.RoundAndAddUnwantedTrailingZeros(value.Value, 1);

                var oldValueFormatted = oldValue == null ? null : oldValue + UnitPercentSuffix;
                var valueFormatted = value == null ? null : value + UnitPercentSuffix;
                // The tolerance does not enter the target weight, so no recalculation follows.
                RegisterChange("ConcentrationTolerance", oldValueFormatted, valueFormatted);
            }
        }

        /// <summary>
        /// Gets or sets the dilution factor.
        /// </summary>
        /// <value>The dilution factor.</value>
        /// <remarks>
        /// The dilution factor may only be non-null for diluted stock solutions that derive from an original stock
        /// solution of type gravimetric.
        /// </remarks>
        /// <exception cref="ObjectNotWriteableException">The instance was marked as non-writeable (i.e. loaded from database).</exception>
        /// <exception cref="ArgumentException">Attempted to set to an illegal value.</exception>
        public int? DilutionFactor
        {
            get
            {
                var oldValue = Entity.Int5;
                return oldValue;
            }

            set
            {
                var oldValue = DilutionFactor;
                if (oldValue == value)
                {
                    return;
                }

                CheckWriteAccess();

                // Any non-null value must pass ValidateDilutionFactor before it is stored. A value
                // of 0 would make the ratio calculation divide by zero.
                var error = MethodsValidation.ValidateDilutionFactor(value);
                if (!string.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                Entity.Int5 = value;

                RegisterChange("DilutionFactor", oldValue, value);

                // For diluted stock solutions the factor determines the ratio used as
                // concentration.
                UpdatedCalculatedTargetWeightSolute();
            }
        }

        /// <summary>
        /// Applies the method changes after they have been changed.
        /// </summary>
        /// <param name="propertyName">Name of the property whose value has changed.</param>
        protected override void ApplyMethodChanges(string propertyName)
        {
            // The base class handles its own properties first, then the solution-specific
            // reactions run.
            base.ApplyMethodChanges(propertyName);

            switch (propertyName)
            {
                case "ConcentrationUnit":
                    UpdatedCalculatedTargetWeightSolute();
                    break;

                case "IsTargetConcentrationDefinable":
                    // The concentration is cleared before recalculating, so the new solute weight
                    // reflects the cleared value.
                    ResetTargetConcentrationDueToIsTargetConcentrationDefinableChange();
                    UpdatedCalculatedTargetWeightSolute();
                    break;

                case "IsDilutionFactorDefinable":
                    // Setting the property to null goes through its setter, which performs the
                    // write check, validation, audit and recalculation. The write check throws on
                    // a non-writeable instance.
                    ResetDilutionFactorDueToIsDilutionFactorDefinableChange();
                    break;

                case "IsPurityMandatory":
                    // Going through the setter makes purity read back as the 100% default.
                    ResetPurityDueToIsPurityMandatoryChange();
                    break;

                case "IsMolarMassDefinable":
                    ResetMolarMassDueToIsMolarMassDefinableChange();
                    break;

                case "IsDensityOfSolutionDefinable":
                    // After the reset the density reads back as the default 1.0000 g/ml.
                    ResetDensityOfSolutionDueToIsDensityOfSolutionDefinableChange();
                    break;
            }

        }

        #region Calculated target weight solute

        /// <summary>
        /// This recomputes the cached solute target weight from the current entity and method
        /// settings. It must be called after every change to an input it reads, and only after
        /// _targetWeightCalculator is assigned.
        /// </summary>
        private void UpdatedCalculatedTargetWeightSolute()
        {
            // Only the volumetric branch passes the molar mass and the molar flag. The gravimetric
            // branch works from the concentration and purity alone.
            if (SolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric)
            {
                _targetWeightSolute = _targetWeightCalculator.CalculateSoluteTargetWeightFromTargetVolume(
                    TargetConcentration,
                    SolutionMethod.VolumetricConcentrationUnit,
                    Purity,
                    TargetWeightSolution, DisplayUnit,
                    SolutionMethod.IsVolumetricConcentrationUnitMolar,
                    MolarMass);
            }
            else
            {
                // Diluted stock solutions have no target concentration of their own, because the
                // getter returns null for anything other than gravimetric. The ratio derived from
                // the dilution factor is used instead.
                var targetConcentrationToUse = SolutionMethod.SolutionType == SolutionType.DilutedStockSolution
                                                   ? CalculateSoluteToDilutedSolutionTargetRatio()
                                                   : TargetConcentration;
                _targetWeightSolute = _targetWeightCalculator.CalculateSoluteTargetWeight(
                    targetConcentrationToUse,
                    SolutionMethod.ConcentrationUnit,
                    Purity,
                    TargetWeightSolution, DisplayUnit);
            }

            // The cached solute weight changes without any setter being called, so listeners are
            // notified here after every recalculation.
            OnPropertyChanged("TargetWeightSolute", false);
        }

        private ValueWithPrecision CalculateSoluteToDilutedSolutionTargetRatio()
        {
            // This returns null when either input is missing, even though only the dilution factor
            // enters the ratio. A null ratio gives the calculator no concentration to work with.
            if (DilutionFactor == null || TargetWeightSolution == null)
            {
                return null;
            }

            // The ratio is the reciprocal of the dilution factor. For example, a factor of 50
            // gives 1 / 50 = 0.02, stored with 8 decimals, and it stands in for the target
            // concentration.
            var dilutedSolutionToSoluteRatio = 1.0M / DilutionFactor.Value;
            var valueWithPrecision = ValueWithPrecision.Create(dilutedSolutionToSoluteRatio, PrecisionOfTargetConcentration);
            return valueWithPrecision;
        }

        private void ResetTargetConcentrationDueToIsTargetConcentrationDefinableChange()
        {
            if (SolutionMethod.IsTargetConcentrationDefinable)
            {
                // everything is fine, nothing to reset
            }
            else
            {
                var oldTargetConcentration = TargetConcentration;
                // Nothing is stored to clear, so no audit entry is needed. This also covers
                // non-gravimetric types, where the getter is null.
                if (oldTargetConcentration == null)
                {
                    return;
                }

                // The entity is cleared directly, bypassing the setter's write check and
                // validation. The audit entry and recalculation below are therefore done by hand.
                Entity.Decimal3 = null;
                Entity.Int3 = null;

                // The audit text uses the raw decimal here, unlike the setter, which formats the
                // whole ValueWithPrecision.
                var oldValueFormatted = oldTargetConcentration.Value + " " + SolutionMethod.ConcentrationUnit;
                RegisterChange("TargetConcentration", oldValueFormatted, null);

                UpdatedCalculatedTargetWeightSolute();
            }
        }

        private void ResetDilutionFactorDueToIsDilutionFactorDefinableChange()
        {
            if (SolutionMethod.IsDilutionFactorDefinable)
            {
                // everything is fine, nothing to reset
            }
            else
            {                           
                // The factor is cleared only when the method stops allowing it. While it is
                // allowed, the value is kept.
                DilutionFactor = null;
            }   
        }

        private void ResetPurityDueToIsPurityMandatoryChange()
        {
            if (SolutionMethod.IsPurityMandatory)
            {
                // everything is fine, nothing to reset
            }
            else
            {
                Purity = null;
            }
        }

        private void ResetMolarMassDueToIsMolarMassDefinableChange()
        {
            if (SolutionMethod.IsMolarMassDefinable)
            {
                // everything is fine, nothing to reset
            }
            else
            {                
                MolarMass = null;
            }
        }

        private void ResetDensityOfSolutionDueToIsDensityOfSolutionDefinableChange()
        {
            if (SolutionMethod.IsDensityOfSolutionDefinable)
            {
                // everything is fine, nothing to reset
            }
            else
            {                
                DensityOfSolution = null;
            }
        }

        #endregion

        private ISolutionMethod SolutionMethod
        {
            // The owning method must implement ISolutionMethod, otherwise this cast throws
            // InvalidCastException.
            get { return (ISolutionMethod)Method; }
        }
    }
}
