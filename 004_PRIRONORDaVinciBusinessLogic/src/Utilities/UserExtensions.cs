using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// User extensions.
    /// </summary>
    public static class UserExtensions
    {
        /// <summary>
        /// Determines whether a user is a LabX user.
        /// </summary>
        /// <param name="user">User.</param>
        /// <returns><see langword="true" /> if user is a LabX user; otherwise, <see langword="false" />.</returns>
        public static bool IsLabXUser(this User user)
        {
            // Identity is decided by UserId alone, not by reference or name.
            return DefaultAuthenticatedUser.DefaultLabXUser.UserId == user.UserId;
        }

        /// <summary>
        /// Determines whether a user is LocalUser (no user management).
        /// </summary>
        /// <param name="user">User.</param>
        /// <returns><see langword="true" /> if user is LocalUser (no user management); otherwise, <see langword="false" />.</returns>
        public static bool IsNoUserManagementUser(this User user)
        {
            // A null user throws here because the extension dereferences it.
            return DefaultAuthenticatedUser.DefaultLocalUser.UserId == user.UserId;
        }
    }
}
