/*
 * Phase of a dose step: dosing or capturing the weight.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public enum DoseStepState
    {
        Dose,
        CaptureWeight
    }
}
