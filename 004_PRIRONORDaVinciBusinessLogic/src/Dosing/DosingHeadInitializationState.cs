/*
 * Whether dosing head initialization finished or failed; Ok aliases Finished.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public enum DosingHeadInitializationState
    {
        Finished,
        Failed,
        Ok = Finished,
    }
}
