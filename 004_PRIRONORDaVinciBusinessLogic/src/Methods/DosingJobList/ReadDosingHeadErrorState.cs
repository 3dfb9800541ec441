/*
 * Lists dosing head read failures: incompatible head, no head attached, or read error.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    public enum ReadDosingHeadErrorState
    {
        NoCompatibleDosingHeadAttached,
        NoDosingHeadAttached,
        ErrorReadingDosingHead,
    }
}
