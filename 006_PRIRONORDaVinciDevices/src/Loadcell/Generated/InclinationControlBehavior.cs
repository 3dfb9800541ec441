namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region InclinationControlBehavior

    /// <summary>
    /// Inclination control behavior.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InclinationControlBehavior : System.UInt16
    {
        /// <summary>
        /// InclinationControl on with leveling operation.
        /// </summary>
        ForcedLeveling = 2,

        /// <summary>
        /// InclinationControl on without a leveling operation.
        /// </summary>
        OptionalLeveling = 1,

        /// <summary>
        /// InclinationControl off. Does not lock the balance if it becomes uncoupled.
        /// </summary>
        Off = 0
    }

    #endregion
}
