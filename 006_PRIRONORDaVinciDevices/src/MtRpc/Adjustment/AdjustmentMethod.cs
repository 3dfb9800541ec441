namespace PRIRONOR.DaVinci.Devices.MtRpc.Adjustment
{
    #region AdjustmentMethod

    /// <summary>
    /// Adjustment methods.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentMethod : System.UInt16
    {
        /// <summary>
        /// Standard Calibration adjustment.
        /// </summary>
        FactoryStandardCal = 53,

        /// <summary>
        /// InternalAdjustment (factory) done linearized with 3 points, 2 weights.
        /// </summary>
        FactoryInternal2x3PtFineLin = 52,

        /// <summary>
        /// Factory InternalAdjustment with 2 weights in selected range, always in same direction.
        /// </summary>
        FactoryInternal3PtFineLin = 51,

        /// <summary>
        /// InternalAdjustment (factory) - 2 points.
        /// </summary>
        FactoryInternalCal = 49,

        /// <summary>
        /// Standard Calibration adjustment.
        /// </summary>
        UserStandardCal = 46,

        /// <summary>
        /// InternalAdjustment(user) done linearized with 3 points (2x3 points).
        /// </summary>
        UserInternal2x3PtFineLin = 45,

        /// <summary>
        /// InternalAdjustment(user) done linearized with 3 points, down direction.
        /// </summary>
        UserInternal3PtFineLin2 = 44,

        /// <summary>
        /// InternalAdjustment(user) done linearized with 3 points, up direction.
        /// </summary>
        UserInternal3PtFineLin1 = 43,

        /// <summary>
        /// InternalAdjustment(user) - 2 points.
        /// </summary>
        UserInternalCal = 41,

        /// <summary>
        /// InternalCalibration test - 2 points.
        /// AdjustmentData in FIFO is not be updated!
        /// </summary>
        UserInternalTest = 40,

        /// <summary>
        /// ExternalAdjustment (factory) done linearized in 5 points, 2 down, zero, 2up.
        /// </summary>
        FactoryExternal5PtFineLin = 32,

        /// <summary>
        /// External factory adjustment - 3 points, down direction.
        /// </summary>
        FactoryExternal3PtFineLin = 31,

        /// <summary>
        /// External Calibration (factory) - 2 points.
        /// </summary>
        FactoryExternalCal = 27,

        /// <summary>
        /// Linearization with minimum 3 test load points.
        /// </summary>
        UserExternal3PtUpLin = 7,

        /// <summary>
        /// Display correction 2-point controlled calibration.
        /// </summary>
        UserExternalCal = 2,

        /// <summary>
        /// Display correction 2-point Test procedure.
        /// </summary>
        UserExternalTest = 1,

        /// <summary>
        /// Undefined method.
        /// </summary>
        Undefined = 0
    }

    #endregion
}
