using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    public static class TestWeightValidation
    {
        /// <summary>
        /// Checks if all the weight classes of the individual test weights meet the target weight class
        /// </summary>
        public static bool IsCombinedWeightClassValid(WeightClass weightClass, IEnumerable<IIndividualTestWeight> individualTestWeights)
        {
            // Each individual weight's class must be equal to or better than the target class.
            return individualTestWeights.All(w => w.WeightClass.IsEqualOrBetterThan(weightClass));
        }

        /// <summary>
        /// Checks if all the weight classes of the combined test weight meet the target weight class
        /// </summary>
        public static bool IsCombinedWeightClassValid(WeightClass weightClass, IEnumerable<ICombinedTestWeight> combinedTestWeights)
        {
            // The receiver is reversed here: the target class must be equal to or better than each
            // combined weight's class.
            return combinedTestWeights.All(w => weightClass.IsEqualOrBetterThan(w.WeightClass));
        }

        /// <summary>
        /// Checks that every id names one of the test weights (by its <see cref="ITestWeight.WeightId"/>).
        /// </summary>
        public static bool IsTestWeightIdsValid(this IEnumerable<ITestWeight> testWeights, IEnumerable<string> testWeightIds)
        {
            var knownIds = new HashSet<string>(testWeights.Select(w => w.WeightId).Where(id => id != null));
            return testWeightIds.All(knownIds.Contains);
        }

        public static bool IsNameValid(this ITestWeight testWeight)
        {
            return !string.IsNullOrEmpty(testWeight.Name);
        }

        public static bool IsWeightClassValid(this ICombinedTestWeight combinedTestWeight)
        {
            // Every part must be equal to or better than the class claimed by the combination.
            return combinedTestWeight.IndividualTestWeights.All(w => w.WeightClass.IsEqualOrBetterThan(combinedTestWeight.WeightClass));
        }

        /// <summary>
        /// Checks if the combination is either 2 or 3 Elements
        /// </summary>
        public static bool IsRelationCountValid(this ICombinedTestWeight combinedTestWeight)
        {
            // Range(2, 2) yields 2 and 3, so only combinations of two or three weights pass; an
            // empty combination fails.
            return Enumerable.Range(2, 2).Contains(combinedTestWeight.IndividualTestWeights.Count());
        }

        /// <summary>
        /// Validates the name of a test weight by checking if the name has more than 22 characters
        /// or if the test weight name is already used by an existing test weight.
        /// </summary>
        /// <param name="testWeight">The test weight to check the name for. Can be null if the test weight does not already exist.</param>
        /// <param name="name">The name to check</param>
        /// <param name="existingTestWeights">A list of existing test weights</param>
        /// <returns>Returns null if validation succeeds or the error message</returns>
        public static string ValidateTestWeightName(ITestWeight testWeight, string name, IEnumerable<ITestWeight> existingTestWeights)
        {
            // Boundary spaces are checked first; the length check runs only if that passes, so at
            // most one message is returned.
            var errorMessage = ValidationHelper.ValidateBoundarySpaces(name) ?? ValidationHelper.ValidateTextLength(name, minTextLength: 1, maxTextLength: 22);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            // Names are compared after translation, so two raw strings that translate to the same
            // text count as duplicates. The weight being edited is excluded by reference so it
            // does not clash with itself.
            if (existingTestWeights.Any(weight => LocalizationHelper.Translate(weight.Name) == LocalizationHelper.Translate(name)
                && testWeight != weight))
            {
                return ValidationHelper.HasToBeUniqueMessage;
            }

            return null;
        }

        /// <summary>
        /// Validates the calibration date of a test weight by checking if the date is after or equal to the current day
        /// </summary>
        /// <returns>true if valid</returns>
        public static bool IsCalibrationDateValid(this ITestWeight testWeight, bool isCalibrationDateRequired)
        {
            // A combined weight is valid only if every part is valid; its own date is not checked.
            var combinedTestWeight = testWeight as ICombinedTestWeight;
            if (combinedTestWeight != null)
            {
                return combinedTestWeight.IndividualTestWeights.All(w => isCalibrationDateRequired ? IsCalibrationDateValidAndRequired(w) : IsCalibrationDateValid(w));
            }

            var individualTestWeight = testWeight as IIndividualTestWeight;
            if (individualTestWeight != null)
            {
                return isCalibrationDateRequired ? IsCalibrationDateValidAndRequired(individualTestWeight) : IsCalibrationDateValid(individualTestWeight);
            }

            // Types that are neither combined nor individual always pass.
            return true;
        }

        public static bool IsNominalWeightEqual(this ITestWeight requiredWeight, decimal? weightToCheck, WeightUnit? weightUnitToCheck)
        {
            if (requiredWeight == null)
            {
                return false;
            }
            // A missing value or unit can never match.
            if (weightToCheck == null || weightUnitToCheck == null)
            {
                return false;
            }
            // The required weight is converted into the unit being checked; a null result means
            // the conversion failed and counts as unequal.
            var convertedRequiredWeight = requiredWeight.NominalWeightUnit.ConvertTo(weightUnitToCheck.Value, requiredWeight.NominalWeight, true);
            // Exact decimal equality with no tolerance, so a rounding difference in the conversion
            // makes it unequal.
            return convertedRequiredWeight != null && convertedRequiredWeight == weightToCheck.Value;
        }

        /// <summary>
        /// Current day at <c>00:00:00</c>
        /// </summary>
        private static DateTime CurrentDay
        {
            get
            {
                var now = BlUtilities.DateTime.Now;
                // The time of day is dropped so a weight due today is still valid all day.
                return new DateTime(now.Year, now.Month, now.Day);
            }
        }

        /// <summary>
        /// Checks calibration date from given test weight
        /// </summary>
        /// <param name="individualTestWeight">Test weight</param>
        /// <returns>True if test weight has no date or a date that is not expired</returns>
        private static bool IsCalibrationDateValid(IIndividualTestWeight individualTestWeight)
        {
            if (individualTestWeight.NextCalibrationDate == null)
            {
                return true;
            }
            // A weight without a next calibration date passes here.
            return individualTestWeight.NextCalibrationDate >= CurrentDay;
        }

        /// <summary>
        /// Checks calibration date from given test weight
        /// </summary>
        /// <param name="individualTestWeight">Test weight</param>
        /// <returns>True if test weight has defined date that is not expired</returns>
        private static bool IsCalibrationDateValidAndRequired(IIndividualTestWeight individualTestWeight)
        {
            // When a date is required, a missing date fails.
            if (individualTestWeight.NextCalibrationDate == null)
            {
                return false;
            }
            return individualTestWeight.NextCalibrationDate >= CurrentDay;
        }
    }
}
