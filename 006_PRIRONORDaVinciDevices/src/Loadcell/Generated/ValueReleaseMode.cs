namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region ValueReleaseMode

    /// <summary>
    /// Value Release modes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ValueReleaseMode : System.UInt16
    {
        /// <summary>
        /// Very reliable and accurate weighing value acquisition with a very slow balance response.
        /// </summary>
        VeryReliable = 4,

        /// <summary>
        /// Reliable and accurate weighing value acquisition with a slow balance response.
        /// </summary>
        Reliable = 3,

        /// <summary>
        /// Weighing value acquisition with a fast balance response.
        /// </summary>
        ReliableAndFast = 2,

        /// <summary>
        /// Weighing value acquisition with a very fast balance response.
        /// </summary>
        Fast = 1,

        /// <summary>
        /// Dynamic response with very fast weighing value output.
        /// </summary>
        VeryFast = 0
    }

    #endregion
}
