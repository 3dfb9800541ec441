using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// Creates the items of an interval weighing task.
    /// </summary>
    internal interface IIntervalWeighingTaskComponentFactory
    {
        IInternalWeighingItem CreateIntervalWeighingItemFromTemplate(IIntervalWeighingTask intervalWeighingTask, IIntervalWeighingItemTemplate intervalWeighingItemTemplate);

        IInternalWeighingItem CreateIntervalWeighingItemFromEntity(ItemEntity itemEntity, IIntervalWeighingTask intervalWeighingTask);
    }
}
