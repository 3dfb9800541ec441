/*
 * XM0058 positions: Home 0, Bottom 1, SafePos 2, Dosing 3.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum XM0058Position
    {
        Home = 0,
        Bottom,
        SafePos,
        Dosing,
    }
}
