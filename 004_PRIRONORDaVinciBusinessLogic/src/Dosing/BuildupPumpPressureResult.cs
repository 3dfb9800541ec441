/*
 * Outcome of a pump pressure build-up request.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public enum BuildupPumpPressureResult
    {
        Started,
        NoLiquidHeadAttached,
        NoPumpConnected,
        /// <summary>
        /// The names below alias earlier members: Done shares Started's value.
        /// </summary>
        Done = Started,
        NoLiquidHeadFound = NoLiquidHeadAttached,
    }
}
