/*
 * Starts and cancels a service adjustment and reports every outcome through callbacks instead of
 * return values.
 */
using System;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public interface IServiceAdjustmentLauncher
    {
        AdjustmentMethod Method { get; }
        WeightValue NominalLoad { get; }
        /// <summary>
        /// startedCallback receives a bool for whether the adjustment started, and resultCallback
        /// receives the AdjustmentResult.
        /// </summary>
        void Start(AdjustmentMethod method, WeightValue nominalLoad, bool canStartAsInternalAdjustment, Action<bool> startedCallback, Action<AdjustmentResult> resultCallback);
        void Cancel(Action canceledCallback);
    }
}
