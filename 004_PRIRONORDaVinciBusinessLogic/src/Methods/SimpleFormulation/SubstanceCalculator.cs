using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Concrete implemenation of the ISubstanceCalculator.
    /// </summary>
    internal class SubstanceCalculator : ISubstanceCalculator
    {
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubstanceCalculator"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The settings of the loadcell.</param>
        public SubstanceCalculator(ILoadcellSettings loadcellSettings)
        {
            _loadcellSettings = loadcellSettings;
        }

        /// <summary>
        /// Calculate the amount of substance based on weight, molar mass and purity.
        /// </summary>
        /// <param name="weight">The weight of the weighed in component.</param>
        /// <param name="weightUnit">The unit of the weighed in component.</param>
        /// <param name="molarMass">The molar mass of the substance.</param>
        /// <param name="purity">The purity of the substance in percent.</param>
        /// <returns>The calculated amount of substance.</returns>
        public decimal CalculateAmountOfSubstance(decimal weight, PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit weightUnit, decimal molarMass, decimal purity)
        {
            // The weight is converted to the default unit; if the conversion yields null, the raw
            // weight is used unchanged.
            var adjustedWeight = weightUnit.ConvertTo(default(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit), weight, false) ?? weight;

            // Purity is in percent. For example, purity 99.5, 2 g and molar mass 58.44 give 0.995
            // * 2 / 58.44 ≈ 0.03405. A molar mass of zero throws DivideByZeroException.
            var amountOfSubstance = purity / 100 * adjustedWeight / molarMass;

            // One extra decimal is added per decade of molar mass. For example, balance precision
            // 4 and molar mass 58.44 give 4 + ceil(1.77) = 6 decimals. Molar mass must be positive
            // for Log10.
            int amountOfSubstancePrecision = _loadcellSettings.BalancePrecision + (int)System.Math.Ceiling(System.Math.Log10((double)molarMass));

            var result = NumberHelper.RoundAndAddUnwantedTrailingZeros(amountOfSubstance, amountOfSubstancePrecision);

            return result;
        }
    }
}
