using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Calculates concentrations of solution, target concentration and the corresponding precisions.
    /// </summary>
    internal class ConcentrationCalculator : IConcentrationCalculator
    {
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ISubstanceCalculator _substanceCalculator;

        public ConcentrationCalculator(ILoadcellSettings loadcellSettings, ISubstanceCalculator substanceCalculator)
        {
            _loadcellSettings = loadcellSettings;
            _substanceCalculator = substanceCalculator;
        }

        /// <summary>
        /// Calculates the <paramref name="concentrationUnit"/> concentration.
        /// Result will be rounded to the expected precision.
        /// </summary>
        /// <param name="concentrationUnit">Concentration unit of the value to be calculated</param>
        /// <param name="weight">Weight of the substance in kilogram or gram.</param>
        /// <param name="weightUnit">Unit of the <paramref name="weight"/>.</param>
        /// <param name="flaskVolume">Volume of the flaks in milliliter.</param>
        /// <param name="molarMass">Molar mass of the substance (only gram/mol is supported).</param>
        /// <param name="purity">Purity of the substance in percent (100 = 100%).</param>
        /// <returns>
        /// Calculated concentration.
        /// Normalized with <paramref name="concentrationUnit"/>.
        /// </returns>
        public decimal CalculateConcentrationInAmountOfSubstance(ConcentrationUnit concentrationUnit, decimal weight, WeightUnit weightUnit, int flaskVolume, decimal molarMass, decimal purity)
        {
            if (concentrationUnit != ConcentrationUnit.MillimolPerLiter && concentrationUnit != ConcentrationUnit.MolPerLiter)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not allowed.", concentrationUnit));
            }

            var amountOfSubstance = _substanceCalculator.CalculateAmountOfSubstance(weight, weightUnit, molarMass, purity);

            var concentrationUnitFactor = GetConcentrationUnitFactor(concentrationUnit);
            // Units per gram of substance are scaled by the unit factor, then divided by the
            // volume in milliliters. Example: 0.5 mmol in a 100 ml flask for MolPerLiter gives
            // 0.0005 mol × 1000 / 100 = 0.005 mol/l.
            var concentration = amountOfSubstance * concentrationUnitFactor / flaskVolume;
            // The precision depends on flask volume and molar mass because both enlarge or shrink
            // the digits the balance reading carries into the result.
            var precision = GetPrecisionForConcentrationInAmountOfSubstance(concentrationUnit, flaskVolume, molarMass);

            // Rounding happens last, so intermediate values keep full decimal precision.
            var roundedConcentration = concentration.RoundAndAddUnwantedTrailingZeros(precision);

            return roundedConcentration;
        }

        /// <summary>
        /// Calculates the <see cref="ConcentrationUnit.Percent"/> concentration.
        /// Result will be rounded to the expected precision.
        /// </summary>
        /// <param name="weight">Weight of the substance in kilogram or gram.</param>
        /// <param name="weightUnit">Unit of the <paramref name="weight"/>.</param>
        /// <param name="referenceWeight">Reference weight (e.g. total weight of all a reaction components).</param>
        /// <param name="purity">Purity of the substance in percent (100 = 100%).</param>
        /// <returns>
        /// Calculated concentration in percent.
        /// </returns>
        public decimal CalculateConcentrationInPercent(decimal weight, WeightUnit weightUnit, Weight referenceWeight, decimal purity)
        {
            ParameterHelper.ThrowIfNull(referenceWeight, "referenceWeight");

            var purityFactor = GetPurityFactor(purity);

            var weightInGram = GetWeightInGram(weight, weightUnit);

            var concentrationUnitFactor = GetConcentrationUnitFactor(ConcentrationUnit.Percent);
            // The reference weight may be given in any unit, so it is converted before it becomes
            // the divisor. A zero reference weight makes this division throw.
            var referenceWeightInGram = CalculateReferenceWeightInGram(referenceWeight);

            // Purity scales the active share of the weighed amount. Example: 2 g at 50 % purity in
            // 40 g reference gives 0.5 × 2 × 100 / 40 = 2.5 %.
            var concentration =
                purityFactor *
                weightInGram *
                concentrationUnitFactor /
                referenceWeightInGram;

            var precision = GetPrecisionForConcentrationInPercent(referenceWeight);

            var roundedConcentration = concentration.RoundAndAddUnwantedTrailingZeros(precision);

            return roundedConcentration;
        }

        /// <summary>
        /// Calculates the <paramref name="concentrationUnit"/> concentration.
        /// Result will be rounded to the expected precision.
        /// </summary>
        /// <param name="concentrationUnit">Concentration unit of the value to be calculated</param>
        /// <param name="weight">Weight of the substance in kilogram or gram.</param>
        /// <param name="weightUnit">Unit of the <paramref name="weight"/>.</param>
        /// <param name="flaskVolume">Volume of the flaks in milliliter.</param>
        /// <param name="purity">Purity of the substance in percent (100 = 100%).</param>
        /// <returns>
        /// Calculated concentration.
        /// Normalized with <paramref name="concentrationUnit"/>.
        /// </returns>
        public decimal CalculateConcentrationInWeight(ConcentrationUnit concentrationUnit, decimal weight, WeightUnit weightUnit, int flaskVolume, decimal purity)
        {
            if (concentrationUnit != ConcentrationUnit.MicrogramPerMilliliter
                && concentrationUnit != ConcentrationUnit.MilligramPerMilliliter
                && concentrationUnit != ConcentrationUnit.GramPerMilliliter
                && concentrationUnit != ConcentrationUnit.GramPerLiter
                && concentrationUnit != ConcentrationUnit.MilligramPerLiter)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not allowed.", concentrationUnit));
            }

            var purityFactor = GetPurityFactor(purity);

            var weightInGram = GetWeightInGram(weight, weightUnit);

            var concentrationUnitFactor = GetConcentrationUnitFactor(concentrationUnit);

            // The weight in grams is divided by milliliters, so the unit factor alone must bring
            // the result to the target unit. Example: 5 mg in 50 ml as mg/l gives 0.005 × 1000000
            // / 50 = 100.
            var concentration =
                purityFactor *
                weightInGram *
                concentrationUnitFactor /
                flaskVolume;

            var precision = GetPrecisionForConcentrationInWeight(concentrationUnit, flaskVolume);

            var roundedConcentration = concentration.RoundAndAddUnwantedTrailingZeros(precision);

            return roundedConcentration;
        }
        #region Helper

        private static decimal GetPurityFactor(decimal purity)
        {
            // Converts a percentage to a fraction, so 100 becomes 1.0 and 99.5 becomes 0.995.
            var purityFactor = purity * 0.01m;
            return purityFactor;
        }

        /// <summary>
        /// Returns the factor to convert the weight in grams to the concentration in <paramref name="concentrationUnit"/>.
        /// </summary>
        private static decimal GetConcentrationUnitFactor(ConcentrationUnit concentrationUnit)
        {
            // Every factor assumes the numerator in grams (or mol) and the denominator in
            // milliliters, so per-liter units carry an extra 1000.
            switch (concentrationUnit)
            {
                case ConcentrationUnit.MolPerLiter:
                case ConcentrationUnit.MilligramPerMilliliter:
                case ConcentrationUnit.GramPerLiter:
                    return 1000;
                case ConcentrationUnit.GramPerMilliliter:
                    return 1;
                case ConcentrationUnit.MillimolPerLiter:
                case ConcentrationUnit.MicrogramPerMilliliter:
                case ConcentrationUnit.MilligramPerLiter:
                    return 1000000;
                case ConcentrationUnit.Percent:
                    return 100;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not supported.", concentrationUnit));
            }
        }

        /// <summary>
        /// Helper function to convert <paramref name="weight"/> in <paramref name="weightUnit"/> to gram.
        /// </summary>
        private static decimal GetWeightInGram(decimal weight, WeightUnit weightUnit)
        {
            // When the conversion yields null, the weight is used unchanged, as though it were
            // already in grams.
            var weightInGram = weightUnit.ConvertTo(WeightUnit.Gram, weight) ?? weight;
            return weightInGram;
        }

        /// <summary>
        /// Calculates the number of required precision digits if concentration is calculated in amount of substance.
        /// </summary>
        /// <param name="concentrationUnit">Concentration unit of the result.</param>
        /// <param name="flaskVolume">Volume of the flaks in milliliter.</param>
        /// <param name="molarMass">Molar mass of the substance (only gram/mol is supported).</param>
        /// <returns>Number of valid precision digits.</returns>
        public int GetPrecisionForConcentrationInAmountOfSubstance(ConcentrationUnit concentrationUnit, int flaskVolume, decimal molarMass)
        {
            // Checked arithmetic makes an overflow of the digit count throw instead of wrapping.
            // Zero or negative molar mass or volume gives a non-finite logarithm, so the integer
            // cast does not produce a meaningful count.
            checked
            {
                // balance precision always refers to gramms
                var potency = _loadcellSettings.BalancePrecision + (int)Math.Ceiling(Math.Log10((double)molarMass)) + (int)Math.Ceiling(Math.Log10(flaskVolume));
                var concentrationPotency = GetPrecisionCorrectedByConcentrationUnitFactor(concentrationUnit, potency);

                return concentrationPotency;
            }
        }

        /// <summary>
        /// Calculates the number of required precision digits if concentration is calculated in percent.
        /// </summary>
        /// <param name="referenceWeight">Reference weight (e.g. total weight of all a reaction components).</param>
        /// <returns>Number of valid precision digits.</returns>
        public int GetPrecisionForConcentrationInPercent(Weight referenceWeight)
        {
            ParameterHelper.ThrowIfNull(referenceWeight, "referenceWeight");

            var referenceWeightInGram = CalculateReferenceWeightInGram(referenceWeight);

            checked
            {
                // A reference weight below 1 g has a negative logarithm, which lowers the digit
                // count.
                var potency = _loadcellSettings.BalancePrecision + (int)Math.Ceiling(Math.Log10((double)referenceWeightInGram));
                var concentrationPotency = GetPrecisionCorrectedByConcentrationUnitFactor(ConcentrationUnit.Percent, potency);

                return concentrationPotency;
            }
        }

        /// <summary>
        /// Calculates the number of required precision digits if concentration is calculated in weight
        /// (e.g. mg/ml).
        /// </summary>
        /// <param name="concentrationUnit">Concentration unit of the result.</param>
        /// <param name="flaskVolume">Volume of the flaks in milliliter.</param>
        /// <returns>Number of valid precision digits.</returns>
        public int GetPrecisionForConcentrationInWeight(ConcentrationUnit concentrationUnit, int flaskVolume)
        {
            checked
            {
                // balance precision always refers to gramms
                var potency = _loadcellSettings.BalancePrecision + (int)Math.Ceiling(Math.Log10(flaskVolume));
                var concentrationPotency = GetPrecisionCorrectedByConcentrationUnitFactor(concentrationUnit, potency);

                return concentrationPotency;
            }
        }

        /// <summary>
        /// Calculates the number of required precision digits independently of the concentration unit.
        /// </summary>
        /// <param name="concentrationUnit">Concentration unit of the result.</param>
        /// <param name="precisionWithoutFactorCorrection">
        /// Precision based on the necessary value relations e.g. balance precision, partner weight...
        /// </param>
        /// <returns>Number of valid precision digits.</returns>
        private static int GetPrecisionCorrectedByConcentrationUnitFactor(ConcentrationUnit concentrationUnit, int precisionWithoutFactorCorrection)
        {
            var concentrationUnitFactor = GetConcentrationUnitFactor(concentrationUnit);

            checked
            {
                // Subtracts the order of magnitude of the unit factor, since multiplying by it
                // shifts the result that many places. Example: Percent (100) removes 2 digits, and
                // MillimolPerLiter removes 6.
                var concentrationUnitCorrection = (int)Math.Ceiling(Math.Log10((double)concentrationUnitFactor));
                var precisionWithFactorCorrection = precisionWithoutFactorCorrection - concentrationUnitCorrection;

                return precisionWithFactorCorrection;
            }
        }

        private static decimal CalculateReferenceWeightInGram(Weight referenceWeight)
        {
            var referenceWeightInGram = referenceWeight.Unit.ConvertTo(WeightUnit.Gram, referenceWeight.Value) ?? referenceWeight.Value;
            return referenceWeightInGram;
        }

        /// <inheritdoc/>
        public bool IsConcentrationWithinTolerance(decimal targetConcentration, decimal tolerance, decimal actualConcentration)
        {
            // The tolerance is relative, in percent of the target. Example: a target of 10 with
            // tolerance 5 accepts 9.5 to 10.5 inclusive. A negative target gives a lower bound
            // above the upper one, so the check always fails.
            var concentrationTolerance = targetConcentration / 100 * tolerance;
            var lowerTolerance = targetConcentration - concentrationTolerance;
            var upperTolerance = targetConcentration + concentrationTolerance;
            if (actualConcentration >= lowerTolerance &&
                actualConcentration <= upperTolerance)
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <inheritdoc/>
        public ValueWithPrecision CalculateConcentrationOfSolution(DosingConcentrationUnit concentrationUnit, ValueWithPrecision purity, Weight soluteWeight, Weight solventWeight)
        {
            var soluteWeightInGram = soluteWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            var solventWeightInGram = solventWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            // When either weight cannot be converted to grams, the result is null instead of an
            // exception.
            if (soluteWeightInGram == null || solventWeightInGram == null)
            {
                return null;
            }

            var totalWeight = soluteWeightInGram.Value + solventWeightInGram.Value;
            // A zero total would divide by zero, so the result is null.
            if (totalWeight == 0)
            {
                return null;
            }

            var concentrationUnitFactor = GetConcentrationUnitFactor(concentrationUnit);
            // A missing purity counts as 100 %, which leaves the concentration unscaled.
            decimal purityOrDefault = purity != null ? purity.Value : 100;
            // This is a mass fraction of solute over solute plus solvent. Example: 1 g in 9 g, as
            // mg/g, gives 1000 × 0.1 × 1 = 100.
            var concentration =
                (decimal)concentrationUnitFactor *
                (soluteWeightInGram.Value / totalWeight) *
                (purityOrDefault / 100);

            var significantDigits = GetSignificantDigitsForActualConcentration(soluteWeightInGram, solventWeightInGram);
            var result = GetConcentrationWithPrecision(significantDigits, concentration);

            return result;
        }

        /// <inheritdoc/>
        public ValueWithPrecision CalculateConcentrationOfDilutedStockSolution(ValueWithPrecision stockSolutionConcentration, Weight soluteWeight, Weight solventWeight)
        {
            var soluteWeightInGram = soluteWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            var solventWeightInGram = solventWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            if (soluteWeightInGram == null || solventWeightInGram == null || stockSolutionConcentration == null)
            {
                return null;
            }

            var totalWeight = soluteWeightInGram.Value + solventWeightInGram.Value;
            if (totalWeight == 0)
            {
                return null;
            }

            // Dilutes the stock concentration by the mass fraction and keeps the stock unit.
            // Example: a stock of 200 with 1 g stock in 3 g solvent gives 50.
            var concentration = soluteWeightInGram.Value / totalWeight * stockSolutionConcentration.Value;
            var significantDigits = GetSignificantDigitsForActualConcentration(soluteWeightInGram, solventWeightInGram);
            var result = GetConcentrationWithPrecision(significantDigits, concentration);

            return result;
        }

        private static ValueWithPrecision GetConcentrationWithPrecision(int significantDigits, decimal concentration)
        {
            // Zero has no logarithm, so it is treated as magnitude 10^0.
            var potency = (double)Math.Abs(concentration) != 0 ? (int)Math.Floor(Math.Log10((double)Math.Abs(concentration))) : 0;

            // Converts significant digits to decimal places. Example: 3 significant digits on 12.3
            // (potency 1) gives precision 1, and on 0.0456 (potency -2) gives precision 4.
            var precision = significantDigits - (potency + 1);
            var result = ValueWithPrecision.Create(concentration, precision);
            return result;
        }

        /// <inheritdoc/>
        public ValueWithPrecision CalculateVolumetricConcentrationOfSolution(DosingVolumetricConcentrationUnit volumetricConcentrationUnit, ValueWithPrecision concentrationInGramPerGram, int significantDigits, ValueWithPrecision densityOfSolution, ValueWithPrecision molarMass)
        {
            var factor = GetGramPerGramToVolumetricConcentrationFactor(volumetricConcentrationUnit, densityOfSolution, molarMass);
            var volumetricConcentration = concentrationInGramPerGram.Value * factor;
            var result = GetConcentrationWithPrecision(significantDigits, volumetricConcentration);

            return result;
        }

        /// <inheritdoc/>
        public ValueWithPrecision CalculateGramPerGramFromVolumetricConcentration(DosingVolumetricConcentrationUnit volumetricConcentrationUnit, ValueWithPrecision volumetricConcentration, ValueWithPrecision densityOfSolution, ValueWithPrecision molarMass)
        {
            var factor = GetGramPerGramToVolumetricConcentrationFactor(volumetricConcentrationUnit, densityOfSolution, molarMass);
            // This inverts the forward conversion factor. The result carries no precision, unlike
            // the forward direction.
            var gramPerGramInPercent = volumetricConcentration.Value / factor;

            var result = ValueWithPrecision.Create(gramPerGramInPercent);
            return result;
        }

        private static decimal GetGramPerGramToVolumetricConcentrationFactor(DosingVolumetricConcentrationUnit volumetricConcentrationUnit, ValueWithPrecision densityOfSolution, ValueWithPrecision molarMass)
        {
            switch (volumetricConcentrationUnit)
            {
                case DosingVolumetricConcentrationUnit.GramPerMilliliter:
                    return 1m * densityOfSolution.Value;
                case DosingVolumetricConcentrationUnit.MilligramPerMilliliter:
                case DosingVolumetricConcentrationUnit.GramPerLiter:
                    return 1000m * densityOfSolution.Value;
                case DosingVolumetricConcentrationUnit.MicrogramPerMilliliter:
                    return 1000000m * densityOfSolution.Value;
                case DosingVolumetricConcentrationUnit.MolPerLiter:
                    // Molar units additionally divide by the molar mass in g/mol, so its value
                    // must be nonzero.
                    return 1000m * densityOfSolution.Value / molarMass.Value;
                case DosingVolumetricConcentrationUnit.MillimolPerLiter:
                    return 1000000m * densityOfSolution.Value / molarMass.Value;
                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Volumetric concentration unit {0} is not supported.", volumetricConcentrationUnit) ;
                    throw new ArgumentOutOfRangeException(message);
            }
        }

        /// <inheritdoc />
        public int GetSignificantDigitsForActualConcentration(Weight weight1, Weight weight2)
        {
            var weight1SignificantDigits = GetSignificantDigits(weight1);
            var weight2SignificantDigits = GetSignificantDigits(weight2);

            // The less precise of the two weights limits the result.
            var significantDigits = Math.Min(weight1SignificantDigits, weight2SignificantDigits);
            return significantDigits;
        }

        private static int GetSignificantDigits(Weight weight)
        {
            Weight weightInGram = weight;
            if (weight.Unit != WeightUnit.Gram)
            {
                weightInGram = weight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            }

            var factor = (double)Math.Abs(weightInGram.Value);
            // Significant digits are integer digits plus decimal places. Example: 12.34 g with
            // precision 2 gives 2 + 2 = 4. A value of zero counts as 1 digit.
            var significantDigits = factor < double.Epsilon ? 1 : (int)Math.Abs(Math.Floor(Math.Log10(factor)) + 1 + weightInGram.Precision);
            return significantDigits;
        }

        private static int GetConcentrationUnitFactor(DosingConcentrationUnit concentrationUnit)
        {
            switch (concentrationUnit)
            {
                case DosingConcentrationUnit.GramPerGram:
                    return 1;
                case DosingConcentrationUnit.MilligramPerGram:
                    return 1000;
                case DosingConcentrationUnit.MicrogramPerGram:
                case DosingConcentrationUnit.PartsPerMillion:
                    return 1000000;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not supported.", concentrationUnit));
            }
        }
    }
}
