namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    /// <summary>
    /// List of available display units.
    /// <remarks>The order should neither be changed nor values be deleted. It is for compatibility of different versions. Can only be appended.</remarks>
    /// </summary>
    public enum DensityUnit
    {
        /// <summary>
        /// Stored by ordinal, so new units may only be appended after the existing members.
        /// </summary>
        GramPerCubicCentimeter,

        KilogramPerCubicMeter,

        GramPerLiter,
    }
}
