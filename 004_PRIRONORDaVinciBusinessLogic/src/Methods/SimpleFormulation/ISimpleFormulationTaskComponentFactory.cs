using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// Creates the items of a simple formulation task.
    /// </summary>
    internal interface ISimpleFormulationTaskComponentFactory
    {
        IInternalWeighingResultItem CreateSimpleFormulationItemFromTemplate(ISimpleFormulationTask simpleFormulationTask, ISimpleFormulationItemTemplate simpleFormulationItemTemplate);

        IInternalWeighingItem CreateSimpleFormulationItemFromEntity(ItemEntity itemEntity, ISimpleFormulationTask simpleFormulationTask);
    }
}
