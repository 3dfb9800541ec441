using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// Creates the item templates of a piece counting method.
    /// </summary>
    internal interface IPieceCountingMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreatePieceCountingItemTemplate(IPieceCountingMethod pieceCountingMethod);

        IInternalWeighingItemTemplate CreatePieceCountingItemTemplate(ItemTemplateEntity itemTemplateEntity, IPieceCountingMethod pieceCountingMethod);
    }
}
