/*
 * Reads the available restart modes as a uint and restarts a device in a given mode.
 */
namespace PRIRONOR.DaVinci.Devices.Engineering
{
    using System.Diagnostics.CodeAnalysis;

    public interface IDevice
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        uint GetAvailableRestartModes();

        void Restart(uint mode);

        bool IsAvailable { get; }
    }
}
