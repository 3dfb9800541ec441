/*
 * Zero strategy: it starts zeroing with an adjustment-state callback, cancels it, tries immediate
 * zeroing, and tells whether zeroing is possible.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public interface IZeroStrategy
    {
        void StartZero(Action<AdjustmentState> resultCallback);
        void CancelZero();
        bool ZeroImmediately();

        bool IsZeroPossible { get; }
    }
}
