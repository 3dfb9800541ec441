/*
 * Supplies fixed defaults that DosingPositionConfiguration falls back to when a switch change
 * resets related settings.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration
{
    public class DosingPositionConfigurationDefaultsProvider : IDosingPositionConfigurationDefaultsProvider
    {
        public bool DefaultIsVialDetectEnabled { get { return true; } }
        public bool DefaultIsVialDetectFineAdjustmentEnabled { get { return false; } }
        public bool DefaultIsSafePositionEnabled { get { return true; } }
        /// <summary>
        /// A null default leaves both positions unset after a reset.
        /// </summary>
        public decimal? DefaultDosingPosition { get { return null; } }
        public decimal? DefaultVialDetectPositionOffset { get { return null; } }
    }
}
