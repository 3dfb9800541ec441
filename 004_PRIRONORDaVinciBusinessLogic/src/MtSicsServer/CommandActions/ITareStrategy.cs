/*
 * Tare strategy for SICS command actions: it starts a tare that reports an adjustment state to a
 * callback, cancels or clears the tare, reads the tare weight, tries an immediate tare, and tells
 * whether taring is possible.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public interface ITareStrategy
    {
        void StartTare(Action<AdjustmentState> resultCallback);
        void CancelTare();
        void ClearTare();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        TareWeightResult GetTare();
        bool TareImmediately();

        bool IsTarePossible { get; }
    }
}
