/*
 * Write side for the GUI user: a single setter taking the user to treat as logged in.
 */
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    public interface IAuthenticationProvider
    {
        void SetGuiUser(User user);
    }
}
