using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// An item of a general weighing task.
    /// </summary>
    public interface IGeneralWeighingItem : IWeighingResultItem
    {
    }
}
