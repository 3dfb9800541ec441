using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.Printing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    /// <summary>
    /// Static class for validation helper methods.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Regex for host names. Accept only [a - z], [A - Z], [0 - 9] and "-", not at the beginning or the end.
        /// Should be use as "Regex.IsMatch(teststring)".
        /// </summary>
        private static readonly Regex HostNameRegex = new Regex("\\A([A-Za-z0-9]([A-Za-z0-9\\-]*[A-Za-z0-9])?)?\\z");

        /// <summary>
        /// Regex for alphanumeric usage. Accept only [a - Z], [A - Z], [0 - 9] , " ","-","_".
        /// Should be use as "Regex.IsMatch(teststring)".
        /// </summary>
        private static readonly Regex AlphanumericRegex = new Regex("\\A([A-Z]|[a-z]|[0-9]|\\s|-|_)*\\z");

        /// <summary>
        /// Regex for alphanumeric usage. Accept only [a - Z], [A - Z], [0 - 9].
        /// Should be use as "Regex.IsMatch(teststring)".
        /// </summary>
        private static readonly Regex StrictAlphanumericRegex = new Regex("\\A([A-Z]|[a-z]|[0-9])*\\z");

        /// <summary>
        /// Regex for invalid file path characters.
        /// </summary>
        private static readonly Regex InvalidFilePathCharsRegex = new Regex("[:" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]");

        /// <summary>
        /// Regex for invalid file name characters.
        /// </summary>
        private static readonly Regex InvalidFileNameCharsRegex = new Regex("[:" + Regex.Escape(new string(new[] { '"', '<', '>', ':', '*', '|', '?', '\\', '/' })) + "]");

        /// <summary>
        /// Regex for ip-address range between 0.0.0.0 and 255.255.255.255.
        /// </summary>
        private static readonly Regex IpAddressRangeRegex = new Regex(
            "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");

        /// <summary>
        /// Regular expression for server names.
        /// </summary>
        private static readonly Regex ServerNameRegex = new Regex(@"^[a-zA-Z0-9]+[a-zA-Z0-9\\.\-_]*[a-zA-Z0-9]$");

        /// <summary>
        /// The number of digits (including integer + decimals) that custom unit factor can have.
        /// </summary>
        public const int CustomUnitFactorPrecision = 9;

        /// <summary>
        /// The smallest number which we like to present in UI (this is used for check tool settings).
        /// </summary>
        private static readonly decimal SmallestPresentableNumber = (decimal)Math.Pow(10, -ValidationHelper.CustomUnitFactorPrecision);

        /// <summary>
        /// The number of digits (including integer + decimal (not right of the decimal point)) that custom unit readability can have.
        /// </summary>
        private const int MaxCustomUnitLength = 6;

        /// <summary>
        /// The precision of all control values (min/max dynamic condition/overload warning/non linearity value) in percents.
        /// </summary>
        public const int ControlAndWarningPrecisionInPercentUnit = 3;

        /// <summary>
        /// The maximum number of digits for weight values.
        /// </summary>
        public const int MaximumNumberOfWeightValueDigits = 10;

        /// <summary>
        /// The presentable numbers which the end user can understand and navigate through them.
        /// </summary>
        private const int PresentableNumbers = 10;

        /// <summary>
        /// The density determination temperature precision.
        /// </summary>
        public const int DensityDeterminationTemperaturePrecision = 1;

        /// <summary>
        /// The density determination auxiliary liquid density precision.
        /// </summary>
        public const int DensityDeterminationAuxiliaryLiquidDensityPrecision = 5;

        /// <summary>
        /// The inverted bluetooth name regex pattern in order to exclude bluetooth the characters
        /// </summary>
        private const string InvertedBluetoothNameRegexPattern = "[^A-Za-z0-9\\-]";

        /// <summary>
        /// Weight units names and abbreviations (without units where the word length is greater than "MaxCustomUnitLength", see BL 3047)
        /// for checking custom unit definition (see BL 3332).
        /// </summary>
        private static readonly IEnumerable<string> WeightUnitNamesAndAbbreviationsWithMaxCustomUnitNameLength =
            GetWeightUnitNamesAndAbbreviationsWithMaxCustomUnitNameLength();

        /// <summary>
        /// Special strings like "cm", "ct", "cart"...
        /// to be checked in custom unit name (see BL 3332).
        /// </summary>
        private static readonly IEnumerable<string> InvalidCustomUnitNames = new string[]
        {
            "c", "ca", "car", "cm", "crt", "cart", "dr", "kt", "gr", "mgr", "ugr", "kgr", "gra", "mgra", "ugra", "kgra", "grm", "mgrm",
            "ugrm", "kgrm", "mgram", "ugram", "kgram", "k", "kilo", "to", "tn", "sh",

            "tael", "dram", "lboz", "gramme", "tonne", "livre", "once",

            "lbt", "cwt", "dwt"
        };

        /// <summary>
        /// Gets the current culture.
        /// </summary>
        private static CultureInfo CurrentCulture
        {
            // The culture is resolved on every access, so messages follow a language change made
            // at runtime.
            get { return ServiceLocator.Default.GetInstance<ILocalization>().Culture; }
        }

        /// <summary>
        /// Validates if data value is null.
        /// </summary>
        /// <param name="value">
        /// The value to validate.
        /// </param>
        /// <returns>
        /// The Localized "ValidationNull" string otherwise <value>null</value> if value is null.
        /// </returns>
        public static string ValidateNull(object value)
        {
            return value != null ? LocalizationHelper.Translate("{ValidationNull}") : null;
        }

        /// <summary>
        /// Validates if data value is <value>null</value>.
        /// </summary>
        /// <param name="value">
        /// The value to validate.
        /// </param>
        /// <returns>
        /// The Localized "ValidationMandatoryInput" string otherwise <value>null</value> if value is not null.
        /// </returns>
        public static string ValidateNotNull(object value)
        {
            return value == null ? LocalizationHelper.Translate("{ValidationMandatoryInput}") : null;
        }

        /// <summary>
        /// Validates the text length.
        /// Maximum text length is 22.
        /// Minimum text length is 0.
        /// </summary>
        /// <param name="text">
        /// The string to validate.
        /// </param>
        /// <returns>
        /// The Localized string otherwise <value>null</value> if value is valid.
        /// </returns>
        public static string ValidateTextLength(string text)
        {
            return ValidateTextLength(text, 0, 22);
        }

        /// <summary>
        /// Validates the text length.
        /// Minimum text length is 0.Maximum text length is configurable.
        /// </summary>
        /// <param name="text">
        /// The text to be validated.
        /// </param>
        /// <param name="maxTextLength">
        /// The maximum text length.
        /// </param>
        /// <returns>
        /// The Localized string otherwise <value>null</value> if value is valid.
        /// </returns>
        public static string ValidateTextLength(string text, int maxTextLength)
        {
            return ValidateTextLength(text, 0, maxTextLength);
        }

        /// <summary>
        /// Validates the text length.
        /// Maximum and minimum text length are configurable.
        /// </summary>
        /// <param name="text">
        /// The text to be validated.
        /// </param>
        /// <param name="minTextLength">
        /// The minimum text length.
        /// </param>
        /// <param name="maxTextLength">
        /// The maximum text length.
        /// </param>
        /// <returns>
        /// The Localized string otherwise <value>null</value> if value is valid.
        /// </returns>
        public static string ValidateTextLength(string text, int minTextLength, int maxTextLength)
        {
            // Null and empty text fail only when a minimum above zero is required. Otherwise they
            // are valid.
            if (string.IsNullOrEmpty(text))
            {
                if (minTextLength > 0)
                {
                    return BuildTextLengthString(minTextLength, maxTextLength);
                }
            }
            else if (text.Length < minTextLength || text.Length > maxTextLength)
            {
                // The message names the minimum only when one above zero applies.
                var errorMessageString = minTextLength > 0
                    ? BuildTextLengthString(minTextLength, maxTextLength)
                    : BuildTextLengthString(maxTextLength);
                return errorMessageString;
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is alphanumeric.
        /// Accept: [a - Z],[A - Z], [0 - 9] , " ","-" and "_".
        /// </summary>
        /// <param name="text">
        /// The string to validate.
        /// </param>
        /// <returns>
        /// The Localized "ValidationAlphanumeric" string otherwise <value>null</value> if string is valid.
        /// </returns>
        public static string ValidateAlphanumericText(string text)
        {
            // \s accepts any whitespace, including tabs and line breaks, not only the space
            // character. \A and \z reject a trailing newline that $ would allow.
            if (!string.IsNullOrEmpty(text) && !AlphanumericRegex.IsMatch(text))
            {
                return LocalizationHelper.Translate("{ValidationAlphanumeric}");
            }

            return null;
        }

        /// <summary>
        /// Checks whether the given text is encoded only with characters of the Window 1252 encoding. 
        /// </summary>
        /// <param name="text">
        /// The string to test.
        /// </param>
        /// <returns>
        /// <value>null</value> if the text contains valid characters.
        /// <para>The Localized  validation error Message with all characters which breaks encoding rule, if there is any.</para></returns>
        public static string ValidateEncoding1252Text(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var encode1252 = Encoding.GetEncoding(1252);
                var bytes = encode1252.GetBytes(text);
                var reEncodedString = encode1252.GetString(
                    bytes,
                    0,
                    bytes.Length);

                var unsupportedCharacters = new List<char>();

                // Characters that code page 1252 cannot represent come back changed after the
                // round trip. A position-wise mismatch marks them.
                for (int i = 0; i < reEncodedString.Length; i++)
                {
                    if (text[i] != reEncodedString[i])
                    {
                        unsupportedCharacters.Add(text[i]); // ATTENTION! We need the original char, since reEncodedString might contain different unicode code points.
                    }
                }

                if (unsupportedCharacters.Any())
                {
                    var stringToDisplay =
                        string.Join(
                            " ",
                            unsupportedCharacters.Distinct().ToArray().Select(
                                ch => StringExtensions.FormatInvariant("{0}", ch))
                                                 .ToArray());

                    return string.Format(
                        CurrentCulture,
                        "{0}. {1}",
                        LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                        LocalizationHelper.Translate(
                            "{GlobalStatusNotSupportedCharacters}",
                            stringToDisplay));
                }
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a integer and a not empty string.
        /// </summary>
        /// <param name="valueText">
        /// The value to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// The Localized "ValidationMandatoryInput" string if string is empty,
        /// otherwise the result of "ValidateIntegerValue" method.
        /// </returns>
        public static string ValidateMandatoryIntegerValue(string valueText, int minValue, int maxValue)
        {
            return ValidateMandatoryInput(valueText) ?? ValidateIntegerValue(valueText, minValue, maxValue);
        }

        /// <summary>
        /// Validates if data value is within the specified range.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if integer value is valid else the Localized "GlobalStatusValueOutOfRange/GlobalStatusValueOutOfRangeWithUnit" string.
        /// </returns>
        public static string ValidateIntegerValue(string valueText, int minValue, int maxValue)
        {
            if (string.IsNullOrEmpty(valueText))
            {
                return null;
            }

            var result = NumberHelper.ParseInt(valueText);

            // Unparseable text reports out of range rather than invalid input.
            return result.HasValue ? ValidateIntegerValue(result.Value, minValue, maxValue) : BuildOutOfRangeString(minValue, maxValue);
        }

        /// <summary>
        /// Validates if data value is an integer.
        /// </summary>
        /// <param name="value">The string to validate.</param>
        /// <param name="intValue">The integer value.</param>
        /// <returns>
        /// Null if integer value is valid.
        /// The Localized GlobalStatusInvalidInput string otherwise.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public static string ValidateInteger(string value, out int? intValue)
        {
            intValue = NumberHelper.ParseInt(value);

            if (!intValue.HasValue)
            {
                return LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
            }

            return null;
        }

        /// <summary>
        /// Validates if input value is within the specified range.
        /// </summary>
        /// <param name="value">
        /// The value to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if integer value is valid else the Localized "GlobalStatusValueOutOfRange" string.
        /// </returns>
        public static string ValidateIntegerValue(int value, int minValue, int maxValue)
        {
            // Both bounds are inclusive.
            var inRange = value >= minValue && !(value > maxValue);

            if (!inRange)
            {
                return BuildOutOfRangeString(minValue, maxValue);
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized "GlobalStatusValueOutOfRange/GlobalStatusValueOutOfRangeWithUnit" string.
        /// </returns>
        public static string ValidateDecimalValue(string valueText, decimal minValue, decimal maxValue)
        {
            if (string.IsNullOrEmpty(valueText))
            {
                return null;
            }

            var result = NumberHelper.ParseDecimalNormalized(valueText);

            return result.HasValue ? ValidateDecimalValue(result.Value, minValue, maxValue) : BuildOutOfRangeString(minValue, maxValue);
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="value">
        /// The decimal to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if decimal value is valid else the Localized "GlobalStatusValueOutOfRange" string.
        /// </returns>
        public static string ValidateDecimalValue(decimal value, decimal minValue, decimal maxValue)
        {
            // Both bounds are inclusive.
            var inRange = !(value < minValue) && !(value > maxValue);

            if (!inRange)
            {
                return BuildOutOfRangeString(minValue, maxValue);
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized GlobalStatusValueOutOfRange[WithUnit]/GlobalStatusMaxPrecision[WithUnit]/GlobalStatusMaxPrecision[WithUnit]ForAbsoluteValue[WithUnit] string.
        /// </returns>
        public static string ValidateDecimalValue(string valueText, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            if (string.IsNullOrEmpty(valueText))
            {
                return null;
            }

            var result = NumberHelper.ParseDecimal(valueText);

            return result.HasValue ? ValidateDecimalValue(result.Value, minValue, maxValue, allowedDecimalPlaces) : BuildOutOfRangeString(minValue, maxValue);
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="value">
        /// The decimal to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>
        /// Null if decimal value is valid else the Localized GlobalStatusValueOutOfRange[WithUnit]/GlobalStatusMaxPrecision[WithUnit]/GlobalStatusMaxPrecision[WithUnit]ForAbsoluteValue[WithUnit] string.
        /// </returns>
        public static string ValidateDecimalValue(decimal value, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            var inRange = !(value < minValue) && !(value > maxValue);

            if (!inRange)
            {
                return BuildOutOfRangeString(minValue, maxValue);
            }

            var validPrecision = CheckPrecision(value, allowedDecimalPlaces);

            if (!validPrecision)
            {
                return BuildMaxPrecisionString(allowedDecimalPlaces);
            }

            return null;
        }

        private static string ValidateOptionalDecimalValue(string decimalString, out decimal? parsedDecimal)
        {
            parsedDecimal = null;
            string errorMessage = null;

            if (!string.IsNullOrEmpty(decimalString))
            {
                // Empty text stays valid and leaves parsedDecimal null.
                errorMessage = ValidateDecimal(decimalString, out parsedDecimal);
            }

            return errorMessage;
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized GlobalStatusValueOutOfRange[WithUnit]/ValidationMandatoryInput/ValidationMandatoryInput string.
        /// </returns>
        public static string ValidateMandatoryDecimalValue(string valueText, decimal minValue, decimal maxValue)
        {
            return ValidateMandatoryInput(valueText) ?? ValidateDecimalValue(valueText, minValue, maxValue);
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized GlobalStatusValueOutOfRange[WithUnit]/ValidationMandatoryInput/GlobalStatusMaxPrecision[WithUnit] string.
        /// </returns>
        public static string ValidateMandatoryDecimalValue(string valueText, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            // The order is mandatory input first, then range, then precision. Only the first
            // failure is reported.
            var validationResult = ValidateMandatoryDecimalValue(valueText, minValue, maxValue);

            if (!string.IsNullOrEmpty(validationResult))
            {
                return validationResult;
            }

            // Value is read without a check because the mandatory decimal validation above
            // succeeded on the same text.
            var result = NumberHelper.ParseDecimalNormalized(valueText).Value;
            var validPrecision = CheckPrecision(result, allowedDecimalPlaces);

            if (!validPrecision)
            {
                return BuildMaxPrecisionString(allowedDecimalPlaces);
            }

            return null;
        }

        /// <summary>
        /// Validates if an input string is mandatory and is a positive decimal value.
        /// </summary>
        /// <param name="valueText">The text to be validated.</param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized GlobalStatusValueOutOfRange[WithUnit]/ValidationMandatoryInput/GlobalStatusMaxPrecision[WithUnit] string.
        /// </returns>
        public static string ValidateMandatoryPositiveDecimalValue(string valueText)
        {
            var validationResult = ValidateMandatoryInput(valueText);

            if (!string.IsNullOrEmpty(validationResult))
            {
                return validationResult;
            }

            return ValidateOptionalPositiveDecimalValue(valueText);
        }

        /// <summary>
        /// Validates if an input string is optional and is empty or a positive decimal value.
        /// </summary>
        /// <param name="valueText">The text to be validated.</param>
        /// <returns>
        /// Null if decimal value is valid else the
        /// Localized GlobalStatusValueOutOfRange[WithUnit]/ValidationMandatoryInput/GlobalStatusMaxPrecision[WithUnit] string.
        /// </returns>
        public static string ValidateOptionalPositiveDecimalValue(string valueText)
        {
            decimal? parsedDecimal;
            var validationResult = ValidateOptionalDecimalValue(valueText, out parsedDecimal);

            if (!string.IsNullOrEmpty(validationResult))
            {
                return validationResult;
            }

            if (parsedDecimal.HasValue)
            {
                // Zero passes, and only values below zero are rejected despite the "positive"
                // name.
                if (parsedDecimal < 0m)
                {
                    validationResult = LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Validates if data value is a mandatory input value.
        /// </summary>
        /// <param name="input">
        /// The string to validate.
        /// </param>
        /// <returns>
        /// Null if the string is to valid else "ValidationMandatoryInput".
        /// </returns>
        public static string ValidateMandatoryInput(string input)
        {
            return string.IsNullOrEmpty(input) ? LocalizationHelper.Translate("{ValidationMandatoryInput}") : null;
        }

        /// <summary>
        /// Validates if a entry has begin or ending space
        /// </summary>
        /// <param name="input">
        /// Target Entry
        /// </param>
        /// <returns>
        /// Null if the string is valid else "ValidationBoundarySpaces".
        /// </returns>
        public static string ValidateBoundarySpaces(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            if (input.StartsWith(" ", StringComparison.OrdinalIgnoreCase) ||
                input.EndsWith(" ", StringComparison.OrdinalIgnoreCase))
            {
                return LocalizationHelper.Translate("{ValidationBoundarySpaces}");
            }

            return null;
        }

        /// <summary>
        /// Validates the range and precision for the given value.
        /// </summary>
        /// <param name="value">
        /// The weight value to be validated.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>
        /// Null string if value is valid else the
        /// Localized GlobalStatusInvalidInput/GlobalStatusInvalidInput/GlobalStatusNotEnoughResolutionInput message.
        /// </returns>
        public static string ValidateRangeAndPrecision(decimal value, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            var validRange = ValidateDecimalValue(value, minValue, maxValue);

            if (!string.IsNullOrEmpty(validRange))
            {
                return validRange;
            }

            var validPrecision = CheckPrecision(value, allowedDecimalPlaces);

            if (!validPrecision)
            {
                return BuildMaxPrecisionString(allowedDecimalPlaces);
            }

            return null;
        }

        /// <summary>
        /// Validates the range and precision for the given value.
        /// </summary>
        /// <param name="value">
        /// The weight value to be validated.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>
        /// Null string if value is valid else the
        /// Localized GlobalStatusInvalidInput/GlobalStatusInvalidInput/GlobalStatusNotEnoughResolutionInput message.
        /// </returns>
        public static string ValidateRangeAbsoluteAndPrecision(decimal value, decimal minValue, decimal maxValue, int allowedDecimalPlaces)
        {
            var validPrecision = CheckPrecision(value, allowedDecimalPlaces);

            var absoluteValue = Math.Abs(value);

            // Range is tested on the magnitude, so -5 passes a range of 1 to 10. The range message
            // wins over the precision message.
            if (minValue > absoluteValue || absoluteValue > maxValue)
            {
                return BuildOutOfRangeAbsoluteString(minValue, maxValue);
            }

            if (!validPrecision)
            {
                return BuildMaxPrecisionString(allowedDecimalPlaces);
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="value">
        /// The string to validate.
        /// </param>
        /// <returns>
        /// Null if decimal value is valid else the Localized "GlobalStatusInvalidInput" string.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public static string ValidateDecimal(string value)
        {
            decimal? decimalValue;
            return ValidateDecimal(value, out decimalValue);
        }

        /// <summary>
        /// Validates if data value is a decimal value.
        /// </summary>
        /// <param name="value">
        /// The string to validate.
        /// </param>
        /// <param name="decimalValue">
        /// value of the decimal.
        /// </param>
        /// <returns>
        /// Null if decimal value is valid else the Localized "GlobalStatusInvalidInput" string.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public static string ValidateDecimal(string value, out decimal? decimalValue)
        {
            decimalValue = NumberHelper.ParseDecimal(value);

            if (!decimalValue.HasValue)
            {
                return LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a valid percentage.
        /// </summary>
        /// <param name="value">
        /// The decimal to validate.
        /// </param>
        /// <param name="minPercentage">
        /// The minimum value.
        /// </param>
        /// <param name="maxPercentage">
        /// The maximum value.
        /// </param>
        /// <returns>
        /// Null if value is valid. Otherwise the Localized string if not valid.
        /// </returns>
        public static string ValidatePercentageValue(
            decimal value, decimal minPercentage, decimal maxPercentage)
        {
            if (value < minPercentage || value > maxPercentage)
            {
                return BuildOutOfRangeString(minPercentage, maxPercentage, WeightUnitStringMapper.GetStringValue(WeightUnit.PercentWeighing));
            }

            // The scale is used, so 5.10 is rejected even though it equals 5.1.
            if (GetDecimalPlaceCount(value) > 1)
            {
                return LocalizationHelper.Translate("{GlobalStatusTolerancePrecision}", WeightUnitStringMapper.GetStringValue(WeightUnit.PercentWeighing));
            }

            return null;
        }

        /// <summary>
        /// Validates tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>Validation result message as a string, or <c>null</c> if validation is successful.</returns>
        public static string ValidateTolerance(string tolerance, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            if (!string.IsNullOrEmpty(tolerance))
            {
                var toleranceValue = NumberHelper.ParseDecimal(tolerance);
                // Unparseable text becomes -1, which fails the percentage range's lower bound of
                // 0, so it is reported as out of range.
                return ValidateTolerance(toleranceValue ?? -1, unit, customUnitData);
            }

            return null;
        }

        /// <summary>
        /// Validates tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>Validation result message as a string, or <c>null</c> if validation is successful.</returns>
        public static string ValidateTolerance(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            if (unit == WeightUnit.PercentWeighing)
            {
                // Percent tolerances allow 0 to 1000 with at most one decimal place.
                var result = ValidatePercentageValue(tolerance, 0M, 1000M);

                if (result != null)
                {
                    return result;
                }
            }
            else
            {
                var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                return ValidateAbsoluteTolerance(tolerance, unit, customUnitData, balanceSettings, 0M);
            }

            return null;
        }

        /// <summary>
        /// Validates absolute tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The current settings.</param>
        /// <param name="minTolerance">The minimum tolerance.</param>
        /// <returns> Validation result message as a string, or <c>null</c> if validation is successful.</returns>
        public static string ValidateAbsoluteTolerance(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minTolerance)
        {
            var maxTolerance = GetMaximalWeight(unit, settings, customUnitData);

            // Range is checked before precision, and precision before digit count. Only the first
            // failure is reported.
            var valueValidationResultMessage = ValidateToleranceValue(tolerance, unit, customUnitData, settings, minTolerance, maxTolerance);

            if (!string.IsNullOrEmpty(valueValidationResultMessage))
            {
                return valueValidationResultMessage;
            }

            var precisionValidationResultMessage = ValidatePrecision(tolerance, unit, customUnitData);

            if (!string.IsNullOrEmpty(precisionValidationResultMessage))
            {
                return precisionValidationResultMessage;
            }

            // Tolerances get one digit more than target weights, which are limited to
            // MaximumNumberOfWeightValueDigits.
            var drecisionValidationResultMessage = ValidateNumberOfDigits(tolerance, ValidationHelper.MaximumNumberOfWeightValueDigits + 1);

            return drecisionValidationResultMessage;
        }

        /// <summary>
        /// Validate absolute tolerance value.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="minTolerance">The minimum tolerance.</param>
        /// <returns>Theb validation message.</returns>
        public static string ValidateAbsoluteToleranceValue(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minTolerance)
        {
            var maxTolerance = GetMaximalWeight(unit, settings, customUnitData);

            return ValidateToleranceValue(tolerance, unit, customUnitData, settings, minTolerance, maxTolerance);
        }

        /// <summary>
        /// Validate absolute tolerance precision.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>Theb validation message.</returns>
        public static string ValidateAbsoluteTolerancePrecision(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            var precisionValidationResultMessage = ValidatePrecision(tolerance, unit, customUnitData);

            return precisionValidationResultMessage;
        }

        /// <summary>
        /// Validates target weight.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>Validation result message as a string, or <c>null</c> if validation is successful.</returns>
        public static string ValidateTargetWeight(string targetWeight, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            string result = null;

            if (!string.IsNullOrEmpty(targetWeight))
            {
                decimal? targetWeightValue;
                result = ValidateDecimal(targetWeight, out targetWeightValue) ?? ValidateTargetWeight(targetWeightValue.Value, unit, customUnitData);
            }

            return result;
        }

        /// <summary>
        /// Validates target weight according unit and loadcellSettings.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>
        /// Null if settings are valid, otherwise the result of the validation.
        /// </returns>
        public static string ValidateTargetWeight(decimal targetWeight, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var maxWeight = GetMaximalWeight(unit, balanceSettings, customUnitData);

            // The range for target weights is symmetric, from minus to plus the maximal weight, so
            // negative targets are allowed.
            var result = ValidateTargetWeight(
                    targetWeight, unit, customUnitData, balanceSettings, -maxWeight, maxWeight);

            return result;
        }

        /// <summary>
        /// Validates nominal weight according unit and loadcellSettings.
        /// Validation depends on Capacity of the balance and Resolution in the given unit.
        /// </summary>
        /// <param name="nominalWeight">The target weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>
        /// Null if settings are valid, otherwise the result of the validation.
        /// </returns>
        public static string ValidateNominalWeightValue(decimal nominalWeight, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var maxWeight = GetMaximalWeight(unit, balanceSettings, customUnitData);

            // A nominal weight's lower bound is one balance resolution in the given unit, not
            // zero.
            var minWeight = GetMinimumWeight(unit, balanceSettings, customUnitData);

            var result = ValidateTargetWeightValue(
                    nominalWeight, unit, customUnitData, balanceSettings, minWeight, maxWeight);

            return result;
        }

        /// <summary>
        /// Validates nominal weight precision according unit and loadcellSettings.
        /// Validation depends on the units.
        /// </summary>
        /// <param name="nominalWeight">The target weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>
        /// Null if settings are valid, otherwise the result of the validation.
        /// </returns>
        public static string ValidateNominalWeightPrecision(decimal nominalWeight, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            var result = ValidatePrecision(nominalWeight, unit, customUnitData);

            return result;
        }

        /// <summary>
        /// Validates the target weight range for piece counting.<br/>
        /// Target weight has to be between [-maxWeight, maxWeight].
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="pieceCountingCustomUnitData">The piece counting custom unit data.</param>
        /// <returns>Validation result message or <see langword="null"/> if no errors occur.</returns>
        public static string ValidateTargetWeightRangeForPieceCounting(Weight targetWeight, CustomUnitDefinition pieceCountingCustomUnitData)
        {
            if (targetWeight == null)
            {
                return null;
            }

            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var targetWeightUnit = targetWeight.Unit;
            var maxWeight = GetMaximalWeight(targetWeightUnit, balanceSettings, pieceCountingCustomUnitData);

            // The bounds are inclusive on both sides, from minus to plus the maximal weight.
            if (!((-maxWeight <= targetWeight.Value) && (targetWeight.Value <= maxWeight)))
            {
                var maxWeightInCustomUnitForDisplay = Weight.Create(maxWeight, targetWeightUnit, pieceCountingCustomUnitData);
                return LocalizationHelper.Translate("{PopupTargetMustBeInRangeMessage}", maxWeightInCustomUnitForDisplay);
            }

            return null;
        }

        /// <summary>
        /// Validates the tolerances range for piece counting.<br/>
        /// Tolerances has to be [0, maxWeight].
        /// </summary>
        /// <param name="lowerTolerance">The lower tolerance. <see langword="null"/> should be passed if tolerance value is not editable in appropriate GUI.</param>
        /// <param name="upperTolerance">The upper tolerance. <see langword="null"/> should be passed if tolerance value is not editable in appropriate GUI.</param>
        /// <param name="pieceCountingCustomUnitData">The piece counting custom unit data.</param>
        /// <returns>Validation result message or <see langword="null"/> if no errors occur.</returns>
        public static string ValidateTolerancesRangeForPieceCounting(Weight lowerTolerance, Weight upperTolerance, CustomUnitDefinition pieceCountingCustomUnitData)
        {
            // piece counting can only reside in the custom weight unit
            const WeightUnit PieceCountingWeightUnit = WeightUnit.Custom;
            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var maxWeight = GetMaximalWeight(PieceCountingWeightUnit, balanceSettings, pieceCountingCustomUnitData);

            var lowerToleranceIsInvalid = false;
            var upperToleranceIsInvalid = false;

            // A tolerance in another unit, or a null one, is not checked here.
            if (lowerTolerance != null && lowerTolerance.Unit == PieceCountingWeightUnit)
            {
                if (!((0 <= lowerTolerance.Value) && (lowerTolerance.Value <= maxWeight)))
                {
                    lowerToleranceIsInvalid = true;
                }
            }

            if (upperTolerance != null && upperTolerance.Unit == PieceCountingWeightUnit)
            {
                if (!((0 <= upperTolerance.Value) && (upperTolerance.Value <= maxWeight)))
                {
                    upperToleranceIsInvalid = true;
                }
            }

            if (lowerToleranceIsInvalid || upperToleranceIsInvalid)
            {
                var maxWeightInCustomUnitForDisplay = Weight.Create(maxWeight, PieceCountingWeightUnit, pieceCountingCustomUnitData);
                return LocalizationHelper.Translate("{PopupTolerancesMustBeInRangeMessage}", maxWeightInCustomUnitForDisplay);
            }

            return null;
        }

        /// <summary>
        /// Validates the reference weight for piece counting.<br/>
        /// The weight values have to be (0;maxWeight].
        /// </summary>
        /// <param name="referenceWeight">The reference weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <returns>Validation result message or <see langword="null" /> if no errors occur.</returns>
        public static string ValidateReferenceWeightForPieceCounting(decimal referenceWeight, WeightUnit unit)
        {
            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var maxWeight = GetMaximalWeight(unit, balanceSettings, null);

            // Zero is rejected here, so a reference weight must be strictly positive.
            if (!((0 < referenceWeight) && (referenceWeight <= maxWeight)))
            {
                return BuildOutOfRangeString(-maxWeight, maxWeight, unit.GetStringValue(null));
            }

            decimal? requiredPrecision = unit.ConvertTo(WeightUnit.Gram, referenceWeight, round: true);
            if (requiredPrecision <= 0 && requiredPrecision != null)
            {
                return BuildMaxPrecisionString(Convert.ToInt32(NumberHelper.GetPrecision(requiredPrecision.Value), CultureInfo.InvariantCulture));
            }

            return null;
        }

        /// <summary>
        /// Validates target weight according units and balance settings is in range and has the correct precision.
        /// </summary>
        /// <param name="nominalWeight">The target weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The loadcell settings.</param>
        /// <param name="minWeight">The minimum weight</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <returns>
        /// Null if settings are valid, otherwise the result of the validation.
        /// </returns>
        public static string ValidateTargetWeight(decimal nominalWeight, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minWeight, decimal maxWeight)
        {
            var targetWeightValidationResultMessage = ValidateTargetWeightValue(nominalWeight, unit, customUnitData, settings, minWeight, maxWeight);

            if (!string.IsNullOrEmpty(targetWeightValidationResultMessage))
            {
                return targetWeightValidationResultMessage;
            }

            var precisionValidationResultMessage = ValidatePrecision(nominalWeight, unit, customUnitData);

            if (!string.IsNullOrEmpty(precisionValidationResultMessage))
            {
                return precisionValidationResultMessage;
            }

            var drecisionValidationResultMessage = ValidateNumberOfDigits(nominalWeight, ValidationHelper.MaximumNumberOfWeightValueDigits);

            return drecisionValidationResultMessage;
        }

        /// <summary>
        /// Validates weight according unit and custom unit is in range..
        /// </summary>
        /// <param name="nominalWeight">The nominal weight.</param>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The loadcell settings.</param>
        /// <param name="minWeight">The minimum weight</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <returns>
        /// Null if settings are valid, otherwise the result of the validation.
        /// </returns>
        private static string ValidateTargetWeightValue(decimal nominalWeight, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minWeight, decimal maxWeight)
        {
            var divisiveCustomUnitBasedWeightNotInRangeKey = "{GlobalStatusAbsoluteValueOutOfRangeOrZero}";
            return ValidateValueIsInRange(nominalWeight, unit, customUnitData, settings, minWeight, maxWeight, divisiveCustomUnitBasedWeightNotInRangeKey);
        }

        /// <summary>
        /// Validate if settings are in valid range.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The exact settings.</param>
        /// <param name="minWeight">The minimal weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <returns>The validation result.</returns>
        private static string ValidateToleranceValue(decimal tolerance, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minWeight, decimal maxWeight)
        {
            var divisiveCustomUnitBasedWeightNotInRangeKey = "{GlobalStatusValueOutOfRangeOrZero}";
            return ValidateValueIsInRange(tolerance, unit, customUnitData, settings, minWeight, maxWeight, divisiveCustomUnitBasedWeightNotInRangeKey);
        }

        /// <summary>
        /// Validate if an input value is in valid range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The exact settings.</param>
        /// <param name="minWeight">The minimal weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <param name="divisiveCustomUnitBasedWeightNotInRangeKey">The divisive custom unit based weight not in range key.</param>
        /// <returns>
        /// The validation result.
        /// </returns>
        private static string ValidateValueIsInRange(decimal value, WeightUnit unit, CustomUnitDefinition customUnitData, ILoadcellSettings settings, decimal minWeight, decimal maxWeight, string divisiveCustomUnitBasedWeightNotInRangeKey)
        {
            // The divisive custom unit is checked on the absolute value. The message shows both
            // the maximal weight and the converted resolution.
            if (IsDivisiveCustomUnit(unit, customUnitData))
            {
                var balanceResolutionConvertedToCustomUnit = GetBalanceResolutionConvertedToCustomUnit(customUnitData, settings);

                var valueAbsolute = Math.Abs(value);

                if (!IsDivisiveCustomUnitBasedWeightValueInRange(valueAbsolute, maxWeight, balanceResolutionConvertedToCustomUnit))
                {
                    return string.Format(
                        CurrentCulture, LocalizationHelper.Translate(divisiveCustomUnitBasedWeightNotInRangeKey), maxWeight, balanceResolutionConvertedToCustomUnit, unit.GetStringValue(customUnitData));
                }
            }
            else
            {
                if (!(minWeight <= value && value <= maxWeight))
                {
                    return BuildOutOfRangeString(minWeight, maxWeight, unit.GetStringValue(customUnitData));
                }
            }

            return null;
        }

        /// <summary>
        /// Validate if an input value regarding custom unit definition has a correct precision.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>The validation result.</returns>
        private static string ValidatePrecision(decimal value, WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            if (!CheckPrecision(value, unit.GetPrecision(customUnitData)))
            {
                return BuildMaxPrecisionString(unit, customUnitData);
            }

            return null;
        }

        /// <summary>
        /// Checks if actual unit and its custom unit are valid, i.e. if the actual unit is custom unit and if the custom unit is divisive.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>True if the unit is a divisive custom unit otherwise false.</returns>
        private static bool IsDivisiveCustomUnit(WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            // customUnitData is dereferenced only when the unit is Custom, so other units may pass
            // null.
            var result = (unit == WeightUnit.Custom) && (customUnitData.Formula == CustomUnitFormula.Divisive);

            return result;
        }

        /// <summary>
        /// Calculates the balance resolution expressed in custom unit units.
        /// </summary>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <param name="settings">The exact settings.</param>
        /// <returns>Balance resolution expressed in custom unit units</returns>
        private static decimal GetBalanceResolutionConvertedToCustomUnit(CustomUnitDefinition customUnitData, ILoadcellSettings settings)
        {
            // Converted without rounding, so the resolution keeps all its digits in the custom
            // unit.
            var balanceResolutionConvertedToCustomUnit =
                WeightUnitExtensions.ConvertTo(WeightUnit.Gram, WeightUnit.Custom, settings.BalanceResolution, customUnitData, round: false)
                .Value;

            return balanceResolutionConvertedToCustomUnit;
        }

        /// <summary>
        /// Determines whether value is in range compared to other parameters.
        /// </summary>
        /// <param name="weightValue">The weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <param name="resolution">The resolution.</param>
        /// <returns>True if in valid range otherwise false.</returns>
        private static bool IsDivisiveCustomUnitBasedWeightValueInRange(decimal weightValue, decimal maxWeight, decimal resolution)
        {
            var result = weightValue == 0 || (maxWeight <= weightValue && weightValue <= resolution);
            return result;
        }

        /// <summary>
        /// Validates the identifier name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// Return validation result message as a string (or <see langword="null"/> if name is valid).
        /// </returns>
        public static string ValidateIdentifierName(string name)
        {
            return ValidateMandatoryInput(name) 
                ?? ValidateTextLength(name, 32);
        }

        /// <summary>
        /// Validates the identifier value.
        /// </summary>
        /// <param name="value">Identifier value.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if name is valid).</returns>
        public static string ValidateIdentifierValue(string value)
        {
            return ValidateTextLength(value, 32);
        }

        /// <summary>
        /// Validates the length of the comment text.
        /// </summary>
        /// <param name="commentText">The comment text.</param>
        /// <returns>
        /// Return validation result message as a string (or <see langword="null"/> if name is valid).
        /// </returns>
        public static string ValidateCommentTextLength(string commentText)
        {
            return ValidateTextLength(commentText, 512);
        }

        /// <summary>
        /// Gets the weight unit names and abbreviations
        /// without those units where the word length is greater than "MaxCustomUnitLength", see BL 3047.
        /// </summary>
        /// <returns>All weight units with name length not greater than "MaxCustomUnitLength".</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private static IEnumerable<string> GetWeightUnitNamesAndAbbreviationsWithMaxCustomUnitNameLength()
        {
            var result = new List<string>();
            foreach (var weightUnit in WeightUnitStringMapper.WeightUnits)
            {
                switch (weightUnit)
                {
                    // These pseudo-units are not weight units and never block a custom unit name.
                    case WeightUnit.WeightedAverageWeighing:
                    case WeightUnit.ReferenceWeighing:
                    case WeightUnit.PercentWeighing:
                    case WeightUnit.Custom:
                    case WeightUnit.CheckWeighing:
                    case WeightUnit.StackWeighing:
                    case WeightUnit.PieceCountingWeighing:
                        break;
                    default:
                        // The ASCII abbreviation is always added. The enum name is added only when
                        // it fits in MaxCustomUnitLength, since a longer name could never equal a
                        // valid custom name.
                        result.Add(weightUnit.GetAsciiStringValue());
                        var unitName = weightUnit.ToString();
                        if (unitName.Length <= MaxCustomUnitLength)
                        {
                            result.Add(unitName);
                        }

                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the custom unit definition name.
        /// </summary>
        /// <param name="proposedName">The proposed name.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if name is valid).</returns>
        public static string ValidateCustomUnitName(string proposedName)
        {
            // The length is checked before the character set, so an over-long name reports length
            // even if it also holds invalid characters.
            if (string.IsNullOrEmpty(proposedName) || proposedName.Length > MaxCustomUnitLength)
            {
                return LocalizationHelper.Translate("{ValidationCustomUnitNameInvalidLength}");
            }

            if (!StrictAlphanumericRegex.IsMatch(proposedName))
            {
                return LocalizationHelper.Translate("{ValidationAlphanumeric}");
            }

            var culture = ServiceLocator.Default.GetInstance<ILocalization>().Culture;

            foreach (var unit in WeightUnitNamesAndAbbreviationsWithMaxCustomUnitNameLength)
            {
                // The exact match is tested first, so an identical name gets the known-unit
                // message rather than the similar-name message.
                if (string.Equals(unit, proposedName, StringComparison.Ordinal))
                {
                    var errorMessage = LocalizationHelper.Translate("{ValidationCustomUnitNameInvalidKnownUnit}", unit);
                    return errorMessage;
                }
                
                if (CheckIsNameVariation(unit, proposedName))
                {
                    var errorMessage = LocalizationHelper.Translate("{ValidationCustomUnitNameInvalidSimilarToKnownUnit}", unit);
                    return errorMessage;
                }
            }

            // Special strings are checked only after every known unit, so a name matching both
            // reports the known unit.
            foreach (var invalidUnit in InvalidCustomUnitNames)
            {
                if (string.Equals(invalidUnit, proposedName, StringComparison.Ordinal))
                {
                    var errorMessage = LocalizationHelper.Translate("{ValidationCustomUnitNameInvalidSpecialString}", invalidUnit);
                    return errorMessage;
                }

                if (CheckIsNameVariation(invalidUnit, proposedName))
                {
                    var errorMessage = string.Format(
                        culture,
                        LocalizationHelper.Translate("{ValidationCustomUnitNameInvalidSimilarToSpecialString}"),
                        invalidUnit);
                    return errorMessage;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks we have a name variation where zero (0) can be replaced with the letter (O)
        /// and final character can be dropped if it is the letter (S) is included.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="proposedName">The proposed name.</param>
        /// <returns>True if a variation is found otherwise false.</returns>
        private static bool CheckIsNameVariation(string unit, string proposedName)
        {
            // Builds a pattern from the upper-cased unit. Every O may also be a zero, and one
            // trailing S is optional. For example, "oz" becomes ^[O0]ZS?$, which matches "0z",
            // "OZS" and "ozs".
            var variationToCheck = "^" + unit.ToUpper(CultureInfo.InvariantCulture)
                    .Replace("O", "[O0]") + "S?" + "$";
            // Both sides are upper-cased with the invariant culture, so this variation test
            // ignores case. The exact-match tests are ordinal.
            return Regex.IsMatch(
                proposedName.ToUpper(CultureInfo.InvariantCulture),
                variationToCheck);
        }

        /// <summary>
        /// Checks the name and the formula dependent values for CustomUnitDefinition.
        /// Checks Factor(can be NaN) and Readability to be in range and have correct precision.
        /// </summary>
        /// <param name="customUnitDefinition">The custom unit definition</param>
        /// <returns>The Error string or null if everything is valid.</returns>
        public static string ValidateCustomUnitDefinition(CustomUnitDefinition customUnitDefinition)
        {
            var errorMessage = ValidateCustomUnitName(customUnitDefinition.Name);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            errorMessage = ValidateCustomUnitDefinitionWithoutNameCheck(customUnitDefinition);
            return errorMessage;
        }

        /// <summary>
        /// Checks custom unit definition.
        /// </summary>
        /// <param name="customUnitDefinition">The custom unit definition.</param>
        /// <returns>The error message, if any.</returns>
        public static string ValidateCustomUnitDefinitionWithoutNameCheck(CustomUnitDefinition customUnitDefinition)
        {
            // An undefined formula has no factor or readability to check, so the definition is
            // accepted without them.
            if (customUnitDefinition.Formula == CustomUnitFormula.Undefined)
            {
                return null;
            }

            var errorMessage = ValidateCustomUnitFactor(customUnitDefinition.Formula, customUnitDefinition.Factor);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            // Value is read without a check because ValidateCustomUnitFactor has just accepted the
            // same text as a decimal.
            errorMessage = ValidateCustomUnitReadability(customUnitDefinition.Formula, NumberHelper.ParseDecimalNormalized(customUnitDefinition.Factor).Value, customUnitDefinition.Step);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            return null;
        }

        /// <summary>
        /// Validate custom unit factor.
        /// </summary>
        /// <param name="formula">The custom unit formula.</param>
        /// <param name="customUnitFactor">The custom unit factor.</param>
        /// <returns>The localized validation message or NULL if validation succeeded.</returns>
        public static string ValidateCustomUnitFactor(CustomUnitFormula formula, string customUnitFactor)
        {
            decimal? factor;
            var errorMessage = ValidateDecimal(customUnitFactor, out factor);

            // If factor is not a decimal at all, there is no need to give more specific feedback
            if (factor.HasValue)
            {
                errorMessage = ValidateRangeAndPrecision(
                    factor.Value,
                    CalculateRoundedMinimumCustomUnitFactor(formula),
                    CalculateRoundedMaximumCustomUnitFactor(formula),
                    ValidationHelper.CustomUnitFactorPrecision);
            }

            return errorMessage;
        }

        /// <summary>
        /// Validate custom unit readability value.
        /// </summary>
        /// <param name="formula">The custom unit formula.</param>
        /// <param name="factor">The custom unit factor.</param>
        /// <param name="readability">The readability.</param>
        /// <returns>The localized validation message or NULL if validation succeeded.</returns>
        public static string ValidateCustomUnitReadability(CustomUnitFormula formula, decimal factor, string readability)
        {
            decimal? parsedReadability;
            var errorMessage = ValidateDecimal(readability, out parsedReadability);

            if (parsedReadability.HasValue)
            {
                errorMessage = ValidateRangeAndPrecision(
                    parsedReadability.Value,
                    CalculateMinimumCustomUnitReadability(formula, factor),
                    CalculateMaximumCustomUnitReadability(formula, factor),
                    CalculateCustomUnitReadabilityPrecision(formula, factor));
            }

            return errorMessage;
        }

        /// <summary>
        /// Validate custom unit readability value is in accepted steps.
        /// </summary>
        /// <param name="readability">The readability.</param>
        /// <returns>True if the readability is in accepted steps or cannot be parsed. False if the readability is not in accepted steps.</returns>
        public static bool ValidateCustomUnitReadabilityRestrictedSteps(string readability)
        {
            decimal? decimalValue = NumberHelper.ParseDecimalNormalized(readability);

            // Unparseable text returns true, so only the decimal validator reports it and no
            // second step error appears.
            if (!decimalValue.HasValue)
            {
                return true;
            }

            var firstSignificantIndex = NumberHelper.FirstSignificantIndex(decimalValue.Value);

            var significantDigits = NumberHelper.RightShiftDigits(decimalValue.Value, firstSignificantIndex);
            var digits = significantDigits - (int)significantDigits;

            // Accepted only when the shifted value is whole and equals 1, 2 or 5. For example,
            // 0.05 passes, while 0.03 and 0.25 fail.
            return digits == 0 && (significantDigits == 1 || significantDigits == 2 || significantDigits == 5);
        }

        /// <summary>
        /// Calculates the rounded maximum custom unit factor.
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <returns>Rounded maximum custom unit factor.</returns>
        public static decimal CalculateRoundedMaximumCustomUnitFactor(CustomUnitFormula formula)
        {
            switch (formula)
            {
                case CustomUnitFormula.Multiplicative:
                    var maximumFactor = CalculateMaximumMultiplicativeCustomUnitFactor();
                    // The maximum is cut to MaximumNumberOfWeightValueDigits significant digits,
                    // so it stays enterable in a weight field.
                    return NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(maximumFactor, ValidationHelper.MaximumNumberOfWeightValueDigits);
                case CustomUnitFormula.Divisive:
                    var maximumLimit = CalculateMaximumDivisiveCustomUnitFactor();
                    return NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(maximumLimit, ValidationHelper.MaximumNumberOfWeightValueDigits);
                default:
                    throw new ArgumentException("Invalid enumeration value: " + formula, "formula");
            }
        }

        /// <summary>
        /// Calculates the maximum multiplicative custom unit factor.
        /// </summary>
        /// <returns>Maximum multiplicative custom unit factor.</returns>
        private static decimal CalculateMaximumMultiplicativeCustomUnitFactor()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var maximumWeightValue = loadcellSettings.TotalRange.Range.Maximum;

            // The capacity is converted to grams unrounded, so the bound is not skewed by display
            // rounding.
            var maximumWeightValueConvertedToGram = loadcellSettings.DefinitionUnit == WeightUnit.Gram
                ? maximumWeightValue
                : loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram, maximumWeightValue, round: false).Value;

            // The largest factor keeps the converted capacity within nine digits. For example, a
            // capacity of 220 g gives 999999999 / 220, about 4545454.54.
            var maximumFactorResult = new decimal(999999999) / maximumWeightValueConvertedToGram;

            return maximumFactorResult;
        }

        /// <summary>
        /// Calculates the maximum divisive custom unit factor.
        /// </summary>
        /// <returns>Maximum divisive custom unit factor.</returns>
        private static decimal CalculateMaximumDivisiveCustomUnitFactor()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // For example, a resolution of 0.0001 gives 999999999 * 0.0001 = 99999.9999 as the
            // divisive upper factor.
            var maximumLimit = new decimal(999999999) * loadcellSettings.BalanceResolution;

            return maximumLimit;
        }

        /// <summary>
        /// Calculates the rounded minimum custom unit factor.
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <returns>The rounded minimum custom unit factor.</returns>
        public static decimal CalculateRoundedMinimumCustomUnitFactor(CustomUnitFormula formula)
        {
            switch (formula)
            {
                case CustomUnitFormula.Multiplicative:
                    var minimumFactor = CalculateMinimumMultiplicativeCustomUnitFactor();
                    // The minimum is rounded up and the maximum rounded down, so the rounded
                    // bounds never lie outside the exact limits.
                    return NumberHelper.RoundUpAndAddUnwantedTrailingZeros(minimumFactor, ValidationHelper.CustomUnitFactorPrecision);
                case CustomUnitFormula.Divisive:
                    var minimumLimit = CalculateMinimumDivisiveCustomUnitFactor();
                    return NumberHelper.RoundUpAndAddUnwantedTrailingZeros(minimumLimit, ValidationHelper.CustomUnitFactorPrecision);
                default:
                    throw new ArgumentException("Invalid enumeration value: " + formula, "formula");
            }
        }

        /// <summary>
        /// Calculates the minimum multiplicative custom unit factor.
        /// </summary>
        /// <returns>Minimum multiplicative custom unit factor.</returns>
        private static decimal CalculateMinimumMultiplicativeCustomUnitFactor()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var minimumFactor = 0.000000001m / loadcellSettings.BalanceResolution; // minimum factor is 1 / 10^9, if definition unit is mg: 1 / (10^9 * 10^(-3)) = 1 / 10^6

            return minimumFactor;
        }

        /// <summary>
        /// Calculates the minimum divisive custom unit factor.
        /// </summary>
        /// <returns>Minimum divisive custom unit factor.</returns>
        private static decimal CalculateMinimumDivisiveCustomUnitFactor()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var maximumWeightValue = loadcellSettings.TotalRange.Range.Maximum;

            var maximumWeightValueConvertedToGram = loadcellSettings.DefinitionUnit == WeightUnit.Gram
                ? maximumWeightValue
                : loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram, maximumWeightValue, round: false).Value;

            // For example, a capacity of 220 g gives 0.000000001 * 220 = 0.00000022 as the
            // smallest divisive factor.
            var minimumLimitResult = 0.000000001m * maximumWeightValueConvertedToGram;

            return minimumLimitResult;
        }

        /// <summary>
        /// <para>
        /// Calculates the minimum custom unit readability.
        /// </para>
        /// <para>
        /// Note that this method returns the exact value if <paramref name="round"/> is <c>false</c>, because
        /// "CalculateMaximumReadabilityWeight" method must be called with this value
        /// to get it's correct result.
        /// </para>
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <param name="factor">Custom unit factor.</param>
        /// <param name="round">If set to <c>true</c> round up to restricted steps.</param>
        /// <returns>Minimum custom unit readability.</returns>
        private static decimal CalculateMinimumCustomUnitReadability(CustomUnitFormula formula, decimal factor, bool round)
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var resolution = loadcellSettings.BalanceResolution;

            switch (formula)
            {
                case CustomUnitFormula.Multiplicative:
                    // The smallest multiplicative readability is one balance resolution expressed
                    // in the custom unit. For example, 0.001 g times a factor of 5 gives 0.005.
                    var minReadabilityMultiplicative = resolution * factor;
                    if (!round)
                    {
                        return minReadabilityMultiplicative;
                    }

                    // Divide to get number of digits
                    // formula used is: (Floor(Log10(value)))
                    // Source: http://stackoverflow.com/questions/701232/c-counting-the-no-of-decimal-place-of-a-decimal-value
                    var multiplicativePrecision = checked(0 - (int)Math.Floor(Math.Log10((double)minReadabilityMultiplicative)));
                    // The value is rounded up at its leading digit before stepping. For example,
                    // 0.0034 becomes 0.004, and RoundStepUp then moves it to an accepted step.
                    var multiplicativeRounded = NumberHelper.RoundUpAndAddUnwantedTrailingZeros(minReadabilityMultiplicative, multiplicativePrecision);

                    // Round step-up to first accepted step
                    return CustomUnitDefinition.RoundStepUp(multiplicativeRounded);
                case CustomUnitFormula.Divisive:
                    var maximumWeightValue = loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram, loadcellSettings.TotalRange.Range.Maximum, round: false).Value;

                    // This gives the smallest divisive readability: factor * r / ((C - r) * C),
                    // with r the resolution and C the capacity in grams. It is the change in
                    // factor / weight across one resolution step at full capacity.
                    var minReadabilityDivisive = factor * resolution / ((maximumWeightValue - resolution) * maximumWeightValue);
                    if (!round)
                    {
                        // The unrounded value is returned here because the maximum readability and
                        // the precision are derived from its exact magnitude.
                        return minReadabilityDivisive;
                    }

                    // Divide to get number of digits
                    var divisivePrecision = checked(0 - (int)Math.Floor(Math.Log10((double)minReadabilityDivisive)));
                    // Clamps at SmallestPresentableNumber (1e-9), so the lower bound never drops
                    // below what the UI can show.
                    var divisiveRoundedUp = Math.Max(
                        SmallestPresentableNumber, NumberHelper.RoundUpAndAddUnwantedTrailingZeros(minReadabilityDivisive, divisivePrecision));

                    // Round step-up to first accepted step
                    return CustomUnitDefinition.RoundStepUp(divisiveRoundedUp);
                default:
                    throw new ArgumentException("Invalid enumeration value: " + formula, "formula");
            }
        }

        /// <summary>
        /// Calculates the minimum custom unit readability, rounded up to the first accepted step.
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <param name="factor">Custom unit factor.</param>
        /// <returns>Minimum custom unit readability.</returns>
        public static decimal CalculateMinimumCustomUnitReadability(CustomUnitFormula formula, decimal factor)
        {
            // The public overload always rounds up to an accepted step, so validation compares
            // against a value the user can actually select.
            return CalculateMinimumCustomUnitReadability(formula, factor, round: true);
        }

        /// <summary>
        /// Calculates the maximum custom unit readability.
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <param name="factor">Custom unit factor.</param>
        /// <returns>Maximum custom unit readability.</returns>
        public static decimal CalculateMaximumCustomUnitReadability(CustomUnitFormula formula, decimal factor)
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // The calculated minimum readability value is used here
            var preciseMinimumCustomUnitReadability = CalculateMinimumCustomUnitReadability(formula, factor, round: false);

            // Divide to get number of digits
            // formula used is: (Floor(Log10(value)))
            // Source: http://stackoverflow.com/questions/701232/c-counting-the-no-of-decimal-place-of-a-decimal-value
            var precision = checked(0 - (int)Math.Floor(Math.Log10((double)preciseMinimumCustomUnitReadability)));

            switch (formula)
            {
                case CustomUnitFormula.Multiplicative:
                    var maximumWeightValue = loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram, loadcellSettings.TotalRange.Range.Maximum, round: false).Value;

                    // The largest multiplicative readability is the full capacity in the custom
                    // unit, rounded down at that precision before RoundStepDown.
                    var maximumReadabilityMultiplicativeRounded = NumberHelper.RoundDownAndAddUnwantedTrailingZeros(maximumWeightValue * factor, precision);

                    // Round step-down to first accepted step
                    return CustomUnitDefinition.RoundStepDown(maximumReadabilityMultiplicativeRounded);
                case CustomUnitFormula.Divisive:
                    var resolution = loadcellSettings.BalanceResolution;

                    // The largest divisive readability is factor / (2 * resolution). For example,
                    // a factor of 10 with a resolution of 0.001 gives 5000 before rounding down.
                    var maximumReadabilityDivisiveRounded = NumberHelper.RoundDownAndAddUnwantedTrailingZeros((factor / (new decimal(2) * resolution)), precision);

                    // Round step-down to first accepted step
                    return CustomUnitDefinition.RoundStepDown(maximumReadabilityDivisiveRounded);
                default:
                    throw new ArgumentException("Invalid enumeration value: " + formula, "formula");
            }
        }

        /// <summary>
        /// Calculates the custom unit readability precision.
        /// </summary>
        /// <param name="formula">Custom unit formula.</param>
        /// <param name="factor">Custom unit factor.</param>
        /// <returns>The precision.</returns>
        public static int CalculateCustomUnitReadabilityPrecision(CustomUnitFormula formula, decimal factor)
        {
            // The calculated minimum readability value is used here
            var preciseMinimumCustomUnitReadability = CalculateMinimumCustomUnitReadability(formula, factor, round: false);

            // Divide to get number of digits
            // formula used is: (Floor(Log10(value)))
            // Source: http://stackoverflow.com/questions/701232/c-counting-the-no-of-decimal-place-of-a-decimal-value
            var precision = checked(0 - (int)Math.Floor(Math.Log10((double)preciseMinimumCustomUnitReadability)));

            return precision;
        }

        /// <summary>
        /// Validates number of digits.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maximumNumberOfDigits">The maximum number of digits.</param>
        /// <returns>The Localized validation message, or <see langword="null"/> if the number of digits is valid.</returns>
        public static string ValidateNumberOfDigits(decimal value, int maximumNumberOfDigits)
        {
            var numberOfDigits = NumberHelper.GetWholeNumberDigits(value);
            var decimalPlaces = GetDecimalPlaceCount(value);
            // The scale counts trailing zeros, so 1.50 uses three digits of the budget, not two.
            var validNumberOfDigits = numberOfDigits + decimalPlaces <= maximumNumberOfDigits;

            if (!validNumberOfDigits)
            {
                return string.Format(
                    CurrentCulture,
                    "{0} {1}",
                    LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                    LocalizationHelper.Translate("{GlobalStatusMaxNumberOfDigits}", maximumNumberOfDigits));
            }

            return null;
        }

        /// <summary>
        /// Validates if data value is a mandatory, non-negative weight value.
        /// </summary>
        /// <param name="text">The text to e tested.</param>
        /// <returns>The Localized validation string/message.</returns>
        public static string ValidateMandatoryPositiveWeightValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return LocalizationHelper.Translate("{ValidationMandatoryInput}");
            }

            var weightValue = WeightHelper.GetWeightValue(text);

            if ((!weightValue.HasValue) || (weightValue < 0.0m))
            {
                return LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
            }

            if (!IsNumberOfDigitsValidForWeights(weightValue.Value))
            {
                return string.Format(
                    CurrentCulture,
                    "{0} {1}",
                    LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                    LocalizationHelper.Translate("{GlobalStatusMaxNumberOfDigits}", ValidationHelper.MaximumNumberOfWeightValueDigits));
            }

            return null;
        }

        /// <summary>
        /// Validates an optional, non-negative weight value.
        /// </summary>
        /// <param name="text">The text to e tested.</param>
        /// <returns>The Localized validation string/message.</returns>
        public static string ValidateOptionalPositiveWeightValue(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var weightValue = WeightHelper.GetWeightValue(text);

                if ((!weightValue.HasValue) || (weightValue < 0.0m))
                {
                    return LocalizationHelper.Translate("{GlobalStatusInvalidInput}");
                }

                if (!IsNumberOfDigitsValidForWeights(weightValue.Value))
                {
                    return string.Format(
                        CurrentCulture,
                        "{0} {1}",
                        LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                        LocalizationHelper.Translate("{GlobalStatusMaxNumberOfDigits}", ValidationHelper.MaximumNumberOfWeightValueDigits));
                }
            }

            return null;
        }

        /// <summary>
        /// Validates weight.
        /// </summary>
        /// <param name="weightValue">Weight value.</param>
        /// <returns><c>true</c> if the weight is valid; otherwise, <c>false</c>.</returns>
        public static bool IsWeightValid(decimal? weightValue)
        {
            return
                weightValue != null &&
                weightValue >= 0.0m &&
                IsNumberOfDigitsValidForWeights(weightValue.Value);
        }

        /// <summary>
        /// Determines whether the number of digits is valid for weights.
        /// </summary>
        /// <param name="weightValue">The weight value.</param>
        /// <returns>
        /// <c>true</c> if the number of digits is valid for weights; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsNumberOfDigitsValidForWeights(decimal weightValue)
        {
            var numberOfDigits = NumberHelper.GetWholeNumberDigits(weightValue);
            var decimalPlaces = GetDecimalPlaceCount(weightValue);
            var validNumberOfDigits = numberOfDigits + decimalPlaces <= ValidationHelper.MaximumNumberOfWeightValueDigits;

            return validNumberOfDigits;
        }

        /// <summary>
        /// Determines number of allowed decimals.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <param name="maximumNumberOfDigits">The maximum number of digits.</param>
        /// <returns>The number of allowed decimals.</returns>
        private static int GetNumberOfAllowedDecimals(decimal value, int maximumNumberOfDigits)
        {
            var numberOfIntegerDigits = NumberHelper.GetWholeNumberDigits(value);
            var numberOfAllowedDecimals = maximumNumberOfDigits - numberOfIntegerDigits;

            // Clamped at zero, so a value with more whole digits than allowed is rounded to an
            // integer rather than to a negative place.
            if (numberOfAllowedDecimals < 0)
            {
                numberOfAllowedDecimals = 0;
            }

            return numberOfAllowedDecimals;
        }

        /// <summary>
        /// Gets the nearest valid weight if target weight is out of range.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <returns>Weight.</returns>
        public static Weight GetNearestValidTargetWeightIfOutOfRange(Weight targetWeight)
        {
            var balanceSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            var maxWeight = GetMaximalWeight(targetWeight.Unit, balanceSettings, targetWeight.CustomUnit);

            // The target is rounded to the digit limit before clamping, so the clamp compares the
            // value that will actually be stored.
            var targetWeightRoundedToMaxDigitsSupported = RoundWeightToAllowedNumberOfDigits(targetWeight.Value, targetWeight.Unit, targetWeight.CustomUnit);

            decimal nearestValidTargetWeight;

            if (!IsDivisiveCustomUnit(targetWeight.Unit, targetWeight.CustomUnit))
            {
                // regular units
                nearestValidTargetWeight = GetNearestValidTargetWeightForRegularUnits(targetWeightRoundedToMaxDigitsSupported, maxWeight);
            }
            else
            {
                // divisive custom unit
                nearestValidTargetWeight = GetNearestTargetWeightForDivisiveCustomUnit(targetWeightRoundedToMaxDigitsSupported, maxWeight, targetWeight.CustomUnit, balanceSettings);
            }

            var result = Weight.Create(nearestValidTargetWeight, targetWeight.Unit, targetWeight.CustomUnit);

            return result;
        }

        /// <summary>
        /// Gets the nearest valid target weight if out of range for units which are not divisive custom units.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <returns>The nearest to input target weight which is in valid range.</returns>
        private static decimal GetNearestValidTargetWeightForRegularUnits(decimal targetWeight, decimal maxWeight)
        {
            var isMaxWeightValid = IsNumberOfDigitsValidForWeights(maxWeight);

            // in case of invalid maximum weight, we should round it down
            // to the maximum allowed number of digits
            var maxWeightAdjusted = isMaxWeightValid
                ? maxWeight
                : NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(maxWeight, ValidationHelper.MaximumNumberOfWeightValueDigits);

            var minWeightAdjustedByInvert = isMaxWeightValid
                ? -maxWeight
                : NumberHelper.RoundUpSignificantAndAddUnwantedTrailingZeros(-maxWeight, ValidationHelper.MaximumNumberOfWeightValueDigits);

            var nearestValidTargetWeight = targetWeight;

            var isTargetWeightPositiveOrZero = targetWeight >= 0;

            // Only the bound on the target's side is tested. Zero counts as positive.
            var isWeightInRange = isTargetWeightPositiveOrZero ? targetWeight <= maxWeightAdjusted : targetWeight >= minWeightAdjustedByInvert;

            if (!isWeightInRange)
            {
                // to become valid, it has to become saturated
                // if positive, it becomes saturated to max weight
                // if negative, it becomes saturated to min weight
                nearestValidTargetWeight = isTargetWeightPositiveOrZero ? maxWeightAdjusted : minWeightAdjustedByInvert;
            }

            return nearestValidTargetWeight;
        }

        /// <summary>
        /// Gets the nearest target weight if out of range for divisive custom unit.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <param name="customUnitDefinition">The custom unit definition.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <returns>The nearest to input target weight which is in valid range.</returns>
        private static decimal GetNearestTargetWeightForDivisiveCustomUnit(decimal targetWeight, decimal maxWeight, CustomUnitDefinition customUnitDefinition, ILoadcellSettings loadcellSettings)
        {
            var isMaxWeightValid = IsNumberOfDigitsValidForWeights(maxWeight);

            // in case of invalid maximum weight, we should round it down
            // to the maximum allowed number of digits
            var maxWeightAdjusted = isMaxWeightValid
                ? maxWeight
                : NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(maxWeight, ValidationHelper.MaximumNumberOfWeightValueDigits);

            var minWeightAdjustedByInvert = isMaxWeightValid
                ? -maxWeight
                : NumberHelper.RoundUpSignificantAndAddUnwantedTrailingZeros(-maxWeight, ValidationHelper.MaximumNumberOfWeightValueDigits);

            var balanceResolutionConvertedToCustomUnit = GetBalanceResolutionConvertedToCustomUnit(customUnitDefinition, loadcellSettings);

            var precision = NumberHelper.GetPrecision(targetWeight);
            // The converted resolution is given the target's number of decimals, so the comparison
            // and any snapped result share one scale.
            var balanceResolutionConvertedToCustomUnitEnsuredPrecision = NumberHelper.EnsurePrecision(balanceResolutionConvertedToCustomUnit, precision);

            var isResolutionConvertedToCustomUnitValid = IsNumberOfDigitsValidForWeights(balanceResolutionConvertedToCustomUnitEnsuredPrecision);

            var balanceResolutionConvertedToCustomUnitEnsuredPrecisionAdjusted = isResolutionConvertedToCustomUnitValid
                ? balanceResolutionConvertedToCustomUnitEnsuredPrecision
                : NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(balanceResolutionConvertedToCustomUnitEnsuredPrecision, ValidationHelper.MaximumNumberOfWeightValueDigits);

            var resolutionAdjustedByInvert = isResolutionConvertedToCustomUnitValid
                ? -balanceResolutionConvertedToCustomUnitEnsuredPrecision
                : NumberHelper.RoundUpSignificantAndAddUnwantedTrailingZeros(-balanceResolutionConvertedToCustomUnitEnsuredPrecision, ValidationHelper.MaximumNumberOfWeightValueDigits);

            decimal nearestValidTargetWeight;

            // Negative targets are mirrored. They are handled as positive magnitudes against the
            // negated limits, then the sign is restored.
            if (targetWeight < 0)
            {
                // minimum is maximum since we inverted it's sign
                nearestValidTargetWeight = -GetNearestAbsoluteOfTargetWeightForDivisiveCustomUnit(-targetWeight, -resolutionAdjustedByInvert, -minWeightAdjustedByInvert);
            }
            else
            {
                nearestValidTargetWeight = GetNearestAbsoluteOfTargetWeightForDivisiveCustomUnit(targetWeight, balanceResolutionConvertedToCustomUnitEnsuredPrecisionAdjusted, maxWeightAdjusted);
            }

            return nearestValidTargetWeight;
        }

        /// <summary>
        /// Gets the nearest absolute of target weight if out of range for divisive custom unit.
        /// Note: Precision is adjusted to target weight.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="maxWeight">The maximum weight.</param>
        /// <param name="minWeight">The minimum weight.</param>
        /// <returns>The nearest absolute value to input target weight which is in valid range.</returns>
        private static decimal GetNearestAbsoluteOfTargetWeightForDivisiveCustomUnit(decimal targetWeight, decimal maxWeight, decimal minWeight)
        {
            // Note: positive range because max and min are positive (min has been inverted).
            var nearestValidTargetWeight = targetWeight;

            if (targetWeight > maxWeight)
            {
                nearestValidTargetWeight = maxWeight;
            }
            else if (targetWeight < minWeight && targetWeight != 0) // zero value is always valid
            {
                // A value below the divisive minimum snaps to whichever of the minimum or zero is
                // nearer. With a minimum of 0.5, 0.3 becomes 0.5 and 0.2 becomes 0.
                var halfMin = minWeight / 2;

                if (minWeight - targetWeight <= halfMin)
                {
                    nearestValidTargetWeight = minWeight;
                }
                else
                {
                    var precision = NumberHelper.GetPrecision(targetWeight);

                    // Zero is returned with the target's scale, so 0.20 becomes 0.00 and the
                    // number of shown decimals is kept.
                    nearestValidTargetWeight = NumberHelper.EnsurePrecision(0, precision);
                }
            }

            return nearestValidTargetWeight;
        }

        /// <summary>
        /// Rounds the weight to allowed number of digits in range <c>[-000XXX000000000000.XXXXXXXXXX, 000XXX000000000000.XXXXXXXXXX]</c>
        /// and precision of current unit and its custom unit.
        /// </summary>
        /// <param name="weight">The weight.</param>
        /// <param name="weightUnit">Weight unit.</param>
        /// <param name="customUnitDefinition">Custom unit definition.</param>
        /// <returns>The weight rounded to allowed number of digits.</returns>
        private static decimal RoundWeightToAllowedNumberOfDigits(decimal weight, WeightUnit weightUnit, CustomUnitDefinition customUnitDefinition)
        {
            var precision = weightUnit.GetPrecision(customUnitDefinition);
            var numberOfAllowedDecimals = GetNumberOfAllowedDecimals(weight, ValidationHelper.MaximumNumberOfWeightValueDigits);
            // The allowed decimals are the smaller of the unit's precision and what is left of the
            // ten-digit budget. For example, 12345678.9 has 8 whole digits, so at most 2 decimals
            // remain.
            var allowedPrecision = Math.Min(precision, numberOfAllowedDecimals);
            var targetWeightRoundedToMaxDigitsSupported = NumberHelper.RoundAndAddUnwantedTrailingZeros(weight, allowedPrecision);

            return targetWeightRoundedToMaxDigitsSupported;
        }

        /// <summary>
        /// Validates Web service port
        /// which is not allowed to be 80/443
        /// and which must be within the given range.
        /// </summary>
        /// <param name="valueText">
        /// The string to validate.
        /// </param>
        /// <param name="minValue">
        /// The minimum range value.
        /// </param>
        /// <param name="maxValue">
        /// The maximum range value.
        /// </param>
        /// <returns>
        /// Null if integer value is valid else the Localized "meaningful message" string.
        /// </returns>
        public static string ValidateWebServicePort(string valueText, int minValue, int maxValue)
        {
            int? intValue;
            var errorMessage = ValidateInteger(valueText, out intValue);

            if (errorMessage == null)
            {
                if (intValue.HasValue)
                {
                    // Ports 80 and 443 are checked before the range, so the message names the port
                    // instead of the range.
                    errorMessage = ValidateNotAllowedPortNumber(intValue.Value, 80);
                    if (errorMessage != null)
                    {
                        return errorMessage;
                    }

                    errorMessage = ValidateNotAllowedPortNumber(intValue.Value, 443);
                    if (errorMessage != null)
                    {
                        return errorMessage;
                    }
                }

                // The text is parsed again here for the range check.
                return ValidateIntegerValue(valueText, minValue, maxValue);
            }

            return errorMessage;
        }

        /// <summary>
        /// A helper to validate for each "protected" port.
        /// </summary>
        /// <param name="portNumberToTest">The port number to test.</param>
        /// <param name="notAllowedportNumber">The not allowed port number.</param>
        /// <returns>Validation result message as a string (or <see langword="null"/> if name is valid).</returns>
        private static string ValidateNotAllowedPortNumber(int portNumberToTest, int notAllowedportNumber)
        {
            if (portNumberToTest == notAllowedportNumber)
            {
                return
                    string.Format(
                        CurrentCulture,
                        LocalizationHelper.Translate("{ValidationWebServicePort}"),
                        notAllowedportNumber);
            }

            return null;
        }

        /// <summary>
        /// Validates ip-address:
        /// - makes sure that it is not NULL if mandatory
        /// - checks that ip-address is valid
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="mandatory">if true, ip-address is checked to be not-NULL.</param>
        /// <param name="validationKey">The validation key.</param>
        /// <returns>code.</returns>
        public static string ValidateIpAddress(string ipAddress, bool mandatory, string validationKey)
        {
            if (mandatory)
            {
                var errorMessage = ValidateMandatoryInput(ipAddress);
                if (errorMessage != null)
                {
                    return errorMessage;
                }
            }
            else if (string.IsNullOrEmpty(ipAddress))
            {
                return null;
            }

            if (!IsValidIpAddress(ipAddress))
            {
                return LocalizationHelper.Translate(validationKey);
            }

            return null;
        }

        /// <summary>
        /// Validates server address: check if it is a valid server name or empty; IP addresses are not supported.
        /// </summary>
        /// <param name="serverAddress">Server address to validate.</param>
        /// <returns><c>null</c> if validation is succcessful, otherwise error message.</returns>
        public static string ValidateServerAddress(string serverAddress)
        {
            // null or empty string is valid in this case
            if (string.IsNullOrEmpty(serverAddress))
            {
                return null;
            }

            // Dotted numeric addresses are rejected first. Otherwise the server name pattern would
            // accept them.
            if (IpAddressRangeRegex.IsMatch(serverAddress))
            {
                return LocalizationHelper.Translate("{ValidationIpAddressNotSupported}");
            }

            if (!IsValidServerName(serverAddress))
            {
                return LocalizationHelper.Translate("{ValidationServerName}");
            }

            return null;
        }

        /// <summary>
        /// Checks whether an given IP address is valid.
        /// An IP address is not valid if a null reference, empty or the broadcast address.
        /// </summary>
        /// <param name="ipAddress">The IP Address.</param>
        /// <returns>True if its a valid IP address.</returns>
        public static bool IsValidIpAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }

            // The broadcast address matches the range pattern, so it is excluded separately.
            if (string.Equals(ipAddress, "255.255.255.255"))
            {
                return false;
            }

            bool result = IpAddressRangeRegex.IsMatch(ipAddress);
            return result;
        }

        /// <summary>
        /// Check if server name follow expected rules: require from 1 to 63 characters with ASCII only characters.
        /// - server name require to start with alphanumeric only.
        /// - servers name require to start and finish with alphanumeric only.
        /// </summary>
        /// <param name="serverName">Server name to validate.</param>
        /// <returns>True if naming is acceptable, false otherwise.</returns>
        private static bool IsValidServerName(string serverName)
        {
            // More than 63 characters is not acceptable limitation in DNS server.
            if (string.IsNullOrEmpty(serverName) || serverName.Length > 63)
            {
                return false;
            }

            return ServerNameRegex.IsMatch(serverName);
        }

        /// <summary>
        /// Validates BalanceId.
        /// </summary>
        /// <param name="value">BalanceId value.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if name is valid).</returns>
        public static string ValidateBalanceId(string value)
        {
            return ValidateTextLength(value, 22);
        }

        /// <summary>
        /// Validates Network Host Name.
        /// </summary>
        /// <param name="value">Host name.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if name is valid).</returns>
        public static string ValidateHostName(string value)
        {
            // HostNameRegex also matches an empty string, so the mandatory check must come first.
            string errorMessage = ValidateMandatoryInput(value);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            errorMessage = ValidateTextLength(value, 22);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            // The host name must start and end with a letter or digit. A hyphen is allowed only
            // inside.
            if (!HostNameRegex.IsMatch(value))
            {
                return LocalizationHelper.Translate("{ValidationHostNameCharacter}");
            }

            return null;
        }

        /// <summary>
        /// Replaces the invalid bluetooth name characters.
        /// </summary>
        /// <param name="value">Bluetooth Name</param>
        /// <returns>Corrected Bluetooth name</returns>
        public static string ReplaceInvalidBluetoothNameCharacters(string value)
        {
            // Every character other than an ASCII letter, digit or hyphen becomes a hyphen, so the
            // length is unchanged.
            string validOutput = Regex.Replace(value, InvertedBluetoothNameRegexPattern, "-");
            return validOutput;
        }

        /// <summary>
        /// Validates file path.
        /// </summary>
        /// <param name="value">File path.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if file path is valid).</returns>
        public static string ValidateFilePath(string value)
        {
            string errorMessage = ValidateTextLength(value, 255);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            // A colon is added to the platform's invalid path characters. All characters are
            // escaped inside the character class.
            if (InvalidFilePathCharsRegex.IsMatch(value))
            {
                return LocalizationHelper.Translate("{ValidationFilePathCharacter}");
            }

            return null;
        }

        /// <summary>
        /// Validates file name.
        /// </summary>
        /// <param name="value">File name.</param>
        /// <returns>Return validation result message as a string (or <see langword="null"/> if file name is valid).</returns>
        public static string ValidateFileName(string value)
        {
            string errorMessage = ValidateTextLength(value, 255);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            if (InvalidFileNameCharsRegex.IsMatch(value))
            {
                return LocalizationHelper.Translate("{ValidationFileNameCharacter}");
            }

            return null;
        }

        /// <summary>
        /// Validates the peripheral name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The string the error text otherwise <see langword="null"/>.</returns>
        public static string ValidatePeripheralNameFormat(string name)
        {
            // Boundary spaces are reported before length. A minimum length of 1 makes an empty
            // name invalid.
            return (ValidateBoundarySpaces(name)
                 ?? ValidateTextLength(name, 1, 22));
        }

        /// <summary>
        /// Validates the peripheral name.
        /// </summary>
        /// <param name="selectedPeripheral">The selected peripheral.</param>
        /// <param name="name">The name.</param>
        /// <returns>The string the error text otherwise <see langword="null"/>.</returns>
        public static string ValidatePeripheralName(IPeripheral selectedPeripheral, string name)
        {
            var formatResult = ValidatePeripheralNameFormat(name);

            if (formatResult != null)
            {
                return formatResult;
            }

            var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
            // Names are compared ordinally and case-sensitively. The selected peripheral is
            // excluded by reference, so it may keep its own name.
            if (peripheralManager.Peripherals.Any(p => p.Name == name && p != selectedPeripheral))
            {
                return LocalizationHelper.Translate("{GlobalPeripheralNameNotUniqueStatusMessage}");
            }

            return null;
        }

        /// <summary>
        /// Validates door automation aperture
        /// </summary>
        /// <param name="doorAutomationAperture">
        /// An integer that represents a door automation aperture value in string format.
        /// </param>
        /// <returns>
        /// Null if input is valid.
        /// </returns>
        public static string ValidateDoorAutomationAperture(string doorAutomationAperture)
        {
            int? doorAutomationApertureInt = null;

            var errorMessage = ValidateMandatoryInput(doorAutomationAperture)
                               ?? ValidateInteger(doorAutomationAperture, out doorAutomationApertureInt);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            return ValidateDoorAutomationAperture(doorAutomationApertureInt.Value);
        }
        
        /// <summary>
        /// Validates door automation aperture
        /// </summary>
        /// <param name="doorAutomationAperture">
        /// An integer that represents a door automation aperture value.
        /// </param>
        /// <returns>
        /// Null if input is valid.
        /// </returns>
        public static string ValidateDoorAutomationAperture(int doorAutomationAperture)
        {
            return ValidateIntegerValue(doorAutomationAperture, 0, 100);
        }

        /// <summary>
        /// Validates pressure hold duration
        /// </summary>
        /// <param name="pressureHoldDuration">
        /// An integer that represents a pressure hold duration value in string format.
        /// </param>
        /// <returns>
        /// Null if input is valid.
        /// </returns>
        public static string ValidatePressureHoldDuration(string pressureHoldDuration)
        {
            int? pressureHoldDurationInt = null;

            var errorMessage = ValidateMandatoryInput(pressureHoldDuration)
                               ?? ValidateInteger(pressureHoldDuration, out pressureHoldDurationInt);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            return ValidatePressureHoldDuration(pressureHoldDurationInt.Value);
        }

        /// <summary>
        /// Validates pressure hold duration
        /// </summary>
        /// <param name="pressureHoldDuration">
        /// An integer that represents a pressure hold duration value.
        /// </param>
        /// <returns>
        /// Null if input is valid.
        /// </returns>
        public static string ValidatePressureHoldDuration(int pressureHoldDuration)
        {
            return ValidateIntegerValue(pressureHoldDuration, 1, 180);
        }

        /// <summary>
        /// Validates if data value greated than minimum value specified as an argument.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="minValue">The minimum value.</param>
        /// <returns>The Localized "GlobalStatusMinTime" string.</returns>
        public static string ValidateDateTimeValue(DateTime value, DateTime minValue)
        {
            // The minimum itself is accepted.
            var inRange = !(value < minValue);

            if (!inRange)
            {
                return BuildMinValueString(minValue);
            }

            return null;
        }

        /// <summary>
        /// Gets the string from decimal with normalization.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Standard conversion from a decimal object to a string.
        /// </returns>
        public static string GetStringFromDecimal(decimal value)
        {
            // "Normalization" happens as decimals(123.4500m) and (123.45m) are different.
            // We display the normalized value, not the raw string.
            string result = value.ToString(CurrentCulture);
            // Trailing zeros are trimmed only when the text contains '.'. For example, 123.4500
            // becomes 123.45 and 10.000 becomes 10.
            if (result.Contains("."))
            {
                result = result.TrimEnd('0');
                if (result.EndsWith(".", StringComparison.CurrentCulture))
                {
                    result = result.TrimEnd('.');
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the number of decimal places.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>Number of decimal places.</returns>
        public static int GetDecimalPlaceCount(decimal value)
        {
            int[] bits = decimal.GetBits(value);
            // The scale of a decimal sits in bits 16 to 23 of the fourth element from GetBits. It
            // counts trailing zeros, so 1.250m gives 3 and 1.25m gives 2.
            var result = (bits[3] & 0x00FF0000) >> 16;

            return result;
        }

        /// <summary>
        /// Gets the maximal weight.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="settings">The local settings (balance).</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>
        /// Maximal weight according the Min/Max Capacity specified for this balance,
        /// using maximum and minimum of Capacity, the bigger of them in absolut value,
        /// and converting that value from balance definition unit to specified unit and rounding picess.
        /// </returns>
        public static decimal GetMaximalWeight(WeightUnit unit, ILoadcellSettings settings, CustomUnitDefinition customUnitData)
        {
            var totalRange = settings.TotalRange.Range;
            // Takes the larger magnitude of the two range ends. With a range of -5 to 220 this is
            // 220, and callers mirror it to give a range of -220 to 220.
            var maxValueAbsoluteInPrimaryWeightUnit = Math.Max(totalRange.Maximum, Math.Abs(totalRange.Minimum));

            // Non-custom units are converted with forced rounding. The custom unit is converted
            // unrounded and then snapped to its step below.
            if (unit != WeightUnit.Custom)
            {
                decimal? maximalWeight = settings.DefinitionUnit.ConvertTo(
                    unit,
                    maxValueAbsoluteInPrimaryWeightUnit,
                    customUnit: customUnitData,
                    round: true);

                return maximalWeight.Value;
            }

            // custom unit: round down to a multiple of the custom unit step
            var weightInCustomUnit = settings.DefinitionUnit.ConvertTo(
                unit,
                maxValueAbsoluteInPrimaryWeightUnit,
                customUnit: customUnitData,
                round: false);

            var result = weightInCustomUnit.Value;
            var step = NumberHelper.ParseDecimalNormalized(customUnitData.Step).Value;
            // Rounds down to a whole number of custom steps, so the limit never exceeds capacity.
            // For example, 220.37 with step 0.05 gives 4407.4 steps, cut to 4407, so the result is
            // 220.35.
            return NumberHelper.RoundDownAndAddUnwantedTrailingZeros(result / step, 0) * step;
        }

        /// <summary>
        /// Gets the minimum weight.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="settings">The exact settings (balance).</param>
        /// <param name="customUnitData">The custom unit data.</param>
        /// <returns>Minimum weight according to the minimum balance resolution.</returns>
        public static decimal GetMinimumWeight(WeightUnit unit, ILoadcellSettings settings, CustomUnitDefinition customUnitData)
        {
            var resolution = settings.BalanceResolution;

            if (unit != WeightUnit.Custom)
            {
                decimal? minimumWeight = settings.DefinitionUnit.ConvertTo(
                    unit,
                    resolution,
                    customUnit: customUnitData,
                    round: true);
                
                return minimumWeight.Value;
            }

            // custom unit: round down to a multiple of the custom unit step
            var weightInCustomUnit = settings.DefinitionUnit.ConvertTo(
                unit,
                resolution,
                customUnit: customUnitData,
                round: false);

            var result = weightInCustomUnit.Value;
            var step = NumberHelper.ParseDecimalNormalized(customUnitData.Step).Value;
            // Same step rounding as in GetMaximalWeight, applied to the balance resolution instead
            // of the capacity.
            return NumberHelper.RoundDownAndAddUnwantedTrailingZeros(result / step, 0) * step;
        }

        /// <summary>
        /// Validates the weight precision.
        /// </summary>
        /// <param name="weightValue">The value.</param>
        /// <param name="allowedDecimalPlaces">The allowed decimal places.</param>
        /// <returns>True if precision is valid otherwise false.</returns>
        public static bool CheckPrecision(decimal weightValue, int allowedDecimalPlaces)
        {
            // A non-negative allowedDecimalPlaces caps the scale. A negative one means whole
            // multiples of a power of ten, e.g. -2 requires a multiple of 100.
            if (allowedDecimalPlaces >= 0)
            {
                var decimalPlaceCount = GetDecimalPlaceCount(weightValue);
                return decimalPlaceCount <= allowedDecimalPlaces;
            }
            else
            {
                // If digits to the left of the decimal point are necessary, decimal point has to be on position 0 (i.e. no decimal places)!
                if (GetDecimalPlaceCount(weightValue) > 0)
                {
                    return false;
                }

                // Check if modulo of current weight value and required precision is 0
                if (weightValue % ValidationHelper.GetAbsoluteValue(1, allowedDecimalPlaces) != 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the maximum precision as absolute value based on unit and its custom unit.
        /// </summary>
        /// <param name="unit">The weight unit.</param>
        /// <param name="customUnit">The custom unit.</param>
        /// <returns>The maximum precision, expressed as absolute value.</returns>
        public static string GetMaxPrecisionAsAbsoluteValue(WeightUnit unit, CustomUnitDefinition customUnit)
        {
            return NumberHelper.ToString(ValidationHelper.GetAbsoluteValue(1, unit.GetPrecision(customUnit)));
        }

        private static decimal GetAbsoluteValue(decimal value, int precisionOffset)
        {
            // Multiplies by 10 to the power of -precisionOffset, computed in double. For example,
            // (1, 3) gives 0.001 and (1, -2) gives 100.
            return value * (decimal)Math.Pow(10, -precisionOffset);
        }

        /// <summary>
        /// Gets string for "HasToBeUnique" property.
        /// </summary>
        /// <returns>The localized string for "HasToBeUnique".</returns>
        public static string HasToBeUniqueMessage
        {
            get { return LocalizationHelper.Translate("{ValidationUniqueValue}"); }
        }

        /// <summary>
        /// Gets string for "AtLeastOneItemRequired" property.
        /// </summary>
        /// <returns>The localized string for "AtLeastOneItemRequired".</returns>
        public static string AtLeastOneItemRequiredMessage
        {
            get
            {
                return LocalizationHelper.Translate("{ValidationAtLeastOneItemRequired}");
            }
        }

        /// <summary>
        /// Builds validation message string with max allowed value (pure) and message.
        /// </summary>
        /// <param name="text">
        /// The leading text.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMaxValueString(string text, decimal maxValue, WeightUnit unit)
        {
            return string.Format(
                CurrentCulture, "{0} {1}", text, LocalizationHelper.Translate("{GlobalStatusMaxValue}", GetStringFromDecimal(maxValue), unit));
        }

        /// <summary>
        /// Builds validation message string with max allowed value (pure) and message.
        /// </summary>
        /// <param name="text">
        /// The leading text.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMaxValueString(string text, decimal maxValue, string unit)
        {
            return string.Format(
                CurrentCulture, "{0} {1}", text, LocalizationHelper.Translate("{GlobalStatusMaxValue}", GetStringFromDecimal(maxValue), unit));
        }

        /// <summary>
        /// Builds validation message string with min and max allowed values (pure) and message.
        /// </summary>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildOutOfRangeString(decimal minValue, decimal maxValue, string unit)
        {
            return string.Format(
                CurrentCulture,
                LocalizationHelper.Translate("{GlobalStatusValueOutOfRange}"),
                GetStringFromDecimal(minValue),
                GetStringFromDecimal(maxValue),
                unit);
        }

        /// <summary>
        /// Builds validation message string with min and max allowed values (pure) and message.
        /// </summary>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildOutOfRangeString(decimal minValue, decimal maxValue)
        {
            return string.Format(
                CurrentCulture,
                LocalizationHelper.Translate("{GlobalStatusValueOutOfRangeWithoutUnit}"),
                GetStringFromDecimal(minValue),
                GetStringFromDecimal(maxValue));
        }

        /// <summary>
        /// Builds minimal value string start time.
        /// </summary>
        /// <param name="minValue">Minimal value.</param>
        /// <returns>Return minimal message value (string).</returns>
        public static string BuildMinValueString(DateTime minValue)
        {
            return string.Format(
                CurrentCulture,
                "{0}. {1}",
                LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                LocalizationHelper.Translate("{GlobalStatusMinValue}", GetStringFromDateTime(minValue), string.Empty));
        }

        /// <summary>
        /// Gets the string from date/time value.
        /// </summary>
        /// <param name="minValue">The date time min value.</param>
        /// <returns>The date/time string.</returns>
        private static string GetStringFromDateTime(DateTime minValue)
        {
            return minValue.ToDateString();
        }

        /// <summary>
        /// Builds validation message string with min and max allowed absolute values (pure) and message.
        /// </summary>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        private static string BuildOutOfRangeAbsoluteString(decimal minValue, decimal maxValue)
        {
            return string.Format(
                CurrentCulture,
                LocalizationHelper.Translate("{GlobalStatusAbsoluteValueOutOfRangeWithoutUnit}"),
                GetStringFromDecimal(minValue),
                GetStringFromDecimal(maxValue));
        }

        /// <summary>
        /// Builds validation message string with min allowed value (pure) and message.
        /// </summary>
        /// <param name="text">
        /// The leading text.
        /// </param>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMinValueString(string text, decimal minValue, WeightUnit unit)
        {
            return string.Format(
                CurrentCulture, "{0} {1}", text, LocalizationHelper.Translate("{GlobalStatusMinValue}", GetStringFromDecimal(minValue), unit));
        }

        /// <summary>
        /// Builds validation message string with min allowed value (pure) and message.
        /// </summary>
        /// <param name="text">
        /// The leading text.
        /// </param>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMinValueString(string text, decimal minValue, string unit)
        {
            return string.Format(
                CurrentCulture, "{0} {1}", text, LocalizationHelper.Translate("{GlobalStatusMinValue}", GetStringFromDecimal(minValue), unit));
        }

        /// <summary>
        /// Builds validation message string with max precision allowed and message.
        /// </summary>
        /// <param name="unit">
        /// The unit.
        /// </param>
        /// <param name="customUnitData">
        /// The custom unit data.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMaxPrecisionString(WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            var precision = ValidationHelper.GetAbsoluteValue(1, unit.GetPrecision(customUnitData));

            return string.Format(
                CurrentCulture,
                "{0} {1}",
                LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                LocalizationHelper.Translate("{GlobalStatusMaxPrecision}", GetStringFromDecimal(precision), unit.GetStringValue(customUnitData)));
        }

        /// <summary>
        /// Builds validation message string with max precision allowed and message.
        /// </summary>
        /// <param name="decimalPlaces">
        /// The allowed decimal places.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildMaxPrecisionString(int decimalPlaces)
        {
            var precision = ValidationHelper.GetAbsoluteValue(1, decimalPlaces);

            return
                string.Format(
                    CurrentCulture,
                    "{0} {1}",
                    LocalizationHelper.Translate("{GlobalStatusInvalidInput}"),
                    LocalizationHelper.Translate("{GlobalStatusMaxPrecisionWithoutUnit}", GetStringFromDecimal(precision)));
        }

        /// <summary>
        /// Builds validation message string with min and max allowed length and message.
        /// </summary>
        /// <param name="minTextLength">
        /// The min text length.
        /// </param>
        /// <param name="maxTextLength">
        /// The max text length.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildTextLengthString(int minTextLength, int maxTextLength)
        {
            return string.Format(CurrentCulture, LocalizationHelper.Translate("{ValidationTextLength}"), minTextLength, maxTextLength);
        }

        /// <summary>
        /// Builds validation message string with  max allowed length and message.
        /// </summary>
        /// <param name="maxTextLength">
        /// The max text length.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        public static string BuildTextLengthString(int maxTextLength)
        {
            return string.Format(CurrentCulture, LocalizationHelper.Translate("{ValidationTextLengthMaxOnly}"), maxTextLength);
        }

        /// <summary>
        /// Builds the required property value string.
        /// </summary>
        /// <param name="propertyName">The property name of the required value.</param>
        /// <returns>The validation message for required property value.</returns>
        public static string BuildRequiredPropertyValueString(string propertyName)
        {
            ParameterHelper.ThrowIfNull(propertyName, "propertyName");

            // The property name is itself a localization key and is translated before insertion.
            return LocalizationHelper.Translate("{ValidationRequiredPropertyValue}", LocalizationHelper.Translate(propertyName));
        }
    }
}
