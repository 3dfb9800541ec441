using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// Creates the items of a piece counting task.
    /// </summary>
    internal interface IPieceCountingTaskComponentFactory
    {
        IInternalWeighingResultItem CreatePieceCountingItemFromTemplate(IPieceCountingTask pieceCountingTask, IPieceCountingItemTemplate pieceCountingItemTemplate);

        IInternalWeighingItem CreatePieceCountingItemFromEntity(ItemEntity itemEntity, IPieceCountingTask pieceCountingTask);
    }
}
