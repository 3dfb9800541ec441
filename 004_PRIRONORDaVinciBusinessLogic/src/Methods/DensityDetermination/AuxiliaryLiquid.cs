namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    /// <summary>
    /// List of available auxiliary liquids.
    /// <remarks>The order should neither be changed nor values be deleted. It is for compatibility of different versions. Can only be appended.</remarks>
    /// </summary>
    public enum AuxiliaryLiquid
    {
        /// <summary>
        /// Stored by ordinal, so new liquids may only be appended after the existing members.
        /// </summary>
        DistilledWater,

        Custom,
        None,
        Outsider,
    }
}
