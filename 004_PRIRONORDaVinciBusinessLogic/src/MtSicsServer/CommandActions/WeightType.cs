/*
 * Whether a weight is built in (0) or external (1).
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum WeightType
    {
        BuiltIn,
        External
    }
}
