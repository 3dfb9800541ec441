namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region OperatingMode

    /// <summary>
    /// Rawdata operating modes of the Connect.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum OperatingMode : System.UInt16
    {
        /// <summary>
        /// A load cell that is still unknown starts in diagnostic operating mode.
        /// </summary>
        Diagnostic = 3,

        /// <summary>
        /// Only with service authorization.
        /// </summary>
        Service = 2,

        /// <summary>
        /// Used for in-house production and calibration.
        /// </summary>
        Production = 1,

        /// <summary>
        /// Default  and normal operation mode.
        /// </summary>
        User = 0,
        // values read by 004 BusinessLogic
        LegalForTrade = User,
        Normal = User,
        SetupEnd = 6,
        Uninitialized = 7,
        OperatingModeUser = User,
        ServiceMode = Service,
        LabX = 8,
    }

    #endregion
}
