using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// An item template of a piece counting method.
    /// </summary>
    public interface IPieceCountingItemTemplate : IWeighingResultItemTemplate
    {
        int ReferenceNumberOfPieces { get; set; }

        Weight AverageWeightForOnePiece { get; set; }
    }
}
