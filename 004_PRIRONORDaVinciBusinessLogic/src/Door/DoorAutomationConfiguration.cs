/*
 * Keeps per-door automation settings for one door configuration, both system defaults (no user id)
 * and per-user settings, and stages edits until they are saved or discarded. Initialize must run
 * first: it works out which door types exist and loads or creates the default settings for each
 * one. Persisted settings are cached in _loadedSettings, keyed by door type and user id. Edits go
 * to objects handed out by GetUserSettings or GetDefaultSettings and are staged in
 * _changedSettings. SaveAllChangedSettings copies staged values onto the cached instances and
 * persists them. While activated, a change of GUI user raises ActiveSettingsChanged, because the
 * active settings depend on who is logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    internal class DoorAutomationConfiguration : IModifiableDoorAutomationConfiguration, IReadOnlyDoorAutomationConfiguration
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DoorAutomationConfiguration));

        /// <summary>
        /// Volatile so that a GuiUserChanged callback on another thread sees the disposed flag set
        /// by Dispose.
        /// </summary>
        private volatile bool _disposed;
        private bool _isActivated;
        private bool _isInitialized;

        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// Cache of settings that mirror the persisted state, at most one per (door type, user id)
        /// pair because GetPersistedSettings checks here before loading; entries are never removed.
        /// </summary>
        private List<AutomaticDoorSettings> _loadedSettings;
        /// <summary>
        /// Settings edited through ChangeSettings but not yet persisted; SaveAllChangedSettings and
        /// DiscardAllChangedSettings empty it.
        /// </summary>
        private List<AutomaticDoorSettings> _changedSettings;

        private readonly IAutomaticDoorSettingsPersistency _persistency;
        private readonly IPermissionService _permissionService;

        private DoorAutomationConfigurationType _configurationType;

        public DoorAutomationConfiguration(IDaVinciApplication daVinciApplication,
                                    IAutomaticDoorSettingsPersistency persistency,
                                    IPermissionService permissionService)
        {
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _persistency = persistency.ThrowIfNull("persistency");
            _permissionService = permissionService.ThrowIfNull("permissionService");
        }

        #region IDoorAutomationConfiguration Members

        /// <summary>
        /// The two lists and AvailableDoorSettingsTypes are null until this runs, so every other
        /// member except Activate, Deactivate and Dispose needs it first. _isInitialized is set
        /// only at the end, so if an unknown configuration type throws, Initialize can be called
        /// again.
        /// </summary>
        public void Initialize(DoorAutomationConfigurationType configurationType)
        {
            if (_isInitialized)
            {
                throw new InvalidOperationException("The configuration is already initialized");
            }

            _loadedSettings = new List<AutomaticDoorSettings>();
            _changedSettings = new List<AutomaticDoorSettings>();

            _configurationType = configurationType;

            // Must run before the defaults are loaded, since InitializeSystemDefaultSettings
            // iterates the list this builds.
            InitializeAvailableDoorSettingsTypes();

            InitializeSystemDefaultSettings();

            _isInitialized = true;
        }

        /// <summary>
        /// Calling it again while active, or after Dispose, does nothing, so the handler is never
        /// subscribed twice.
        /// </summary>
        public void Activate()
        {
            if (_disposed || _isActivated)
            {
                return;
            }

            Logger.Info("Activating door automation configuration...");

            _daVinciApplication.GuiUserChanged += OnApplicationGuiUserChanged;

            _isActivated = true;
        }

        public void Deactivate()
        {
            if (_disposed || !_isActivated)
            {
                return;
            }

            _daVinciApplication.GuiUserChanged -= OnApplicationGuiUserChanged;

            _isActivated = false;
        }

        public event EventHandler ActiveSettingsChanged;

        public bool AreUserSettingsAvailable
        {
            get
            {
                // The local default user counts as no user, matching the choice GetActiveSettings
                // makes.
                return _daVinciApplication.GuiUser != null &&
                       _daVinciApplication.GuiUser != DefaultAuthenticatedUser.LocalUser;
            }
        }

        public bool AreAnySettingsChanged
        {
            get { return _changedSettings.Any(); }
        }

        public IEnumerable<AutomaticDoorSettingsType> AvailableDoorSettingsTypes { get; private set; }

        /// <summary>
        /// Returns the cached persisted instance itself, not a staged edit, so unsaved changes
        /// never show up as active settings.
        /// </summary>
        public IAutomaticDoorSettings GetActiveSettings(AutomaticDoorSettingsType settingsType)
        {
            ThrowIfNotAvailable(settingsType);

            IUser guiUser = _daVinciApplication.GuiUser;
            return guiUser != null && guiUser != DefaultAuthenticatedUser.LocalUser
                       ? GetPersistedUserSettings(settingsType, guiUser)
                       : GetPersistedDefaultSettings(settingsType);
        }

        /// <summary>
        /// Unlike the other getters this skips ThrowIfNotAvailable, so a type outside the
        /// configuration would still be loaded or created as a default.
        /// </summary>
        public IAutomaticDoorSettings GetActiveDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            return GetPersistedDefaultSettings(settingsType);
        }

        public IAutomaticDoorSettings GetUserSettings(AutomaticDoorSettingsType settingsType)
        {
            ThrowIfNotAvailable(settingsType);

            // A staged edit for the current user takes precedence, so repeated calls before saving
            // return the same edited object.
            AutomaticDoorSettings changedSettings = GetChangedUserSettings(settingsType);
            if (changedSettings != null)
            {
                return changedSettings;
            }

            IUser guiUser = _daVinciApplication.GuiUser;
            // This check comes after the staged lookup. Staged user settings are only found for the
            // logged in user.
            if (guiUser == null)
            {
                throw new InvalidOperationException(
                    "No user logged in. Only call this function in the context of a logged in user.");
            }

            AutomaticDoorSettings persistedSettings = GetPersistedUserSettings(settingsType, guiUser);

            // Returns GetClone's result rather than the cached instance, so edits made through
            // ChangeSettings land on the returned object, which ChangeSettings then stages, and
            // not on the cache.
            AutomaticDoorSettings actualSettings = persistedSettings.GetClone();
            return actualSettings;
        }

        public IAutomaticDoorSettings GetDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            ThrowIfNotAvailable(settingsType);

            AutomaticDoorSettings changedSettings = GetChangedDefaultSettings(settingsType);
            if (changedSettings != null)
            {
                return changedSettings;
            }

            // Same pattern as GetUserSettings: a staged default wins, otherwise the result of
            // GetClone on the cached default is handed out for editing.
            AutomaticDoorSettings persistedSettings = GetPersistedDefaultSettings(settingsType).GetClone();
            return persistedSettings;
        }

        public void ChangeSettings(IAutomaticDoorSettings settingsToChange,
                                   int? innerDoorAutomationAperture, AutomaticDoorMode doorMode, int doorAutomationAperture,
                                   DoorAutomationAction doorKeyLeftAction, DoorAutomationAction doorKeyRightAction,
                                   DoorAutomationAction doorKeySmartViewAction, DoorAutomationAction smartSensLeftAction,
                                   DoorAutomationAction smartSensRightAction, DoorAutomationAction devicesAction,
                                   DoorAutomationAction tareZeroResultAction)
        {
            // The cast requires an object from this class's own getters; any other
            // IAutomaticDoorSettings implementation fails here.
            AutomaticDoorSettings dasToChange = (AutomaticDoorSettings)
                                                settingsToChange.ThrowIfNull("settingsToChange");

            ThrowIfNotAvailable(dasToChange.SettingsType);

            // A missing user id marks system defaults, and only those need the ConfigureSystem
            // permission; user settings can be edited without it.
            bool isDefaultSettings = !dasToChange.UserId.HasValue;
            if (isDefaultSettings && !_permissionService.IsPermitted(Operation.ConfigureSystem))
            {
                throw new InvalidOperationException("Current user has no permission to configure system");
            }

            dasToChange.Edit(innerDoorAutomationAperture, doorMode, doorAutomationAperture,
                             doorKeyLeftAction, doorKeyRightAction, doorKeySmartViewAction, smartSensLeftAction,
                             smartSensRightAction, devicesAction, tareZeroResultAction);

            // Staging the same object twice is avoided, so editing one settings object several
            // times leaves a single staged entry holding the latest values.
            if (!_changedSettings.Contains(dasToChange))
            {
                _changedSettings.Add(dasToChange);
            }
        }

        public void SaveAllChangedSettings()
        {
            if (!AreAnySettingsChanged)
            {
                // Nothing changed, do nothing.
                return;
            }

            var defaultSettingChanges = new List<IAutomaticDoorSettings>();
            var userSettingChanges = new List<IAutomaticDoorSettings>();

            foreach (AutomaticDoorSettings changed in _changedSettings)
            {
                AutomaticDoorSettings changedBackup = changed;

                // Staged objects come from GetUserSettings or GetDefaultSettings, which load the
                // matching (type, user id) entry into the cache first, so this lookup is expected
                // to find it.
                AutomaticDoorSettings actual = _loadedSettings.FirstOrDefault(
                    s => s.SettingsType == changedBackup.SettingsType && s.UserId == changedBackup.UserId);
                actual.Edit(changed.InnerDoorAutomationAperture, changed.DoorMode, changed.DoorAutomationAperture,
                            changed.DoorKeyLeftAction, changed.DoorKeyRightAction, changed.DoorKeySmartViewAction,
                            changed.SmartSensLeftAction, changed.SmartSensRightAction, changed.DevicesAction,
                            changed.TareZeroResultAction);

                // The user id splits the batch: defaults and user settings go to the persistence
                // layer as separate lists.
                if (actual.UserId.HasValue)
                {
                    userSettingChanges.Add(actual);
                }
                else
                {
                    defaultSettingChanges.Add(actual);
                }
            }

            string guiUserName = GetGuiUserName();
            _persistency.Save(defaultSettingChanges, userSettingChanges, guiUserName);

            // Cleared only after Save returns, so if Save throws, the staged edits stay available
            // for another attempt or a discard.
            _changedSettings.Clear();
            // Raised after saving because the cached instances that GetActiveSettings returns now
            // carry the new values.
            FireActiveSettingsChanged();
        }

        public void DiscardAllChangedSettings()
        {
            // The cached persisted instances were never touched by ChangeSettings, so clearing the
            // staged list is enough to drop all edits.
            _changedSettings.Clear();
        }

        /// <summary>
        /// Seeds the new user's settings from GetDefaultSettings, which returns a staged default
        /// edit if one exists, so unsaved default changes are copied into the new user's settings.
        /// The new objects are saved but not cached; a later lookup for this user loads them
        /// through the persistence layer.
        /// </summary>
        public void OnAddUser(long userId)
        {
            var settingsToPersist = new List<IAutomaticDoorSettings>();

            foreach (AutomaticDoorSettingsType settingsType in AvailableDoorSettingsTypes)
            {
                IAutomaticDoorSettings defaultSettings = GetDefaultSettings(settingsType);
                var userSettings = new AutomaticDoorSettings(userId, settingsType,
                                                             _persistency.EntityRepository,
                                                             _persistency.LockTransactionScopeFactory);

                userSettings.Edit(defaultSettings.InnerDoorAutomationAperture, defaultSettings.DoorMode,
                                  defaultSettings.DoorAutomationAperture, defaultSettings.DoorKeyLeftAction,
                                  defaultSettings.DoorKeyRightAction, defaultSettings.DoorKeySmartViewAction,
                                  defaultSettings.SmartSensLeftAction, defaultSettings.SmartSensRightAction,
                                  defaultSettings.DevicesAction, defaultSettings.TareZeroResultAction);

                settingsToPersist.Add(userSettings);
            }

            _persistency.Save(settingsToPersist);
        }

        /// <summary>
        /// GetPersistedSettings creates and saves factory defaults if the user has none, so this
        /// first persists settings and then saves them again marked deleted. The cached instances
        /// stay in _loadedSettings with IsDeleted set.
        /// </summary>
        public void OnDeleteUser(long userId)
        {
            var settingsToPersist = new List<IAutomaticDoorSettings>();

            foreach (AutomaticDoorSettingsType settingsType in AvailableDoorSettingsTypes)
            {
                AutomaticDoorSettings userSettings = GetPersistedSettings(settingsType, userId);
                userSettings.IsDeleted = true;

                settingsToPersist.Add(userSettings);
            }

            _persistency.Save(settingsToPersist);
        }

        #endregion

        /// <summary>
        /// Maps the configuration to its adjustable door types; for example ThreeLinearLeftRightTop
        /// yields LeftWithoutInner, RightWithoutInner and Top. NoDoors yields an empty list, after
        /// which every call that checks availability throws.
        /// </summary>
        private void InitializeAvailableDoorSettingsTypes()
        {
            var availableDoors = new List<AutomaticDoorSettingsType>();

            switch (_configurationType)
            {
                case DoorAutomationConfigurationType.OneRadial:
                    availableDoors.Add(AutomaticDoorSettingsType.Radial);
                    break;

                case DoorAutomationConfigurationType.OneLinearFlap:
                    availableDoors.Add(AutomaticDoorSettingsType.Flap);
                    break;

                case DoorAutomationConfigurationType.OneLinearTopInvalidConfiguration:
                    availableDoors.Add(AutomaticDoorSettingsType.Top);
                    break;

                case DoorAutomationConfigurationType.TwoLinearInnerLeftRightInvalidConfiguration:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithInner);
                    break;

                case DoorAutomationConfigurationType.TwoLinearLeftRight:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithoutInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithoutInner);
                    break;

                case DoorAutomationConfigurationType.ThreeLinearWithInnerLeftRightTopInvalidConfiguration:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.Top);
                    break;

                case DoorAutomationConfigurationType.ThreeLinearLeftRightTop:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithoutInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithoutInner);
                    availableDoors.Add(AutomaticDoorSettingsType.Top);
                    break;

                // This four-door configuration exposes the same two types as the two-door inner
                // configuration.
                case DoorAutomationConfigurationType.FourLinearLeftRightWithInnerLeftRightInvalidConfiguration:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithInner);
                    break;

                case DoorAutomationConfigurationType.FiveLinearLeftRightTopWithInnerLeftRight:
                    availableDoors.Add(AutomaticDoorSettingsType.LeftWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.RightWithInner);
                    availableDoors.Add(AutomaticDoorSettingsType.Top);
                    break;

                case DoorAutomationConfigurationType.NoDoors:
                    break;

                // Reached for enum values outside the cases above.
                default:
                    throw new InvalidOperationException("Unknown configuration type: " + _configurationType);
            }

            AvailableDoorSettingsTypes = availableDoors;
        }

        /// <summary>
        /// The result is discarded; each call loads the default for that door into the cache or
        /// creates and persists factory defaults, so missing defaults are written to the database
        /// during Initialize.
        /// </summary>
        private void InitializeSystemDefaultSettings()
        {
            foreach (AutomaticDoorSettingsType settingsType in AvailableDoorSettingsTypes)
            {
                GetPersistedDefaultSettings(settingsType);
            }
        }

        /// <summary>
        /// A settings object built from only the user id and door type, without an entity; its
        /// initial values are whatever that constructor sets.
        /// </summary>
        private AutomaticDoorSettings CreateFactoryDefaultSettings(
            AutomaticDoorSettingsType settingsType, long? userId)
        {
            var doorAutomationSettings = new AutomaticDoorSettings(userId, settingsType,
                                                                   _persistency.EntityRepository,
                                                                   _persistency.LockTransactionScopeFactory);
            return doorAutomationSettings;
        }

        private AutomaticDoorSettings GetPersistedUserSettings(
            AutomaticDoorSettingsType settingsType, IUser guiUser)
        {
            long guiUserId = guiUser.UserId;
            // A negative user id falls back to the system defaults: id -1 becomes null and loads
            // the defaults, while id 42 loads user 42's settings.
            long? userId = guiUserId < 0 ? null : (long?)guiUserId;
            return GetPersistedSettings(settingsType, userId);
        }

        private AutomaticDoorSettings GetPersistedDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            return GetPersistedSettings(settingsType, null);
        }

        /// <summary>
        /// Looks up the cache, then the persistence layer, then creates and saves factory defaults.
        /// Every path ends with one cached instance for the pair, so later calls return that same
        /// object.
        /// </summary>
        private AutomaticDoorSettings GetPersistedSettings(AutomaticDoorSettingsType settingsType, long? userId)
        {
            AutomaticDoorSettings loadedSettings = _loadedSettings.FirstOrDefault(
                s => s.SettingsType == settingsType && s.UserId == userId);
            if (loadedSettings != null)
            {
                return loadedSettings;
            }

            AutomaticDoorSettingsEntity entity = _persistency.TryToGetEntity(settingsType, userId);

            if (entity == null)
            {
                // no user or default door automation settings in db, create them.
                loadedSettings = CreateFactoryDefaultSettings(settingsType, userId);

                var settingsToPersist = new List<IAutomaticDoorSettings>
                                            {
                                                loadedSettings
                                            };
                // Saved right away so the database holds a row for this pair before anything reads
                // or edits it.
                _persistency.Save(settingsToPersist);
            }
            else
            {
                loadedSettings = new AutomaticDoorSettings(entity, _persistency.EntityRepository,
                                                           _persistency.LockTransactionScopeFactory);
            }

            _loadedSettings.Add(loadedSettings);

            return loadedSettings;
        }

        private string GetGuiUserName()
        {
            // Null when nobody is logged in; this is the name passed to the persistence layer with
            // saved changes.
            return _daVinciApplication.GuiUser == null ? null : _daVinciApplication.GuiUser.Name;
        }


        /// <summary>
        /// Matches the first staged entry of this door type that belongs to the logged in user.
        /// </summary>
        private AutomaticDoorSettings GetChangedUserSettings(AutomaticDoorSettingsType settingsType)
        {
            IUser guiUser = _daVinciApplication.GuiUser;
            long? guiUserId = guiUser == null ? null : (long?)guiUser.UserId;
            // With no user logged in, guiUserId is null and the s.UserId != null test excludes
            // staged defaults, so nothing is found.
            return _changedSettings.FirstOrDefault(
                s => s.UserId != null && s.UserId == guiUserId && s.SettingsType == settingsType);
        }

        private AutomaticDoorSettings GetChangedDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            // A staged entry with no user id is a system default edit, staged by ChangeSettings
            // only after the ConfigureSystem check.
            return _changedSettings.FirstOrDefault(s => s.UserId == null && s.SettingsType == settingsType);
        }

        private void ThrowIfNotAvailable(AutomaticDoorSettingsType settingsType)
        {
            // Contains here is the LINQ extension on the enumerable built by
            // InitializeAvailableDoorSettingsTypes.
            if (!AvailableDoorSettingsTypes.Contains(settingsType))
            {
                throw new InvalidOperationException("Settings type not available: " + settingsType);
            }
        }

        #region events

        /// <summary>
        /// A new GUI user changes which settings GetActiveSettings returns, so listeners are told
        /// to re-read them.
        /// </summary>
        private void OnApplicationGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            if (_disposed)
            {
                // Object being disposed.
                return;
            }

            FireActiveSettingsChanged();
        }

        private void FireActiveSettingsChanged()
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // make the call fail; listeners receive null event args.
            EventHandler handler = ActiveSettingsChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        #endregion event

        #region disposing

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Deactivate removes the GuiUserChanged subscription; this must happen before
                    // _disposed is set, because Deactivate returns early once it is set.
                    Deactivate();
                }
            }

            // Set on every call, so repeated Dispose calls are harmless and later Activate or
            // Deactivate calls do nothing.
            _disposed = true;
        }
        #endregion
    }
}
