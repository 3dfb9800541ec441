namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    using System;
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Class providing calculations to calculate the target weight from concentrations.
    /// </summary>
    internal class TargetWeightCalculator: ITargetWeightCalculator
    {
        /// <summary>
        /// Calculates the target weight from target concentration (regarding amount of substance).
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="flaskVolume">The target flask volume.</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <param name="purity">The source purity in percent.</param>
        /// <param name="targetWeightUnit">The target weight unit.</param>
        /// <returns>The calculated target weight.</returns>
        public Weight CalculateTargetWeightFromConcentrationInAmountOfSubstance(
            decimal targetConcentration,
            ConcentrationUnit concentrationUnit,
            int flaskVolume,
            decimal molarMass,
            decimal purity,
            WeightUnit targetWeightUnit)
        {
            decimal dividend;

            switch (concentrationUnit)
            {
                case ConcentrationUnit.MolPerLiter:
                    dividend = 1;
                    break;

                case ConcentrationUnit.MillimolPerLiter:
                    dividend = 1000;
                    break;

                default:
                    // Only molar units are valid here; mass-based units belong to the weight-based
                    // overload.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not allowed.", concentrationUnit));
            }

            // Result is in gram: concentration in mol/L (or mmol/L via the 1000 dividend) times
            // flask volume, divided by 1000, gives moles; times molar mass gives grams. The
            // 100/purity factor scales up for an impure source, e.g. 0.1 mol/L, 100, molar mass
            // 58.44, purity 98 gives 0.5844 * 100/98 = 0.5963 g. A purity of zero throws
            // DivideByZeroException.
            decimal targetWeight = ((targetConcentration * flaskVolume * molarMass) / (1000 * dividend)) * (100 / purity);
            Weight targetWeightInGram = GetTargetWeightInTargetWeightUnit(targetWeightUnit, targetWeight);
            return targetWeightInGram;
        }

        /// <summary>
        /// Calculates the target weight from target concentration relating to another weight in percent.
        /// </summary>
        /// <param name="targetConcentration">The target concentration in percent.</param>
        /// <param name="referenceWeight">The weight the target concentration refers to.</param>
        /// <param name="purity">The source purity in percent.</param>
        /// <param name="targetWeightUnit">The target weight unit.</param>
        /// <returns>The calculated target weight.</returns>
        public Weight CalculateTargetWeightFromConcentrationInPercent(decimal targetConcentration, Weight referenceWeight, decimal purity, WeightUnit targetWeightUnit)
        {
            // If the conversion returns null the raw value is used as it is, which is only correct
            // when the reference weight is already in gram.
            decimal referenceWeightInGram = referenceWeight.Unit.ConvertTo(WeightUnit.Gram, referenceWeight.Value, false) ?? referenceWeight.Value;
            // The percentage is relative to the reference weight in gram, then raised by the
            // purity factor. Example: 5 % of 200 g at 80 % purity gives 10 * 1.25 = 12.5 g.
            decimal targetWeight = (targetConcentration * referenceWeightInGram) / 100 * (100 / purity);
            Weight targetWeightInGram = GetTargetWeightInTargetWeightUnit(targetWeightUnit, targetWeight);
            return targetWeightInGram;
        }

        /// <summary>
        /// Calculates the target weight from target concentration (relating to weight).
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="flaskVolume">The target flask volume.</param>
        /// <param name="purity">The source purity in percent.</param>
        /// <param name="targetWeightUnit">The target weight unit.</param>
        /// <returns>The calculated target weight.</returns>
        public Weight CalculateTargetWeightFromConcentrationInWeight(decimal targetConcentration, ConcentrationUnit concentrationUnit, int flaskVolume, decimal purity, WeightUnit targetWeightUnit)
        {
            decimal dividend;

            switch (concentrationUnit)
            {
                case ConcentrationUnit.MilligramPerMilliliter:
                case ConcentrationUnit.GramPerLiter:
                    dividend = 1;
                    break;

                case ConcentrationUnit.GramPerMilliliter:
                    // g/mL is 1000 times mg/mL, so dividing by 0.001 multiplies the result by
                    // 1000.
                    dividend = 0.001m;
                    break;

                case ConcentrationUnit.MicrogramPerMilliliter:
                case ConcentrationUnit.MilligramPerLiter:
                    dividend = 1000;
                    break;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not allowed.", concentrationUnit));
            }

            // Flask volume times concentration divided by 1000 gives grams for mg/mL or g/L; the
            // dividend rescales the other units. Example: 2 mg/mL in a 250 flask at purity 100
            // gives 2 * 250 / 1000 = 0.5 g.
            decimal targetWeight = ((targetConcentration * flaskVolume) / (1000 * dividend)) * (100 / purity);
            Weight targetWeightInGram = GetTargetWeightInTargetWeightUnit(targetWeightUnit, targetWeight);
            return targetWeightInGram;
        }

        /// <summary>
        /// Calculates the solute target weight.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="purity">The purity in percent.</param>
        /// <param name="solutionTargetWeightInGram">The target weight of the solution in gram.</param>
        /// <param name="soluteTargetWeightUnit">The target weight unit.</param>
        /// <returns>
        /// The solute target weight calculated.
        /// </returns>
        public Weight CalculateSoluteTargetWeight(ValueWithPrecision targetConcentration, DosingConcentrationUnit concentrationUnit, ValueWithPrecision purity, ValueWithPrecision solutionTargetWeightInGram, WeightUnit soluteTargetWeightUnit)
        {
            // A missing concentration or solution weight yields null rather than an exception, so
            // callers must handle a null weight.
            if (targetConcentration == null || solutionTargetWeightInGram == null)
            {
                return null;
            }

            decimal dividend = GetDividendForConcentrationUnit(concentrationUnit);
            // A missing purity counts as 100 %, so no purity correction is applied.
            decimal purityForCalculation = purity != null ? purity.Value : 100;
            // Example: 5 mg/g (dividend 1000) of a 200 g solution at 100 % purity gives 5 * 200 /
            // 1000 = 1 g of solute.
            decimal result = (targetConcentration.Value * solutionTargetWeightInGram.Value * (100 / purityForCalculation)) / dividend;
            Weight solutionTargetWeight = GetTargetWeightInTargetWeightUnit(soluteTargetWeightUnit, result);
            return solutionTargetWeight;
        }

        /// <summary>
        /// Calculates the solute target weight from target volume.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="volumetricConcentrationUnit">The volumetric concentration unit.</param>
        /// <param name="purity">The purity in percent.</param>
        /// <param name="solutionTargetVolumeInMilliliter">The target volume of the solution in milliliter.</param>
        /// <param name="soluteTargetWeightUnit">The target weight unit.</param>
        /// <param name="isVolumetricConcentrationUnitMolar">If set to <c>true</c> the volumetric concentration unit is molar.</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns>
        /// The solute target weight calculated.
        /// </returns>
        public Weight CalculateSoluteTargetWeightFromTargetVolume(
            ValueWithPrecision targetConcentration, 
            DosingVolumetricConcentrationUnit volumetricConcentrationUnit, 
            ValueWithPrecision purity, 
            ValueWithPrecision solutionTargetVolumeInMilliliter,
            WeightUnit soluteTargetWeightUnit,
            bool isVolumetricConcentrationUnitMolar,
            ValueWithPrecision molarMass)
        {
            // Molar mass is only required for molar units; for mass-based units it is ignored even
            // when given.
            if (targetConcentration == null || 
                solutionTargetVolumeInMilliliter == null || 
                (isVolumetricConcentrationUnitMolar && molarMass == null))
            {
                return null;
            }

            decimal multiplicator = isVolumetricConcentrationUnitMolar ? molarMass.Value : 1;
            decimal dividend = GetDividendForVolumetricConcentrationUnit(volumetricConcentrationUnit);
            decimal purityForCalculation = purity != null ? purity.Value : 100;
            // Volume in mL times concentration gives grams after the dividend; for molar units the
            // molar mass turns the amount of substance into mass. Example: 0.5 mol/L, 200 mL,
            // molar mass 40, purity 100 gives 0.5 * 200 * 40 / 1000 = 4 g.
            decimal result = (targetConcentration.Value * solutionTargetVolumeInMilliliter.Value * multiplicator * (100 / purityForCalculation)) / dividend;
            Weight solutionTargetWeight = GetTargetWeightInTargetWeightUnit(soluteTargetWeightUnit, result);
            return solutionTargetWeight;
        }

        /// <summary>
        /// Calculates the solvent target weight.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="purity">The purity in percent.</param>
        /// <param name="soluteActualWeight">The actual weight of the solute.</param>
        /// <param name="solventTargetWeightUnit">The target weight unit.</param>
        /// <returns>
        /// The solvent target weight calculated.
        /// </returns>
        public Weight CalculateSolventTargetWeight(ValueWithPrecision targetConcentration, DosingConcentrationUnit concentrationUnit, ValueWithPrecision purity, Weight soluteActualWeight, WeightUnit solventTargetWeightUnit)
        {
            if (targetConcentration == null || soluteActualWeight == null)
            {
                return null;
            }

            // Conversion here is called with true, unlike the percent calculation; a failed
            // conversion is treated as an error instead of falling back to the raw value.
            decimal? solutionActualWeightInGram = soluteActualWeight.Unit.ConvertTo(WeightUnit.Gram, soluteActualWeight.Value, true);
            if (!solutionActualWeightInGram.HasValue)
            {
                throw new InvalidOperationException("Error converting solute actual weight");
            }

            decimal dividend = GetDividendForConcentrationUnit(concentrationUnit);
            decimal purityValue = purity != null ? purity.Value : 100;
            // Inverts the solute formula: total solution weight is dividend * solute /
            // concentration, scaled down by purity/100, and the solute itself is subtracted to
            // leave only the solvent. Example: 2 g solute, 10 mg/g (dividend 1000), purity 100
            // gives 1000 * 2 / 10 - 2 = 198 g. A zero concentration throws DivideByZeroException,
            // and a concentration high enough gives a negative solvent weight, which is not
            // checked.
            decimal result = ((dividend * (solutionActualWeightInGram.Value / targetConcentration.Value)) * (purityValue / 100)) - solutionActualWeightInGram.Value;
            Weight solventTargetWeight = GetTargetWeightInTargetWeightUnit(solventTargetWeightUnit, result);
            return solventTargetWeight;
        }

        /// <summary>
        /// Calculates the weight in gram of solute and solvent.
        /// </summary>
        /// <param name="soluteWeight">The solute weight.</param>
        /// <param name="solventWeight">The solvent weight.</param>
        /// <returns>
        /// The weight in gram.
        /// </returns>
        public Weight CalculateWeightOfSolutionInGram(Weight soluteWeight, Weight solventWeight)
        {
            // Both parts are converted to gram before adding, so weights given in different units
            // can be summed.
            Weight soluteWeightInGram = soluteWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            Weight solventWeightInGram = solventWeight.ConvertToWithSourcePrecision(WeightUnit.Gram);
            // The sum keeps the coarser of the two precisions, since it cannot be more exact than
            // its least exact part.
            int precision = Math.Min(soluteWeightInGram.Precision, solventWeightInGram.Precision);
            decimal value = soluteWeightInGram.Value + solventWeightInGram.Value;
            Weight result = Weight.Create(value, precision, WeightUnit.Gram);
            return result;
        }

        /// <summary>
        /// Gets the dividend for concentration unit for relative concentrations.
        /// </summary>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <returns>The dividend to be used in calculations.</returns>
        /// <exception cref="System.InvalidOperationException">Unknown enumeration value.</exception>
        private static decimal GetDividendForConcentrationUnit(DosingConcentrationUnit concentrationUnit)
        {
            switch (concentrationUnit)
            {
                case DosingConcentrationUnit.GramPerGram:
                    return 1;

                case DosingConcentrationUnit.MilligramPerGram:
                    return 1000;

                case DosingConcentrationUnit.MicrogramPerGram:
                // ppm is a mass ratio of one in a million, the same as µg/g.
                case DosingConcentrationUnit.PartsPerMillion:
                    return 1000000;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Concentration unit '{0}' is not allowed.", concentrationUnit));
            }
        }

        /// <summary>
        /// Gets the dividend for concentration unit for volumetric concentrations.
        /// </summary>
        /// <param name="volumetricConcentrationUnit">The volumetric concentration unit.</param>
        /// <returns>The dividend to be used in calculations.</returns>
        /// <exception cref="System.InvalidOperationException">Unknown enumeration value.</exception>
        private static decimal GetDividendForVolumetricConcentrationUnit(DosingVolumetricConcentrationUnit volumetricConcentrationUnit)
        {
            switch (volumetricConcentrationUnit)
            {
                case DosingVolumetricConcentrationUnit.GramPerMilliliter:
                    return 1;

                case DosingVolumetricConcentrationUnit.MolPerLiter:
                case DosingVolumetricConcentrationUnit.MilligramPerMilliliter:
                case DosingVolumetricConcentrationUnit.GramPerLiter:
                    // Mol/L shares this dividend with g/L only because the caller multiplies by
                    // molar mass first, so mol/L times mL times g/mol divided by 1000 gives grams.
                    return 1000;

                case DosingVolumetricConcentrationUnit.MillimolPerLiter:
                case DosingVolumetricConcentrationUnit.MicrogramPerMilliliter:
                    return 1000000;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Volumetric concentration unit '{0}' is not allowed.", volumetricConcentrationUnit));
            }
        }

        /// <summary>
        /// Gets the target weight in given target weight unit.
        /// </summary>
        /// <param name="targetWeightUnit">The target weight unit.</param>
        /// <param name="targetWeight">The target weight.</param>
        /// <returns>The target weight with target unit.</returns>
        private static Weight GetTargetWeightInTargetWeightUnit(WeightUnit targetWeightUnit, decimal targetWeight)
        {
            // Every calculation works in gram; this converts to the requested unit and keeps the
            // gram value if the conversion yields null.
            decimal convertedTargetWeight = WeightUnit.Gram.ConvertTo(targetWeightUnit, targetWeight, true) ?? targetWeight;
            Weight targetWeightInGram = Weight.Create(convertedTargetWeight, targetWeightUnit);
            return targetWeightInGram;
        }
    }
}
