namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Who set a calibration in force: a calibration procedure or a service technician.
    /// </summary>
    public enum CalibrationValidity
    {
        Procedure,
        Service
    }
}
