/*
 * Door automation settings for a linear layout: the view model copies an IAutomaticDoorSettings
 * model into string and bool fields, lets the view edit them through mapped properties, and writes
 * them back through IModifiableDoorAutomationConfiguration.ChangeSettings. Door modes appear as
 * translated strings and are mapped back to enum values through a dictionary built once in the
 * constructor. Whether the aperture field and the action switches apply depends on the chosen mode
 * and on whether the model has an inner aperture. Those flags are recomputed whenever the mode
 * changes or the model is reloaded. UpdateViewModelFromModel and UpdateModelFromViewModel are the
 * overrides that sync the two directions.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class AutomaticDoorSettingsLinearViewModel : AutomaticDoorSettingsViewModelBase
    {
        /// <summary>
        /// Shared by all instances: it is built once in the static constructor and handed to the
        /// base constructor of every instance.
        /// </summary>
        private static readonly ITypeDescriptor<AutomaticDoorSettingsLinearViewModel> TypeDescriptor;
        private readonly IModifiableDoorAutomationConfiguration _doorAutomationConfiguration;
        private readonly IAutomaticDoorSettings _settings;
        private readonly ISelectionService _selectionService;

        /// <summary>
        /// Keys are the translated mode names that the view lists and DoorMode holds, and values
        /// are the enum modes they stand for. Dictionary.Add throws if two modes translate to the
        /// same string.
        /// </summary>
        private readonly Dictionary<string, AutomaticDoorMode> _availableDoorModes;

        private string _innerDoorAutomationAperture;
        private string _doorMode;
        private bool _isDoorAutomationApertureAvailable;
        private string _doorAutomationAperture;
        private bool _areActionsAvailable;
        private bool _doorKeyLeftAction;
        private bool _doorKeyRightAction;
        private bool _smartSensLeftAction;
        private bool _smartSensRightAction;
        private bool _devicesAction;
        private bool _tareZeroResultAction;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AutomaticDoorSettingsLinearViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<AutomaticDoorSettingsLinearViewModel>();
            // Base-class properties are mapped first. Read-only properties get only a getter, and
            // editable ones also get a setter. DoorMode gets only a getter because its setter is
            // private; it changes through DoorModeCommand.
            MapAutomaticDoorSettingsProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsInnerDoorAutomationApertureAvailable", vm => vm.IsInnerDoorAutomationApertureAvailable);
            TypeDescriptor.MapProperty("DoorModeLabel", vm => vm.DoorModeLabel);
            TypeDescriptor.MapProperty("DoorMode", vm => vm.DoorMode);
            TypeDescriptor.MapProperty("IsDoorAutomationApertureAvailable", vm => vm.IsDoorAutomationApertureAvailable);
            TypeDescriptor.MapProperty("DoorAutomationApertureLabel", vm => vm.DoorAutomationApertureLabel);
            TypeDescriptor.MapProperty("AreActionsAvailable", vm => vm.AreActionsAvailable);
            TypeDescriptor.MapProperty("InnerDoorAutomationAperture", vm => vm.InnerDoorAutomationAperture, (vm, value) => vm.InnerDoorAutomationAperture = value);
            TypeDescriptor.MapProperty("DoorAutomationAperture", vm => vm.DoorAutomationAperture, (vm, value) => vm.DoorAutomationAperture = value);
            TypeDescriptor.MapProperty("DoorKeyLeftAction", vm => vm.DoorKeyLeftAction, (vm, value) => vm.DoorKeyLeftAction = value);
            TypeDescriptor.MapProperty("DoorKeyRightAction", vm => vm.DoorKeyRightAction, (vm, value) => vm.DoorKeyRightAction = value);
            TypeDescriptor.MapProperty("SmartSensLeftAction", vm => vm.SmartSensLeftAction, (vm, value) => vm.SmartSensLeftAction = value);
            TypeDescriptor.MapProperty("SmartSensRightAction", vm => vm.SmartSensRightAction, (vm, value) => vm.SmartSensRightAction = value);
            TypeDescriptor.MapProperty("DevicesAction", vm => vm.DevicesAction, (vm, value) => vm.DevicesAction = value);
            TypeDescriptor.MapProperty("TareZeroResultAction", vm => vm.TareZeroResultAction, (vm, value) => vm.TareZeroResultAction = value);
            TypeDescriptor.MapProperty("DoorModeCommand", vm => vm.DoorModeCommand);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private AutomaticDoorSettingsLinearViewModel(IModifiableDoorAutomationConfiguration doorAutomationConfiguration, IAutomaticDoorSettings settings, System.Action showSystemDefaultsAction, ISelectionService selectionService, INavigationRoot navigationRoot)
            : base(showSystemDefaultsAction, TypeDescriptor, navigationRoot)
        {
            // Unlike these three, showSystemDefaultsAction is not checked here;
            // CreateDefaultsInstance passes null for it.
            _doorAutomationConfiguration = ParameterHelper.ThrowIfNull(doorAutomationConfiguration, "doorAutomationConfiguration");
            _settings = ParameterHelper.ThrowIfNull(settings, "settings");
            _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");

            _availableDoorModes = new Dictionary<string, AutomaticDoorMode>();
            // One entry per available mode, keyed by its display text.
            foreach (var doorMode in _settings.AvailableDoorModes)
            {
                _availableDoorModes.Add(ValueTranslator.Translate(doorMode), doorMode);
            }
            
            // Must run before UpdateViewModelFromModel, because the flag recomputation inside it
            // reads IsInnerDoorAutomationApertureAvailable.
            InitializeImmutableProperties();
            UpdateViewModelFromModel();
            // UpdateViewModelFromModel already refreshes these flags; repeating it here is
            // harmless.
            UpdateAreDoorAutomationApertureAndOrActionsAvailable();

            // Opens the mode selection list; see HandleDoorModeCommand.
            DoorModeCommand = new RelayCommand(HandleDoorModeCommand);

            // Both aperture text boxes share the same validation routine.
            RegisterValidator("InnerDoorAutomationApertureTextBox", GuiValidationHelper.ValidateDoorAutomationAperture);
            RegisterValidator("DoorAutomationApertureTextBox", GuiValidationHelper.ValidateDoorAutomationAperture);
        }

        private void InitializeImmutableProperties()
        {
            // Fixed for the lifetime of the instance. A null inner aperture in the model means
            // there is no inner door field, and the labels below then use the plain door wording
            // instead of the outer-door wording.
            IsInnerDoorAutomationApertureAvailable = _settings.InnerDoorAutomationAperture != null;
            DoorModeLabel = IsInnerDoorAutomationApertureAvailable
                ? LocalizationHelper.Translate("{SystemSettingsDoorAutomationOuterDoorMode}")
                : LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorMode}");
            DoorAutomationApertureLabel = IsInnerDoorAutomationApertureAvailable
                ? LocalizationHelper.Translate("{SystemSettingsDoorAutomationOuterDoorAutomationAperture}")
                : LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorAutomationAperture}");
        }

        /// <summary>
        /// The user instance keeps the callback for showing system defaults.
        /// </summary>
        public static AutomaticDoorSettingsLinearViewModel CreateUserInstance(IModifiableDoorAutomationConfiguration doorAutomationConfiguration, IAutomaticDoorSettings settings, System.Action showSystemDefaultsAction, ISelectionService selectionService, INavigationRoot navigationRoot)
        {
            return new AutomaticDoorSettingsLinearViewModel(doorAutomationConfiguration, settings, showSystemDefaultsAction, selectionService, navigationRoot);
        }

        /// <summary>
        /// The defaults instance gets null in place of that callback.
        /// </summary>
        public static AutomaticDoorSettingsLinearViewModel CreateDefaultsInstance(IModifiableDoorAutomationConfiguration doorAutomationConfiguration, IAutomaticDoorSettings settings, ISelectionService selectionService, INavigationRoot navigationRoot)
        {
            return new AutomaticDoorSettingsLinearViewModel(doorAutomationConfiguration, settings, null, selectionService, navigationRoot);
        }

        public bool IsInnerDoorAutomationApertureAvailable { get; private set; }

        public string InnerDoorAutomationAperture
        {
            get { return _innerDoorAutomationAperture; }
            set
            {
                // Invalid text is dropped. A change notification is posted to the dispatcher
                // rather than raised inline, so the bound control re-reads the unchanged stored
                // value. The IsDisposed check skips the notification if the view model was
                // disposed before the posted call runs.
                var message = ValidationHelper.ValidateDoorAutomationAperture(value);
                if (!string.IsNullOrEmpty(message))
                {
                    Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("InnerDoorAutomationAperture"); });
                    return;
                }

                // Re-entering the same valid text raises no setting change.
                if (_innerDoorAutomationAperture == value)
                    return;

                _innerDoorAutomationAperture = value;
                OnSettingChanged("InnerDoorAutomationAperture");
            }
        }

        public string DoorModeLabel { get; private set; }

        public string DoorMode
        {
            get { return _doorMode; }
            private set
            {
                // The private setter is reached only through the selection callback or through the
                // descriptor getter path. No validation is needed because the value comes from the
                // dictionary keys.
                if (_doorMode == value)
                    return;

                _doorMode = value;
                OnSettingChanged("DoorMode");

                // For example, picking the translated ApertureSelect entry turns on
                // IsDoorAutomationApertureAvailable and AreActionsAvailable at once.
                UpdateAreDoorAutomationApertureAndOrActionsAvailable();
            }
        }

        public bool IsDoorAutomationApertureAvailable
        {
            get { return _isDoorAutomationApertureAvailable; }
            private set
            {
                if (_isDoorAutomationApertureAvailable == value)
                    return;

                _isDoorAutomationApertureAvailable = value;
                OnPropertyChanged("IsDoorAutomationApertureAvailable");
            }
        }

        public string DoorAutomationApertureLabel { get; private set; }

        public string DoorAutomationAperture
        {
            get { return _doorAutomationAperture; }
            set
            {
                // Same validation and revert path as InnerDoorAutomationAperture.
                var message = ValidationHelper.ValidateDoorAutomationAperture(value);
                if (!string.IsNullOrEmpty(message))
                {
                    Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("DoorAutomationAperture"); });
                    return;
                }

                if (_doorAutomationAperture == value)
                    return;

                _doorAutomationAperture = value;
                OnSettingChanged("DoorAutomationAperture");
            }
        }

        public bool AreActionsAvailable
        {
            get { return _areActionsAvailable; }
            private set
            {
                if (_areActionsAvailable == value)
                    return;

                _areActionsAvailable = value;
                OnPropertyChanged("AreActionsAvailable");
            }
        }

        /// <summary>
        /// The six action flags below share one pattern: unchanged values are ignored, and changes
        /// go through OnSettingChanged.
        /// </summary>
        public bool DoorKeyLeftAction
        {
            get { return _doorKeyLeftAction; }
            set
            {
                if (_doorKeyLeftAction == value)
                    return;

                _doorKeyLeftAction = value;
                OnSettingChanged("DoorKeyLeftAction");
            }
        }

        public bool DoorKeyRightAction
        {
            get { return _doorKeyRightAction; }
            set
            {
                if (_doorKeyRightAction == value)
                    return;

                _doorKeyRightAction = value;
                OnSettingChanged("DoorKeyRightAction");
            }
        }

        public bool SmartSensLeftAction
        {
            get { return _smartSensLeftAction; }
            set
            {
                if (_smartSensLeftAction == value)
                    return;

                _smartSensLeftAction = value;
                OnSettingChanged("SmartSensLeftAction");
            }
        }

        public bool SmartSensRightAction
        {
            get { return _smartSensRightAction; }
            set
            {
                if (_smartSensRightAction == value)
                    return;

                _smartSensRightAction = value;
                OnSettingChanged("SmartSensRightAction");
            }
        }

        public bool DevicesAction
        {
            get { return _devicesAction; }
            set
            {
                if (_devicesAction == value)
                    return;

                _devicesAction = value;
                OnSettingChanged("DevicesAction");
            }
        }

        public bool TareZeroResultAction
        {
            get { return _tareZeroResultAction; }
            set
            {
                if (_tareZeroResultAction == value)
                    return;

                _tareZeroResultAction = value;
                OnSettingChanged("TareZeroResultAction");
            }
        }

        public ICommand DoorModeCommand { get; private set; }

        /// <summary>
        /// Cancelling also clears any validation message still on screen from a rejected aperture
        /// entry.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        protected sealed override void UpdateViewModelFromModel()
        {
            // Backing fields are written directly so that the setters' validation and
            // OnSettingChanged are bypassed during a reload. A single OnPropertyChanged(null) at
            // the end then refreshes every binding. A null inner aperture becomes an empty string.
            _innerDoorAutomationAperture = _settings.InnerDoorAutomationAperture != null ? NumberHelper.ToString(_settings.InnerDoorAutomationAperture) : string.Empty;
            _doorMode = ValueTranslator.Translate(_settings.DoorMode);
            _doorAutomationAperture = NumberHelper.ToString(_settings.DoorAutomationAperture);
            // Any model value other than NoAction shows as checked.
            _doorKeyLeftAction = ToBool(_settings.DoorKeyLeftAction);
            _doorKeyRightAction = ToBool(_settings.DoorKeyRightAction);
            _smartSensLeftAction = ToBool(_settings.SmartSensLeftAction);
            _smartSensRightAction = ToBool(_settings.SmartSensRightAction);
            _devicesAction = ToBool(_settings.DevicesAction);
            _tareZeroResultAction = ToBool(_settings.TareZeroResultAction);
            UpdateAreDoorAutomationApertureAndOrActionsAvailable();

            OnPropertyChanged(null);
        }

        protected override void UpdateModelFromViewModel()
        {
            // Values whose controls are hidden are taken from the model unchanged rather than from
            // the view. For example, if the mode is not ApertureSelect and there is no inner
            // aperture, AreActionsAvailable is false and all six action values are copied straight
            // from _settings.
            var innerDoorAutomationAperture = IsInnerDoorAutomationApertureAvailable ? NumberHelper.ParseInt(InnerDoorAutomationAperture) : _settings.InnerDoorAutomationAperture;
            // Throws KeyNotFoundException if DoorMode's text is not one of the translated
            // available modes.
            var doorMode = _availableDoorModes[DoorMode];
            // Calls .Value on the parse result, so it depends on the stored text being parseable.
            // The setter only stores text that passed ValidateDoorAutomationAperture, and the
            // initial text comes from NumberHelper.ToString.
            var doorAutomationAperture = IsDoorAutomationApertureAvailable ? NumberHelper.ParseInt(DoorAutomationAperture).Value : _settings.DoorAutomationAperture;
            var doorKeyLeftAction = AreActionsAvailable ? ToAction(DoorKeyLeftAction) : _settings.DoorKeyLeftAction;
            var doorKeyRightAction = AreActionsAvailable ? ToAction(DoorKeyRightAction) : _settings.DoorKeyRightAction;
            // SmartView has no editable property here and is always passed through from the model.
            var doorKeySmartViewAction = _settings.DoorKeySmartViewAction;
            var smartSensLeftAction = AreActionsAvailable ? ToAction(SmartSensLeftAction) : _settings.SmartSensLeftAction;
            var smartSensRightAction = AreActionsAvailable ? ToAction(SmartSensRightAction) : _settings.SmartSensRightAction;
            var devicesAction = AreActionsAvailable ? ToAction(DevicesAction) : _settings.DevicesAction;
            var tareZeroResultAction = AreActionsAvailable ? ToAction(TareZeroResultAction) : _settings.TareZeroResultAction;
            // All values go in one call together with the settings object they replace.
            _doorAutomationConfiguration.ChangeSettings(_settings, innerDoorAutomationAperture, doorMode, doorAutomationAperture, doorKeyLeftAction, doorKeyRightAction, doorKeySmartViewAction, smartSensLeftAction, smartSensRightAction, devicesAction, tareZeroResultAction);
        }

        private void UpdateAreDoorAutomationApertureAndOrActionsAvailable()
        {
            // Compares translated strings, not enum values, so it matches only if DoorMode holds
            // exactly the translation of ApertureSelect.
            IsDoorAutomationApertureAvailable = DoorMode.Equals(ValueTranslator.Translate(AutomaticDoorMode.ApertureSelect));
            // Actions are also available in every mode when an inner aperture exists. Example:
            // with no inner aperture and a mode other than ApertureSelect, both flags are false.
            AreActionsAvailable = IsDoorAutomationApertureAvailable || IsInnerDoorAutomationApertureAvailable;
        }

        private static bool ToBool(DoorAutomationAction doorAutomationAction)
        {
            // Every value other than NoAction maps to true.
            return doorAutomationAction != DoorAutomationAction.NoAction;
        }

        /// <summary>
        /// Because true always maps to Enabled, a round trip through ToBool and ToAction turns any
        /// value other than NoAction into Enabled.
        /// </summary>
        private static DoorAutomationAction ToAction(bool doorAutomationAction)
        {
            return doorAutomationAction ? DoorAutomationAction.Enabled : DoorAutomationAction.NoAction;
        }
        
        private void HandleDoorModeCommand()
        {
            // Lists the dictionary keys with the current mode preselected. The callback assigns
            // the chosen string through the DoorMode setter, which raises the setting change and
            // recomputes the availability flags.
            _selectionService.ShowSelection(
                DoorModeLabel, 
                _availableDoorModes.Keys,
                DoorMode, 
                (selected, isInputAccepted) => DoorMode = selected);
        }
    }
}
