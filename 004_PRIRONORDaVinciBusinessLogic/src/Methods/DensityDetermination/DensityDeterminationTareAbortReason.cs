/*
 * Lists the reasons a density determination tare step can abort, plus None and Undefined.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    public enum DensityDeterminationTareAbortReason
    {
        None,
        
        NegativeGrossWeight,

        Overload,

        Underload,

        Timeout,

        Undefined,
        Unstable,
    }
}
