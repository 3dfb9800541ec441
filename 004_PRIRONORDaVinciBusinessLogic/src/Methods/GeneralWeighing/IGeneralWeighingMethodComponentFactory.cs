using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
    /// <summary>
    /// Creates the item templates of a general weighing method.
    /// </summary>
    internal interface IGeneralWeighingMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateGeneralWeighingItemTemplate(IGeneralWeighingMethod generalWeighingMethod);

        IInternalWeighingItemTemplate CreateGeneralWeighingItemTemplate(ItemTemplateEntity itemTemplateEntity, IGeneralWeighingMethod generalWeighingMethod);
    }
}
