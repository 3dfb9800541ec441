using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Calculates substance quantities of a formulation.
    /// </summary>
    public interface ISubstanceCalculator
    {
        decimal CalculateAmountOfSubstance(decimal weight, PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit weightUnit, decimal molarMass, decimal purity);
    }
}
