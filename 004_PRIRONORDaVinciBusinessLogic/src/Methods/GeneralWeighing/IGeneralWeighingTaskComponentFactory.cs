using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// Creates the items of a general weighing task.
    /// </summary>
    internal interface IGeneralWeighingTaskComponentFactory
    {
        IInternalWeighingResultItem CreateGeneralWeighingItemFromTemplate(IGeneralWeighingTask generalWeighingTask, IGeneralWeighingItemTemplate generalWeighingItemTemplate);

        IInternalWeighingItem CreateGeneralWeighingItemFromEntity(ItemEntity itemEntity, IGeneralWeighingTask generalWeighingTask);
    }
}
