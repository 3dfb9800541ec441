using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Statistics
{
    /// <summary>
    /// Calculates the task statistics of a statistical quality control task.
    /// </summary>
    public interface ITaskStatisticsCalculatorForSqc : ITaskStatisticsCalculator
    {
    }
}
