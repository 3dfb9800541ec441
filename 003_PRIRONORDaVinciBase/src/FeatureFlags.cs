/*
 * Process-wide switches that the static constructor sets to true; the private setters mean no code
 * outside this class can change them.
 */
namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Global feature flags.
    /// </summary>
    public static class FeatureFlags
    {
        static FeatureFlags()
        {
            IsDosingAvailable = true;
            IsExtendedDosingStreamDurationEnabled = true;
        }

        public static bool IsDosingAvailable { get; private set; }

        public static bool IsExtendedDosingStreamDurationEnabled { get; private set; }
    }
}
