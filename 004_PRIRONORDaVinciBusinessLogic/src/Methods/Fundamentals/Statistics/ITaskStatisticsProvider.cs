using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Provides the current statistics of a task.
    /// </summary>
    public interface ITaskStatisticsProvider
    {
        event EventHandler TaskStatisticsHasChanged;

        StatisticsData TaskStatistics { get; }
    }
}
