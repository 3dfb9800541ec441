/*
 * Pairs a decimal with a number of decimal places and turns it into invariant-culture text. The
 * factory methods return null when there is no value. The constructor either passes the value
 * through NumberHelper's rounding helper with the given precision, or keeps the value unchanged
 * and takes its precision from NumberHelper.GetPrecision. Equality and hashing use both Value and
 * Precision, and both formatting methods build on GetFormattedValue.
 */
namespace PRIRONOR.DaVinci.Devices.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.DaVinci.Base.Helpers;

    /// <summary>
    /// Represents a rounded value and its precision.
    /// </summary>
    public class ValueWithPrecision
    {
        /// <summary>
        /// With no precision given, the constructor works out the precision from the value itself.
        /// </summary>
        public static ValueWithPrecision Create(decimal? value)
        {
            if (value.HasValue)
            {
                return new ValueWithPrecision(value.Value, null);
            }

            return null;
        }

        public static ValueWithPrecision Create(decimal? value, int? precision)
        {
            if (value.HasValue)
            {
                return new ValueWithPrecision(value.Value, precision);
            }

            return null;
        }

        protected ValueWithPrecision(decimal value, int? precision)
        {
            // A given precision sets both the stored value and Precision; without one, the value
            // is stored as is.
            this.Value = precision.HasValue ? NumberHelper.RoundAndAddUnwantedTrailingZeros(value, precision.Value) : value;
            this.Precision = precision.HasValue ? precision.Value : NumberHelper.GetPrecision(value);
        }

        public decimal Value { get; private set; }

        public int Precision { get; private set; }

        public static bool operator !=(ValueWithPrecision left, ValueWithPrecision right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Identity and null checks come first, so two nulls compare equal and a null never reaches
        /// Equals.
        /// </summary>
        public static bool operator ==(ValueWithPrecision left, ValueWithPrecision right)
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

        protected bool Equals(ValueWithPrecision other)
        {
            // Decimal == compares numerically, so 1.5 and 1.50 match here, and only Precision can
            // tell them apart.
            return this.Value == other.Value && this.Precision == other.Precision;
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

            // An exact type match means a derived instance such as a Weight never equals a plain
            // ValueWithPrecision with the same numbers.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((ValueWithPrecision)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing.
            unchecked
            {
                var hashCode = this.Value.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Precision;
                return hashCode;
            }
        }

        public override string ToString()
        {
            return this.GetFormattedValue();
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetFormattedValue()
        {
            // For Precision 2 the format is "0.00", so 1.5 prints as "1.50"; a precision of zero
            // or less prints a whole number.
            var format = this.Precision > 0 ? "0." + new string('0', this.Precision) : "0";

            return this.Value.ToString(format, CultureInfo.InvariantCulture);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetFormattedValueWithoutTrailingZeroes()
        {
            var formatted = this.GetFormattedValue();

            // Zeros are trimmed only after a dot, so "100" keeps its zeros, while "2.50" becomes
            // "2.5" and "2.00" becomes "2".
            if (formatted.Contains("."))
            {
                formatted = formatted.TrimEnd('0');

                // Remove '.' in case of trailing zeros
                if (formatted.EndsWith(".", StringComparison.Ordinal))
                {
                    formatted = formatted.TrimEnd(new[] { '.' });
                }
            }

            return formatted;
        }
    }
}
