/*
 * Builds the display text of a result identifier from its settings and checks values entered by
 * hand. BuildResultId tries, in order: null for an identifier beyond the active count, the
 * explicit value, the translated template default, then the translated method default. It appends
 * the counter when the suffix mode is Counter. ValidateResultIdValue applies matching rules to a
 * value being set and throws instead of returning a status.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	internal static class ResultIdBuilderAndValidator
	{
        public static string BuildResultId(int idNumber, int numberOfActiveResultIds, int counter, IdentifierSuffix suffixMode, 
                                    string methodDefault, string templateDefault, string value)
        {
            if (idNumber > numberOfActiveResultIds)
            {
                return null;
            }

            // An explicit value wins over every suffix mode, so even a Counter identifier that has
            // a value set gets no counter appended.
            if (!String.IsNullOrEmpty(value))
            {
                return value;
            }

            if (suffixMode == IdentifierSuffix.None)
            {
                value = LocalizationHelper.Translate(templateDefault);
            }
            else if (suffixMode == IdentifierSuffix.FromRfidTag)
            {
                // return empty id.
                return null;
            }

            // default of currently selected method if nothing is defined by template (=empty)
            if (string.IsNullOrEmpty(value))
            {
                // Suffix modes other than None and FromRfidTag reach this point with an empty
                // value, so they go straight to the method default.
                value = LocalizationHelper.Translate(methodDefault);
            }

            if (suffixMode == IdentifierSuffix.Counter)
            {
                string counterAsString = counter.ToString(CultureInfo.InvariantCulture);

                if (!String.IsNullOrEmpty(value))
                {
                    // ensure that value + " " + counterAsString is not longer than allowed
                    return value.Substring(0, Math.Min(checked(31 - counterAsString.Length), value.Length)) + " " + counterAsString;
                }
                else
                {
                    return counterAsString;
                }
            }
            else
            {
                return value;
            } 
        }

        /// <summary>
        /// Validates the value of ResultIdentifiers, method independent.
        /// Method specific behavior is checked with ResultIdentifierWithDefaultsAndRestrictions.
        /// </summary>
        public static void ValidateResultIdValue(int id, int count, IdentifierSuffix suffixMode, string value)
        {
            // An identifier numbered above the active count accepts only an empty value. A Counter
            // identifier is filled automatically, so it also accepts only an empty value.
            if (id > count)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Value of inactive id cannot be set!");
                }
            }
            else if (suffixMode == IdentifierSuffix.Counter)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Automatic id cannot be manually changed!");
                }
            }
            else
            {
                // Every other case goes to ValidationHelper, and any non-empty message it returns
                // becomes the ArgumentOutOfRangeException text.
                string errorMessage = ValidationHelper.ValidateIdentifierValue(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }
            }
        }
	}
}
