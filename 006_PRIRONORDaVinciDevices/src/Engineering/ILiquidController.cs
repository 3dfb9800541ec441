using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface to control the drip clip implementation (dispenser applications specific).
    /// </summary>
    public interface ILiquidController
    {
        /// <summary>
        /// Sets the liquid control settings: FrontOpeningTime and BackOpeningTime.
        /// </summary>
        /// <param name="settings">liquid settings to use</param>
        void SetLiquidControlSettings(LiquidControlSettings settings);
        
        /// <summary>
        /// Get the liquid control settings: FrontOpeningTime and BackOpeningTime.
        /// </summary>
        /// <returns>Liquid settings in use</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        LiquidControlSettings GetLiquidControlSettings();
        
        /// <summary>
        /// Sets the current liquid control mode to LiquidOff, SingleDrop, RepetitiveDrop and LiquidOn.
        /// </summary>
        /// <param name="mode">Liquid mode to be set</param>
        void SetLiquidControlMode(LiquidControlMode mode);
        
        /// <summary>
        /// Gets the current liquid control mode (LiquidOff, SingleDrop, RepetitiveDrop, LiquidOn).
        /// </summary>
        /// <returns>Liquid mode in use</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        LiquidControlMode GetLiquidControlMode();
    }
}
