namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region ResultState

    /// <summary>
    /// Result state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ResultState : System.UInt16
    {
        /// <summary>
        /// Accepted alibi exceeded 3 times vs. ParFullAlibiDisplayMode, alibi accepted
        /// </summary>
        FailedAlibiFull = 5,

        /// <summary>
        /// Alibi exceeded vs. ParAlibiDisplayMode, alibi not accepted, measurement failed
        /// </summary>
        FailedAlibi = 4,

        /// <summary>
        /// Cancel sent while in a state other then Weighing, timeout or error.
        /// </summary>
        Cancel = 3,

        /// <summary>
        /// Timeout exceeded while operating System.
        /// </summary>
        Timeout = 2,

        /// <summary>
        /// Succeeded.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// General Failure
        /// </summary>
        Failed = 0
    }

    #endregion
}
