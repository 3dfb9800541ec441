namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// A temperature needs an offset as well as a factor, because its zero points differ between
    /// units.
    /// </summary>
    public interface ITemperatureUnitDefinition : IUnitDefinition<TemperatureUnit>
    {
        /// <summary>
        /// Requires conversion offset.
        /// </summary>
        decimal OffsetFromReference { get; }
    }
}
