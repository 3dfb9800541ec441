using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Creates the empty statistics data container that a calculator fills.
    /// </summary>
    public interface IStatisticsDataFactory
    {
        IStatisticsData CreateEmptyDataContainer();
    }
}
