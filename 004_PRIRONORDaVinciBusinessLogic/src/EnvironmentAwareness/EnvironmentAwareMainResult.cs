/*
 * Pairs a MainResult with an optional static detection result. Its values are set only by its
 * constructor, and the main-result and mean-value jobs build it when the service reports back.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    public class EnvironmentAwareMainResult
    {
        public EnvironmentAwareMainResult(MainResult mainResult, StaticDetectionResult? staticDetectionResult)
        {
            MainResult = mainResult;
            StaticDetectionResult = staticDetectionResult;
        }

        public MainResult MainResult { get; private set; }

        public StaticDetectionResult? StaticDetectionResult { get; private set; }
    }
}
