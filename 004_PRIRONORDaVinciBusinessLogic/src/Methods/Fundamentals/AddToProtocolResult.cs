/*
 * Holds three optional status values, a result state, a static detection result state and a weight
 * status, set once in the constructor; any of them may be null, so readers must check for a value
 * before use.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class AddToProtocolResult
    {
        public AddToProtocolResult(ResultState? resultState, StaticDetectionResultState? staticDetectionState, WeightStatus? weightStatus)
        {
            this.ResultState = resultState;
            this.StaticDetectionState = staticDetectionState;
            this.WeightStatus = weightStatus;
        }

        public ResultState? ResultState { get; private set; }
        public StaticDetectionResultState? StaticDetectionState { get; private set; }
        public WeightStatus? WeightStatus { get; private set; }
    }
}
