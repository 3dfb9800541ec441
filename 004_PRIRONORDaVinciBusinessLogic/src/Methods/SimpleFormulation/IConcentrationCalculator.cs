using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Converts between weights and concentrations.
    /// </summary>
    public interface IConcentrationCalculator
    {
        decimal CalculateConcentrationInAmountOfSubstance(ConcentrationUnit concentrationUnit, decimal weight, WeightUnit weightUnit, int flaskVolume, decimal molarMass, decimal purity);

        int GetPrecisionForConcentrationInAmountOfSubstance(ConcentrationUnit concentrationUnit, int flaskVolume, decimal molarMass);

        decimal CalculateConcentrationInPercent(decimal weight, WeightUnit weightUnit, Weight referenceWeight, decimal purity);

        int GetPrecisionForConcentrationInPercent(Weight referenceWeight);

        decimal CalculateConcentrationInWeight(ConcentrationUnit concentrationUnit, decimal weight, WeightUnit weightUnit, int flaskVolume, decimal purity);

        int GetPrecisionForConcentrationInWeight(ConcentrationUnit concentrationUnit, int flaskVolume);

        ValueWithPrecision CalculateConcentrationOfSolution(DosingConcentrationUnit concentrationUnit, ValueWithPrecision purity, Weight soluteWeight, Weight solventWeight);

        ValueWithPrecision CalculateConcentrationOfDilutedStockSolution(ValueWithPrecision stockSolutionConcentration, Weight soluteWeight, Weight solventWeight);

        int GetSignificantDigitsForActualConcentration(Weight weight1, Weight weight2);

        ValueWithPrecision CalculateVolumetricConcentrationOfSolution(DosingVolumetricConcentrationUnit volumetricConcentrationUnit, ValueWithPrecision concentrationInGramPerGram, int significantDigits, ValueWithPrecision densityOfSolution, ValueWithPrecision molarMass);

        bool IsConcentrationWithinTolerance(decimal targetConcentration, decimal tolerance, decimal actualConcentration);

        ValueWithPrecision CalculateGramPerGramFromVolumetricConcentration(DosingVolumetricConcentrationUnit volumetricConcentrationUnit, ValueWithPrecision volumetricConcentration, ValueWithPrecision densityOfSolution, ValueWithPrecision molarMass);
    }
}
