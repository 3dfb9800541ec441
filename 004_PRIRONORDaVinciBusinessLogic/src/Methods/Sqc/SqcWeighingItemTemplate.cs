/*
 * Exposes the settings of one SQC item template as typed properties stored in the numbered columns
 * of a generic ItemTemplateEntity: Bool1, Int1 to Int10, and Decimal1, Decimal2, Decimal4 and
 * Decimal5. Most setters follow one pattern: read the current value, leave early if it is
 * unchanged, check write access, validate, write the entity columns, then call RegisterChange.
 * Liquid sample mode is on when the LiquidUnit column is not None. Together with the stored
 * density, the liquid unit builds the CustomUnit that the tolerance and tare getters attach to
 * their weights. SetDisplayAndLiquidUnit is the one path that switches between weight and liquid
 * mode, and it converts the target weight in a fixed order.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.DaVinci.BusinessLogic.Helpers;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.Database;
	using PRIRONOR.DaVinci.Devices.Helpers;
	using PRIRONOR.DaVinci.Devices.Loadcell;
	using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
	using PRIRONOR.DaVinci.Devices.Utilities;
	using PRIRONOR.Spectra.BaseFramework;

	/// <summary>
	/// Represents one item template of an SQC method.
	/// </summary>
    internal class SqcWeighingItemTemplate : WeighingResultItemTemplate, ISqcWeighingItemTemplate
	{
		/// <summary>Initializes a new instance of the <see cref="SqcWeighingItemTemplate"/> class as a clone of the specified instance.</summary>
		/// <param name="original">The original.</param>
		/// <param name="method">The method.</param>
		/// <param name="newTemplateGroup">If set to <c>true</c> this item will be its own top-level group.</param>
		private SqcWeighingItemTemplate(SqcWeighingItemTemplate original, ISqcWeighingMethod method, bool newTemplateGroup)
			: base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
		{
            // The entity is always cloned, but the group is copied from the original only when the
            // clone stays in the original's group. With newTemplateGroup true, ItemTemplateGroup
            // keeps whatever the base constructor left.
            if (!newTemplateGroup)
            {
                this.ItemTemplateGroup = original.ItemTemplateGroup;
            }

			// The method argument is checked only after the base constructor has already been
			// called with it.
			ParameterHelper.ThrowIfNull(method, "method");
            // The deleted flag is carried over explicitly from the original.
            this.IsDeleted = original.IsDeleted;
		}

		/// <summary>Initializes a new instance of the <see cref="SqcWeighingItemTemplate"/> class.</summary>
		/// <param name="loadcellSettings">The loadcell settings.</param>
		/// <param name="method">The method.</param>
		public SqcWeighingItemTemplate(ILoadcellSettings loadcellSettings, ISqcWeighingMethod method)
			: base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
		{
			// Used for new templates, whose entity comes from
			// CreateAndInitializeDefaultEntityForResults for the given loadcell settings.
			ParameterHelper.ThrowIfNull(method, "method");
		}

		/// <summary>Initializes a new instance of the <see cref="SqcWeighingItemTemplate"/> class for database.</summary>
		/// <param name="loadcellSettings">The loadcell settings.</param>
		/// <param name="entity">The item template entity.</param>
		/// <param name="method">The method.</param>
		public SqcWeighingItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity, ISqcWeighingMethod method)
			: base(loadcellSettings, entity, method)
		{
			// Used when an existing entity is loaded, so the stored columns are taken as they are.
			ParameterHelper.ThrowIfNull(method, "method");
		}

		#region Internal Interface
		/// <summary>Clones this instance and assigns it to the specified method.</summary>
		/// <param name="method">The method.</param>
		/// <param name="newTemplateGroup">If set to <c>true</c> this item will be its own top-level group.</param>
		/// <returns>A clone of <c>this</c> with the specified method.</returns>
		public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
		{
			// The cast throws InvalidCastException for a method that is not an ISqcWeighingMethod.
			// A null method passes the cast and reaches the null check in the private constructor.
			return new SqcWeighingItemTemplate(this, (ISqcWeighingMethod)method, newTemplateGroup);
		}

		/// <summary>
		/// Returns null outside liquid mode. Otherwise it returns a custom unit built from the
		/// current density and liquid unit, which the tolerance and packaging tare getters attach
		/// to the weights they create.
		/// </summary>
		public override CustomUnitDefinition CustomUnit
		{
			get
			{
                return LiquidUnit != LiquidUnit.None
                    ? LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(this.LiquidDensity, this.LiquidUnit)
                    : null;
			}
		}

		/// <summary>
		/// Uses LiquidUnitOfTargetWeight rather than LiquidUnit, so the target weight keeps the
		/// liquid unit recorded when it was last set in liquid mode.
		/// </summary>
		protected override CustomUnitDefinition GetCustomUnitDefinitionOfTargetWeight()
		{
			return LiquidUnitOfTargetWeight != LiquidUnit.None
                        ? LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(this.LiquidDensity, this.LiquidUnitOfTargetWeight)
                        : null;
		}
		#endregion

		#region ISqcWeighingItemTemplate

        /// <summary>
        /// Gets or sets the usage of average as nominal.
        /// If <code>true</code>, then the average value is used as nominal value.
        /// </summary>
        public bool UsesAverageAsNominal
		{
            get
            {
                // Bool1 is nullable, and null reads as false.
                return this.Entity.Bool1 == true;
            }

            set
            {
                // The comparison skips the write and RegisterChange when the value is not actually
                // changing.
                var oldValue = this.UsesAverageAsNominal;
                if (oldValue != value)
                {
                    this.Entity.Bool1 = value;
                    this.RegisterChange("UsesAverageAsNominal", oldValue, value);
                }
            }
		}

        /// <summary>
        /// Gets or sets the plausibility limits.
        /// </summary>
        public int PlausibilityLimits
		{
			get
            {
                // A null Int5 reads as the default 30.
                return this.Entity.Int5 ?? 30;
            }

            set
            {
                // The comparison uses the effective value. For example, with Int5 null, setting 30
                // gives oldValue 30, so nothing is written and the column stays null.
                var oldValue = this.PlausibilityLimits;
                if (oldValue != value)
                {
                    // A non-empty validation message rejects the value with
                    // ArgumentOutOfRangeException before the entity is touched.
                    var validationMessage = MethodsValidation.ValidateSqcPlausibilityLimits(value);
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", validationMessage);
                    }

                    this.Entity.Int5 = value;
                    this.RegisterChange("PlausibilityLimits", oldValue, value);
                }
            }
		}

        /// <summary>Gets or sets the liquid unit.</summary>
        public LiquidUnit LiquidUnit
        {
            // A null Int9 is read as the enum value with numeric value 0.
            get { return (LiquidUnit)this.Entity.Int9.GetValueOrDefault(); }
            // The setter is private. Within this class it is called only from
            // SetDisplayAndLiquidUnit; SetDisplayUnitFromTargetWeight writes Int9 directly and
            // bypasses the notifications below.
            private set
            {
                var oldValue = this.LiquidUnit;
                if (oldValue != value)
                {
                    this.Entity.Int9 = (int)value;
                    this.OnPropertyChanged("LiquidUnit");
                    // Receives the old unit and the unit just written, so the density change can
                    // be registered with the right unit labels.
                    OnDensityUnitChanged(oldValue, LiquidUnit);

                    // When liquid mode is switched off, the stored density is cleared. The getter
                    // then falls back to 1 with precision 0, and the clearing is registered as a
                    // LiquidDensity change.
                    if (this.LiquidUnit == LiquidUnit.None)
                    {
                        this.SetLiquidDensity(null, this.LiquidDensity);
                    }
                }
            }
        }

        /// <summary>Gets or sets the liquid unit that was used for the target weight.</summary>
        private LiquidUnit LiquidUnitOfTargetWeight
        {
            // Backs the unit used for the target weight's custom unit. It is written with no
            // notification and no change registration.
            get { return (LiquidUnit)this.Entity.Int10.GetValueOrDefault(); }
            set
            {
                var oldValue = this.LiquidUnitOfTargetWeight;
                if (oldValue != value)
                {
                    this.Entity.Int10 = (int)value;
                }
            }
        }

        public override WeightUnit DisplayUnit
        {
            get { return base.DisplayUnit; }
            set
            {
                // Keeps the current liquid unit and routes the change through
                // SetDisplayAndLiquidUnit, so the target weight conversion follows the same path
                // as a liquid unit change.
                this.SetDisplayAndLiquidUnit(this.LiquidUnit, value);
            }
        }

        /// <summary>Gets or sets the liquid density.</summary>
        /// <value>The liquid density.</value>
        public ValueWithPrecision LiquidDensity
        {
            get
            {
                // Decimal5 holds the density value and Int8 its precision. A null value reads as
                // density 1 with precision 0.
                var densityValue = this.Entity.Decimal5;
                var densityPrecision = this.Entity.Int8;
                var liquidDensityValueWithPrecision =
                    densityValue == null
                        ? ValueWithPrecision.Create(1, 0)
                        : ValueWithPrecision.Create(densityValue, densityPrecision);
                return liquidDensityValueWithPrecision;
            }

            set
            {
                var oldValue = this.LiquidDensity;

                // When the new value is == to the current one, nothing is checked, written or
                // registered.
                if (oldValue == value)
                {
                    return;
                }

                // Write access is checked before validation, so a read-only template fails even
                // for a value that would be invalid.
                this.CheckWriteAccess();

                // A null density is passed to the validator as a null decimal, and the validator
                // decides whether that is accepted.
                var validationMessage = MethodsValidation.ValidateLiquidDensity(value == null ? (decimal?)null : value.Value);
                if (!string.IsNullOrEmpty(validationMessage))
                {
                    throw new ArgumentOutOfRangeException("value", validationMessage);
                }

                this.SetLiquidDensity(value, oldValue);
            }
        }

        /// <summary>
        /// Writes both density columns together: null clears both, otherwise value and precision
        /// are stored. The registered new value is read back through the getter, so a cleared
        /// density is reported as 1.
        /// </summary>
        private void SetLiquidDensity(ValueWithPrecision newValue, ValueWithPrecision oldValue)
        {
            if (newValue == null)
            {
                this.Entity.Decimal5 = null;
                this.Entity.Int8 = null;
            }
            else
            {
                this.Entity.Decimal5 = newValue.Value;
                this.Entity.Int8 = newValue.Precision;
            }

            // The same liquid unit is passed as old and new unit because only the density value
            // changed here.
            this.RegisterLiquidDensityChange(this.LiquidUnit, this.LiquidUnit, oldValue, this.LiquidDensity);
        }

        public string DensityWeightUnit
        {
            get
            {
                // The label depends only on the current liquid unit, even when liquid mode is off.
                return GetDensityWeightUnit(this.LiquidUnit);
            }
        }

        private void OnDensityUnitChanged(
            LiquidUnit oldLiquidUnit,
            LiquidUnit newLiquidUnit)
        {
            // Do not register the change as an normal property change, when the liquid unit
            // was not used before it was changed as then the density in the density unit has not changed.
            if ((oldLiquidUnit != LiquidUnit.None) && (newLiquidUnit != LiquidUnit.None))
            {
                // If oldLiquidUnit or LiquidUnit equal to LiquidUnit.Fluidounce -> liquid density property has changed (from fl.oz. to ml and vice versa)
                if (oldLiquidUnit == LiquidUnit.Fluidounce || newLiquidUnit == LiquidUnit.Fluidounce)
                {
                    // The density number is unchanged and only its unit label differs. For
                    // example, switching from Fluidounce to another liquid unit registers the same
                    // value once with the ounce-per-fluid-ounce label and once with the
                    // gram-per-millilitre label.
                    this.RegisterLiquidDensityChange(oldLiquidUnit, newLiquidUnit, this.LiquidDensity, this.LiquidDensity);
                }
            }

            // Raised on every call, including when either unit is None.
            this.OnPropertyChanged("DensityWeightUnit");
        }

        private void RegisterLiquidDensityChange(LiquidUnit oldLiquidUnit, LiquidUnit newLiquidUnit, ValueWithPrecision oldDensity, ValueWithPrecision newDensity)
        {
            // Each side is recorded as the formatted density followed by its translated unit
            // label, formatted with the invariant culture.
            var oldValue = "{0} {1}".FormatInvariant(oldDensity.GetFormattedValue(), GetDensityWeightUnit(oldLiquidUnit).Translate());
            var newValue = "{0} {1}".FormatInvariant(newDensity.GetFormattedValue(), GetDensityWeightUnit(newLiquidUnit).Translate());

            // Done manually instead of override OnPropertyChanged,
            // because of the way what we want to propagate means (Density of first item, need to propagate to all others)
            this.RegisterChange("LiquidDensity", oldValue, newValue);
        }

        /// <summary>
        /// Every unit other than Fluidounce, None included, maps to the gram-per-millilitre label.
        /// </summary>
        private static string GetDensityWeightUnit(LiquidUnit liquidUnit)
        {
            return (liquidUnit == LiquidUnit.Fluidounce)
                       ? "{DensityInOuncePerFluidOunce}"
                       : "{DensityInGramPerMilliliter}";
        }

        public override Weight TargetWeight
		{
            set
            {
                // The old weight, display unit and liquid unit are captured before the base setter
                // runs, so the checks after it compare against the previous state.
                var oldWeight = base.TargetWeight;
                var newWeight = value;
                var oldUnit = this.DisplayUnit;
                var oldLiquidUnit = this.LiquidUnit;

                // only for liquid sample
                var densityUnitChanged = oldWeight != null
                                         && oldWeight.Unit == WeightUnit.Other
                                         && newWeight != null
                                         && newWeight.Unit == WeightUnit.Other
                                         && newWeight.CustomUnit.Name != oldWeight.CustomUnit.Name
                                         && this.IsLiquidSampleEnabled;

                base.TargetWeight = value;

                if (densityUnitChanged)
                {
                    // Display unit, density label and custom unit notifications follow a liquid
                    // unit switch. The old liquid unit captured above is passed so that a change
                    // to or from fluid ounces is registered.
                    this.OnPropertyChanged("DisplayUnit");
                    this.OnDensityUnitChanged(oldLiquidUnit, LiquidUnit);
                    this.OnPropertyChanged("CustomUnit");
                }
                else if (value != null && value.Unit != oldUnit)
                {
                    // Outside a liquid unit switch, only a change of unit needs a CustomUnit
                    // notification.
                    this.OnPropertyChanged("CustomUnit");
                }
            }
		}

        protected override void SetDisplayUnitFromTargetWeight(Weight newWeight)
        {
            // The base logic runs first. The liquid check below then uses the liquid unit as it
            // was before this weight.
            base.SetDisplayUnitFromTargetWeight(newWeight);

            if (this.IsLiquidSampleEnabled)
            {
                // In liquid mode the liquid unit is taken from the custom unit's name and written
                // straight to Int9, bypassing the LiquidUnit setter and its density handling. This
                // dereferences newWeight.CustomUnit, so a liquid template needs a target weight
                // with a custom unit here.
                this.Entity.Int9 = (int)LiquidUnitStringMapper.GetLiquidUnit(newWeight.CustomUnit.Name);
                // Records the unit the target weight was entered in;
                // GetCustomUnitDefinitionOfTargetWeight uses it later.
                this.LiquidUnitOfTargetWeight = this.LiquidUnit;
            }
        }

        protected override string ValidateTargetWeight(Weight newTargetWeight)
        {
            // Passes the template itself, so the SQC nominal weight check can take its settings
            // into account.
            var errorMessage = MethodsValidation.ValidateSqcNominalWeight(
                newTargetWeight.Value,
                this,
                newTargetWeight.Unit,
                newTargetWeight.CustomUnit);
            return errorMessage;
        }

        public bool IsLiquidSampleEnabled
        {
            get
            {
                // Liquid mode depends only on LiquidUnit being something other than None.
                return (this.LiquidUnit != LiquidUnit.None);
            }
        }

        /// <summary>
        /// Gets or sets the second upper tolerance.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value</exception>
        public virtual Weight SecondUpperTolerance
        {
            get
            {
                // Decimal2 holds the value, Int4 the precision and Int2 the unit. A stored unit
                // that is negative or above 65535 throws OverflowException through the checked
                // cast.
                var value = this.Entity.Decimal2;
                var precision = this.Entity.Int4;
                var unit = this.Entity.Int2 == null ? (WeightUnit?)null : (WeightUnit?)checked((ushort)this.Entity.Int2);
                // Without a stored precision the weight is created without one. In liquid mode the
                // current CustomUnit is attached either way.
                var weight = (precision != null)
                            ? Weight.Create(value, precision.Value, unit, this.CustomUnit)
                            : Weight.Create(value, unit, this.CustomUnit);

                return weight;
            }

            set
            {
                var oldValue = this.SecondUpperTolerance;
                if (value != oldValue)
                {
                    this.CheckWriteAccess();

                    // A null value skips the unit and range checks and clears the value.
                    if (value != null)
                    {
                        // The unit must be one of the method's AvailableToleranceUnits, or
                        // ArgumentOutOfRangeException is thrown without a message.
                        var allowedUnits = this.Method.AvailableToleranceUnits;
                        if (!allowedUnits.Contains(value.Unit))
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }

                        var validationMessage = this.ValidateTolerance(value);
                        if (!string.IsNullOrEmpty(validationMessage))
                        {
                            throw new ArgumentOutOfRangeException("value", validationMessage);
                        }
                    }

                    // Value and precision are cleared on null, but the unit column keeps its
                    // previous value.
                    this.Entity.Decimal2 = value == null ? (decimal?)null : value.Value;
                    this.Entity.Int4 = value == null ? (int?)null : value.Precision;

                    if (value != null)
                    {
                        this.Entity.Int2 = (int)value.Unit;
                    }

                    this.RegisterChange("SecondUpperTolerance", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the second lower tolerance.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value</exception>
        public virtual Weight SecondLowerTolerance
        {
            get
            {
                // Same layout as the second upper tolerance, using Decimal1 for the value, Int3
                // for the precision and Int1 for the unit.
                var value = this.Entity.Decimal1;
                var precision = this.Entity.Int3;
                var unit = this.Entity.Int1 == null ? (WeightUnit?)null : (WeightUnit?)checked((ushort)this.Entity.Int1);
                var weight = (precision != null)
                            ? Weight.Create(value, precision.Value, unit, this.CustomUnit)
                            : Weight.Create(value, unit, this.CustomUnit);

                return weight;
            }

            set
            {
                var oldValue = this.SecondLowerTolerance;

                // Follows the same checks and write order as SecondUpperTolerance.
                if (value != oldValue)
                {
                    this.CheckWriteAccess();

                    if (value != null)
                    {
                        var allowedUnits = this.Method.AvailableToleranceUnits;
                        if (!allowedUnits.Contains(value.Unit))
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }

                        var validationMessage = this.ValidateTolerance(value);
                        if (!string.IsNullOrEmpty(validationMessage))
                        {
                            throw new ArgumentOutOfRangeException("value", validationMessage);
                        }
                    }

                    // On null, value and precision are cleared while Int1 keeps the previous unit.
                    this.Entity.Decimal1 = value == null ? (decimal?)null : value.Value;
                    this.Entity.Int3 = value == null ? (int?)null : value.Precision;

                    if (value != null)
                    {
                        this.Entity.Int1 = (int)value.Unit;
                    }

                    this.RegisterChange("SecondLowerTolerance", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Validates the new value for tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>Error message.</returns>
        protected override string ValidateTolerance(Weight tolerance)
        {
            // SQC tolerances are checked with their value, unit and custom unit only, without the
            // template.
            return MethodsValidation.ValidateSqcTolerance(tolerance.Value, tolerance.Unit, tolerance.CustomUnit);
        }

        public void SetDisplayAndLiquidUnit(LiquidUnit liquidUnit,WeightUnit displayUnit)
        {
            // First update displayed target weight to match new setting
            var oldLiquidUnit = this.LiquidUnit;
            // The old display unit and target weight are captured before either unit changes, so
            // SetTargetWeight below receives the values as they were.
            var oldDisplayUnit = this.DisplayUnit;
            var oldTargetWeight = this.TargetWeight;
            Weight newTargetWeight;

            if (liquidUnit != LiquidUnit.None)
            {
                // Change from normal weight to liquid
                this.LiquidUnit = liquidUnit;
                // LiquidUnit is set before this conversion, so the weight is converted to
                // WeightUnit.Other while the new liquid unit is already stored.
                newTargetWeight = this.ConvertTargetWeightFromWeightToLiquid(oldTargetWeight);
                base.DisplayUnit = displayUnit;
            }
            else
            {
                // Change from liquid to normal weight
                base.DisplayUnit = displayUnit;
                // Here the display unit is set first, and LiquidUnit is reset to None only after
                // the conversion. The conversion therefore runs while the liquid unit and density
                // are still stored, because the LiquidUnit setter clears the density when
                // switching to None.
                newTargetWeight = this.ConvertTargetWeightFromLiquidToWeight(oldTargetWeight, displayUnit);
                this.LiquidUnit = liquidUnit;
            }

            // The converted target weight is applied only when liquid mode is switched on or off.
            // A switch between two liquid units keeps the stored target.
            if (IsLiquidUnitEnabledOrDisabled(oldLiquidUnit, liquidUnit))
            {
                this.SetTargetWeight(newTargetWeight, oldTargetWeight, oldDisplayUnit);
            }
        }

        /// <summary>
        /// Converts target weight that is currently displayed as weight unit to liquid units
        /// (sets new display unit).
        /// </summary>
        /// <param name="targetWeight">The target weight, that is to be converted to liquid unit.</param>
        /// <returns>Target weight in liquid unit.</returns>
        private Weight ConvertTargetWeightFromWeightToLiquid(Weight targetWeight)
        {
            // Without a target weight there is nothing to convert, and no change is registered.
            if (targetWeight == null)
            {
                return null;
            }

            var newTargetWeight = this.ConvertTargetWeightToNewDisplayUnit(targetWeight, WeightUnit.Other);
            // A converted weight that falls outside the valid range is replaced with the nearest
            // valid target weight before it is stored.
            newTargetWeight = ValidationHelper.GetNearestValidTargetWeightIfOutOfRange(newTargetWeight);
            this.SetTargetWeightConvertedToDisplayUnit(newTargetWeight);

            // The change is registered under TargetWeightPropertyName, which is either
            // "PlausibilityReference" or "NominalWeight" depending on UsesAverageAsNominal.
            this.RegisterChange(TargetWeightPropertyName, targetWeight, newTargetWeight);
            this.OnPropertyChanged("DisplayUnit");
            return newTargetWeight;
        }

        /// <summary>
        /// Converts target weight from liquid unit to weight unit.
        /// Target weight is not changed, if liquid sample is not used -> original displayed target weight is used.
        /// </summary>
        /// <param name="oldTargetWeight">Old target weight (for value equals checking)</param>
        /// <param name="displayUnit">New unit of target weight.</param>
        /// <returns>Target weight in new weight unit.</returns>
        private Weight ConvertTargetWeightFromLiquidToWeight(Weight oldTargetWeight, WeightUnit displayUnit)
        {
            // Reads the target weight from the entity rather than the displayed old weight. The
            // passed weight is used only as the old value in the registered change.
            if (this.TargetWeightFromEntity == null)
            {
                return null;
            }

            // The result is converted into the new display unit and clamped to the valid range,
            // but it is not stored here; SetDisplayAndLiquidUnit decides whether to apply it.
            var newTargetWeight = this.ConvertTargetWeightToNewDisplayUnit(this.TargetWeightFromEntity, displayUnit);
            newTargetWeight = ValidationHelper.GetNearestValidTargetWeightIfOutOfRange(newTargetWeight);

            this.RegisterChange(TargetWeightPropertyName, oldTargetWeight, newTargetWeight);
            return newTargetWeight;
        }

        private static bool IsLiquidUnitEnabledOrDisabled(LiquidUnit oldLiquidUnit, LiquidUnit liquidUnit)
        {
            // True only when exactly one side is None. For example, None to a liquid unit gives
            // true, one liquid unit to another gives false, and None to None gives false.
            return (oldLiquidUnit == LiquidUnit.None && liquidUnit != LiquidUnit.None)
                   || (oldLiquidUnit != LiquidUnit.None && liquidUnit == LiquidUnit.None);
        }

        #region Packaging Tare
        /// <summary>
        /// Gets or sets the packaging tare.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value</exception>
        public Weight PackagingTare
		{
            get
            {
                // Decimal4 holds the value, Int6 the precision and Int7 the unit, with the same
                // checked cast and precision fallback as the tolerances.
                var value = this.Entity.Decimal4;
                var precision = this.Entity.Int6;
                var unit = this.Entity.Int7 == null ? (WeightUnit?)null : (WeightUnit?)checked((ushort)this.Entity.Int7);
                var weight = (precision != null)
                            ? Weight.Create(value, precision.Value, unit, this.CustomUnit)
                            : Weight.Create(value, unit, this.CustomUnit);

                return weight;
            }

            set
            {
                var oldValue = this.PackagingTare;
                if (oldValue != value)
                {
                    this.CheckWriteAccess();

                    if (value != null)
                    {
                        // The allowed units come from the method's ToleranceProfile.AllowedUnits,
                        // not from AvailableToleranceUnits as for the tolerances.
                        var allowedUnits = this.Method.ToleranceProfile.AllowedUnits;
                        if (!allowedUnits.Contains(value.Unit))
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }

                        // The tare check uses only the value and the unit, not the custom unit.
                        var validationMessage = MethodsValidation.ValidatePackagingTareWeight(value.Value, value.Unit);
                        if (!string.IsNullOrEmpty(validationMessage))
                        {
                            throw new ArgumentOutOfRangeException("value", validationMessage);
                        }
                    }

                    // On null, value and precision are cleared while Int7 keeps the previous unit.
                    this.Entity.Decimal4 = value == null ? (decimal?)null : value.Value;
                    this.Entity.Int6 = value == null ? (int?)null : value.Precision;

                    if (value != null)
                    {
                        this.Entity.Int7 = (int)value.Unit;
                    }

                    this.RegisterChange("PackagingTare", oldValue, value);
                }
            }
		}
        #endregion

		public string TargetName
		{
			// Exposes the same name that target weight changes are registered under.
			get { return this.TargetWeightPropertyName; }
		}

        protected override string TargetWeightPropertyName
		{
			get
            {
                // Switching UsesAverageAsNominal changes the name under which later target weight
                // changes are registered.
                return this.UsesAverageAsNominal
                           ? "PlausibilityReference"
                           : "NominalWeight";
            }
		}

	    protected override bool AreTolerancesAndTargetWeightDefinable
	    {
	        get
	        {
	            // Always true for SQC templates.
	            return true;
	        }
	    }
		#endregion
	}
}
