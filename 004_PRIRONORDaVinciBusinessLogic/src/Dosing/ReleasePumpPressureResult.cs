/*
 * Outcome of releasing pump pressure; Done aliases Started.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public enum ReleasePumpPressureResult
    {
        Started,
        NoPumpConnected,
        Done = Started,
    }
}
