namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using PRIRONOR.Sequoia.Validation;

    /// <summary>
    /// A value in a unit of the category <typeparamref name="TUnit"/>, with a precision (decimal places) and an
    /// optional readability (rounding step). Conversions go through the category's unit definitions.
    /// </summary>
    /// <typeparam name="TUnit">The unit enumeration of the category.</typeparam>
    [DataContract]
    [Serializable]
    public abstract class PhysicalValue<TUnit> : IPhysicalValue, IComparable
        where TUnit : struct
    {
        #region Fields

        [DataMember]
        private decimal value;

        [DataMember]
        private string unitAbbreviation;

        [DataMember]
        private int precision;

        [DataMember]
        private decimal? readability;

        [NonSerialized]
        private UnitCategoryDefinition<TUnit> unitCategoryDefinition;

        #endregion Fields

        #region Constructors

        protected PhysicalValue()
        {
        }

        protected PhysicalValue(decimal value, TUnit unit, decimal? readability)
            : this(value, unit, PrecisionOf(value, readability), readability)
        {
        }

        protected PhysicalValue(decimal value, string unitAbbreviation, decimal? readability)
            : this(value, unitAbbreviation, PrecisionOf(value, readability), readability)
        {
        }

        protected PhysicalValue(decimal value, TUnit unit, int precision)
            : this(value, unit, precision, null)
        {
        }

        protected PhysicalValue(decimal value, string unitAbbreviation, int precision)
            : this(value, unitAbbreviation, precision, null)
        {
        }

        protected PhysicalValue(decimal value, TUnit unit, int precision, decimal? readability)
        {
            this.unitAbbreviation = this.UnitCategoryDefinition.Abbreviate(unit);
            this.Initialize(value, precision, readability);
        }

        /// <summary>
        /// An abbreviation the category does not know gives a value in the category's custom unit that keeps the abbreviation.
        /// </summary>
        protected PhysicalValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            Validate.IsNotNull<ArgumentNullException>(unitAbbreviation, "unit abbreviation must not be null");
            this.unitAbbreviation = unitAbbreviation;
            this.Initialize(value, precision, readability);
        }

        #endregion Constructors

        #region Properties

        public static int MaximumPrecision
        {
            get { return PhysicalValue.MAX_PRECISION; }
        }

        /// <summary>
        /// Gets the largest precision the concrete type accepts.
        /// </summary>
        protected abstract int MaxPrecision { get; }

        public decimal Value
        {
            get { return this.value; }
        }

        public int Precision
        {
            get { return this.precision; }
        }

        public decimal? Readability
        {
            get { return this.readability; }
        }

        public string UnitAbbreviation
        {
            get { return this.unitAbbreviation; }
        }

        public TUnit Unit
        {
            get { return this.UnitCategoryDefinition.ParseUnit(this.unitAbbreviation); }
        }

        /// <summary>
        /// Gets Value rounded to Readability (if set), then to Precision.
        /// </summary>
        public decimal RoundedValue
        {
            get { return this.Round(this.value); }
        }

        public string ReferenceUnitAbbreviation
        {
            get { return this.UnitCategoryDefinition.ReferenceUnitAbbreviation; }
        }

        /// <exception cref="PhysicalValueConversionException">Thrown if the value cannot be converted.</exception>
        public decimal ReferenceValue
        {
            get { return this.ConvertValue(this.UnitCategoryDefinition.GetUnitDefinition(this.ReferenceUnitAbbreviation)); }
        }

        public decimal RoundedReferenceValue
        {
            get { return this.Convert(this.UnitCategoryDefinition.ReferenceUnit).RoundedValue; }
        }

        internal UnitCategoryDefinition<TUnit> UnitCategoryDefinition
        {
            get
            {
                if (this.unitCategoryDefinition == null)
                {
                    this.unitCategoryDefinition = this.LoadUnitCategoryDefinition();
                }

                return this.unitCategoryDefinition;
            }
        }

        /// <exception cref="PhysicalValueConversionException">Thrown if the unit has no definition (a custom unit).</exception>
        protected IUnitDefinition<TUnit> UnitDefinition
        {
            get { return this.UnitCategoryDefinition.GetUnitDefinition(this.unitAbbreviation); }
        }

        #endregion Properties

        #region Methods

        public abstract bool CanConvert(TUnit targetUnit);

        public abstract bool CanConvert(string targetUnitAbbreviation);

        /// <summary>
        /// Returns <c>false</c> for the custom unit of the category, which has no conversion factors.
        /// </summary>
        public abstract bool IsPredefinedUnit();

        internal abstract UnitCategoryDefinition<TUnit> LoadUnitCategoryDefinition();

        public abstract IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability);

        public Enum GetUnit()
        {
            return (Enum)(object)this.Unit;
        }

        /// <summary>
        /// Converts to another unit: precision and readability move with the units' precision corrections and rounding steps.
        /// </summary>
        /// <exception cref="PhysicalValueConversionException">Thrown if the value cannot be converted to the unit.</exception>
        public PhysicalValue<TUnit> Convert(TUnit targetUnit)
        {
            IUnitDefinition<TUnit> target = this.UnitCategoryDefinition.GetUnitDefinition(this.UnitCategoryDefinition.Abbreviate(targetUnit));
            decimal converted = this.ConvertValue(target);
            IUnitDefinition<TUnit> source = this.UnitDefinition;

            int targetPrecision = this.precision - source.PrecisionCorrectionFromReference + target.PrecisionCorrectionFromReference;
            targetPrecision = Math.Max(0, Math.Min(this.MaxPrecision, targetPrecision));
            decimal? targetReadability = this.readability.HasValue
                ? this.readability.Value / source.RoundingStepFromReference * target.RoundingStepFromReference
                : (decimal?)null;

            return (PhysicalValue<TUnit>)this.NewConcreteInstance(converted, target.UnitAbbreviation, targetPrecision, targetReadability);
        }

        /// <summary>
        /// Returns the value in the target unit, through the reference unit.
        /// </summary>
        protected virtual decimal ConvertValue(IUnitDefinition<TUnit> targetUnitDefinition)
        {
            this.ValidateCanConvert(targetUnitDefinition.UnitAbbreviation);
            IUnitDefinition<TUnit> source = this.UnitDefinition;
            if (source.Unit.Equals(targetUnitDefinition.Unit))
            {
                return this.value;
            }

            return this.value * source.ConversionFactorToReference * targetUnitDefinition.ConversionFactorFromReference;
        }

        /// <exception cref="PhysicalValueConversionException">Thrown if <see cref="CanConvert(string)"/> is false.</exception>
        protected void ValidateCanConvert(string targetUnitAbbreviation)
        {
            if (!this.CanConvert(targetUnitAbbreviation))
            {
                throw new PhysicalValueConversionException(string.Format(CultureInfo.InvariantCulture, "The unit '{0}' cannot be converted to '{1}'.", this.unitAbbreviation, targetUnitAbbreviation));
            }
        }

        /// <summary>
        /// Adds both operands in the result unit; precision receives the larger precision of the converted operands.
        /// </summary>
        public static decimal Add(PhysicalValue<TUnit> leftOp, PhysicalValue<TUnit> rightOp, TUnit resultUnit, out int precision)
        {
            PhysicalValue<TUnit> left;
            PhysicalValue<TUnit> right;
            ConvertOperands(leftOp, rightOp, resultUnit, out left, out right, out precision);
            return left.Value + right.Value;
        }

        /// <summary>
        /// Subtracts the right from the left operand in the result unit; precision as for Add.
        /// </summary>
        public static decimal Subtract(PhysicalValue<TUnit> leftOp, PhysicalValue<TUnit> rightOp, TUnit resultUnit, out int precision)
        {
            PhysicalValue<TUnit> left;
            PhysicalValue<TUnit> right;
            ConvertOperands(leftOp, rightOp, resultUnit, out left, out right, out precision);
            return left.Value - right.Value;
        }

        public string ValueToString()
        {
            return this.ValueToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Formats RoundedValue with Precision decimal places.
        /// </summary>
        public string ValueToString(IFormatProvider formatProvider)
        {
            return this.RoundedValue.ToString("F" + this.precision.ToString(CultureInfo.InvariantCulture), formatProvider);
        }

        public override string ToString()
        {
            return this.ToString(CultureInfo.CurrentCulture);
        }

        public virtual string ToString(IFormatProvider provider)
        {
            return this.ValueToString(provider) + " " + this.unitAbbreviation;
        }

        public int CountValueSignificantDigits()
        {
            return PhysicalValue.CountSignificantDigits(this.RoundedValue);
        }

        public int CountReferenceValueSignificantDigits()
        {
            return PhysicalValue.CountSignificantDigits(this.RoundedReferenceValue);
        }

        /// <summary>
        /// Compares with a decimal, or with a value of the same category by the rounded reference values.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj is decimal)
            {
                return this.CompareDecimal((decimal)obj);
            }

            var other = obj as PhysicalValue<TUnit>;
            Validate.IsTrue<ArgumentException>(other != null, "Type '{0}' can not be compared to '{1}'", obj == null ? "null" : obj.GetType().Name, this.GetType().Name);
            return this.RoundedReferenceValue.CompareTo(other.RoundedReferenceValue);
        }

        /// <summary>
        /// Compares RoundedValue with the given number.
        /// </summary>
        protected int CompareDecimal(decimal other)
        {
            return this.RoundedValue.CompareTo(other);
        }

        private void Initialize(decimal value, int precision, decimal? readability)
        {
            if (precision < 0 || precision > this.MaxPrecision)
            {
                throw new ArgumentOutOfRangeException("precision", precision, string.Format(CultureInfo.InvariantCulture, "The precision must be between 0 and {0}.", this.MaxPrecision));
            }

            this.value = value;
            this.precision = precision;
            this.readability = readability;
        }

        private decimal Round(decimal number)
        {
            if (this.readability.HasValue && this.readability.Value > 0)
            {
                number = Math.Round(number / this.readability.Value, MidpointRounding.AwayFromZero) * this.readability.Value;
            }

            return Math.Round(number, this.precision, MidpointRounding.AwayFromZero);
        }

        private static int PrecisionOf(decimal value, decimal? readability)
        {
            // Trailing zeros do not count: a readability of 0.010 gives 2 decimal places.
            decimal source = readability.HasValue ? readability.Value : value;
            return PhysicalValue.DerivePrecision(source / 1.0000000000000000000000000000m);
        }

        private static void ConvertOperands(PhysicalValue<TUnit> leftOp, PhysicalValue<TUnit> rightOp, TUnit resultUnit, out PhysicalValue<TUnit> left, out PhysicalValue<TUnit> right, out int precision)
        {
            Validate.IsNotNull<ArgumentNullException>(leftOp, "left operand must not be null");
            Validate.IsNotNull<ArgumentNullException>(rightOp, "right operand must not be null");
            left = leftOp.Convert(resultUnit);
            right = rightOp.Convert(resultUnit);
            precision = Math.Max(left.Precision, right.Precision);
        }

        #endregion Methods
    }
}
