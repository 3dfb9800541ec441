using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Defines the enumeration "TargetWeightCalculationMode".
    /// </summary>
    public enum TargetWeightCalculationMode
    {
        /// <summary>
        /// The target weight is locked.
        /// </summary>
        None,

        /// <summary>
        /// The target weight calculation is based on the flask volume.
        /// </summary>
        FlaskVolumeBased,

        /// <summary>
        /// The target weight calculation is based on the target concentration.
        /// </summary>
        TargetConcentrationBased,
        NoCalculation,
        TOCWithoutTolerance,
        TOCWithTolerance,
    }

    /// <summary>
    /// The interface for calculating target weights of single substances withing a solution.
    /// </summary>
    public interface ITargetWeightCalculator
    {
        /// <summary>
        /// Calculate target weight from a target concentration in amount of substance.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <param name="purity">The purity.</param>
        /// <param name="targetWeightUnit">The unit of the target weight.</param>
        /// <returns>The calculated target weight.</returns>
        Weight CalculateTargetWeightFromConcentrationInAmountOfSubstance(
            decimal targetConcentration,
            ConcentrationUnit concentrationUnit,
            int flaskVolume,
            decimal molarMass,
            decimal purity,
            WeightUnit targetWeightUnit);

        /// <summary>
        /// Calculate target weight from a target concentration in percent.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="referenceWeight">Weight of the reference used for calulation.</param>
        /// <param name="purity">The purity.</param>
        /// <param name="targetWeightUnit">The unit of the target weight.</param>
        /// <returns>
        /// The calculated target weight.
        /// </returns>
        Weight CalculateTargetWeightFromConcentrationInPercent(
            decimal targetConcentration,
            Weight referenceWeight,
            decimal purity,
            WeightUnit targetWeightUnit);

        /// <summary>
        /// Calculate target weight from a target concentration in weight.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="flaskVolume">The flask volume.</param>
        /// <param name="purity">The purity.</param>
        /// <param name="targetWeightUnit">The unit of the target weight.</param>
        /// <returns>The calculated target weight.</returns>
        Weight CalculateTargetWeightFromConcentrationInWeight(
            decimal targetConcentration,
            ConcentrationUnit concentrationUnit,
            int flaskVolume,
            decimal purity,
            WeightUnit targetWeightUnit);

        /// <summary>
        /// Calculates the weight of the solute.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="purity">The purity of the solute substance.</param>
        /// <param name="solutionTargetWeightInGram">Wished weight of the solution in gram (balanced).</param>
        /// <param name="soluteTargetWeightUnit">Target unit of the solute.</param>
        /// <returns>The weight of the solute</returns>
        Weight CalculateSoluteTargetWeight(
            ValueWithPrecision targetConcentration,
            DosingConcentrationUnit concentrationUnit,
            ValueWithPrecision purity,
            ValueWithPrecision solutionTargetWeightInGram,
            WeightUnit soluteTargetWeightUnit);

        /// <summary>
        /// Calculates the target weight of solute from target volume.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="volumetricConcentrationUnit">The volumetric concentration unit.</param>
        /// <param name="purity">The purity.</param>
        /// <param name="solutionTargetVolumeInMilliliter">Target volume of the solution in milliliter (balanced).</param>
        /// <param name="soluteTargetWeightUnit">Target unit of the solute.</param>
        /// <param name="isVolumetricConcentrationUnitMolar">Specifies whether the volumetric concentration unit  is molar.</param>
        /// <param name="molarMass">The molar mass.</param>
        /// <returns> The target weight of solute</returns>
        Weight CalculateSoluteTargetWeightFromTargetVolume(
            ValueWithPrecision targetConcentration,
            DosingVolumetricConcentrationUnit volumetricConcentrationUnit,
            ValueWithPrecision purity,
            ValueWithPrecision solutionTargetVolumeInMilliliter,
            WeightUnit soluteTargetWeightUnit,
            bool isVolumetricConcentrationUnitMolar,
            ValueWithPrecision molarMass);

        /// <summary>
        /// Calculates the weight of the solvent.
        /// </summary>
        /// <param name="targetConcentration">The target concentration.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        /// <param name="purity">The purity of the solvent substance.</param>
        /// <param name="soluteActualWeight">Actual weight of the solute.</param>
        /// <param name="solventTargetWeightUnit">Target unit of the solvent.</param>
        /// <returns>The weight of the solvent</returns>
        Weight CalculateSolventTargetWeight(
            ValueWithPrecision targetConcentration,
            DosingConcentrationUnit concentrationUnit,
            ValueWithPrecision purity,
            Weight soluteActualWeight,
            WeightUnit solventTargetWeightUnit);

        /// <summary>
        /// Calculates the weight of the solution in gram.
        /// </summary>
        /// <param name="soluteWeight">The solute weight.</param>
        /// <param name="solventWeight">The solvent weight.</param>
        /// <returns>
        /// The weight of the solution in gram
        /// </returns>
        Weight CalculateWeightOfSolutionInGram(Weight soluteWeight, Weight solventWeight);
    }
}
