/*
 * Shows the display, sound and status-light page of the system settings and writes the chosen
 * values back to the persisted balance settings. ReloadAll copies the persisted values into
 * display strings and flags. The command handlers open selection lists and pass each choice to the
 * hardware right away as a preview. ApplyChanges writes every changed value inside a transaction
 * and records the changes in the audit trail. DiscardChanges reloads the stored values and puts
 * them back on the hardware. The status-light controller is deactivated while the page is open and
 * activated again when changes are applied or discarded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.SoundResources;
using PRIRONOR.DaVinci.Devices.TerminalDisplay;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Brightness, volume and status-light values are kept as translated display strings, because
    /// those strings are what the selection lists show and compare; ValueTranslator turns them into
    /// integer percentages when previewing and saving.
    /// </summary>
    public class SystemSettingsDisplaySoundViewModel : SystemSettingsContextViewModelBase {
        /// <summary>
        /// One descriptor is shared by all instances; it is filled once in the static constructor
        /// and passed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsDisplaySoundViewModel> TypeDescriptor;

        private readonly ITerminalDisplay _terminalDisplay;
        private readonly ITerminalSpeaker _terminalSpeaker;
        private readonly IStatusLight _statusLight;
        private readonly IStatusLightController _statusLightController;

        private string _displayBrightness;
        private string _soundVolume;
        private bool _playSoundOnError;
        private bool _playSoundOnWarning;
        private bool _playSoundOnInfo;
        private bool _playSoundOnKeyPress;

        private string _statusLightMode;
        private string _statusLightBrightness;
        /// <summary>
        /// Maps each translated status-light mode label to its enum value, because the UI only
        /// works with the labels. It stays null until the first OnEnterContext, so
        /// HandleStatusLightModeCommand and ApplyChanges rely on that method having run first.
        /// </summary>
        private Dictionary<string, StatusLightMode> _statusLightModes;

        /// <summary>
        /// Set by ApplyChanges and run by Rollback; it stays null until the first save attempt.
        /// </summary>
        private Action _rollbackAction;

        #region Type descriptor...

        /// <summary>
        /// Registers the properties the view can bind to. Properties with a private setter are
        /// mapped read-only and change only through the commands, while the four PlaySoundOn flags
        /// also get a setter so toggles can write them directly.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsDisplaySoundViewModel() {
            TypeDescriptor = GetTypeDescriptor<SystemSettingsDisplaySoundViewModel>();

            MapSystemSettingsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("DisplayBrightness", vm => vm.DisplayBrightness);
            TypeDescriptor.MapProperty("SoundVolume", vm => vm.SoundVolume);
            TypeDescriptor.MapProperty("IsSoundEnabled", vm => vm.IsSoundEnabled);
            TypeDescriptor.MapProperty("StatusLightMode", vm => vm.StatusLightMode);
            TypeDescriptor.MapProperty("IsStatusLightEnabled", vm => vm.IsStatusLightEnabled);
            TypeDescriptor.MapProperty("HasModifySystemSettingsPermission", vm => vm.HasModifySystemSettingsPermission);
            TypeDescriptor.MapProperty("IsStatusLightEnabledAndHasModifySystemSettingsPermission", vm => vm.IsStatusLightEnabledAndHasModifySystemSettingsPermission);

            TypeDescriptor.MapProperty("StatusLightBrightness", vm => vm.StatusLightBrightness);
            TypeDescriptor.MapProperty("PlaySoundOnError", vm => vm.PlaySoundOnError, (vm, value) => vm.PlaySoundOnError = value);
            TypeDescriptor.MapProperty("PlaySoundOnWarning", vm => vm.PlaySoundOnWarning, (vm, value) => vm.PlaySoundOnWarning = value);
            TypeDescriptor.MapProperty("PlaySoundOnInfo", vm => vm.PlaySoundOnInfo, (vm, value) => vm.PlaySoundOnInfo = value);
            TypeDescriptor.MapProperty("PlaySoundOnKeyPress", vm => vm.PlaySoundOnKeyPress, (vm, value) => vm.PlaySoundOnKeyPress = value);            

            TypeDescriptor.MapProperty("DisplayBrightnessCommand", vm => vm.DisplayBrightnessCommand);
            TypeDescriptor.MapProperty("SoundVolumeCommand", vm => vm.SoundVolumeCommand);
            TypeDescriptor.MapProperty("StatusLightModeCommand", vm => vm.StatusLightModeCommand);
            TypeDescriptor.MapProperty("StatusLightBrightnessCommand", vm => vm.StatusLightBrightnessCommand);
        }

        #endregion

        /// <summary>
        /// Creates the commands first and then resolves the device services from the global service
        /// locator, so every instance works on the same terminal display, speaker and status light.
        /// </summary>
        public SystemSettingsDisplaySoundViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(TypeDescriptor, context, navigationRoot, transactionService) {

            DisplayBrightnessCommand = new RelayCommand(HandleDisplayBrightnessCommand);
            SoundVolumeCommand = new RelayCommand(HandleSoundVolumeCommand);
            StatusLightModeCommand = new RelayCommand(HandleStatusLightModeCommand);
            StatusLightBrightnessCommand = new RelayCommand(HandleStatusLightBrightnessCommand);

            _terminalDisplay = ServiceLocator.Default.GetInstance<ITerminalDisplay>();
            _terminalSpeaker = ServiceLocator.Default.GetInstance<ITerminalSpeaker>();
            _statusLight = ServiceLocator.Default.GetInstance<IStatusLight>();
            _statusLightController = ServiceLocator.Default.GetInstance<IStatusLightController>();
        }

        /// <summary>
        /// Changed only by the brightness selection or by ReloadAll. The setter only marks the
        /// setting as changed; the selection callback has already set the hardware brightness by
        /// then.
        /// </summary>
        public string DisplayBrightness {
            get { return _displayBrightness; } private set {
                if (_displayBrightness == value) {
                    return;
                }
                _displayBrightness = value;
                OnSettingChanged("DisplayBrightness");
            }
        }

        public string SoundVolume {
            get { return _soundVolume; } private set {
                if (_soundVolume == value) {
                    return;
                }
                _soundVolume = value;
                OnSettingChanged("SoundVolume");
                // IsSoundEnabled is computed from SoundVolume, so its binding has to be told to
                // refresh here as well.
                OnPropertyChanged("IsSoundEnabled");

                // Sets the new volume on the speaker and plays an info sound as an audible
                // preview. For example, picking the 0 % entry sets the volume to 0 and
                // IsSoundEnabled becomes false.
                var volume = ValueTranslator.TranslatePercent(_soundVolume);
                _terminalSpeaker.Volume = volume;
                _terminalSpeaker.PlayInfoSound();
            }
        }

        /// <summary>
        /// True for any volume above zero percent, so only the 0 entry of the volume list counts as
        /// muted.
        /// </summary>
        public bool IsSoundEnabled {
            get {
                return ValueTranslator.TranslatePercent(SoundVolume) > 0;
            }
        }

        /// <summary>
        /// Each toggle, whether switching on or off, plays the matching error sound once at the
        /// current speaker volume. The three setters below work the same way with their own sound.
        /// </summary>
        public bool PlaySoundOnError {
            get { return _playSoundOnError; } set {
                if (_playSoundOnError == value) {
                    return;
                }
                _playSoundOnError = value;
                OnSettingChanged("PlaySoundOnError");
                _terminalSpeaker.PlayErrorSound();
            }
        }

        public bool PlaySoundOnWarning {
            get { return _playSoundOnWarning; } set {
                if (_playSoundOnWarning == value) {
                    return;
                }
                _playSoundOnWarning = value;
                OnSettingChanged("PlaySoundOnWarning");
                _terminalSpeaker.PlayWarningSound();
            }
        }

        public bool PlaySoundOnInfo {
            get { return _playSoundOnInfo; } set {
                if (_playSoundOnInfo == value) {
                    return;
                }
                _playSoundOnInfo = value;
                OnSettingChanged("PlaySoundOnInfo");
                _terminalSpeaker.PlayInfoSound();
            }
        }

        public bool PlaySoundOnKeyPress {
            get { return _playSoundOnKeyPress; } set {
                if (_playSoundOnKeyPress == value) {
                    return;
                }
                _playSoundOnKeyPress = value;
                OnSettingChanged("PlaySoundOnKeyPress");
                _terminalSpeaker.PlayKeyPressSound();
            }
        }

        /// <summary>
        /// Stores the translated label rather than the enum value; ApplyChanges looks the label up
        /// in _statusLightModes to get the enum.
        /// </summary>
        public string StatusLightMode {
            get { return _statusLightMode; } private set {
                if (_statusLightMode == value) {
                    return;
                }
                _statusLightMode = value;
                OnSettingChanged("StatusLightMode");
                // IsStatusLightEnabled is computed from this label, so its binding is refreshed
                // together with it.
                OnPropertyChanged("IsStatusLightEnabled");
            }
        }

        /// <summary>
        /// Compares the current label with the translated label of AlwaysOff, so the result depends
        /// on both coming from the same ValueTranslator translation.
        /// </summary>
        public bool IsStatusLightEnabled {
            get {
                return _statusLightMode != ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AlwaysOff);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "Bound properties cannot be static.")]
        public bool HasModifySystemSettingsPermission {
            // Resolves the permission service on every read. The result combines the named
            // operation permission with the base class's HasLabXUserSettingsPermissions flag, and
            // both must hold.
            get { return ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.LabXAdministratorModifyBalance) && HasLabXUserSettingsPermissions; }
        }

        public bool IsStatusLightEnabledAndHasModifySystemSettingsPermission {
            get { return IsStatusLightEnabled && HasModifySystemSettingsPermission; }
        }

        public string StatusLightBrightness {
            get { return _statusLightBrightness; } private set {
                if (_statusLightBrightness == value) {
                    return;
                }
                _statusLightBrightness = value;
                OnSettingChanged("StatusLightBrightness");
            }
        }

        public RelayCommand DisplayBrightnessCommand { get; private set; }

        public RelayCommand SoundVolumeCommand { get; private set; }

        public RelayCommand StatusLightModeCommand { get; private set; }

        public RelayCommand StatusLightBrightnessCommand { get; private set; }

        #region Operations...

        public override void OnEnterContext(NavigationTicket navigationTicket) {
            base.OnEnterContext(navigationTicket);

            ReloadAll();

            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                 LocalizationHelper.Translate("{SystemSettingsBalanceViewContentDisplaySound}"));

            // The dictionary is rebuilt with fresh labels on every entry, so the keys match what
            // ValueTranslator returns at that moment. If two modes translated to the same label,
            // the initializer or Add would throw because dictionary keys must be unique.
            if (_statusLightModes == null) {
                _statusLightModes = new Dictionary<string, StatusLightMode> {
                    { ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AlwaysOn), BusinessLogic.Settings.StatusLightMode.AlwaysOn }, 
                    { ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AuthenticationPending), BusinessLogic.Settings.StatusLightMode.AuthenticationPending },
                    { ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AlwaysOff), BusinessLogic.Settings.StatusLightMode.AlwaysOff }
                };
            } else {
                _statusLightModes.Clear();
                _statusLightModes.Add(ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AlwaysOn), BusinessLogic.Settings.StatusLightMode.AlwaysOn);
                _statusLightModes.Add(ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AuthenticationPending), BusinessLogic.Settings.StatusLightMode.AuthenticationPending);
                _statusLightModes.Add(ValueTranslator.TranslateStatusLightMode(BusinessLogic.Settings.StatusLightMode.AlwaysOff), BusinessLogic.Settings.StatusLightMode.AlwaysOff);
            }

            // Turning the controller off lets the brightness and mode previews go straight to the
            // status light while the page is open. Save and discard turn it back on.
            _statusLightController.Deactivate();

            // The content view receives the incoming ticket, while the boundary view gets a new
            // empty one.
            ShowView(ViewKeys.SystemSettingsDisplaySoundContent, navigationTicket);
            ShowView(ViewKeys.SystemSettingsDisplaySoundBoundary, new NavigationTicket());
        }

        /// <summary>
        /// The keyboard check runs before the base rollback. It compares the key-press state now in
        /// SystemSettings with the state captured before the failed save, and switches the keyboard
        /// sound only if the two differ.
        /// </summary>
        protected override void Rollback() {
            if (_rollbackAction != null) {
                _rollbackAction();
            }

            base.Rollback();
        }

        /// <summary>
        /// Restores the fields from the stored settings and then sets the stored brightness and
        /// volume on the hardware, undoing previews made through the selection callbacks.
        /// Status-light brightness is not written back here; the controller is reactivated instead.
        /// </summary>
        protected override void DiscardChanges() {
            ReloadAll();

            _terminalDisplay.Brightness = SystemSettings.Balance.DisplayBrightness;
            _terminalSpeaker.Volume = SystemSettings.Balance.SoundVolume;
            _statusLightController.Activate();            
        }
        
        protected override void ReleaseResources() {
        }

        #endregion

        #region Event handlers...

        private void HandleDisplayBrightnessCommand() {
            List<String> displayBrightnesses = new List<string>();
            // Offers 20, 40, 60, 80 and 100 percent. Zero is left out, so the display cannot be
            // set fully dark from this list.
            for (int b = 20; b <= 100; b += 20) {
                displayBrightnesses.Add(ValueTranslator.TranslatePercentInactive(b));
            }

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDisplaySoundViewContentDisplayBrightness}"), displayBrightnesses, DisplayBrightness,
                (s, isInputAccepted) => {
                    // An empty result or the value already shown does nothing. This avoids an
                    // extra hardware write and a false changed flag.
                    if (string.IsNullOrEmpty(s) || DisplayBrightness == s) {
                        return;
                    }
                    // The hardware brightness is set before the property, so the screen shows the
                    // preview at the moment the setting is marked as changed.
                    _terminalDisplay.Brightness = ValueTranslator.TranslatePercent(s);
                    DisplayBrightness = s;
                });
        }

        private void HandleSoundVolumeCommand() {
            List<String> soundVolumes = new List<string>();
            // Starts at 0, giving six entries from 0 to 100 percent; the 0 entry is how sound is
            // switched off.
            for (int v = 0; v <= 100; v += 20) {
                soundVolumes.Add(ValueTranslator.TranslatePercentInactive(v));
            }
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDisplaySoundViewContentSoundVolume}"), soundVolumes, SoundVolume,
                (s, isInputAccepted) => {
                    if (string.IsNullOrEmpty(s) || SoundVolume == s) {
                        return;
                    }
                    // The SoundVolume setter applies the volume to the speaker and plays the
                    // preview sound itself, so this callback does not touch the speaker.
                    SoundVolume = s;
                });
        }

        private void HandleStatusLightModeCommand() {
            // Offers the labels from _statusLightModes, which are filled in OnEnterContext; this
            // dictionary must therefore exist before the command can run.
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDisplaySoundViewContentStatusLightMode}"), _statusLightModes.Keys, StatusLightMode,
                (s, isInputAccepted) => {
                    if (string.IsNullOrEmpty(s) || StatusLightMode == s) {
                        return;
                    }
                    // The preview runs before StatusLightMode changes, so it reads the brightness
                    // setting while the page shows the new mode.
                    PreviewStatusLight(s);
                    StatusLightMode = s;
                });
        }

        /// <summary>
        /// Applies the page's current status-light brightness, given as a percentage, directly to
        /// the status light.
        /// </summary>
        private void PreviewStatusLight(string mode) {
            StatusLightMode statusLightMode;
            // TryGetValue leaves the enum at its default value when the label is not a key.
            _statusLightModes.TryGetValue(mode, out statusLightMode);

            _statusLight.StatusLightBrightnessInPercent = ValueTranslator.TranslatePercent(StatusLightBrightness);
        }

        private void HandleStatusLightBrightnessCommand() {
            List<String> statusLightBrightnesses = new List<string>();
            // Uses the same 20 to 100 percent steps as the display brightness list.
            for (int b = 20; b <= 100; b += 20) {
                statusLightBrightnesses.Add(ValueTranslator.TranslatePercentInactive(b));
            }
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDisplaySoundViewContentStatusLightBrightness}"), statusLightBrightnesses, StatusLightBrightness,
                (s, isInputAccepted) => {
                    if (string.IsNullOrEmpty(s) || StatusLightBrightness == s) {
                        return;
                    }
                    // Sends the chosen percentage to the status light before updating the
                    // property, so the light shows the new brightness at once.
                    _statusLight.StatusLightBrightnessInPercent = ValueTranslator.TranslatePercent(s);
                    StatusLightBrightness = s;
                });
        }

        #endregion

        #region Save...

        protected override void ApplyChanges() {
            // Reads the key-press sound state from the persisted settings before anything is
            // written, so it reflects the state from before this save.
            var oldKeyPressSoundEnabled = CheckKeyPressSoundEnabled();
            // Captures that earlier state in a closure so Rollback can compare against it if the
            // transaction fails.
            _rollbackAction = () => CheckKeyPressSoundEnabledAndUpdateKeyboardIfRequired(oldKeyPressSoundEnabled);

            // Each block below compares the page value with the stored one and writes and audits
            // it only when they differ. A save with no changes therefore writes nothing and
            // creates no audit entry.
            SaveWithinTransaction(() => {
                List<AuditTrailParameter> auditTrailDisplayParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> auditTrailSoundParameters = new List<AuditTrailParameter>();
                List<AuditTrailParameter> auditTrailStatusLightParameters = new List<AuditTrailParameter>();

                // Turns a label back into a number; for example the 60 % entry becomes 60, which
                // is compared with the stored integer.
                int displayBrightness = ValueTranslator.TranslatePercent(DisplayBrightness);
                if (SystemSettings.Balance.DisplayBrightness != displayBrightness) {
                    auditTrailDisplayParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("DisplayBrightness", SystemSettings.Balance.DisplayBrightness, displayBrightness));
                    SystemSettings.Balance.DisplayBrightness = displayBrightness;
                }

                int soundVolume = ValueTranslator.TranslatePercent(SoundVolume);
                if (SystemSettings.Balance.SoundVolume != soundVolume) {
                    auditTrailSoundParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SoundVolume", SystemSettings.Balance.SoundVolume, soundVolume));
                    SystemSettings.Balance.SoundVolume = soundVolume;
                }

                if (SystemSettings.Balance.PlaySoundOnKeyPress != PlaySoundOnKeyPress) {
                    auditTrailSoundParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("PlaySoundOnKeyPress", SystemSettings.Balance.PlaySoundOnKeyPress, PlaySoundOnKeyPress));
                    SystemSettings.Balance.PlaySoundOnKeyPress = PlaySoundOnKeyPress;
                }

                // This must come after both SoundVolume and PlaySoundOnKeyPress are written,
                // because CheckKeyPressSoundEnabled reads the stored values. For example, if key
                // press is on and the volume goes from 40 to 0, the state changes from true to
                // false and the keyboard key-press sound is disabled.
                CheckKeyPressSoundEnabledAndUpdateKeyboardIfRequired(oldKeyPressSoundEnabled);
                
                if (SystemSettings.Balance.PlaySoundOnInfo != PlaySoundOnInfo) {
                    auditTrailSoundParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("PlaySoundOnInfo", SystemSettings.Balance.PlaySoundOnInfo, PlaySoundOnInfo));
                    SystemSettings.Balance.PlaySoundOnInfo = PlaySoundOnInfo;
                }

                if (SystemSettings.Balance.PlaySoundOnWarning != PlaySoundOnWarning) {
                    auditTrailSoundParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("PlaySoundOnWarning", SystemSettings.Balance.PlaySoundOnWarning, PlaySoundOnWarning));
                    SystemSettings.Balance.PlaySoundOnWarning = PlaySoundOnWarning;
                }

                if (SystemSettings.Balance.PlaySoundOnError != PlaySoundOnError) {
                    auditTrailSoundParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("PlaySoundOnError", SystemSettings.Balance.PlaySoundOnError, PlaySoundOnError));
                    SystemSettings.Balance.PlaySoundOnError = PlaySoundOnError;
                }

                int statusLightBrightness = ValueTranslator.TranslatePercent(StatusLightBrightness);
                if (SystemSettings.Balance.StatusLightBrightness != statusLightBrightness) {
                    auditTrailStatusLightParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("StatusLightBrightness", SystemSettings.Balance.StatusLightBrightness, statusLightBrightness));
                    SystemSettings.Balance.StatusLightBrightness = statusLightBrightness;
                }

                // Both the new and the stored mode are turned into enum values through the label
                // dictionary. The stored mode is first translated into its label, and a label
                // missing from the dictionary yields the default enum value.
                StatusLightMode statusLightMode;
                _statusLightModes.TryGetValue(StatusLightMode, out statusLightMode);
                StatusLightMode oldStatusLightMode;
                _statusLightModes.TryGetValue(ValueTranslator.TranslateStatusLightMode(SystemSettings.Balance.StatusLightMode), out oldStatusLightMode);
                // The comparison uses enum values, so a different label for the same mode does not
                // count as a change.
                if (oldStatusLightMode != statusLightMode) {
                    auditTrailStatusLightParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("StatusLightMode", oldStatusLightMode, statusLightMode));
                    SystemSettings.Balance.StatusLightMode = statusLightMode;
                }

                // Reactivates the controller that OnEnterContext turned off. This happens inside
                // the transaction callback, after all values are written.
                _statusLightController.Activate();

                // Changes go into up to three separate audit entries for display, sound and status
                // light. An entry is created only if its group has at least one changed parameter.
                if (auditTrailDisplayParameters.Count > 0) {
                    var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionDisplay}", ActionType.ConfigureSettings, auditTrailDisplayParameters);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (auditTrailSoundParameters.Count > 0) {
                    var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionSound}", ActionType.ConfigureSettings, auditTrailSoundParameters);
                    AuditTrail.AddEntry(auditTrailEntry);
                }

                if (auditTrailStatusLightParameters.Count > 0) {
                    var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionStatusLight}", ActionType.ConfigureSettings, auditTrailStatusLightParameters);
                    AuditTrail.AddEntry(auditTrailEntry);
                }
            });
        }

        /// <summary>
        /// Switches the keyboard key-press sound only when the effective state differs from the
        /// state passed in. This keeps repeated calls, from saving and from rollback, from enabling
        /// or disabling the sound twice.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Avoid warning 'implicitly captured closure: this' for definition of _rollbackAction in ApplyChanges()")]
        private void CheckKeyPressSoundEnabledAndUpdateKeyboardIfRequired(bool oldKeyPressSoundEnabled) {
            var keyPressSoundEnabled = CheckKeyPressSoundEnabled();
            if (keyPressSoundEnabled == oldKeyPressSoundEnabled) {
                return;
            }
            if (keyPressSoundEnabled) {
                ServiceLocator.Default.GetInstance<IKeyboardService>().EnableKeyPressSound(SoundResources.KeyPress);
            } else {
                ServiceLocator.Default.GetInstance<IKeyboardService>().DisableKeyPressSound();
            }
        }

        /// <summary>
        /// Reads only the persisted settings, not the page fields. It returns true only when
        /// key-press sound is on and the stored volume is above zero; for example, key press on
        /// with volume 0 gives false.
        /// </summary>
        private static bool CheckKeyPressSoundEnabled() {
            var keyPressSoundEnabled = SystemSettings.Balance.PlaySoundOnKeyPress;
            if (!keyPressSoundEnabled) {
                return false;
            }
            return SystemSettings.Balance.SoundVolume > 0;
        }
        
        #endregion

        /// <summary>
        /// Writes the backing fields directly instead of using the setters. This avoids marking
        /// settings as changed, playing preview sounds and changing the speaker volume during a
        /// reload.
        /// </summary>
        private void ReloadAll() {
            _displayBrightness = ValueTranslator.TranslatePercentInactive(SystemSettings.Balance.DisplayBrightness);
            _soundVolume = ValueTranslator.TranslatePercentInactive(SystemSettings.Balance.SoundVolume);
            _playSoundOnKeyPress = SystemSettings.Balance.PlaySoundOnKeyPress;

            _playSoundOnInfo = SystemSettings.Balance.PlaySoundOnInfo;
            _playSoundOnWarning = SystemSettings.Balance.PlaySoundOnWarning;
            _playSoundOnError = SystemSettings.Balance.PlaySoundOnError;

            _statusLightMode = ValueTranslator.TranslateStatusLightMode(SystemSettings.Balance.StatusLightMode);
            _statusLightBrightness = ValueTranslator.TranslatePercentInactive(SystemSettings.Balance.StatusLightBrightness);
            // Sends one notification with a null property name instead of one per field, because
            // the setters that would notify were bypassed above.
            OnPropertyChanged(null);
        }
    }
}
