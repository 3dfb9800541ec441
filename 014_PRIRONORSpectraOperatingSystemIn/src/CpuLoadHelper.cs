using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Helper class for the CpuLoadMonitor base type
    /// </summary>
    public static class CpuLoadHelper
    {
        /// <summary>
        /// Formats with the current load, dip load and peak load
        /// </summary>
        /// <returns>Formatted string with the current load, dip load and peak load in the following order: [current load][dip load][peak load]</returns>
        internal static string Format(CpuLoadMonitor instance)
        {
            // The invariant culture keeps the digits fixed whatever the device locale; for example
            // 42, 5 and 97 give "42% (↓5 ↑97)".
            return string.Format(CultureInfo.InvariantCulture, "{0}% (↓{1} ↑{2})", instance.CurrentLoad, instance.DipLoad, instance.PeakLoad);
        }
    }
}
