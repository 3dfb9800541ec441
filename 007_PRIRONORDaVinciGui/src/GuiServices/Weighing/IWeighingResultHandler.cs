/*
 * Handles tare and zero outcomes, each given as an adjustment state plus the initiator that
 * triggered the action.
 */
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Weighing {
    public interface IWeighingResultHandler {
        void HandleTareResult(AdjustmentState adjustmentState, Initiator initiator);
        void HandleZeroResult(AdjustmentState adjustmentState, Initiator initiator);
    }
}
