namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Contains method extensions for temperature units.
    /// </summary>
    public static class TemperatureUnitExtension
    {
        /// <summary>
        /// Gets the abbreviation of a temperature unit.
        /// </summary>
        /// <param name="temperatureUnit">
        /// Enumeration item of type TemperatureUnit.
        /// </param>
        /// <returns>
        /// The not localized abbreviation of the parameterized temperature unit.
        /// </returns>
        public static string Abbreviate(this TemperatureUnit temperatureUnit)
        {
            // These strings are also the dictionary keys used to look up unit definitions, so
            // changing one breaks both parsing and that lookup.
            switch (temperatureUnit)
            {
                case TemperatureUnit.Kelvin:
                    // Kelvin carries no degree sign.
                    return "K";
                case TemperatureUnit.Celsius:
                    // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                    // issues with serialization under Linux. We use the '°U' instead. This provides
                    // correct results under Windows and Linux as well...
                    return "\u00B0C";
                case TemperatureUnit.Fahrenheit:
                    // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                    // issues with serialization under Linux. We use the '°U' instead. This provides
                    // correct results under Windows and Linux as well...
                    return "\u00B0F";
                case TemperatureUnit.Custom:
                    // "custom" is not handled in ParseUnit, but the default branch still maps it
                    // back to Custom.
                    return "custom";
                default:
                    // An enum value without a case fails here rather than producing an
                    // abbreviation that cannot be parsed back.
                    throw new NotImplementedException(
                        string.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for temperature unit '{0}' is not yet implemented.", temperatureUnit));
            }
        }

        /// <summary>
        /// Translates a temperature unit abbreviation back to its enumeration value.
        /// </summary>
        /// <param name="unit">
        /// Unit as a string.
        /// </param>
        /// <returns>
        /// The parameterized abreviation as a TemperatureUnit.
        /// </returns>
        public static TemperatureUnit ParseUnit(string unit)
        {
            // The match is exact and ordinal, with no trimming and no case folding.
            switch (unit)
            {
                case "K":
                    return TemperatureUnit.Kelvin;
                // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                // issues with serialization under Linux. We use the '°U' instead. This provides
                // correct results under Windows and Linux as well...
                case "\u00B0C":
                    return TemperatureUnit.Celsius;
                // Note: We don't use the specific '˚' UTF8 sign here because this may cause
                // issues with serialization under Linux. We use the '°U' instead. This provides
                // correct results under Windows and Linux as well...
                case "\u00B0F":
                    return TemperatureUnit.Fahrenheit;
                default:
                    // Any text that is not recognised, null included, becomes Custom, which later
                    // marks the value as not convertible.
                    return TemperatureUnit.Custom;
            }
        }
    }
}
