/*
 * Checks before a run whether the dosing head can serve a powder dosing test. It collects every
 * problem found instead of stopping at the first: too little substance for all dosing steps, fewer
 * remaining doses than steps, or a substance past its expiry date. The current date comes from the
 * injected IDateTimeAccess.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;

    public class PowderDosingTestDataValidator : IPowderDosingTestDataValidator
    {
        private readonly IDateTimeAccess _dateTimeAccess;

        public PowderDosingTestDataValidator(IDateTimeAccess dateTimeAccess)
        {
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public IEnumerable<PowderDosingTestDataValidationError> ValidatePowderDosingTestHeadData(PowderDosingTest powderDosingTest)
        {
            ParameterHelper.ThrowIfNull(powderDosingTest, "powderDosingTest");

            List<PowderDosingTestDataValidationError> validationErrors = new List<PowderDosingTestDataValidationError>();
            ValidateRemainingQuantity(powderDosingTest, validationErrors);
            ValidateDosingLimit(powderDosingTest, validationErrors);
            ValidateExpiryDate(powderDosingTest, _dateTimeAccess, validationErrors);

            return validationErrors;
        }

        private static void ValidateRemainingQuantity(PowderDosingTest powderDosingTest, IList<PowderDosingTestDataValidationError> validationErrors)
        {
            // The value is expressed in the target weight's unit, e.g. 500 mg with a target in
            // grams gives 0.5.
            decimal? remainingQuantityInGram = WeightUnit.Milligram.ConvertTo(powderDosingTest.TargetWeight.Unit, powderDosingTest.RemainingQuantityInMilligram);
            Weight totalTargetWeight = GetPowderDosingTestTotalTargetWeight(powderDosingTest);
            // For example, 11 steps × 0.05 g = 0.55 g exceeds 0.5 g and adds the error. A null
            // converted quantity compares false and adds none.
            if (totalTargetWeight.Value > remainingQuantityInGram)
            {
                validationErrors.Add(PowderDosingTestDataValidationError.InsufficientSubstanceQuantity);
            }
        }

        private static void ValidateDosingLimit(PowderDosingTest powderDosingTest, IList<PowderDosingTestDataValidationError> validationErrors)
        {
            // The step count includes the initialization step, so 10 remaining doses with 11 steps
            // is insufficient.
            if (powderDosingTest.RemainingDoses < powderDosingTest.NumberOfDosingSteps)
            {
                validationErrors.Add(PowderDosingTestDataValidationError.InsufficientDosingLimit);
            }
        }

        private static void ValidateExpiryDate(PowderDosingTest powderDosingTest, IDateTimeAccess dateTimeAccess, IList<PowderDosingTestDataValidationError> validationErrors)
        {
            // DateTime.MinValue counts as no expiry date. Only dates are compared, so a substance
            // expiring today still passes.
            if (powderDosingTest.DosingHeadExpiryDate > DateTime.MinValue && powderDosingTest.DosingHeadExpiryDate.Date < dateTimeAccess.Now.Date)
            {
                validationErrors.Add(PowderDosingTestDataValidationError.SubstanceExpired);
            }
        }

        private static Weight GetPowderDosingTestTotalTargetWeight(PowderDosingTest powderDosingTest)
        {
            // Multiplies the single target by the step count, the initialization step included.
            Weight totalTargetWeight = Weight.Create(powderDosingTest.NumberOfDosingSteps * powderDosingTest.TargetWeight.Value, powderDosingTest.TargetWeight.Unit);
            return totalTargetWeight;
        }
    }
}
