using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Creates the item templates of a simple formulation method.
    /// </summary>
    internal interface ISimpleFormulationMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateSimpleFormulationItemTemplate(ISimpleFormulationMethod simpleFormulationMethod);

        IInternalWeighingItemTemplate CreateSimpleFormulationItemTemplate(ItemTemplateEntity itemTemplateEntity, ISimpleFormulationMethod simpleFormulationMethod);
    }
}
