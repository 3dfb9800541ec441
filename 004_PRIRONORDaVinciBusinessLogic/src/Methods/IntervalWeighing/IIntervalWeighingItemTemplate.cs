using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// An item template of an interval weighing method.
    /// </summary>
    public interface IIntervalWeighingItemTemplate : IWeighingItemTemplate
    {
    }
}
