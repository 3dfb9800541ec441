using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// An item of a piece counting task.
    /// </summary>
    public interface IPieceCountingItem : IWeighingResultItem
    {
        Weight AverageWeightForOnePiece { get; set; }

        int ReferenceNumberOfPieces { get; set; }
    }
}
