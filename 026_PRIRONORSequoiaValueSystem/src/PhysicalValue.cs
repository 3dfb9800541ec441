using System;
using System.Linq;
using PRIRONOR.Sequoia.Validation;
using System.Security.Permissions;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Constants and helper methods for <see cref="IPhysicalValue"/>.
    /// </summary>
    public static class PhysicalValue
    {
        #region Constants
        /// <summary>
        /// Max precision value.
        /// </summary>
        public const int MAX_PRECISION = 14;

        /// <summary>
        /// Default precision value.
        /// </summary>
        public const int DEFAULT_PRECISION = 9;
        /// <summary>
        /// Max significant digits for physical value.
        /// </summary>
        public const int MAX_SIGNIFICANTDIGIT = 28;

        #endregion
        #region Fields
        /// <summary>
        /// Max possible value 
        /// </summary>
        public static readonly decimal MaxValue = new decimal(
            // lo bits 
            268435455,
            // mid bits 
            1042612833,
            // hi bits 
            542101086,
            // sign 
            false,
            MAX_PRECISION);

        /// <summary>
        /// Min possible value 
        /// </summary>
        public static readonly decimal MinValue = new decimal(
            // lo bits 
            268435455,
            // mid bits 
            1042612833,
            // hi bits 
            542101086,
            // sign 
            true,
            MAX_PRECISION);

        #endregion
        #region Methods
        /// <summary>
        /// Derives the precision from given value 
        /// </summary>
        /// <param name="val">value to derive the precision from.</param>
        /// <returns>the precision of given value. </returns>
        public static int DerivePrecision(decimal val)
        {
            // One bit sign, 7 bits unused, next 8 bits contain the scale (as exponent of 10) 
            int bits = decimal.GetBits(val)[3];
            // The flags word is viewed as unsigned so the sign bit cannot spread into the masked
            // value.
            uint bitsAsUint = (uint)bits;
            // Bits 16 to 23 hold the scale, from 0 to 28. For example, 1.500m has scale 3 and
            // returns 3, because trailing zeros count.
            return (int)(bitsAsUint & 0x00FF0000) >> 16;
        }
        /// <summary>
        /// Get the significant digits of 'value' ignoring the precision. 
        /// </summary>
        /// <param name="value"> the value to analyze</param>
        /// <returns>the number of significant digits a human would perceive as remarkable digits</returns>
        public static int CountSignificantDigits(decimal value)
        {
            // The 96-bit integer part is rebuilt with a positive sign and scale 0, so the sign and
            // the decimal point are not counted.
            int[] bits = decimal.GetBits(value);
            var decimalTemp = new decimal(bits[0], bits[1], bits[2], false, 0);

            // This counts the digits of the unscaled integer, including trailing zeros. For
            // example, 1.50m becomes 150 and gives 3; zero gives 1.
            return decimalTemp.ToString(CultureInfo.InvariantCulture).Length;
        }
        /// <summary>
        /// test if given value is valid for a Decimal 
        /// </summary>
        /// <param name="value">Test if physical value is in range</param>
        /// <returns>true if in range, false if not.</returns>
        public static bool IsValueWithinRange(decimal value)
        {
            // A value inside the bounds can still fail the check because its scale is above 14,
            // for example 0.000000000000001m with scale 15.
            int precision = DerivePrecision(value);

            // The bounds come from MaxValue and MinValue built with MAX_PRECISION as their scale,
            // so the check covers both the magnitude and the scale.
            return value <= PhysicalValue.MaxValue
                   && value >= PhysicalValue.MinValue
                   && precision <= MAX_PRECISION;
        }

        #region Generic Extensions

        /// <summary>
        /// Creates new physical value with new value but same unit abbreviation and precision.
        /// </summary>
        /// <typeparam name="T">Type of physical value.</typeparam>
        /// <param name="physicalValue">The original physical value.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>A new instance of T.</returns>
        public static T WithValue<T>(this T physicalValue, decimal newValue) where T : IPhysicalValue
        {
            // The cast fails when the concrete type returns something else; NewConcreteInstance on
            // a CustomUnitValue throws.
            return (T)physicalValue.NewConcreteInstance(newValue, physicalValue.UnitAbbreviation,
                physicalValue.Precision, physicalValue.Readability);
        }

        /// <summary>
        /// Creates new physical value with new precision but same value and unit abbreviation.
        /// </summary>
        /// <typeparam name="T">Type of physical value.</typeparam>
        /// <param name="physicalValue">The original physical value.</param>
        /// <param name="newPrecision">Precision to set.</param>
        /// <returns>A new instance of T.</returns>
        public static T WithPrecision<T>(this T physicalValue, int newPrecision) where T : IPhysicalValue
        {
            // The value keeps its full stored digits; only the precision that is recorded changes.
            return (T)physicalValue.NewConcreteInstance(physicalValue.Value, physicalValue.UnitAbbreviation,
                newPrecision, physicalValue.Readability);
        }

        #endregion

	    /// <summary>
	    /// Replaces Math.Pow(10, power), because in some cases the answer given was 9,9999999999999998635089407569E-4.
	    /// The double returned by Math.Pow is formatted with up to 35 fractional digits and parsed back to a decimal.
	    /// Use only if you need the MathPow10 real value.
	    /// </summary>
	    /// <param name="power">The power of ten.</param>
	    /// <returns>Ten raised to <paramref name="power"/>.</returns>
		public static decimal MathPow10(double power)
		{
			// Math.Pow works in binary floating point, so results for negative powers can be
			// slightly off before they are formatted.
			double powerOfTen = Math.Pow(10, power);
			//radix 1234567890123456789
			var formatted = powerOfTen.ToString("#.###################################");
			// Decimal.Parse uses the current culture, as does the ToString above; both use the
			// same separator, so the round trip holds. Very large or very small powers overflow or
			// lose digits to zero.
			return Decimal.Parse(formatted);
		}
        #endregion
    }
}
