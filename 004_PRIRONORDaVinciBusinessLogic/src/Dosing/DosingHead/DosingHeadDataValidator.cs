/*
 * Checks user-entered dosing head values and returns the string produced by the shared
 * ValidationHelper checks, with null returned directly when an optional value is absent. Text
 * fields share one two-step check of length and then encoding. Numeric fields pass fixed bounds
 * per field; the Xpr quantity checks have upper bounds, while the Xpe ones only require a positive
 * decimal. The expiry date and the uint dosing limit get extra preparation before the helper is
 * called.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// <seealso cref="IDosingHeadDataValidator"/>
	/// </summary>
    public class DosingHeadDataValidator : IDosingHeadDataValidator
    {
        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateSubstanceName"/>
		/// </summary>
        public string ValidateSubstanceName(string substanceName)
        {
            return ValidateText(substanceName, 20);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateLotId"/>
		/// </summary>
        public string ValidateLotId(string lotId)
        {
            return ValidateText(lotId, 15);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateIdLabel"/>
		/// </summary>
        public string ValidateIdLabel(string label)
        {
            return ValidateText(label, 10);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateIdValue"/>
		/// </summary>
        public string ValidateIdValue(string value)
        {
            return ValidateText(value, 15);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateMolarMass"/>
		/// </summary>
        public string ValidateMolarMass(string molarMass)
        {
            // Molar mass is checked between 1 and 10000; the purity, density and Xpr quantity
            // checks below follow the same pattern with their own bounds.
            return ValidationHelper.ValidateDecimalValue(molarMass, 1, 10000, 5);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidatePurity"/>
		/// </summary>
        public string ValidatePurity(string purity)
        {
            return ValidationHelper.ValidateDecimalValue(purity, 0.001m, 100, 3);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateDensity"/>
		/// </summary>
        public string ValidateDensity(string density)
        {
            return ValidationHelper.ValidateDecimalValue(density, 0.01m, 10, 6);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateRemainingPowderQuantityXpr"/>
		/// </summary>
        public string ValidateRemainingPowderQuantityXpr(string quantity)
        {
            return ValidationHelper.ValidateDecimalValue(quantity, 0.01m, 999999, 2);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateRemainingLiquidQuantityXpr"/>
		/// </summary>
        public string ValidateRemainingLiquidQuantityXpr(string quantity)
        {
            return ValidationHelper.ValidateDecimalValue(quantity, 0.01m, 9999, 2);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateRemainingPowderQuantityXpe"/>
		/// </summary>
        public string ValidateRemainingPowderQuantityXpe(string quantity)
        {
            return ValidationHelper.ValidateMandatoryPositiveDecimalValue(quantity);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateRemainingLiquidQuantityXpe"/>
		/// </summary>
        public string ValidateRemainingLiquidQuantityXpe(string quantity)
        {
            return ValidationHelper.ValidateMandatoryPositiveDecimalValue(quantity);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateDosingLimit(string, int)"/>
		/// </summary>
        public string ValidateDosingLimit(string limit, int minValue)
        {
            // The caller supplies the lower bound, while the upper bound of 50000 is fixed; the
            // Quantos variant below instead uses fixed bounds of 1 and 999.
            return ValidationHelper.ValidateIntegerValue(limit, minValue, 50000);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateQuantosDosingLimit"/>
		/// </summary>
        public string ValidateQuantosDosingLimit(string limit)
        {
            return ValidationHelper.ValidateIntegerValue(limit, 1, 999);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidatePumpPressure"/>
		/// </summary>
        public string ValidatePumpPressure(string pressure)
        {
            // Unlike the other decimal checks, pump pressure uses the mandatory variant, with the
            // narrow bounds 0.3 and 0.5.
            return ValidationHelper.ValidateMandatoryDecimalValue(pressure, 0.3m, 0.5m, 1);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateExpiryDate"/>
		/// </summary>
        public string ValidateExpiryDate(DateTime? expiryDate)
        {
            // A missing expiry date returns null at once, without comparing against today.
            if (!expiryDate.HasValue)
            {
                return null;
            }

            // Both the entered date and today are given the same Unspecified kind before
            // ValidateDateTimeValue compares them, so a Utc or Local kind on either side cannot
            // make the two values differ in kind.
            DateTime actualDateTime = expiryDate.Value.WithDateTimeKind(DateTimeKind.Unspecified);
            DateTime today = BlUtilities.DateTime.Today.WithDateTimeKind(DateTimeKind.Unspecified);
            return ValidationHelper.ValidateDateTimeValue(actualDateTime, today);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadDataValidator.ValidateDosingLimit(Nullable{uint},uint)"/>
		/// </summary>
        public string ValidateDosingLimit(uint? dosingLimit, uint numberOfDosages)
        {
            // A null or zero limit returns null without any range check.
            if (!dosingLimit.HasValue || (dosingLimit < 1))
            {
                return null;
            }

            // The new dosing limit must be higher than the number of dosages made.
            return checked(ValidationHelper.ValidateIntegerValue((int)dosingLimit.Value, (int)numberOfDosages + 1, 50000));
        }

        /// <summary>
        /// The length check runs first, allowing 0 up to maxTextLength characters; only when it
        /// yields null or empty is the Windows-1252 encoding check run, so a too-long text returns
        /// the length result and never reaches the encoding check.
        /// </summary>
        private static string ValidateText(string text, int maxTextLength)
        {
            string value = ValidationHelper.ValidateTextLength(text, 0, maxTextLength);
            if (string.IsNullOrEmpty(value))
            {
                value = ValidationHelper.ValidateEncoding1252Text(text);
            }

            return value;
        }
    }
}
