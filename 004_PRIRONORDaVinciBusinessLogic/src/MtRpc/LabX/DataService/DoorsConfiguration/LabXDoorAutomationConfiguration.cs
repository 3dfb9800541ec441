/*
 * Keeps door-automation settings in three layers: factory defaults copied at construction, saved
 * user settings, and per-type overrides applied from outside, plus a list of pending edits.
 * Lookups check the pending or override list first and fall back to the saved user list.
 * GetUserSettings and GetActiveSettings throw if neither list holds the type. ChangeSettings
 * stages an edit, SaveAllChangedSettings moves staged edits into both the user and override lists
 * and raises ActiveSettingsChanged, and DiscardAllChangedSettings drops them. One lock guards the
 * mutable lists, while Activate and Deactivate attach and detach a GUI-user-changed handler that
 * re-raises the event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class LabXDoorAutomationConfiguration : ILabXDoorAutomationConfiguration
    {
        /// <summary>
        /// Guards _userSettings, _tempUserSettings and _methodSettings; ActiveSettingsChanged is
        /// always raised after this lock is released.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Volatile so a read on another thread sees the latest write; set by Dispose and checked
        /// by Activate, Deactivate and the GUI user handler.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Holds the deferred result of CreateSettingsCopy, so each enumeration builds fresh
        /// instances from the constructor's sequence; the field is never reassigned.
        /// </summary>
        private readonly IEnumerable<IAutomaticDoorSettings> _factoryDefaultSettings;
        /// <summary>
        /// Saved user settings; replaced as a whole by DiscardAllChangedSettings, ApplyUserSettings
        /// and ResetToFactoryDefaults, and never null after construction.
        /// </summary>
        private IList<IAutomaticDoorSettings> _userSettings;
        /// <summary>
        /// Overrides read by GetActiveSettings ahead of the saved user settings; filled by
        /// ApplyMethodSettings and by saves, and emptied by ApplyUserSettings and resets.
        /// </summary>
        private readonly List<IAutomaticDoorSettings> _methodSettings;
        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// Pending edits, at most one per settings type because ChangeSettings drops any earlier
        /// entry of the same type.
        /// </summary>
        private readonly IList<IAutomaticDoorSettings> _tempUserSettings;

        /// <summary>
        /// Keeps Activate and Deactivate from subscribing or unsubscribing the handler twice.
        /// </summary>
        private bool _isActivated;

        public LabXDoorAutomationConfiguration(IDaVinciApplication daVinciApplication, IEnumerable<IAutomaticDoorSettings> initialSettings)
        {
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");

            _factoryDefaultSettings = CreateSettingsCopy(initialSettings.ThrowIfNull("initialSettings"));
            // ToList materialises separate instances, so edits to the user list cannot reach the
            // factory defaults.
            _userSettings = CreateSettingsCopy(initialSettings).ToList();
            _tempUserSettings = new List<IAutomaticDoorSettings>();
            _methodSettings = new List<IAutomaticDoorSettings>();
            // Taken from the factory defaults here; ApplyUserSettings may later replace it with
            // the types of an accepted sequence.
            AvailableDoorSettingsTypes = _factoryDefaultSettings.Select(x => x.SettingsType);
        }

        public bool AreUserSettingsAvailable
        {
            get { return true; }
        }

        public bool AreAnySettingsChanged
        {
            get { return _tempUserSettings.Any(); }
        }

        public IEnumerable<AutomaticDoorSettingsType> AvailableDoorSettingsTypes { get; private set; }

        public IAutomaticDoorSettings GetUserSettings(AutomaticDoorSettingsType settingsType)
        {
            lock (_lock)
            {
                // A pending edit wins over the saved value, so callers see unsaved changes here
                // but not in GetActiveSettings.
                return GetSettings(_userSettings, _tempUserSettings, settingsType);
            }
        }

        public IAutomaticDoorSettings GetDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            lock (_lock)
            {
                // Returns the saved user entry only, ignoring pending edits and overrides, and
                // null when the type is absent instead of throwing.
                return _userSettings.FirstOrDefault(s => s.SettingsType == settingsType);
            }
        }

        public IAutomaticDoorSettings GetActiveSettings(AutomaticDoorSettingsType settingsType)
        {
            lock (_lock)
            {
                // Pending edits stay invisible here until SaveAllChangedSettings copies them into
                // both lists.
                return GetSettings(_userSettings, _methodSettings, settingsType);
            }
        }

        public IAutomaticDoorSettings GetActiveDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            // Read without the lock because the field is never reassigned; returns null for an
            // unknown type.
            return _factoryDefaultSettings.FirstOrDefault(s => s.SettingsType == settingsType);
        }

        public void ChangeSettings(
            IAutomaticDoorSettings settingsToChange,
            int? innerDoorAutomationAperture,
            AutomaticDoorMode doorMode, 
            int doorAutomationAperture,
            DoorAutomationAction doorKeyLeftAction,
            DoorAutomationAction doorKeyRightAction,
            DoorAutomationAction doorKeySmartViewAction,
            DoorAutomationAction smartSensLeftAction,
            DoorAutomationAction smartSensRightAction,
            DoorAutomationAction devicesAction,
            DoorAutomationAction tareZeroResultAction)
        {
            // Only the type and the available-option lists come from settingsToChange; every
            // chosen value comes from the arguments, and settingsToChange itself is left
            // untouched.
            var newSetting = TransientAutomaticDoorSettingsBuilder.TransientAutomaticDoorSettings()
                .WithSettingsType(settingsToChange.SettingsType)
                .WithAvailableAutomationActions(settingsToChange.AvailableAutomationActions)
                .WithAvailableAutomationActionsForDevices(settingsToChange.AvailableAutomationActionsForDevices)
                .WithAvailableDoorModes(settingsToChange.AvailableDoorModes)
                .WithDevicesAction(devicesAction)
                .WithDoorMode(doorMode)
                .WithDoorAutomationAperture(doorAutomationAperture)
                .WithInnerDoorAutomationAperture(innerDoorAutomationAperture)
                .WithDoorKeyLeftAction(doorKeyLeftAction)
                .WithDoorDoorKeyRightAction(doorKeyRightAction)
                .WithDoorKeySmartViewAction(doorKeySmartViewAction)
                .WithSmartSensLeftAction(smartSensLeftAction)
                .WithSmartSensRightAction(smartSensRightAction)
                .WithTareZeroResultAction(tareZeroResultAction)
                .Build();

            lock (_lock)
            {
                // Two calls for the same type leave only the second call's settings pending.
                if (_tempUserSettings.Any(x => x.SettingsType == newSetting.SettingsType))
                {
                    _tempUserSettings.Remove(_tempUserSettings.FirstOrDefault(x => x.SettingsType == newSetting.SettingsType));
                }

                _tempUserSettings.Add(newSetting);
            }
        }


        public void SaveAllChangedSettings()
        {
            // Read outside the lock; with nothing staged the method returns without raising the
            // event.
            if (!AreAnySettingsChanged)
            {
                return;
            }

            lock (_lock)
            {
                // Each staged edit replaces the entry of its type in both lists, so an earlier
                // override cannot hide a saved value; a type missing from a list is simply added,
                // since removing null does nothing.
                foreach (var changedSetting in _tempUserSettings)
                {
                    _userSettings.Remove(_userSettings.FirstOrDefault(x => x.SettingsType == changedSetting.SettingsType));
                    _userSettings.Add(changedSetting);

                    _methodSettings.Remove(_methodSettings.FirstOrDefault(x => x.SettingsType == changedSetting.SettingsType));
                    _methodSettings.Add(changedSetting);
                }

                // Cleared only after every edit is copied; the event below is raised outside the
                // lock.
                _tempUserSettings.Clear();
            }

            FireActiveSettingsChanged();
        }

        public void DiscardAllChangedSettings()
        {
            lock (_lock)
            {
                // Rebuilds the saved list as fresh copies with the same values, so only the
                // pending edits are lost; no event is raised.
                _userSettings = CreateSettingsCopy(_userSettings).ToList();
                _tempUserSettings.Clear();
            }
        }

        private static IAutomaticDoorSettings GetSettings(IEnumerable<IAutomaticDoorSettings> settings, IEnumerable<IAutomaticDoorSettings> changedSettings, AutomaticDoorSettingsType settingsType)
        {
            // Example: saved door mode A and pending mode B for the same type yields B.
            IAutomaticDoorSettings automaticDoorSettings = changedSettings.FirstOrDefault(s => s.SettingsType == settingsType) ?? settings.FirstOrDefault(s => s.SettingsType == settingsType);
            if (automaticDoorSettings == null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Requested door settings type {0} not available. Class is not correctly set up.", settingsType));
            return automaticDoorSettings;
        }

        /// <summary>
        /// Stores the given instance without copying, under the lock. It replaces any
        /// override of the same type and raises no event.
        /// </summary>
        public void ApplyMethodSettings(IAutomaticDoorSettings settings)
        {
            lock (_lock)
            {
                if (_methodSettings.Any(x => x.SettingsType == settings.SettingsType))
                {
                    _methodSettings.Remove(_methodSettings.FirstOrDefault(x => x.SettingsType == settings.SettingsType));
                }

                _methodSettings.Add(settings);
            }
        }

        public void ApplyUserSettings(IEnumerable<IAutomaticDoorSettings> settings)
        {
            lock (_lock)
            {
                // This copy is used only for the count comparison below.
                var settingsToCheck = CreateSettingsCopy(settings).ToList();

                var sameDoorCount = CompareDoorCount(settingsToCheck, _userSettings);
                // Example: two incoming settings against two saved ones are accepted; three
                // against two fall back to the factory defaults.
                if (sameDoorCount)
                {
                    _userSettings = CreateSettingsCopy(settings).ToList();
                    _tempUserSettings.Clear();
                    _methodSettings.Clear();
                    // Kept as a deferred query over the caller's sequence.
                    AvailableDoorSettingsTypes = settings.Select(x => x.SettingsType);
                }
                else
                {
                    // Re-enters _lock on the same thread, which the C# lock statement allows.
                    ResetToFactoryDefaults();
                }
            }

            FireActiveSettingsChanged();
        }

        /// <summary>
        /// check if both settings are for the same door count
        /// </summary>
        private static bool CompareDoorCount(IList<IAutomaticDoorSettings> settingsToCheck, IList<IAutomaticDoorSettings> userSettings)
        {
            // Only the counts are compared; the settings types themselves are not matched.
            return settingsToCheck.Count == userSettings.Count;
        }

        public void ResetToFactoryDefaults()
        {
            lock (_lock)
            {
                // Raises no event itself; ApplyUserSettings raises one after calling it.
                _userSettings = CreateSettingsCopy(_factoryDefaultSettings).ToList();
                _tempUserSettings.Clear();
                _methodSettings.Clear();
            }
        }

        private void FireActiveSettingsChanged()
        {
            // Copying the delegate to a local keeps an unsubscribe on another thread from nulling
            // it between the check and the call.
            var handler = ActiveSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static IEnumerable<IAutomaticDoorSettings> CreateSettingsCopy(IEnumerable<IAutomaticDoorSettings> settings)
        {
            return settings.Select(s => TransientAutomaticDoorSettingsBuilder.TransientAutomaticDoorSettings()
                .WithSettingsType(s.SettingsType)
                .WithInnerDoorAutomationAperture(s.InnerDoorAutomationAperture)
                .WithDoorMode(s.DoorMode)
                .WithAvailableDoorModes(s.AvailableDoorModes)
                .WithDoorAutomationAperture(s.DoorAutomationAperture)
                .WithDoorKeyLeftAction(s.DoorKeyLeftAction)
                .WithDoorDoorKeyRightAction(s.DoorKeyRightAction)
                .WithDoorKeySmartViewAction(s.DoorKeySmartViewAction)
                .WithSmartSensLeftAction(s.SmartSensLeftAction)
                .WithSmartSensRightAction(s.SmartSensRightAction)
                .WithDevicesAction(s.DevicesAction)
                .WithTareZeroResultAction(s.TareZeroResultAction)
                .WithAvailableAutomationActions(s.AvailableAutomationActions)
                .WithAvailableAutomationActionsForDevices(s.AvailableAutomationActionsForDevices)
                .Build());
        }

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
                    // Deactivate runs before _disposed is set, because it returns at once on a
                    // disposed instance.
                    Deactivate();
                }
            }

            // Set on every call, including repeated ones and those with disposing false.
            _disposed = true;
        }

        public void Activate()
        {
            if (_disposed || _isActivated)
            {
                return;
            }

            // Subscribed outside the lock.
            _daVinciApplication.GuiUserChanged += OnApplicationGuiUserChanged;
            _isActivated = true;
        }

        private void OnApplicationGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // Raises ActiveSettingsChanged on a GUI user change without touching any settings
            // list.
            FireActiveSettingsChanged();
        }

        public void Deactivate()
        {
            if (_disposed || !_isActivated)
            {
                return;
            }

            // Detaches the same handler that Activate attached, so events from the application
            // stop.
            _daVinciApplication.GuiUserChanged -= OnApplicationGuiUserChanged;
            
            _isActivated = false;
        }

        public event EventHandler ActiveSettingsChanged;

        #region IUserSettingsExtender Members

        /// <summary>
        /// Adding or deleting a user leaves all settings lists unchanged.
        /// </summary>
        public void OnAddUser(long userId)
        {
        }

        public void OnDeleteUser(long userId)
        {
        }

        #endregion
    }
}
