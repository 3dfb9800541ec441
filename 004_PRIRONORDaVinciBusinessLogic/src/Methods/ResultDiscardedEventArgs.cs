/*
 * Carries the reason a weighing result was discarded and maps a loadcell main result to that
 * reason. The result state is checked first: cancel and timeout map directly, and a failed state
 * may be put down to leveling. Failed and OK states are otherwise narrowed down using the status
 * of the display weight's net value.
 */
using System;

using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    public class ResultDiscardedEventArgs
          : EventArgs
    {
        public ResultDiscardedReason Reason { get; private set; }

        public ResultDiscardedEventArgs(ResultDiscardedReason reason)
        {
            Reason = reason;
        }

        public static ResultDiscardedReason GetResultDiscardedReason(MainResult loadcellResult, bool isLevelingStateOk)
        {
            //Check if weighing aborted (triggered by the user)
            switch (loadcellResult.Properties.State)
            {
            case ResultState.Cancel:
                return ResultDiscardedReason.Cancel;
            case ResultState.Timeout:
                return ResultDiscardedReason.Timeout;
            case ResultState.Failed:
                // A failed weighing is blamed on leveling only when the caller reports the
                // leveling state as not OK; otherwise the reason is taken from the net weight status.
                if (!isLevelingStateOk)
                    return ResultDiscardedReason.LevelNotOk;
                return GetFailedReasonDetails(loadcellResult);
            case ResultState.Ok:
                return GetFailedReasonDetails(loadcellResult);
            // Any state not listed above, including values with no named case, is reported as
            // Failed.
            default:
                return ResultDiscardedReason.Failed;
            }
        }

        /// <summary>
        /// Overload and implausibly high net values map to Overload, and underload and implausibly
        /// low ones map to Underload. Any other status, or a missing display weight or net value,
        /// gives Failed. So an OK state with a normal status still ends up as Failed.
        /// </summary>
        private static ResultDiscardedReason GetFailedReasonDetails(MainResult loadcellResult)
        {
            if (loadcellResult.DisplayWeight != null && loadcellResult.DisplayWeight.NetValue != null)
            {
                switch (loadcellResult.DisplayWeight.NetValue.Status)
                {
                    case Devices.MtRpc.Weighing.WeightStatus.NetImplausiblyOver:
                    case Devices.MtRpc.Weighing.WeightStatus.Overload:
                        return ResultDiscardedReason.Overload;
                    case Devices.MtRpc.Weighing.WeightStatus.NetImplausiblyUnder:
                    case Devices.MtRpc.Weighing.WeightStatus.Underload:
                        return ResultDiscardedReason.Underload;
                    default:
                        return ResultDiscardedReason.Failed;
                }
            }
            return ResultDiscardedReason.Failed;
        }
    }
}
