/*
 * Checks that a number's bounds, default and display lengths are consistent, throwing
 * ArgumentException or ArgumentOutOfRangeException at the first failure. ValidateNumberProperties
 * runs the checks in a fixed order. The minimum must not exceed the maximum, the default must lie
 * in range, and the integer length must cover both bounds' integer digits. The fractional length
 * must cover the decimals of the minimum, default and maximum, and decimal must be able to hold
 * the digit counts. ValidateNumber reads these values from an INumber, and ValidateNumbers applies
 * it to each item of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    internal static class NumberValidator
    {
        internal static void ValidateNumbers(IEnumerable<INumber> numbers)
        {
            // An empty sequence passes. Checking stops at the first invalid number.
            foreach (INumber number in numbers)
            {
                ValidateNumber(number);
            }
        }

        private static void ValidateMinimumAndMaximumNumbers(decimal minimumValue, decimal maximumValue)
        {
            if (minimumValue > maximumValue)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The minimum value {0} is larger than the maximum value {1}.", minimumValue, maximumValue), "minimumValue");
            }
        }

        private static void ValidateDefaultValue(decimal minimumValue, decimal defaultValue, decimal maximumValue)
        {
            if (defaultValue < minimumValue || defaultValue > maximumValue)
            {
                throw new ArgumentOutOfRangeException("defaultValue", string.Format(CultureInfo.InvariantCulture, "The default value {0} is not in range of min/max [{1}, {2}]", defaultValue, minimumValue, maximumValue));
            }
        }

        private static void ValidateLengthOfIntegerPart(int lengthOfIntegerPart, decimal minimumValue, decimal maximumValue)
        {
            if (lengthOfIntegerPart < 1)
            {
                throw new ArgumentException("The integer part has to be larger than 0", "lengthOfIntegerPart");
            }

            // Math.Abs drops the sign and the cast to long drops the fraction, so only integer
            // digits count. For example, -123.45 gives "123", which needs a length of at least 3.
            // A magnitude beyond the long range makes the cast throw OverflowException.
            string minValueString = ((long)Math.Abs(minimumValue)).ToString(CultureInfo.InvariantCulture);
            string maxValueString = ((long)Math.Abs(maximumValue)).ToString(CultureInfo.InvariantCulture);
            // Either bound having more digits than the length fails the check.
            if (lengthOfIntegerPart < minValueString.Length || lengthOfIntegerPart < maxValueString.Length)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The integer part length of {0} is not large enough to display the entire range of valid values in [{1}, {2}]", lengthOfIntegerPart, minimumValue, maximumValue));
            }
        }

        private static void ValidateLengthOfFractionalPart(int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue)
        {
            if (lengthOfFractionalPart < 0)
            {
                throw new ArgumentException("The fractional part has to be larger or equal to 0", "lengthOfFractionalPart");
            }

            if (lengthOfFractionalPart < GetFractionalLength(minimumValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The fractional length {0} is not long enough to display the minimum value {1}", lengthOfFractionalPart, minimumValue));
            }

            if (lengthOfFractionalPart < GetFractionalLength(defaultValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The fractional length {0} is not long enough to display the default value {1}", lengthOfFractionalPart, defaultValue));
            }

            if (lengthOfFractionalPart < GetFractionalLength(maximumValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The fractional length {0} is not long enough to display the maximum value {1}", lengthOfFractionalPart, maximumValue));
            }
        }

        private static int GetFractionalLength(decimal number)
        {
            // Counts the characters after the invariant '.' separator. Decimal keeps its scale, so
            // 1.50m gives 2 while 1.5m gives 1.
            string numberString = number.ToString(CultureInfo.InvariantCulture);
            int separatorIndex = numberString.IndexOf('.');
            if (separatorIndex < 0)
            {
                return 0;
            }

            string fractionalPart = numberString.Substring(separatorIndex+1);
            return fractionalPart.Length;
        }

        private static void CheckDecimalRangeIsLargeEnough(int lengthOfIntegerPart, int lengthOfFractionalPart)
        {
            //check range
            decimal range = 1;
            // Builds 10 to the power of (integer length - 1); decimal multiplication throws
            // OverflowException when the result is too big. A length of 29 reaches 10^28, which
            // fits, but 30 needs 10^29 and is turned into ArgumentException.
            try
            {
                for (int i = 1; i < lengthOfIntegerPart; i++)
                {
                    range = range * 10;
                }
            }
            catch(OverflowException)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The length of the integer part {0} is too big. The type decimal does not have the needed range.", lengthOfIntegerPart), "lengthOfIntegerPart");
            }

            // Dividing by 10 once per integer digit leaves 0.1 for any length. For example, a
            // length of 3 gives 100, then 0.1.
            for (int i = 0; i < lengthOfIntegerPart; i++)
            {
                range = range / 10;
            }

            if (lengthOfFractionalPart > 0)
            {
                // Each fractional digit divides by 10 again. The 28th digit gives 1e-29, which
                // decimal's 28-place precision rounds to 0, so 28 fractional digits throw and 27
                // pass.
                for (int i = 0; i < lengthOfFractionalPart; i++)
                {
                    range = range / 10;
                    if (range == 0)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The length of the fractional part {0} is too big. The type decimal does not have the needed range.", lengthOfFractionalPart), "lengthOfFractionalPart");
                    }
                }
            }
        }

        /// <summary>
        /// The order decides which failure is reported. For example, a minimum of 10 with a maximum
        /// of 5 reports the min/max error, not the default-value error.
        /// </summary>
        internal static void ValidateNumberProperties(int lengthOfIntegerPart, int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue)
        {
            ValidateMinimumAndMaximumNumbers(minimumValue, maximumValue);
            ValidateDefaultValue(minimumValue, defaultValue, maximumValue);
            ValidateLengthOfIntegerPart(lengthOfIntegerPart, minimumValue, maximumValue);
            ValidateLengthOfFractionalPart(lengthOfFractionalPart, minimumValue, defaultValue, maximumValue);
            CheckDecimalRangeIsLargeEnough(lengthOfIntegerPart, lengthOfFractionalPart);
        }

        internal static void ValidateNumber(INumber number)
        {
            ValidateNumberProperties(number.LengthOfIntegerPart, number.LengthOfFractionalPart, number.MinimumValue,
                number.DefaultValue, number.MaximumValue);
        }
    }
}
