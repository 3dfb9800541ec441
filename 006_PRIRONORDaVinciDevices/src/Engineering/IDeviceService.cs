using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Defines the rpc device service interface for the Device rpc service
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Gets the available startup modes.
        /// </summary>
        /// <returns>
        /// Bitmask, bit 0.. normal start, bit 1.. wakeup start, bit 2..motortest</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        uint GetAvailableRestartModes();

        /// <summary>
        /// Restarts the device with the specified mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        void Restart(uint mode);

        /// <summary>
        /// This must be true before Restart is called. GetAvailableRestartModes returns a bitmask,
        /// for example 0b101 allows normal start and motortest but not wakeup, and a mode passed to
        /// Restart should be one of the set bits.
        /// </summary>
        bool IsAvailable { get; }
    }
}
