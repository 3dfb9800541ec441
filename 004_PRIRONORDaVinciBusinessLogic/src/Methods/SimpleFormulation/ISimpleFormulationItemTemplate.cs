using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// A component template of a simple formulation method.
    /// </summary>
    public interface ISimpleFormulationItemTemplate : IWeighingResultItemTemplate
    {
        ValueWithPrecision TargetConcentration { get; set; }

        ValueWithPrecision MolarMass { get; set; }

        ValueWithPrecision Purity { get; set; }

        void ResetTargetConcentrationDueToConcentrationUnitChange(ConcentrationUnit oldConcentrationUnit, ConcentrationUnit newConcentrationUnit);
    }
}
