namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region MinWeighMode

    /// <summary>
    /// Mode of minimum weighing.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MinWeighMode : System.UInt16
    {
        /// <summary>
        /// MinWeigh is activated.
        /// </summary>
        Activated = 1,

        /// <summary>
        /// MinWeigh is deactivated.
        /// </summary>
        Deactivated = 0,
        // values read by 004 BusinessLogic: the load cell mock checks the minimum weight while it
        // is activated
        SystemStandard = Activated
    }

    #endregion
}
