namespace PRIRONOR.DaVinci.Devices.Helpers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Base.Ioc;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using Spectra.BaseFramework;

    /// <summary>
    /// Contains all information about a custom balance unit.
    /// </summary>
    public sealed class CustomUnitDefinition
    {
        /// <summary>
        /// Lengths are counted in characters of the string as given; null or empty values skip the
        /// check entirely.
        /// </summary>
        private const int CustomUnitMaxNameLength = 6;
        private const int CustomUnitMaxFactorLength = 20;
        private const int CustomUnitMaxOffsetLength = 20;
        private const int CustomUnitMaxStepLength = 20;
        private readonly ICustomUnitValidator _validator;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitDefinition"/> class.
        /// </summary>
        /// <param name="name">Initial Name.</param>
        /// <param name="validator">Custom unit validator object used for value validation.</param>
        public CustomUnitDefinition(string name, ICustomUnitValidator validator)
            : this(name, DefaultFormula, NumberHelper.ToString(DefaultFactor), NumberHelper.ToString(DefaultStep), validator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitDefinition"/> class.
        /// </summary>
        /// <param name="name">Initial name.</param>
        /// <param name="formula">Initial formula.</param>
        /// <param name="factor">Initial factor.</param>
        /// <param name="step">Initial step.</param>
        /// <param name="validator">Custom unit validator object used for value validation.</param>
        public CustomUnitDefinition(string name, CustomUnitFormula formula, string factor, string step, ICustomUnitValidator validator)
            : this(name, formula, factor, NumberHelper.ToString(DefaultOffset), step, DefaultRounding, validator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitDefinition"/> class.
        /// </summary>
        /// <param name="name">Initial Name.</param>
        /// <param name="formula">Initial formula.</param>
        /// <param name="factor">Initial factor.</param>
        /// <param name="offset">Initial offset.</param>
        /// <param name="step">Initial step.</param>
        /// <param name="rounding">Initial rounding.</param>
        /// <param name="validator">Custom unit validator object used for value validation.</param>
        public CustomUnitDefinition(string name, CustomUnitFormula formula, string factor, string offset, string step, CustomUnitRounding rounding, ICustomUnitValidator validator)
        {
            // Lengths are checked before the empty name is replaced, so the "Custom" fallback
            // never trips the name limit.
            AssertValueLengths(name, factor, offset, step);

            // Both null and empty names fall back to "Custom", so Name is never null or empty
            // after construction.
            if (string.IsNullOrEmpty(name))
            {
                name = "Custom";
            }

            Name = name;
            Formula = formula;
            Factor = factor;
            Offset = offset;
            Step = step;
            Rounding = rounding;
            // The validator may be null here; only LimitStepToValidRange uses it, so ChangeFactor
            // and ChangeFormula need a non-null one.
            _validator = validator;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException naming the first field that is too long; factor,
        /// offset and step are not parsed here, only measured.
        /// </summary>
        private static void AssertValueLengths(string name, string factor, string offset, string step)
        {
            if (!string.IsNullOrEmpty(name) && name.Length > CustomUnitMaxNameLength)
            {
                throw new ArgumentOutOfRangeException("name", StringHelper.Format("The length of the custom unit name must not exceed {0} (actual: {1})", CustomUnitMaxNameLength, name.Length));
            }

            if (!string.IsNullOrEmpty(factor) && factor.Length > CustomUnitMaxFactorLength)
            {
                throw new ArgumentOutOfRangeException("factor", StringHelper.Format("The length of the custom unit factor must not exceed {0} (actual: {1})", CustomUnitMaxFactorLength, factor.Length));
            }

            if (!string.IsNullOrEmpty(offset) && offset.Length > CustomUnitMaxOffsetLength)
            {
                throw new ArgumentOutOfRangeException("offset", StringHelper.Format("The length of the custom unit offset must not exceed {0} (actual: {1})", CustomUnitMaxOffsetLength, offset.Length));
            }

            if (!string.IsNullOrEmpty(step) && step.Length > CustomUnitMaxStepLength)
            {
                throw new ArgumentOutOfRangeException("step", StringHelper.Format("The length of the custom unit step must not exceed {0} (actual: {1})", CustomUnitMaxStepLength, step.Length));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitDefinition"/> class from <see cref="CustomUnitData"/>.
        /// </summary>
        /// <param name="data"><see cref="CustomUnitData"/> used to initialize the custom unit.</param>
        /// <param name="validator">Custom unit validator object used for value validation.</param>
        public CustomUnitDefinition(CustomUnitData data, ICustomUnitValidator validator)
            : this(ParameterHelper.ThrowIfNull(data, "data").Name, data.Formula, data.Factor, data.Offset, data.Step, data.Rounding, validator)
        {
        }

        /// <summary>
        /// Defaults are used by the shorter constructors and by ChangeFormula when a unit is
        /// switched on or off.
        /// </summary>
        private static CustomUnitFormula DefaultFormula
        {
            get
            {
                return CustomUnitFormula.Multiplicative;
            }
        }

        private static decimal DefaultFactor
        {
            get
            {
                return 1M;
            }
        }

        /// <summary>
        /// Resolved through the service locator on every read, so it reflects the current balance
        /// resolution and fails if no ILoadcellSettings is registered.
        /// </summary>
        private static decimal DefaultStep
        {
            get
            {
                var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                return loadcellSettings.BalanceResolution;
            }
        }

        private static decimal DefaultOffset
        {
            get
            {
                return 0M;
            }
        }

        private static CustomUnitRounding DefaultRounding
        {
            get
            {
                return CustomUnitRounding.RangeRounded;
            }
        }

        /// <summary>
        /// Gets <see cref="CustomUnitData"/> from the custom unit.
        /// </summary>
        public CustomUnitData Data
        {
            // Builds a fresh CustomUnitData on every read, so changes to the returned object never
            // reach this definition.
            get
            {
                return new CustomUnitData
                {
                    Factor = Factor,
                    Formula = Formula,
                    Name = Name,
                    Offset = Offset,
                    Rounding = Rounding,
                    Step = Step
                };
            }
        }

        /// <summary>
        /// Gets the factor.
        /// </summary>
        public string Factor { get; private set; }

        /// <summary>
        /// Gets he formula.
        /// </summary>
        public CustomUnitFormula Formula { get; private set; }

        /// <summary>
        /// Gets the custom unit name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        public string Offset { get; private set; }

        /// <summary>
        /// Gets the rounding.
        /// </summary>
        public CustomUnitRounding Rounding { get; private set; }

        /// <summary>
        /// Gets the step.
        /// </summary>
        public string Step { get; private set; }

        /// <summary>
        /// Get new object with the new factor.
        /// </summary>
        /// <param name="newFactor">New factor to be set.</param>
        /// <returns>New object with the new factor.</returns>
        public CustomUnitDefinition ChangeFactor(string newFactor)
        {
            // The readability of the customer unit depends on the given factor
            // therefore we have to check if the current step is valid with the new factor
            // if it is not valid we use the minimum readabilty for this factor as a step
            return new CustomUnitDefinition(Name, Formula, newFactor, Offset, NumberHelper.ToString(LimitStepToValidRange(Formula, newFactor, Step)), Rounding, _validator);
        }

        /// <summary>
        /// Get new object with the new formula.
        /// </summary>
        /// <param name="newFormula">New formula to be set.</param>
        /// <returns>New object with the new formula.</returns>
        public CustomUnitDefinition ChangeFormula(CustomUnitFormula newFormula)
        {
            // Reactivating a deactivated unit discards factor, offset, step and rounding and
            // starts again from the defaults, keeping only the name.
            if (Formula == CustomUnitFormula.UnitDeactivated && newFormula != CustomUnitFormula.UnitDeactivated)
            {
                return new CustomUnitDefinition(Name, _validator);
            }

            // Deactivating resets factor and step to the defaults and offset and rounding through
            // the five-argument constructor.
            if (newFormula == CustomUnitFormula.UnitDeactivated && Formula != CustomUnitFormula.UnitDeactivated)
            {
                return new CustomUnitDefinition(Name, newFormula, NumberHelper.ToString(DefaultFactor), NumberHelper.ToString(DefaultStep), _validator);
            }

            // Switching between two active formulas resets the factor to 1 but keeps the offset
            // and rounding, and keeps the step only if it is still valid for the new formula.
            var newFactor = NumberHelper.ToString(DefaultFactor);
            return new CustomUnitDefinition(Name, newFormula, newFactor, Offset, NumberHelper.ToString(LimitStepToValidRange(newFormula, newFactor, Step)), Rounding, _validator);
        }

        /// <summary>
        /// Get new object with the new step.
        /// </summary>
        /// <param name="newStep">New step to be set.</param>
        /// <returns>New object with the new step.</returns>
        public CustomUnitDefinition ChangeStep(string newStep)
        {
            return new CustomUnitDefinition(Name, Formula, Factor, Offset, newStep, Rounding, _validator);
        }

        /// <summary>
        /// Rounds the current step up to the next possible nice value.
        /// </summary>
        /// <returns>New object with the new step.</returns>
        public CustomUnitDefinition RoundStepUp()
        {
            // Throws if Step does not parse, because the nullable result is read with .Value.
            var step = NumberHelper.ParseDecimalNormalized(Step).Value;
            return new CustomUnitDefinition(Name, Formula, Factor, Offset, RoundStepUp(step).ToString(CultureInfo.InvariantCulture), Rounding, _validator);
        }

        /// <summary>
        /// Get new object with the new name.
        /// </summary>
        /// <param name="newName">New name to be set.</param>
        /// <returns>New object with the new name.</returns>
        public CustomUnitDefinition ChangeName(string newName)
        {
            return new CustomUnitDefinition(newName, Formula, Factor, Offset, Step, Rounding, _validator);
        }

        /// <summary>
        /// Unparseable factor or step fall back to the defaults; any validation message from the
        /// validator makes the step snap to the minimum readability for this formula and factor.
        /// </summary>
        private decimal LimitStepToValidRange(CustomUnitFormula formula, string factor, string currentStep)
        {
            var explicitFactor = NumberHelper.ParseDecimalNormalized(factor) ?? DefaultFactor;
            var explicitStep = NumberHelper.ParseDecimalNormalized(currentStep) ?? DefaultStep;

            var min = _validator.CalculateMinimumCustomUnitReadability(formula, explicitFactor);
            var max = _validator.CalculateMaximumCustomUnitReadability(formula, explicitFactor);
            var precision = _validator.CalculateCustomUnitReadabilityPrecision(formula, explicitFactor);

            var result = _validator.ValidateRangeAndPrecision(explicitStep, min, max, precision);

            // A non-empty result is treated as a validation error, whatever its text.
            if (!string.IsNullOrEmpty(result))
            {
                return min;
            }

            return explicitStep;
        }

        /// <summary>
        /// Rounds a step up to the next possible nice value.
        /// For Example: 11.12 becomes 20, 5.12 becomes 10 and so on.
        /// </summary>
        /// <param name="step">The step to round up.</param>
        /// <returns>The rounded up step.</returns>
        /// <exception cref="InvalidOperationException">Always thrown if any mathematical operation fails.
        ///  This is the case when the step is invalid.</exception>
        [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Parenthesis needed here.")]
        public static decimal RoundStepUp(decimal step)
        {
            // The step is scaled so that its first significant digit sits in front of the decimal
            // point; the result must lie in (0, 10).
            int firstNotNullDecimalIndex = NumberHelper.FirstSignificantIndex(step);
            var firstNotNullDecimal = NumberHelper.RightShiftDigits(step, firstNotNullDecimalIndex);

            // Zero, negative or unscalable steps are rejected here rather than producing a zero or
            // negative step.
            if (firstNotNullDecimal >= 10 || firstNotNullDecimal <= 0)
            {
                throw new InvalidOperationException("calculation error: invalid step with offset: " + firstNotNullDecimal);
            }

            decimal newStep;
            // Rounds up to the 1-2-5 series: for example 0.037 scales to 3.7 and becomes 5, then
            // shifts back to 0.05; 1.2 becomes 2, 6 becomes 10.
            if (firstNotNullDecimal > 5)
            {
                newStep = 10;
            }
            else if (firstNotNullDecimal > 2)
            {
                newStep = 5;
            }
            else if (firstNotNullDecimal > 1)
            {
                newStep = 2;
            }
            else if (firstNotNullDecimal == 1)
            {
                newStep = 1;
            }
            else
            {
                // Reached for values in (0, 1), which cannot occur if the scaling put the first
                // significant digit first.
                throw new InvalidOperationException("calculation error: invalid step with offset: " + firstNotNullDecimal);
            }

            // Shifts the nice value back by the same number of places; for 11.12 the scale is one
            // place, so 10 becomes 100 here.
            var resultStep = NumberHelper.RightShiftDigits(newStep, -firstNotNullDecimalIndex);
            return resultStep;
        }

        /// <summary>
        /// Rounds a step down to the next possible nice value.
        /// For Example: 11.12 becomes 10, 4.12 becomes 2 and so on.
        /// </summary>
        /// <param name="step">The step to round down.</param>
        /// <returns>The rounded down step.</returns>
        /// <exception cref="InvalidOperationException">Always thrown if any mathematical operation fails.
        /// This is the case when the step is invalid.</exception>
        [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Parenthesis needed here.")]
        public static decimal RoundStepDown(decimal step)
        {
            int firstNotNullDecimalIndex = NumberHelper.FirstSignificantIndex(step);
            var firstNotNullDecimal = NumberHelper.RightShiftDigits(step, firstNotNullDecimalIndex);

            if (firstNotNullDecimal >= 10 || firstNotNullDecimal <= 0)
            {
                throw new InvalidOperationException("calculation error: invalid step with offset: " + firstNotNullDecimal);
            }

            decimal newStep;
            // Rounds down to the 1-2-5 series: for example 7.3 becomes 5, 3.9 becomes 2, 1.8
            // becomes 1, each shifted back to the original scale.
            if (firstNotNullDecimal >= 5)
            {
                newStep = 5;
            }
            else if (firstNotNullDecimal >= 2)
            {
                newStep = 2;
            }
            else if (firstNotNullDecimal >= 1)
            {
                newStep = 1;
            }
            else
            {
                throw new InvalidOperationException("calculation error: invalid step with offset: " + firstNotNullDecimal);
            }

            var resultStep = NumberHelper.RightShiftDigits(newStep, -firstNotNullDecimalIndex);
            return resultStep;
        }

        #region Equality Comparison

        /// <summary>
        /// Compares the stored strings, so "1.0" and "1" count as different factors; the validator
        /// is ignored.
        /// </summary>
        private bool Equals(CustomUnitDefinition other)
        {
            return string.Equals(Factor, other.Factor)
                && Formula == other.Formula
                && string.Equals(Name, other.Name)
                && string.Equals(Offset, other.Offset)
                && Rounding == other.Rounding
                && string.Equals(Step, other.Step);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Auto generated")]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is CustomUnitDefinition && Equals((CustomUnitDefinition)obj);
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Auto generated.")]
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same six fields as Equals, so equal definitions hash equally.
                int hashCode = (Factor != null ? Factor.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Formula;
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Offset != null ? Offset.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Rounding;
                hashCode = (hashCode * 397) ^ (Step != null ? Step.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
