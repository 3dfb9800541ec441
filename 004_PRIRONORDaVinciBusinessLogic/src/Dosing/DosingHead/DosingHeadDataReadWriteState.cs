/*
 * Whether dosing head data is idle, being read or being written.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public enum DosingHeadDataReadWriteState
    {
        Idle,
        Reading,
        Writing
    }
}
