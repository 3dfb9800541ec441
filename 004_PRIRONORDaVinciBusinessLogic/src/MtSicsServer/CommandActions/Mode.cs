/*
 * Operating modes, implicitly numbered from Manual 0 to Off 3.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum Mode
    {
        Manual,
        Auto,
        AutoIsAdjustmentDue,
        Off
    }
}
