/*
 * Imports user groups, users, their per-user automatic door settings and five security settings
 * from the import database into the running system. OnPreImport clears the working collections and
 * reads the security settings from the import file into fields. ImportEntities then builds groups
 * before users, because users are linked to groups through the group dictionary. It passes both to
 * IAuthenticationService, updates the door settings and finally writes the stored security values
 * to SystemSettings. Import users are matched to target users by user name, not by id, and
 * OnAfterImport clears the collections again.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;

    /// <summary>
    /// Represents the importer for user settings imports.
    /// </summary>
    internal class UserManagementSettingsImporter : SettingsImporterBase
    {
        /// <summary>
        /// Built groups keyed by their EntityId in the import database, so that users can find them
        /// by the group ids of their memberships.
        /// </summary>
        private readonly Dictionary<long, IGroup> _groupList = new Dictionary<long, IGroup>();
        private readonly List<IUser> _userList = new List<IUser>();

        /// <summary>
        /// These five fields hold values read in InitializeImport and are written to SystemSettings
        /// only in ImportSettings.
        /// </summary>
        private bool _importUserManagementEnabled;
        private bool _importAutomaticLogOffEnabled;
        private int _importAutomaticLogOffTimeout;
        private bool _importUsersProposalListEnabled;
        private bool _importPasswordResetAllowed;

        private static IAuthenticationService AuthenticationService { get { return ServiceLocator.Default.GetInstance<IAuthenticationService>(); } }
        private static IEnumerable<GroupEntity> ImportGroupEntities { get { return ImportDatabase.UserManagementDal.GroupEntityRepository.ToList(); } }
        private static IEnumerable<UserEntity> ImportUserEntities { get { return ImportDatabase.UserManagementDal.UserEntityRepository.ToList(); } }

        /// <summary>
        /// The as-cast yields null if the repository is of another type.
        /// </summary>
        private static UserEntityRepository TargetUserRepository
        {
            get { return DaVinciDatabase.UserManagementDal.UserEntityRepository as UserEntityRepository; }
        }

        private static IEnumerable<AutomaticDoorSettingsEntity> ImportAutomaticDoorSettingsEntities { get { return ImportDatabase.SettingDal.AutomaticDoorSettingsEntityRepository.ToList(); } }

        private static AutomaticDoorSettingsEntityRepository TargetAutomaticDoorSettingsRepository
        {
            get { return DaVinciDatabase.SettingDal.AutomaticDoorSettingsEntityRepository as AutomaticDoorSettingsEntityRepository; }
        }

        /// <inheritdoc />
        protected override bool CheckAvailabilityOfEntitiesToImport()
        {
            // Always reports entities as available, whatever the import database holds.
            return true;
        }

        /// <inheritdoc />
        protected override void OnPreImport()
        {
            Cleanup();
            InitializeImport();
        }

        /// <inheritdoc />
        protected override void DeleteEntities()
        {
        }

        /// <inheritdoc />
        protected override void ImportEntities()
        {
            // User management runs before ImportSettings, so SystemSettings.Security changes only
            // after groups, users and door settings have been imported.
            ImportUserManagement();
            ImportSettings();
        }

        /// <inheritdoc />
        protected override void CreateAuditTrail()
        {
        }

        /// <inheritdoc />
        protected override void OnAfterImport()
        {
            Cleanup();
        }

        private void InitializeImport()
        {
            var fileSystem = ServiceLocator.Default.GetInstance<Base.FileSystem.IFileSystem>();

            // Save settings in temporary variables.
            // They will only stored into the real parameters in ImportSettings()

            var systemSettingsProvider = new SystemSettingsProvider(ImportDatabase.SettingDal, fileSystem);

            // These defaults apply when the import file has no such property: user management off,
            // automatic log-off on with timeout 10, proposal list on, password reset allowed.
            _importUserManagementEnabled = systemSettingsProvider.GetProperty("UserManagementEnabled", false);
            _importAutomaticLogOffEnabled = systemSettingsProvider.GetProperty("AutomaticLogOffEnabled", true);
            _importAutomaticLogOffTimeout = systemSettingsProvider.GetProperty("AutomaticLogOffTimeout", 10);
            _importUsersProposalListEnabled = systemSettingsProvider.GetProperty("UsersProposalListEnabled", true);
            _importPasswordResetAllowed = systemSettingsProvider.GetProperty("PasswordResetAllowed", true);
        }

        private void ImportUserManagement()
        {
            CreateImportGroups();
            CreateImportUsers();

            // Groups and users are handed over together in a single call.
            AuthenticationService.ImportUserManagement(_groupList.Values, _userList);
            // Runs after users are handed to the authentication service; door settings are then
            // matched to target users by user name.
            ImportDoorAutomationSettings();
        }

        private static void ImportDoorAutomationSettings()
        {
            var targetDoorAutomationConfiguration = ServiceLocator.Default.GetInstance<IModifiableDoorAutomationConfiguration>();
            var targetDoorSettingsTypes = targetDoorAutomationConfiguration.AvailableDoorSettingsTypes.ToList();

            foreach (var importSettings in ImportAutomaticDoorSettingsEntities)
            {
                // Entries without a UserId are general settings and are skipped.
                var isUserSettings = importSettings.UserId != null;

                if (!isUserSettings)
                {
                    continue; // Skip general settings, only user settings are imported.
                }

                var importSettingsType = (AutomaticDoorSettingsType)importSettings.SettingsType;
                // Maps the settings type of the import system to one available on this system;
                // null means there is no match, and the entry is skipped.
                var targetSettingsType = DoorAutomationSettingsImport.GetTargetSettingsType(importSettingsType, targetDoorSettingsTypes);

                if (targetSettingsType == null)
                {
                    continue; // The same settings type might not exist in target system
                }

                // UserId cannot be null here, because general entries were skipped above.
                var convertedTargetUserId = ConvertImportUserIdToTargetUserId(importSettings.UserId.Value);
                var existingDbSettings = TargetAutomaticDoorSettingsRepository.SelectByUserId(convertedTargetUserId);
                // The target must already hold exactly one row for this user and settings type, or
                // Single throws, so rows are only updated and never created here.
                var targetUserSettings = existingDbSettings.Single(entity => entity.SettingsType == (int)targetSettingsType.Value);

                targetUserSettings.SortOrder = importSettings.SortOrder;
                targetUserSettings.CreatedAt = importSettings.CreatedAt;

                // The helper derives the inner door aperture from the imported value and the
                // target's current value; all the fields below are copied unchanged.
                targetUserSettings.InnerDoorAutomationAperture = DoorAutomationSettingsImport.GetTargetInnerDoorAperture(
                    importSettings.InnerDoorAutomationAperture,
                    targetUserSettings.InnerDoorAutomationAperture);

                targetUserSettings.DoorMode = importSettings.DoorMode;
                targetUserSettings.DoorAutomationAperture = importSettings.DoorAutomationAperture;
                targetUserSettings.DoorKeyLeftAction = importSettings.DoorKeyLeftAction;
                targetUserSettings.DoorKeyRightAction = importSettings.DoorKeyRightAction;
                targetUserSettings.DoorKeySmartViewAction = importSettings.DoorKeySmartViewAction;
                targetUserSettings.SmartSensLeftAction = importSettings.SmartSensLeftAction;
                targetUserSettings.SmartSensRightAction = importSettings.SmartSensRightAction;
                targetUserSettings.DevicesAction = importSettings.DevicesAction;
                targetUserSettings.TareZeroResultAction = importSettings.TareZeroResultAction;

                // Each row is saved on its own inside the loop.
                TargetAutomaticDoorSettingsRepository.Save(targetUserSettings);
            }
        }

        private static long? ConvertImportUserIdToTargetUserId(long? userId)
        {
            if (userId == null)
            {
                return null;
            }

            // The import id is first turned into its user name in the import database, and that
            // name is then turned into the target id; both Single calls throw when there is no
            // match or more than one.
            var userName = ImportUserEntities.Where(entity => entity.EntityId == userId).Select(entity => entity.UserName).Single();
            var targetUserEntity = TargetUserRepository.SelectByUserName(userName).Select(entity => entity.EntityId).Single();

            return targetUserEntity;
        }

        private void CreateImportGroups()
        {
            foreach (var groupEntity in ImportGroupEntities)
            {
                // Permission ids stored for the group are cast to Operation.
                var permissionList = ImportDatabase.UserManagementDal.GroupPermissionEntityRepository.SelectByGroupId(groupEntity.EntityId).Select(entity => (Operation)entity.PermissionId);
                var clonedEntity = (GroupEntity)groupEntity.Clone();
                // A group without an EntityId is stored under -1; Dictionary.Add throws on a
                // repeated key.
                _groupList.Add(groupEntity.EntityId.HasValue ? groupEntity.EntityId.Value : -1, new LocalGroup(clonedEntity, permissionList));
            }
        }

        private void CreateImportUsers()
        {
            foreach (var userEntity in ImportUserEntities)
            {
                // Group ids of the user's memberships in the import database, used to pick the
                // built groups by key.
                List<long> importEntityGroupIds = ImportDatabase.UserManagementDal.UserGroupEntityRepository.SelectByUserId(userEntity.EntityId).Select(entity => entity.GroupId).ToList();

                // Memberships whose group id is not in the dictionary are left out without error;
                // the query is deferred and reads _groupList when it is enumerated.
                var groupList =
                    _groupList.Where(entry => importEntityGroupIds.Contains(entry.Key)).Select(
                        entry => (IGroup)entry.Value);

                var userEntityClone = (UserEntity)userEntity.Clone();
                _userList.Add(new LocalUser(userEntityClone, groupList));
            }
        }

        private void ImportSettings()
        {
            // The values read in InitializeImport are applied here, after user management has been
            // imported.
            SystemSettings.Security.UserManagementEnabled = _importUserManagementEnabled;
            SystemSettings.Security.AutomaticLogOffEnabled = _importAutomaticLogOffEnabled;
            SystemSettings.Security.AutomaticLogOffTimeout = _importAutomaticLogOffTimeout;
            SystemSettings.Security.UsersProposalListEnabled = _importUsersProposalListEnabled;
            SystemSettings.Security.PasswordResetAllowed = _importPasswordResetAllowed;
        }

        /// <summary>
        /// Empties the group and user collections so that a later import starts without them; the
        /// settings fields are not cleared but are overwritten by InitializeImport.
        /// </summary>
        private void Cleanup()
        {
            _groupList.Clear();
            _userList.Clear();
        }
    }
}
