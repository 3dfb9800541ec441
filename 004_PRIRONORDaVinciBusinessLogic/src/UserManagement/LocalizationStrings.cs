namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// Text ids ("{TextId}") of the user-management validation messages, passed to
    /// LocalizationHelper.Translate or returned untranslated as error keys that the caller translates.
    /// </summary>
    /// <remarks>
    /// Written from its only caller (UserManagementValidation); the ids are those of
    /// 003's TextResources.
    /// </remarks>
    internal static class LocalizationStrings
    {
        public const string GlobalStatusInvalidInput = "{GlobalStatusInvalidInput}";

        public const string ValidationBlockPermission = "{ValidationBlockPermission}";

        public const string ValidationBlockPermissionExecuteServiceIsActive = "{ValidationBlockPermissionExecuteServiceIsActive}";

        public const string ValidationGroupBlockPermission = "{ValidationGroupBlockPermission}";

        public const string ValidationGroupDelete = "{ValidationGroupDelete}";

        public const string ValidationGroupUnmanaged = "{ValidationGroupUnmanaged}";

        public const string ValidationGroupUserMgmtPermission = "{ValidationGroupUserMgmtPermission}";

        public const string ValidationGroupWithUsers = "{ValidationGroupWithUsers}";

        public const string ValidationUniqueValue = "{ValidationUniqueValue}";

        public const string ValidationUserCurrent = "{ValidationUserCurrent}";

        public const string ValidationUserDeactivate = "{ValidationUserDeactivate}";

        public const string ValidationUserDelete = "{ValidationUserDelete}";

        public const string ValidationUserGroupRemove = "{ValidationUserGroupRemove}";

        public const string ValidationUserManagementPermission = "{ValidationUserManagementPermission}";

        public const string ValidationUserUnmanaged = "{ValidationUserUnmanaged}";
    }
}
