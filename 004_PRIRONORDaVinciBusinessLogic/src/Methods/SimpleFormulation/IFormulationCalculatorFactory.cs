using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Creates the calculators of formulation and solution concentrations.
    /// </summary>
    public interface IFormulationCalculatorFactory
    {
        IConcentrationCalculator CreateConcentrationCalculator();

        ISubstanceCalculator CreateSubstanceCalculator();

        ITargetWeightCalculator CreateTargetWeightCalculator();
    }
}
