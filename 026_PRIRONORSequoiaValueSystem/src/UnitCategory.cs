namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Category of a measurement unit.
    /// </summary>
    internal enum UnitCategory
    {
        /// <summary>
        /// Values follow declaration order. Custom is last at 9, so it moves if a category is
        /// inserted.
        /// </summary>
        Mass,
        Pressure,
        Volume,
        Density,
        Temperature,
        Duration,
        Conductivity,
        Unitless,
        TemperaturePerMinute,
        Custom
    }
}
