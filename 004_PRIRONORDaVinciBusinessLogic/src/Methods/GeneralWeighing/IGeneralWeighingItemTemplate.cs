using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// An item template of a general weighing method.
    /// </summary>
    public interface IGeneralWeighingItemTemplate : IWeighingResultItemTemplate
    {
    }
}
