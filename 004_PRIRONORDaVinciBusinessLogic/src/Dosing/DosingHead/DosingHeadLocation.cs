/*
 * Where a dosing head is attached: the dosing module or EasyScan.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public enum DosingHeadLocation
    {
        DosingModule,
        EasyScan
    }
}
