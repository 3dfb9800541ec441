namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Contains method extensions for temperature per minute units.
    /// </summary>
    public static class TemperaturePerMinuteUnitExtension
    {
        /// <summary>
        /// Gets the abbreviation of a temperature per minute unit.
        /// </summary>
        /// <param name="temperaturePerMinuteUnit">
        /// Enumeration item of type TemperaturePerMinuteUnit.
        /// </param>
        /// <returns>
        /// The not localized abbreviation of the parameterized temperature per minute unit.
        /// </returns>
        public static string Abbreviate(this TemperaturePerMinuteUnit temperaturePerMinuteUnit)
        {
            // The strings returned here must match the cases in ParseUnit exactly, or a round trip
            // from unit to abbreviation and back would end in CustomPerMinute.
            switch (temperaturePerMinuteUnit)
            {
                case TemperaturePerMinuteUnit.KelvinPerMinute:
                    // Kelvin is written without a degree sign, which matches the case in
                    // ParseUnit.
                    return "K/min";
                case TemperaturePerMinuteUnit.CelsiusPerMinute:
                    // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                    // issues with serialization under Linux. We use the '°U' instead. This provides
                    // correct results under Windows and Linux as well...
                    return "\u00B0C/min";
                case TemperaturePerMinuteUnit.FahrenheitPerMinute:
                    // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                    // issues with serialization under Linux. We use the '°U' instead. This provides
                    // correct results under Windows and Linux as well...
                    return "\u00B0F/min";
                case TemperaturePerMinuteUnit.CustomPerMinute:
                    // Nothing in ParseUnit matches this string, so parsing "custom/min" lands in
                    // the default branch and still yields CustomPerMinute.
                    return "custom/min";
                default:
                    // An enum value that has no abbreviation, such as a newly added member or a
                    // cast integer, fails loudly here instead of producing a string that ParseUnit
                    // would then map to custom.
                    throw new NotImplementedException(
                        string.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for temperature per minute unit '{0}' is not yet implemented.", temperaturePerMinuteUnit));
            }
        }

        /// <summary>
        /// Translates a temperature per minute unit abbreviation back to its enumeration value.
        /// </summary>
        /// <param name="unit">
        /// Unit as a string.
        /// </param>
        /// <returns>
        /// The parameterized abreviation as a TemperaturePerMinuteUnit.
        /// </returns>
        public static TemperaturePerMinuteUnit ParseUnit(string unit)
        {
            // The match is ordinal and case sensitive, so "k/min" or a look-alike degree character
            // is treated as a custom unit.
            switch (unit)
            {
                case "K/min":
                    return TemperaturePerMinuteUnit.KelvinPerMinute;
                // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                // issues with serialization under Linux. We use the '°U' instead. This provides
                // correct results under Windows and Linux as well...
                case "\u00B0C/min":
                    return TemperaturePerMinuteUnit.CelsiusPerMinute;
                // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                // issues with serialization under Linux. We use the '°U' instead. This provides
                // correct results under Windows and Linux as well...
                case "\u00B0F/min":
                    return TemperaturePerMinuteUnit.FahrenheitPerMinute;
                default:
                    // Any unknown text, the empty string included, maps to CustomPerMinute; a null
                    // argument also ends here, because a switch on a string compares null without
                    // throwing.
                    return TemperaturePerMinuteUnit.CustomPerMinute;
            }
        }
    }
}
