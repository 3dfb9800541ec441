namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// Interface for the user settings extender (e. g. for printing user-dependent settings).
    /// </summary>
    public interface IUserSettingsExtender
    {
        /// <summary>
        /// Keyed by user id so extenders can keep their own per-user data.
        /// </summary>
        void OnAddUser(long userId);

        void OnDeleteUser(long userId);
    }
}
