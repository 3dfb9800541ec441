namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    /// <summary>
    /// List of types where each of them requires a different amount of weighing steps.
    /// </summary>
    public enum DensityDeterminationType
    {
        /// <summary>
        /// Each type needs a different number of weighing steps.
        /// </summary>
        Pycno,

        Sinker,

        Solid,
        PowderInSolidLiquid,
        PowderAsSinker,
        PowderPackedInPycnometer,
        DensityOfLiquids,
        DensityOfSolidsKnownLiquidDensity,
        DensityOfSolidsSinker,
    }
}
