using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic
{
    /// <summary>
    /// Some extensions that simplify the access to properties of the
    /// <see cref="IBalanceSettings"/> interface.
    /// </summary>
    public static class SystemSettingsExtensions
    {
        /// <summary>
        /// Gets the leveling warning mode during a standard weighing scenario.
        /// </summary>
        /// <param name="settings">Represents the settings of the balance system.</param>
        /// <returns>The leveling warning mode.</returns>
        public static LevelingWarningMode GetLevelingWarningMode(this IBalanceSettings settings)
        {
            ILoadcellSettings loadcellSettings = Base.Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            InclinationControlBehavior behavior = loadcellSettings.InclinationControlBehavior;
            // Forced hardware leveling overrides the stored setting, so a user choice such as Off
            // is ignored here.
            if (behavior == InclinationControlBehavior.ForcedLeveling)
            {
                return LevelingWarningMode.ForcedLeveling;
            }

            // A null LevelingWarning means nothing was stored, so the mode follows the loadcell
            // behavior, e.g. OptionalHardwareLeveling gives OptionalLeveling.
            return settings.LevelingWarning ?? GetDefaultLevelingWarningMode(behavior);
        }

        /// <summary>
        /// Determines whether the value of <see cref="IBalanceSettings.DateFormat"/> is an Asian date format.
        /// </summary>
        /// <param name="settings">Represents the settings of the balance system.</param>
        /// <returns>
        /// <value><b>True</b></value>
        /// if the asian date format is used; otherwise,
        /// <value><b>false</b>.</value>
        /// </returns>
        public static bool IsDateFormatAsian(this IBalanceSettings settings)
        {
            // Only this exact format string counts as Asian; any other value, including null,
            // returns false.
            return settings.DateFormat == "YYYY年M月D日";
        }

        /// <summary>
        /// Gets a western date format.
        /// </summary>
        /// <param name="settings">Represents the settings of the balance system.</param>
        /// <returns>A western date format as string.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "settings")]
        public static string GetWesternDateFormat(this IBalanceSettings settings)
        {
            // The settings argument is ignored, so every caller gets the same fixed format.
            return "MM/dd/yyyy";
        }

        /// <summary>
        /// Gets the configured date format, or a western date format if the configured one is Asian.
        /// </summary>
        /// <param name="settings">Represents the settings of the balance system.</param>
        /// <returns>A western date format as string.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "settings")]
        public static string GetDateFormatAsWesternDateFormat(this IBalanceSettings settings)
        {
            // Non-Asian formats are returned unchanged, so the result is western only when the
            // stored format is the Asian one.
            if (!IsDateFormatAsian(settings))
            {
                return settings.DateFormat;
            }

            return GetWesternDateFormat(settings);
        }

        private static LevelingWarningMode GetDefaultLevelingWarningMode(InclinationControlBehavior behavior)
        {
            switch (behavior)
            {
                case InclinationControlBehavior.Off:
                    return LevelingWarningMode.Off;

                case InclinationControlBehavior.OptionalLeveling:
                    return LevelingWarningMode.OptionalLeveling;

                case InclinationControlBehavior.ForcedLeveling:
                    return LevelingWarningMode.ForcedLeveling;

                default:
                    // Reached only for behavior values outside the three known members.
                    throw new ArgumentOutOfRangeException("Unknown inclincation control behavior: " + behavior);
            }
        }
    }
}
