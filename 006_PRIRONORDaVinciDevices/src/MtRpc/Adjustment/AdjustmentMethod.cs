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
        Undefined = 0,
        // values read by 004 BusinessLogic
        UserInternal3PtFineLin = 54,
        UserExternal3PtUpLinFine = 55,
        FactoryStandardCalOnInit = 56,
        FactoryInternalFineLinearization = 57,
        FactoryExternalFineLinearization = 58,
        UserExternal5PtFineLin = 59,
        UserExternal3PtFineLin = 60,
        SingleCellSimultaneousAdjustment = 61,
        SingleCellGainAdjustment = 62,
        RestoreFactorySettings = 63,
        FactoryInternal5PtFineLinearization = 64,
        FactoryCalibration = 65,
        ExternalCalibration = 66,
        StandardCalibration = 67,
        SingleCellZeroAdjustment = 68,
        SimpleExternalService = 69,
        ServiceInternalWeightsZeroAdjustment = 70,
        ServiceInternalWeightsSpanAdjustment = 71,
        ServiceInternalWeightsSimultaneousAdjustment = 72,
        LeverIDZeroWeightGain = 73,
        InternalWeightsZeroAdjustment = 74,
        InternalWeightsSpanAdjustment = 75,
        InternalReferenceSetting = 76,
        InternalReferenceResetting = 77,
        InternalCalibration3Points = 78,
        ExternalReferenceSetting = 79,
        ExternalReferenceResetting = 80,
        ExternalReferenceChecking = 81,
        ExternalNPointsLinearisation = 82,
        ExternalCalibration3Points = 83,
        Concentric3PointLinearization = 84,
        CalibrationZeroAdjustment = 85,
        CalibrationSpanAdjustment = 86,
        BiasAdjustment = 87,
        AdjustServiceTare = 88,
        AdjustScaleTempSpan = 89,
        AdjustScaleTempOffset = 90,
        AdjustScaleTempComp = 91,
        AdjustPartialWeightsMin = 92,
        AdjustPartialWeightsMax = 93,
        AdjustPartialWeightsAccessoryCorrection = 94,
        AdjustAccessoryCorrection = 95,
        None = Undefined,
        UserInternalCalibration = UserInternalCal,
        FactoryInternalCalibration = FactoryInternalCal,
        FactoryExternalCalibration = FactoryExternalCal,
        InternalUser = 99,
        Linearization = 100,
        GainFactor = 104,
        LinearizationReduced = 105,
        PartialAsFound = 106,
        Standard = 107,
        AdjustedToGainFactor = 108,
        FactoryCalibrateInternalFineLin = 109,
        StandardPartial = 110,
    }

    #endregion
}
