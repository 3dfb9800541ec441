/*
 * Authorization service that is also activatable, adding local-login state and blocking or
 * unblocking of settings.
 */
using PRIRONOR.DaVinci.BusinessLogic.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    public interface IPermissionService : IAuthorization, Base.IActivatableService
    {
        bool IsLocallyLoggedIn { get; }

        void BlockSettings();

        void UnblockSettings();

        bool IsPermittedToChangeMethodLocking { get; }
    }
}
