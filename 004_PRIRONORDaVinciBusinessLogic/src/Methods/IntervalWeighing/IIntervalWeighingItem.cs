using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    /// <summary>
    /// An item of an interval weighing task.
    /// </summary>
    public interface IIntervalWeighingItem : IWeighingItem
    {
        IEnumerable<IntervalWeighingCaptureResult> IntervalWeighingCaptureResults { get; }

        void AddIntervalWeighingCaptureResult(IntervalWeighingCaptureResult intervalWeighingCaptureResult);
    }
}
