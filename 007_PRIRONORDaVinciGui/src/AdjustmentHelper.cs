using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Builds the production terminal texts (title and instruction line) for a running adjustment.
    /// </summary>
    internal static class AdjustmentHelper
    {
        /// <summary>
        /// Gets the display name of the adjustment, i.e. its method name.
        /// </summary>
        public static string GetName(IAdjustmentInfo adjustmentInfo)
        {
            return adjustmentInfo == null ? string.Empty : adjustmentInfo.Method.ToString();
        }

        /// <summary>
        /// Gets the instruction for the given adjustment state, or null when the state has no
        /// instruction (the caller then keeps or clears the line).
        /// </summary>
        public static string GetInstruction(IAdjustmentInfo adjustmentInfo, AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.WaitFirstZero:
                case AdjustmentState.WaitSecondZero:
                case AdjustmentState.WaitThirdZero:
                case AdjustmentState.WaitFourthZero:
                case AdjustmentState.PushZero:
                    return "Unload";
                case AdjustmentState.WaitFirstLoad:
                case AdjustmentState.WaitSecondLoad:
                case AdjustmentState.WaitThirdLoad:
                case AdjustmentState.WaitFourthLoad:
                case AdjustmentState.WaitFifthLoad:
                case AdjustmentState.WaitSixthLoad:
                case AdjustmentState.WaitSeventhLoad:
                case AdjustmentState.PushLoad:
                    return adjustmentInfo == null ? "Load" : "Load " + adjustmentInfo.NominalLoad;
                case AdjustmentState.PreLoad:
                    return "Preload";
                case AdjustmentState.Done:
                    return "Done";
                case AdjustmentState.Canceled:
                    return "Canceled";
                case AdjustmentState.Undefined:
                    return null;
                default:
                    return adjustmentState >= AdjustmentState.AbortedUndefined ? "Aborted: " + adjustmentState : null;
            }
        }
    }
}
