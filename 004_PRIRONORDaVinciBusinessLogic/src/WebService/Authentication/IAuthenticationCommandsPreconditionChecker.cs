/*
 * Precondition checks for authentication commands, each reporting its outcome as a string.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication
{
    public interface IAuthenticationCommandsPreconditionChecker
    {
        string UserManagementEnabled();

        string CommandExecutionAllowed();
    }
}
