using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Interface of Solution Item Template.
    /// </summary>
    public interface ISolutionItemTemplate : IWeighingResultItemTemplate
    {
        /// <summary>
        /// Gets or sets the name of the substance solute.
        /// </summary>
        /// <value>The the name of the item to be dosed as solute.</value>
        string SubstanceNameSolute { get; set; }

        /// <summary>
        /// Gets or sets the name of the substance solvent.
        /// </summary>
        /// <value>The name of the item to be dosed as solvent.</value>
        string SubstanceNameSolvent { get; set; }

        /// <summary>
        /// Gets the target weight of the solution.
        /// </summary>
        ValueWithPrecision TargetWeightSolution { get; }

        /// <summary>
        /// Gets the target weight solution unit.
        /// </summary>
        string TargetWeightSolutionUnit { get; }

        /// <summary>
        /// Set the target weight of the solution.
        /// </summary>
        /// <param name="value">New value with precision of target weight of the solution.</param>
        void SetTargetWeightSolution(ValueWithPrecision value);

        /// <summary>
        /// Gets the target weight of the solute.
        /// </summary>
        Weight TargetWeightSolute { get; }

        /// <summary>
        /// Gets or sets the target concentration.
        /// </summary>
        /// <value>The target concentration.</value>
        ValueWithPrecision TargetConcentration { get; set; }

        /// <summary>
        /// Gets or sets the dilution factor.
        /// </summary>
        /// <value>
        /// The dilution factor.
        /// </value>
        int? DilutionFactor { get; set; }

        /// <summary>
        /// Gets or sets the concentration tolerance.
        /// </summary>
        /// <value>The concentration tolerance.</value>
        ValueWithPrecision ConcentrationTolerance { get; set; }

        /// <summary>
        /// Gets or sets the purity.
        /// </summary>
        /// <value>The purity.</value>
        ValueWithPrecision Purity { get; set; }

        /// <summary>
        /// Gets or sets the molar mass.
        /// </summary>
        /// <value>The molar mass.</value>
        ValueWithPrecision MolarMass  { get; set; }

        /// <summary>
        /// Gets or sets the density of the solution.
        /// </summary>
        /// <value>
        /// The density of the solution.
        /// </value>
        ValueWithPrecision DensityOfSolution { get; set; }
    }
}
