/*
 * Writes integer output values; reading one back yields a nullable int, so callers have to handle
 * null.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    using System.Diagnostics.CodeAnalysis;

    public interface IDigitalOutputDevice : IDigitalIODevice
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification =
                "Returns the last set value which can be undefined.")]
        int? GetValue();

        void SetValue(int value);
    }
}
