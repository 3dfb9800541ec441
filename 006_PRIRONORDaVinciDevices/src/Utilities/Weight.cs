/*
 * Adds a weight unit, and optionally a custom unit definition, to a value with precision, and
 * formats the result as the number followed by unit text. Each Create overload returns null unless
 * both the value and the unit are present; otherwise it passes the precision on to the base
 * constructor. Equality first needs the base Value and Precision to match, then compares the
 * units, and looks at CustomUnit only when both sides use WeightUnit.Custom1. GetHashCode follows
 * the same split, so equal weights hash alike. The formatting methods append the unit string from
 * WeightUnitStringMapper to the base formatted value.
 */
namespace PRIRONOR.DaVinci.Devices.Utilities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Represents a weight as a value with precision and a unit.
    /// </summary>
    public class Weight : ValueWithPrecision
    {
        public static Weight Create(decimal? value, WeightUnit? unit)
        {
            if (value.HasValue && unit.HasValue)
            {
                // A null precision makes the base constructor derive the precision from the value.
                return new Weight(value.Value, null, unit.Value, null);
            }

            return null;
        }

        public static Weight Create(decimal? value, WeightUnit? unit, CustomUnitDefinition customUnit)
        {
            if (value.HasValue && unit.HasValue)
            {
                return new Weight(value.Value, null, unit.Value, customUnit);
            }

            return null;
        }

        public static Weight Create(decimal? value, int? precision, WeightUnit? unit)
        {
            if (value.HasValue && unit.HasValue)
            {
                return new Weight(value.Value, precision, unit.Value, null);
            }

            return null;
        }

        public static Weight Create(decimal? value, int? precision, WeightUnit? unit, CustomUnitDefinition customUnit)
        {
            if (value.HasValue && unit.HasValue)
            {
                return new Weight(value.Value, precision, unit.Value, customUnit);
            }

            return null;
        }

        protected Weight(decimal value, int? precision, WeightUnit unit, CustomUnitDefinition customUnit)
            : base(value, precision)
        {
            this.Unit = unit;
            // customUnit is stored as given for any unit, null included.
            this.CustomUnit = customUnit;
        }

        public WeightUnit Unit { get; private set; }

        /// <summary>
        /// Contains the custom unit definition, if the weight unit is of type <see cref="WeightUnit.Custom1"/>. 
        /// Contains null if there is no custom unit definition, e.g. in standard weighing systems or custom weighing systems that don't use the custom weight unit. 
        /// </summary>
        public CustomUnitDefinition CustomUnit { get; private set; }

        public static bool operator !=(Weight left, Weight right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Handles nulls and identity the same way as the base operator, but because it is typed
        /// for Weight, the Weight Equals overload is chosen.
        /// </summary>
        public static bool operator ==(Weight left, Weight right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        protected bool Equals(Weight other)
        {
            // Value and Precision must match before the unit is considered.
            if (!base.Equals(other))
            {
                return false;
            }

            // The custom definition is compared only when both sides use Custom1; in every other
            // case the unit enum alone decides, so a CustomUnit set on a standard unit is ignored.
            if (this.Unit == WeightUnit.Custom1 && this.Unit == other.Unit)
            {
                // When this side has no definition, the other side must have none either.
                if (this.CustomUnit == null)
                {
                    return other.CustomUnit == null;
                }

                return this.CustomUnit.Equals(other.CustomUnit);
            }

            return this.Unit == other.Unit;
        }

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

            // Exact type match means a Weight never equals an instance of another type, even one
            // with the same value, precision and unit.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((Weight)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                // Mixes the unit into the base hash with the same 397 multiplier.
                hashCode = (hashCode * 397) ^ (int)this.Unit;

                // The custom definition adds to the hash only for Custom1, in line with Equals,
                // which ignores it for other units.
                if (this.Unit == WeightUnit.Custom1 && this.CustomUnit != null)
                {
                    hashCode = (hashCode * 397) ^ (this.CustomUnit != null ? this.CustomUnit.GetHashCode() : 0);
                }

                return hashCode;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetFormattedWeight()
        {
            // The overload that takes the definition is used whenever a definition is present,
            // whatever the Unit is.
            var unit = this.CustomUnit == null ? WeightUnitStringMapper.GetStringValue(this.Unit) : WeightUnitStringMapper.GetStringValue(this.Unit, this.CustomUnit);
            // The result is the fixed-precision value, a space, then the unit text, such as "1.50"
            // followed by the unit string.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.GetFormattedValue(), unit);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetFormattedWeightWithoutTrailingZeroes()
        {
            // Same layout as GetFormattedWeight, but the number has trailing decimal zeros and a
            // bare dot removed first.
            var value = this.GetFormattedValueWithoutTrailingZeroes();
            var unit = this.CustomUnit == null ? WeightUnitStringMapper.GetStringValue(this.Unit) : WeightUnitStringMapper.GetStringValue(this.Unit, this.CustomUnit);
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", value, unit);
        }

        public override string ToString()
        {
            return this.GetFormattedWeight();
        }
    }
}
