/*
 * Builds the formulation calculators, passing the stored load cell settings to the ones that need
 * them. CreateConcentrationCalculator obtains a new substance calculator through
 * CreateSubstanceCalculator and injects it, so each call returns fresh instances that share only
 * the settings object.
 */
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    internal class FormulationCalculatorFactory : IFormulationCalculatorFactory
    {
        private readonly ILoadcellSettings _loadcellSettings;

        public FormulationCalculatorFactory(ILoadcellSettings loadcellSettings)
        {
            _loadcellSettings = loadcellSettings;
        }

        public IConcentrationCalculator CreateConcentrationCalculator()
        {
            var substanceCalculator = CreateSubstanceCalculator();
            // The same settings drive the balance precision used when this calculator rounds its
            // results.
            var concentrationCalculator = new ConcentrationCalculator(_loadcellSettings, substanceCalculator);

            return concentrationCalculator;
        }

        public ITargetWeightCalculator CreateTargetWeightCalculator()
        {
            var targetWeightCalculator = new TargetWeightCalculator();
            return targetWeightCalculator;
        }

        public ISubstanceCalculator CreateSubstanceCalculator()
        {
            var substanceCalculator = new SubstanceCalculator(_loadcellSettings);
            return substanceCalculator;
        }
    }
}
