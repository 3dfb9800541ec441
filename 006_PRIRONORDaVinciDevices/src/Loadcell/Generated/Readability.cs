namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region Readability

    /// <summary>
    /// Available readabilities.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Readability : System.UInt16
    {
        /// <summary>
        /// Readability of 0.0000001 g
        /// </summary>
        Readability500d = 9,

        /// <summary>
        /// Readability of 0.0000002 g
        /// </summary>
        Readability200d = 8,

        /// <summary>
        /// Readability of 0.000005 g
        /// </summary>
        Readability50d = 7,

        /// <summary>
        /// Readability of 0.00001 g
        /// </summary>
        Readability20d = 6,

        /// <summary>
        /// Readability of 0.00005 g
        /// </summary>
        Readability5d = 5,

        /// <summary>
        /// Readability of 0.0001 g
        /// </summary>
        Readability2d = 4,

        /// <summary>
        /// Readability of 0.001 g
        /// </summary>
        Readability1000d = 3,

        /// <summary>
        /// Readability of 0.01 g
        /// </summary>
        Readability100d = 2,

        /// <summary>
        /// Readability of 0.1 mg
        /// </summary>
        Readability10d = 1,

        /// <summary>
        /// Readability of 1 mg
        /// </summary>
        Readability1d = 0
    }

    #endregion
}
