using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Calculates the statistics of the results of a task.
    /// </summary>
    public interface ITaskStatisticsCalculator
    {
        StatisticsData CalculateTaskStatistics(ICollection<IWeighingResultItem> weighingResultItems);

        void ReinitializeTaskStatisticsCalculator(WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition);
    }
}
