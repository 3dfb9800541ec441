namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region WeightChannel

    /// <summary>
    /// Describes the port to which a weight value is routed.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightChannel : System.UInt16
    {
        /// <summary>
        /// Terminal Weighing display is active.
        /// </summary>
        WeighingDisplay = 3,

        Info = 2,

        /// <summary>
        /// Does not send the current weight automatically to the host.
        /// </summary>
        Display = 1,

        /// <summary>
        /// Sends the weight to the current host interface.
        /// </summary>
        Host = 0
    }

    #endregion
}
