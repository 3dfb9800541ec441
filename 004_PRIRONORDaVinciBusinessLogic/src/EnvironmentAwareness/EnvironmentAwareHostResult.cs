/*
 * Pairs a HostResult with an optional static detection result. Both properties have public
 * setters, so holders can replace either value after construction.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    public class EnvironmentAwareHostResult
    {
        public EnvironmentAwareHostResult(HostResult hostResult, StaticDetectionResult? staticDetectionResult)
        {
            HostResult = hostResult;
            StaticDetectionResult = staticDetectionResult;
        }

        public HostResult HostResult { get; set; }

        public StaticDetectionResult? StaticDetectionResult { get; set; }
    }
}
