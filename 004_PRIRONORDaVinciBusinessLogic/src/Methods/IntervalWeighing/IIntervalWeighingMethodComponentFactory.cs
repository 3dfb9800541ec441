using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// Creates the item templates of an interval weighing method.
    /// </summary>
    internal interface IIntervalWeighingMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateIntervalWeighingItemTemplate(IIntervalWeighingMethod intervalWeighingMethod);

        IInternalWeighingItemTemplate CreateIntervalWeighingItemTemplate(ItemTemplateEntity itemTemplateEntity, IIntervalWeighingMethod intervalWeighingMethod);
    }
}
