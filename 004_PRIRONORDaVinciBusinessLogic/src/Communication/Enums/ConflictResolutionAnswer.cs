/*
 * Answer to an import conflict; Undefined is zero, which is the default value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Enums
{
    public enum ConflictResolutionAnswer
    {
        Undefined,
        Continue,
        Abort
    }
}
