namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region InternalWeightPosition

    /// <summary>
    /// Internal weight position.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InternalWeightPosition : System.UInt16
    {
        /// <summary>
        /// Cannot determine position of internal weight
        /// </summary>
        NotDetermined = 5,

        /// <summary>
        /// Error occurred while acquiring the position of the internal weight
        /// </summary>
        Error = 4,

        /// <summary>
        /// The second partial weight is set on the internal adjustment mechanism
        /// </summary>
        SecondPartialWeightPlaced = 3,

        /// <summary>
        /// The first partial weight is set on the internal adjustment mechanism
        /// </summary>
        FirstPartialWeightPlaced = 2,

        /// <summary>
        /// The total weight is set on the internal adjustment mechanism
        /// </summary>
        TotalWeightPlaced = 1,

        /// <summary>
        /// No weight is set on the internal adjustment mechanism
        /// </summary>
        NoWeightPlaced = 0,
        // values read by 004 BusinessLogic
        Unknown = 6,
        Load = TotalWeightPlaced,
        Zero = 8,
        AdjustmentMass = 9,
        Calibrated = 10,
        CalibrationMass = 11,
        NotPresent = 12,
    }

    #endregion
}
