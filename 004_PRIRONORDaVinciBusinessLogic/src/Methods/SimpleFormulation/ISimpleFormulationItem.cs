using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// A component of a simple formulation task.
    /// </summary>
    public interface ISimpleFormulationItem : IWeighingResultItem
    {
        ValueWithPrecision TargetConcentration { get; set; }

        ValueWithPrecision MolarMass { get; set; }

        ValueWithPrecision Purity { get; set; }

        decimal? Concentration { get; }

        decimal? SubstanceAmount { get; }
    }
}
