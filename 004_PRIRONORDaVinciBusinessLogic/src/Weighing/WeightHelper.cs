/*
 * Parses, formats and range-checks weight values for display. Decimal, string and Weight inputs
 * pass through the measured or not-measured overloads, which end in a string-based overload that
 * appends the unit text. Measured weights also pass through the LFT step, which wraps trailing
 * non-verified digits in brackets. That step reads the load-cell settings from the service locator
 * on every call: LFT mode, total range decimal places, definition unit and balance resolution
 * decide how many trailing characters are bracketed and whether the decimal mark counts among
 * them. Tolerance checks convert nominal, tolerance and checked values into one unit before
 * comparing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public static class WeightHelper
    {
        private const string LftNonVerifiedBeginBracket = "[";
        private const string LftNonVerifiedEndBracket = "]";

        /// <summary>
        /// Base count of non-verified trailing digits for each LFT mode, with the disabled modes at
        /// 0; a mode missing from this table makes the lookups in the two public calculators throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<LftMode, int> NonVerifiedLftDigits =
            new Dictionary<LftMode, int>
            {
                { LftMode.LftDisabled1, 0 },
                { LftMode.LftDisabled2, 0 },
                { LftMode.LftDisabled3, 0 },
                { LftMode.Lft200100, 1 },
                { LftMode.Lft200020, 2 },
                { LftMode.Lft200002, 3 },
                { LftMode.Lft100010, 4 },
                { LftMode.Lft100001, 5 }
            };

        public static decimal? GetWeightValueNormalized(this string value)
        {
            return NumberHelper.ParseDecimalNormalized(value);
        }

        public static decimal? GetWeightValue(string value)
        {
            return NumberHelper.ParseDecimal(value);
        }

        public static byte? GetWeightPrecision(string value)
        {
            var precision = NumberHelper.GetPrecision(value);
            // The checked cast throws OverflowException for a precision outside 0 to 255 instead
            // of wrapping.
            return precision == null ? (byte?)null : checked((byte)precision.Value);
        }

        public static string GetFormattedWeight(decimal? value, int? precision)
        {
            if (value == null || precision == null)
            {
                return null;
            }

            // Precision 2 gives the format "0.00"; zero or negative precision gives "0", so no
            // decimals are printed.
            var decimalFormat = precision.Value > 0 ? "0." + new string('0', precision.Value) : "0";

            // A non-negative precision relies on the format string to round; a negative one hands
            // the value to NumberHelper.RoundAndAddUnwantedTrailingZeros first.
            var valueToFormat = precision.Value >= 0
                ? value.Value
                : NumberHelper.RoundAndAddUnwantedTrailingZeros(value.Value, precision.Value);

            return valueToFormat.ToString(decimalFormat, CultureInfo.InvariantCulture);
        }

        public static string GetFormattedWeight(decimal? value)
        {
            // Invariant culture keeps '.' as the decimal point whatever the thread culture is.
            return value == null ? null : value.Value.ToString(CultureInfo.InvariantCulture);
        }

        public static string FormatClip(decimal? value, int maxCharacters)
        {
            if (value == null)
            {
                return null;
            }

            // The '#' placeholders drop trailing zeros, so 12.5000 with maxCharacters 6 becomes
            // "12.5".
            var returnValue = value.Value.ToString("0." + new string('#', maxCharacters), CultureInfo.InvariantCulture);
            var decimalPosition = returnValue.IndexOf('.');

            // Throws when the integer part alone cannot fit, e.g. 1234567 with maxCharacters 6 has
            // no point and length 7.
            if (decimalPosition > maxCharacters || (decimalPosition < 0 && returnValue.Length > maxCharacters))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Value has too many characters: value = {0}", value.Value));
            }

            // When the point would be the last kept character, it is dropped too: "12345.67" with
            // maxCharacters 6 returns "12345", not "12345.".
            if (decimalPosition == maxCharacters - 1)
            {
                return returnValue.Substring(0, maxCharacters - 1);
            }

            if (returnValue.Length <= maxCharacters)
            {
                return returnValue;
            }

            // Remaining digits are cut, not rounded again: 1.23456 with maxCharacters 4 formats as
            // "1.2346" and returns "1.23".
            return returnValue.Substring(0, maxCharacters);
        }
        
        /// <summary>
        /// Passes a null custom unit definition, so the unit text comes from the single-argument
        /// mapper.
        /// </summary>
        public static string FormatMeasuredWeight(string weight, WeightUnit? unit, string notDefinedValue)
        {
            return FormatMeasuredWeight(weight, unit, notDefinedValue, null);
        }

        public static string FormatMeasuredWeight(string weight, WeightUnit? unit, string notDefinedValue, CustomUnitDefinition customUnitDefinition)
        {
            var unitStringValue = customUnitDefinition == null 
                ? WeightUnitStringMapper.GetStringValue(unit) 
                : WeightUnitStringMapper.GetStringValue(unit, customUnitDefinition);

            // A null or empty weight, or a null unit, yields notDefinedValue; otherwise the text
            // is LFT-bracketed and joined to the unit with one space.
            return string.IsNullOrEmpty(weight) || unit == null
                ? notDefinedValue
                : StringHelper.Format("{0} {1}", FormatWithLftNonVerifiedDigits(weight, unit.Value), unitStringValue);
        }

        public static string FormatNotMeasuredWeight(decimal? weight, WeightUnit? unit, string notDefinedValue)
        {
            return FormatNotMeasuredWeight(weight, unit, notDefinedValue, null);
        }

        public static string FormatNotMeasuredWeight(decimal? weight, WeightUnit? unit, string notDefinedValue, CustomUnitDefinition customUnitDefinition)
        {
            // Sends the decimal's text to the string overload, which adds the unit but does no LFT
            // bracketing.
            return weight == null || unit == null
                ? notDefinedValue
                : FormatNotMeasuredWeight(weight.ToString(), unit, notDefinedValue, customUnitDefinition);
        }

        public static string FormatNotMeasuredWeight(Weight weight, string notDefinedValue)
        {
            return weight == null
                ? notDefinedValue
                : FormatNotMeasuredWeight(weight.Value.ToString(CultureInfo.InvariantCulture), weight.Unit, notDefinedValue, weight.CustomUnit);
        }

        /// <summary>
        /// Final not-measured overload: it joins the text and unit with a space but, unlike
        /// FormatMeasuredWeight, leaves the digits unbracketed.
        /// </summary>
        public static string FormatNotMeasuredWeight(string weight, WeightUnit? unit, string notDefinedValue, CustomUnitDefinition customUnitDefinition)
        {
            var unitStringValue = customUnitDefinition == null 
                ? WeightUnitStringMapper.GetStringValue(unit) 
                : WeightUnitStringMapper.GetStringValue(unit, customUnitDefinition);

            return string.IsNullOrEmpty(weight) || unit == null
                ? notDefinedValue
                : StringHelper.Format("{0} {1}", weight, unitStringValue);
        }

        public static string FormatMeasuredWeight(decimal? weight, WeightUnit? unit, string notDefinedValue)
        {
            return FormatMeasuredWeight(weight, unit, notDefinedValue, null);
        }

        public static string FormatMeasuredWeight(decimal? weight, WeightUnit? unit, string notDefinedValue, CustomUnitDefinition customUnitDefinition)
        {
            // Converts the decimal to text so that the string overload can apply LFT bracketing to
            // it.
            return weight == null || unit == null
                ? notDefinedValue
                : FormatMeasuredWeight(weight.ToString(), unit, notDefinedValue, customUnitDefinition);
        }

        public static string FormatMeasuredWeight(Weight weight, string notDefinedValue)
        {
            return weight == null
                ? notDefinedValue
                : FormatMeasuredWeight(weight.Value.ToString(CultureInfo.InvariantCulture), weight.Unit, notDefinedValue, weight.CustomUnit);
        }

        /// <summary>
        /// With a null weight and includeUnitInResult, the concatenation treats null as empty, so
        /// the result is just the unit text after Trim.
        /// </summary>
        public static string FormatControlAndWarningWeight(decimal? weight, WeightUnit? unit, bool includeUnitInResult)
        {
            string formattedString;

            if (unit == WeightUnit.Percent)
            {
                formattedString = GetFormattedWeight(weight, 3);
            }
            else
            {
                formattedString = GetFormattedWeight(weight);
            }

            if (includeUnitInResult)
            {
                formattedString += " " + WeightUnitStringMapper.GetStringValue(unit);
            }

            // Trim removes the separating space when the unit text is empty.
            return formattedString == null ? null : formattedString.Trim();
        }

        public static string FormatControlAndWarningWeight(decimal? weight, WeightUnit? unit, string notDefinedValue, bool includeUnitInResult, bool addExtraDecimalPlaces)
        {
            string formattedString;

            // Unlike the overload above, a missing weight or unit returns notDefinedValue, and no
            // unit text is appended to it.
            if (weight == null || unit == null)
            {
                formattedString = notDefinedValue;
            }
            else
            {
                if (unit == WeightUnit.Percent)
                {
                    formattedString = GetFormattedWeight(weight, 3);
                }
                else
                {
                    // Non-percent units format to the unit's precision, plus one when
                    // addExtraDecimalPlaces is set: precision 2 becomes 3, so 1.2 prints as
                    // "1.200".
                    var numberOfDecimalPlaces = unit.Value.GetPrecision();

                    if (addExtraDecimalPlaces)
                    {
                        numberOfDecimalPlaces += 1;
                    }

                    formattedString = GetFormattedWeight(weight, numberOfDecimalPlaces);
                }

                if (includeUnitInResult)
                {
                    formattedString += " " + WeightUnitStringMapper.GetStringValue(unit);
                }
            }

            return formattedString == null ? null : formattedString.Trim();
        }

        internal static bool IsInsideLimit(decimal toleranceValue, WeightUnit toleranceUnit, decimal nominalValue, WeightUnit nominalUnit, decimal valueToCheck, WeightUnit valueUnit)
        {
            // The nominal is expressed in the checked value's unit; if conversion gives null, the
            // nominal is kept as passed.
            nominalValue = nominalUnit.ConvertTo(valueUnit, nominalValue, false) ?? nominalValue;

            decimal tolerance;

            if (toleranceUnit == WeightUnit.Percent)
            {
                // Percent is a special case. Percent is relative to the nominalValue.
                tolerance = nominalValue * toleranceValue / 100;
            }
            else
            {
                // An absolute tolerance is converted to the checked value's unit; if conversion
                // gives null, the tolerance is 0, so only an exact match passes.
                tolerance = toleranceUnit.ConvertTo(valueUnit, toleranceValue, false) ?? 0M;
            }

            // The limit is inclusive: nominal 200 with a 5 % tolerance gives 10, so 190 and 210
            // both pass.
            var actualDifference = Math.Abs(nominalValue - valueToCheck);

            return actualDifference <= tolerance;
        }

        /// <summary>
        /// All three weights are converted to nominalUnit before comparing; both bounds are
        /// inclusive, e.g. target 1 kg, tolerance 10 g and unit g accept 990 to 1010 g.
        /// </summary>
        public static bool IsInsideTolerance(Weight tolerance, Weight target, WeightUnit nominalUnit, Weight weightToCheck)
        {
            var targetNominal = target.ConvertTo(nominalUnit);
            var weightToCheckNominal = weightToCheck.ConvertTo(nominalUnit);
            var toleranceNominal = tolerance.ConvertTo(nominalUnit);

            var lowerLimit = Weight.Create(targetNominal.Value - toleranceNominal.Value, nominalUnit);
            var upperLimit = Weight.Create(targetNominal.Value + toleranceNominal.Value, nominalUnit);
            
            return weightToCheckNominal.Value >= lowerLimit.Value && weightToCheckNominal.Value <= upperLimit.Value;
        }

        /// <summary>
        /// Balances whose resolution is below this value show no LFT brackets at all.
        /// </summary>
        private const decimal MinimalBalanceResolutionForLftNonVerifiedDigitsVisualization = 0.0001M;

        /// <summary>
        /// Brackets the trailing non-verified characters of the text: "12.345" with 2 non-verified
        /// digits and the mark not counted splits at 4 into "12.3[45]"; a counted decimal mark adds
        /// one character to the bracketed tail.
        /// </summary>
        internal static string FormatWithLftNonVerifiedDigits(string weight, WeightUnit unit)
        {
            var lftNonVerifiedDigits = CalculateLftNonVerifiedDigits(weight, unit);
            if (lftNonVerifiedDigits == 0)
            {
                return weight;
            }
            var isDecimalMarkLftNonVerified = CalculateIsDecimalMarkLftNonVerified(weight, unit);

            var decimalMarkDigits = isDecimalMarkLftNonVerified ? 1 : 0;
            var lftNonVerifiedDigitsWithDecimalMark = checked(lftNonVerifiedDigits + decimalMarkDigits);

            var verifiedDigits = checked(weight.Length - lftNonVerifiedDigitsWithDecimalMark);
            // Text shorter than the bracketed count is returned unchanged.
            if (verifiedDigits < 0)
            {
                return weight;
            }

            var verifiedPart = weight.Substring(0, verifiedDigits);
            var lftNonVerifiedDigitsPart = weight.Substring(verifiedDigits);

            // If only whitespace would be bracketed, the trimmed verified part is returned without
            // brackets.
            if (lftNonVerifiedDigitsPart.Trim().Length == 0)
            {
                return verifiedPart.Trim();
            }

            return verifiedPart + LftNonVerifiedBeginBracket + lftNonVerifiedDigitsPart.Trim() + LftNonVerifiedEndBracket;
        }

        /// <summary>
        /// Lowers the configured count for text that carries fewer decimals than the unit's
        /// precision.
        /// </summary>
        private static int CalculateLftNonVerifiedDigits(string weight, WeightUnit unit)
        {
            var lftNonVerifiedDigitsCount = CalculateLftNonVerifiedDigits(unit);

            if (lftNonVerifiedDigitsCount == 0)
            {
                return 0;
            }

            var numberOfDecimalPlaces = NumberHelper.GetPositionOfDecimalPoint(weight);
            var precision = unit.GetPrecision();

            if (unit == WeightUnit.Kilogram3Decimals) // Kg unit with decadic resolution
            {
                precision -= 1; // 12.3456 kg unit precision is 4, "numberOfDecimalPlaces" value is 3
            }

            // Example: a count of 2, precision 4 and 3 decimals in the text give max(0, 2 + 3 - 4)
            // = 1; with 1 decimal the result is clamped to 0.
            if (numberOfDecimalPlaces < precision) // "Not full" values with many trailing zeroes like 0.0100 will end with zero lft non-verified digits.
            {
                return Math.Max(0, lftNonVerifiedDigitsCount + numberOfDecimalPlaces - precision);
            }

            return lftNonVerifiedDigitsCount;
        }

        /// <summary>
        /// Relevance is checked before the unit whitelist, so irrelevant units return 0 instead of
        /// throwing; only kg, g, mg, µg and the 3-decimal kg unit get past the whitelist.
        /// </summary>
        public static int CalculateLftNonVerifiedDigits(WeightUnit displayUnit)
        {
            if (LftNonVerifiedDigitsAreNotRelevant(displayUnit))
            {
                return 0;
            }

            if (IsUnitNotAllowed(displayUnit))
            {
                throw new SpectraOperationFailedException(
                    "Error occurred during calculation of number of LFT verified decimal places.");
            }

            // Settings are fetched from the service locator on every call; nothing is cached here.
            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var balanceDecimalPlaces = settings.TotalRange.DecimalPlaces;
            var lftMode = settings.CurrentLftMode;
            var offset = CalculatePrecisionOffsetToDefinitionUnit(displayUnit);
            
            // Extra digits are added only when the display unit's offset exceeds the balance
            // decimals: base 2, offset 3 and 1 decimal place give 2 + 2 = 4.
            var totalOffset = (balanceDecimalPlaces < offset) ? (offset - balanceDecimalPlaces) : 0;

            int nonVerifiedDigitsCount = NonVerifiedLftDigits[lftMode] + totalOffset;
            return nonVerifiedDigitsCount;
        }

        public static int CalculateLftVerifiedDigits(int numberOfReadabilityDecimalPlaces, WeightUnit displayUnit)
        {
            // Nothing clamps the result, so it goes negative when the non-verified count exceeds
            // the readability decimals; 4 decimals with 1 non-verified gives 3.
            var verifiedLftDigitsCount = numberOfReadabilityDecimalPlaces - CalculateLftNonVerifiedDigits(displayUnit);
            return verifiedLftDigitsCount;
        }

        private static bool LftNonVerifiedDigitsAreNotRelevant(WeightUnit displayUnit)
        {
            // Any one condition is enough: an irrelevant unit, LFT mode not legal for trade, or a
            // balance resolution below the minimum.
            return IsIrrelevantUnit(displayUnit) || IsLftDisabled || BalanceResolutionIsTooLow;
        }

        private static bool IsIrrelevantUnit(WeightUnit displayUnit)
        {
            return displayUnit == WeightUnit.Percent2 || displayUnit == WeightUnit.Custom1 || displayUnit == WeightUnit.Percent || displayUnit == WeightUnit.RateFrequency || displayUnit == WeightUnit.Items;
        }

        private static bool IsUnitNotAllowed(WeightUnit displayUnit)
        {
            return displayUnit != WeightUnit.Kilogram 
                && displayUnit != WeightUnit.Gram 
                && displayUnit != WeightUnit.Milligram
                && displayUnit != WeightUnit.Microgram
                && displayUnit != WeightUnit.Kilogram3Decimals;
        }

        /// <summary>
        /// The difference in precision offsets between the configured definition unit and the
        /// display unit; it is positive when the definition unit's offset is larger.
        /// </summary>
        private static int CalculatePrecisionOffsetToDefinitionUnit(WeightUnit displayUnit)
        {
            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var definitionUnit = settings.DefinitionUnit;
            var offset = definitionUnit.GetPrecisionOffset() - displayUnit.GetPrecisionOffset();
            return offset;
        }

        private static bool IsLftDisabled
        {
            get
            {
                var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                return !settings.CurrentLftMode.IsLegalForTrade();
            }
        }

        private static bool BalanceResolutionIsTooLow
        {
            get
            {
                var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                return settings.BalanceResolution < MinimalBalanceResolutionForLftNonVerifiedDigitsVisualization;
            }
        }

        /// <summary>
        /// The mark can count only when the decimal point position in the text is above zero and
        /// the unit-level check agrees.
        /// </summary>
        private static bool CalculateIsDecimalMarkLftNonVerified(string weight, WeightUnit unit)
        {
            return
                NumberHelper.GetPositionOfDecimalPoint(weight) > 0 // separator participates in the value: e.g. 0.5000 --> false 5000 --> true
                && CalculateIsDecimalMarkLftNonVerified(unit);
        }

        /// <summary>
        /// The mark is bracketed when the balance decimals left after the offset are positive but
        /// fewer than the mode's base count: 3 decimals, offset 0 and count 4 give true, while
        /// count 5 with 5 decimals gives false.
        /// </summary>
        public static bool CalculateIsDecimalMarkLftNonVerified(WeightUnit displayUnit)
        {
            if (LftNonVerifiedDigitsAreNotRelevant(displayUnit))
            {
                return false;
            }

            if (IsUnitNotAllowed(displayUnit))
            {
                throw new SpectraOperationFailedException(
                    "Error occurred during calculation of decimal mark relevancy.");
            }

            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var balanceDecimalPlaces = settings.TotalRange.DecimalPlaces;
            var lftMode = settings.CurrentLftMode;
            int nonVerifiedDigitsCount = NonVerifiedLftDigits[lftMode];

            var offset = CalculatePrecisionOffsetToDefinitionUnit(displayUnit);
            var noninDefinitionUnitDecimals = balanceDecimalPlaces - offset;

            return noninDefinitionUnitDecimals > 0 && noninDefinitionUnitDecimals < nonVerifiedDigitsCount;
        }
    }
}
