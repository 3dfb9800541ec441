namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// How the calibration of a tolerance profile was made.
    /// </summary>
    public enum CalibrationType
    {
        None,
        Undefined,
        StaticMT,
        StaticThirdParty,
        LegacyCalibration
    }
}
