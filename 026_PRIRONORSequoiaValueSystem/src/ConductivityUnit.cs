namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Unit for specifying conductivity measurements (e.g. uS/cm for microSiemens per Centimeter).
    /// </summary>
    public enum ConductivityUnit
    {
        /// <summary>
        /// Registered by its abbreviation as the base and only conversion unit of the conductivity
        /// category.
        /// </summary>
        MicroSiemensPerCentimeter,

        Custom
    }
}
