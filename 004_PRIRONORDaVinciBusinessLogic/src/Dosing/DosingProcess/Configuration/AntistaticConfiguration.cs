/*
 * Holds the antistatic settings for a dosing process as values fixed at construction, with private
 * setters so they cannot change afterwards.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration
{
    public class AntistaticConfiguration
    {
        /// <summary>
        /// Only the ionizer flag is required; static detection defaults to off, and the threshold
        /// and the door-open timeout default to null.
        /// </summary>
        public AntistaticConfiguration(
            bool isIonizerEnabled,
            bool isStaticDetectionEnabled = false,
            decimal? staticDetectionThreshold = null,
            int? ionizingTimeoutOnDoorOpen = null)
        {
            IsIonizerEnabled = isIonizerEnabled;
            IsStaticDetectionEnabled = isStaticDetectionEnabled;
            StaticDetectionThreshold = staticDetectionThreshold;
            IonizingTimeoutOnDoorOpen = ionizingTimeoutOnDoorOpen;
        }

        public bool IsIonizerEnabled { get; private set; }
        public bool IsStaticDetectionEnabled { get; private set; }
        public decimal? StaticDetectionThreshold { get; private set; }
        public int? IonizingTimeoutOnDoorOpen { get; private set; }
    }
}
