/*
 * Builds one string from the seven monitoring setting values in a fixed order, so settings with
 * equal values give equal strings.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System;
    using System.Globalization;

    using PRIRONOR.DaVinci.LabXContracts.Midl;

    internal static class MonitoringSettingsExtensions
    {
        public static string GetSettingsHash(this MonitoringSettings settings)
        {
            // Invariant culture keeps the formatting of every value independent of the current
            // thread culture.
            return String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}{6}",
                settings.LevellingWarningMode,
                settings.ServiceReminderActive,
                settings.ServiceAdvanceNoticeDays,
                settings.CalibrationReminderActive,
                settings.CalibrationAdvanceNoticeDays,
                settings.BlocksWhenCalibrationExpires,
                settings.DaysBeforeBlocking);
        }
    }
}
