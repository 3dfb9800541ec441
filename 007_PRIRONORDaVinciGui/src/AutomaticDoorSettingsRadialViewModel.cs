/*
 * Exposes seven door automation actions as localized display texts, lets the user pick each one
 * from a selection list, and writes the choices back to a door automation configuration. The
 * constructor builds two lookup tables from translated text to DoorAutomationAction, then loads
 * the current values from the settings. Each command opens the selection service with one table's
 * keys and stores the chosen text through a private setter, which reports the change through
 * OnSettingChanged. UpdateModelFromViewModel turns the stored texts back into enum values through
 * the same tables and passes them to ChangeSettings. Only the devices action uses the second
 * table; the other six share the first.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;

    /// <summary>
    /// The view model for PRIRONOR.DaVinci.Gui.AutomaticDoorSettingsRadial.
    /// </summary>
    /// <remarks>
    /// Can be used in the user and in the default context.
    /// </remarks> 
    public class AutomaticDoorSettingsRadialViewModel : AutomaticDoorSettingsViewModelBase
    {
        #region static fields
        /// <summary>
        /// Built once in the static constructor and shared by every instance. Each constructor call
        /// passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<AutomaticDoorSettingsRadialViewModel> TypeDescriptor;
        #endregion

        #region private readonly fields
        /// <summary>
        /// Target of the ChangeSettings call in UpdateModelFromViewModel. It is not read anywhere
        /// else in this class.
        /// </summary>
        private readonly IModifiableDoorAutomationConfiguration _doorAutomationConfiguration;
        /// <summary>
        /// Source of both the initial action values and the lists of available actions. Its
        /// aperture and door mode values are handed back unchanged when the model is updated.
        /// </summary>
        private readonly IAutomaticDoorSettings _settings;
        private readonly ISelectionService _selectionService;
        /// <summary>
        /// Maps the translated text of each available action to its enum value, so a display string
        /// picked by the user can be turned back into a DoorAutomationAction. Its keys also form
        /// the selection list for six of the seven actions.
        /// </summary>
        private readonly Dictionary<string, DoorAutomationAction> _availableAutomationActions;
        /// <summary>
        /// Same text-to-enum mapping as the other table, but built from
        /// AvailableAutomationActionsForDevices. It is used only for the devices action, so that
        /// action can offer a different set of choices.
        /// </summary>
        private readonly Dictionary<string, DoorAutomationAction> _availableAutomationActionsForDevices;
        #endregion

        #region private fields
        /// <summary>
        /// These seven fields hold translated display text, not enum values. Each must match a key
        /// of its lookup table, or UpdateModelFromViewModel fails when it looks the text up.
        /// </summary>
        private string _doorKeyLeftAction;
        private string _doorKeyRightAction;
        private string _doorKeySmartViewAction;
        private string _smartSensLeftAction;
        private string _smartSensRightAction;
        private string _devicesAction;
        private string _tareZeroResultAction;
        #endregion

        #region static constructor
        /// <summary>
        /// This static constructor only maps properties to the type descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AutomaticDoorSettingsRadialViewModel()
        {
            // The descriptor must exist before any property can be mapped onto it.
            TypeDescriptor = GetTypeDescriptor<AutomaticDoorSettingsRadialViewModel>();

            // Maps the properties declared by the base class first. The mappings below then add
            // this class's own properties to the same descriptor.
            MapAutomaticDoorSettingsProperties<AutomaticDoorSettingsRadialViewModel>(TypeDescriptor);

            // Each name string is paired with the getter of the property of the same name. A
            // renamed property therefore needs its string changed too.
            TypeDescriptor.MapProperty("DoorKeyLeftAction", vm => vm.DoorKeyLeftAction);
            TypeDescriptor.MapProperty("DoorKeyRightAction", vm => vm.DoorKeyRightAction);
            TypeDescriptor.MapProperty("DoorKeySmartViewAction", vm => vm.DoorKeySmartViewAction);
            TypeDescriptor.MapProperty("SmartSensLeftAction", vm => vm.SmartSensLeftAction);
            TypeDescriptor.MapProperty("SmartSensRightAction", vm => vm.SmartSensRightAction);
            TypeDescriptor.MapProperty("DevicesAction", vm => vm.DevicesAction);
            TypeDescriptor.MapProperty("TareZeroResultAction", vm => vm.TareZeroResultAction);

            // The seven commands are registered in the same way as the value properties, so they
            // are reachable through the descriptor by name.
            TypeDescriptor.MapProperty("DoorKeyLeftActionCommand", vm => vm.DoorKeyLeftActionCommand);
            TypeDescriptor.MapProperty("DoorKeyRightActionCommand", vm => vm.DoorKeyRightActionCommand);
            TypeDescriptor.MapProperty("DoorKeySmartViewActionCommand", vm => vm.DoorKeySmartViewActionCommand);
            TypeDescriptor.MapProperty("SmartSensLeftActionCommand", vm => vm.SmartSensLeftActionCommand);
            TypeDescriptor.MapProperty("SmartSensRightActionCommand", vm => vm.SmartSensRightActionCommand);
            TypeDescriptor.MapProperty("DevicesActionCommand", vm => vm.DevicesActionCommand);
            TypeDescriptor.MapProperty("TareZeroResultActionCommand", vm => vm.TareZeroResultActionCommand);            
        }
        #endregion

        #region private constructor
        /// <summary>
        /// The constructor calls UpdateViewModelFromModel, which is an override. It is sealed in
        /// this class, so no subclass can change what runs during construction.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private AutomaticDoorSettingsRadialViewModel(
            IModifiableDoorAutomationConfiguration doorAutomationConfiguration, 
            IAutomaticDoorSettings settings, 
            Action showSystemDefaultsAction, 
            ISelectionService selectionService, 
            INavigationRoot navigationRoot)
            : base(showSystemDefaultsAction, TypeDescriptor, navigationRoot)
        {

            // Only these three arguments are null-checked here. showSystemDefaultsAction and
            // navigationRoot go straight to the base constructor, and the defaults factory passes
            // null for the action.
            _doorAutomationConfiguration = ParameterHelper.ThrowIfNull(doorAutomationConfiguration, "doorAutomationConfiguration");
            _settings = ParameterHelper.ThrowIfNull(settings, "settings");
            _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");

            // The key is the translated name of the action. Dictionary.Add throws an
            // ArgumentException if two actions translate to the same text, so construction fails
            // in that case.
            _availableAutomationActions = new Dictionary<string, DoorAutomationAction>();
            foreach (DoorAutomationAction action in _settings.AvailableAutomationActions)
            {
                _availableAutomationActions.Add(ValueTranslator.TranslateEnum(action), action);
            }

            // Built separately from the other table because the devices action offers its own set
            // of choices.
            _availableAutomationActionsForDevices = new Dictionary<string, DoorAutomationAction>();
            foreach (DoorAutomationAction action in _settings.AvailableAutomationActionsForDevices)
            {
                _availableAutomationActionsForDevices.Add(ValueTranslator.TranslateEnum(action), action);
            }

            // Must come after _settings is assigned, because it reads the current actions from it.
            // It runs before the commands are created, so its property-changed notification is
            // raised while the command properties are still null.
            UpdateViewModelFromModel();

            DoorKeyLeftActionCommand = new RelayCommand(HandleDoorKeyLeftActionCommand);
            DoorKeyRightActionCommand = new RelayCommand(HandleDoorKeyRightActionCommand);
            DoorKeySmartViewActionCommand = new RelayCommand(HandleDoorKeySmartViewActionCommand);
            SmartSensLeftActionCommand = new RelayCommand(HandleSmartSensLeftActionCommand);
            SmartSensRightActionCommand = new RelayCommand(HandleSmartSensRightActionCommand);
            DevicesActionCommand = new RelayCommand(HandleDevicesActionCommand);
            TareZeroResultActionCommand = new RelayCommand(HandleTareZeroResultActionCommand);
        }
        #endregion

        #region public create
        /// <summary>
        /// Creates a user instance of AutomaticDoorSettingsRadialViewModel.
        /// </summary>
        /// <param name="doorAutomationConfiguration">The configuration to be modified by the view model.</param>
        /// <param name="settings">Current settings of the automatic door.</param>
        /// <param name="showSystemDefaultsAction">The action called to show the system defaults.</param>
        /// <param name="selectionService">The selection service to be used by the view model.</param>
        /// <param name="navigationRoot">The navigation root to be used by the view model.</param>
        /// <returns>A user instance of AutomaticDoorSettingsRadialViewModel.</returns>
        public static AutomaticDoorSettingsRadialViewModel CreateUserInstance(
            IModifiableDoorAutomationConfiguration doorAutomationConfiguration,
            IAutomaticDoorSettings settings,
            Action showSystemDefaultsAction,
            ISelectionService selectionService,
            INavigationRoot navigationRoot)
        {
            // The user instance keeps the supplied show-system-defaults action and hands it to the
            // base class.
            return new AutomaticDoorSettingsRadialViewModel(doorAutomationConfiguration, settings, showSystemDefaultsAction, selectionService, navigationRoot);
        }

        /// <summary>
        /// Creates a defaults instance of AutomaticDoorSettingsRadialViewModel.
        /// </summary>
        /// <param name="doorAutomationConfiguration">The configuration to be modified by the view model.</param>
        /// <param name="settings">Current settings of the automatic door.</param>
        /// <param name="selectionService">The selection service to be used by the view model.</param>
        /// <param name="navigationRoot">The navigation root to be used by the view model.</param>
        /// <returns>A defaults instance of AutomaticDoorSettingsRadialViewModel.</returns>
        public static AutomaticDoorSettingsRadialViewModel CreateDefaultsInstance(
            IModifiableDoorAutomationConfiguration doorAutomationConfiguration,
            IAutomaticDoorSettings settings,
            ISelectionService selectionService,
            INavigationRoot navigationRoot)
        {
            // The defaults instance has no show-system-defaults action, so null is passed on to
            // the base class.
            return new AutomaticDoorSettingsRadialViewModel(doorAutomationConfiguration, settings, null, selectionService, navigationRoot);
        } 
        #endregion

        #region public properties
        /// <summary>
        /// Gets the door key left action.
        /// </summary>
        public string DoorKeyLeftAction
        {
            get { return _doorKeyLeftAction; }
            // The setter is private, so only the selection callback can change this value.
            // Assigning text equal to the current value returns early and raises no setting
            // change. All seven action properties follow this same pattern.
            private set
            {
                if (_doorKeyLeftAction == value)
                {
                    return;
                }

                _doorKeyLeftAction = value;
                OnSettingChanged("DoorKeyLeftAction");
            }
        }
        
        /// <summary>
        /// Gets the door key right action.
        /// </summary>
        public string DoorKeyRightAction
        {
            // Same pattern: the right door key value changes only through its selection callback.
            get { return _doorKeyRightAction; }
            private set
            {
                if (_doorKeyRightAction == value)
                {
                    return;
                }

                _doorKeyRightAction = value;
                OnSettingChanged("DoorKeyRightAction");
            }
        }

        /// <summary>
        /// Gets the door key smart view action.
        /// </summary>
        public string DoorKeySmartViewAction
        {
            // Same pattern as the other action setters.
            get { return _doorKeySmartViewAction; }
            private set
            {
                if (_doorKeySmartViewAction == value)
                {
                    return;
                }

                _doorKeySmartViewAction = value;
                OnSettingChanged("DoorKeySmartViewAction");
            }
        }

        /// <summary>
        /// Gets the smart sens left action.
        /// </summary>
        public string SmartSensLeftAction
        {
            // Same pattern as the other action setters.
            get { return _smartSensLeftAction; }
            private set
            {
                if (_smartSensLeftAction == value)
                {
                    return;
                }

                _smartSensLeftAction = value;
                OnSettingChanged("SmartSensLeftAction");
            }
        }

        /// <summary>
        /// Gets the smart sens right action.
        /// </summary>
        public string SmartSensRightAction
        {
            // Same pattern as the other action setters.
            get { return _smartSensRightAction; }
            private set
            {
                if (_smartSensRightAction == value)
                {
                    return;
                }

                _smartSensRightAction = value;
                OnSettingChanged("SmartSensRightAction");
            }
        }

        /// <summary>
        /// Gets the devices action.
        /// </summary>
        public string DevicesAction
        {
            // Same pattern, but the values for this property come from the devices table.
            get { return _devicesAction; }
            private set
            {
                if (_devicesAction == value)
                {
                    return;
                }

                _devicesAction = value;
                OnSettingChanged("DevicesAction");
            }
        }

        /// <summary>
        /// Gets the tare zero result action.
        /// </summary>
        public string TareZeroResultAction
        {
            // Same pattern as the other action setters.
            get { return _tareZeroResultAction; }
            private set
            {
                if (_tareZeroResultAction == value)
                {
                    return;
                }

                _tareZeroResultAction = value;
                OnSettingChanged("TareZeroResultAction");
            }
        }

        /// <summary>
        /// Gets command for door key left action.
        /// </summary>
        public ICommand DoorKeyLeftActionCommand { get; private set; }

        /// <summary>
        /// Gets command for door key right action.
        /// </summary>
        public ICommand DoorKeyRightActionCommand { get; private set; }

        /// <summary>
        /// Gets command for door key smart view action.
        /// </summary>
        public ICommand DoorKeySmartViewActionCommand { get; private set; }

        /// <summary>
        /// Gets command for smart sens left action.
        /// </summary>
        public ICommand SmartSensLeftActionCommand { get; private set; }

        /// <summary>
        /// Gets command for smart sens right action.
        /// </summary>
        public ICommand SmartSensRightActionCommand { get; private set; }

        /// <summary>
        /// Gets command for devices action.
        /// </summary>
        public ICommand DevicesActionCommand { get; private set; }

        /// <summary>
        /// Gets command for tare zero result action.
        /// </summary>
        public ICommand TareZeroResultActionCommand { get; private set; }
        #endregion

        #region protected methods
        /// <summary>
        /// Updates the values of the view model from the settings.
        /// </summary>
        protected sealed override void UpdateViewModelFromModel()
        {
            // Writes the backing fields directly instead of using the setters. This avoids raising
            // seven separate setting changes while the values are being reloaded from the model.
            // Each enum value is turned into the same translated text that the lookup tables use
            // as keys.
            _doorKeyLeftAction = ValueTranslator.TranslateEnum(_settings.DoorKeyLeftAction);
            _doorKeyRightAction = ValueTranslator.TranslateEnum(_settings.DoorKeyRightAction);
            _doorKeySmartViewAction = ValueTranslator.TranslateEnum(_settings.DoorKeySmartViewAction);
            _smartSensLeftAction = ValueTranslator.TranslateEnum(_settings.SmartSensLeftAction);
            _smartSensRightAction = ValueTranslator.TranslateEnum(_settings.SmartSensRightAction);
            _devicesAction = ValueTranslator.TranslateEnum(_settings.DevicesAction);
            _tareZeroResultAction = ValueTranslator.TranslateEnum(_settings.TareZeroResultAction);

            // A null property name signals that all properties may have changed, so bindings
            // re-read every value at once.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Updates the configuration with values from the view model.
        /// </summary>
        protected override void UpdateModelFromViewModel()
        {
            // The dictionary indexer throws a KeyNotFoundException if the stored text is not a
            // key. This happens, for example, when the settings held an action that is not in
            // AvailableAutomationActions. All seven lookups run before ChangeSettings, so a
            // missing key throws before anything is passed to the configuration.
            DoorAutomationAction doorKeyLeftAction = _availableAutomationActions[_doorKeyLeftAction];
            DoorAutomationAction doorKeyRightAction = _availableAutomationActions[_doorKeyRightAction];
            DoorAutomationAction doorKeySmartViewAction = _availableAutomationActions[_doorKeySmartViewAction];
            DoorAutomationAction smartSensLeftAction = _availableAutomationActions[_smartSensLeftAction];
            DoorAutomationAction smartSensRightAction = _availableAutomationActions[_smartSensRightAction];
            // Looked up in the devices table, which is the same table whose keys
            // HandleDevicesActionCommand offers.
            DoorAutomationAction devicesAction = _availableAutomationActionsForDevices[_devicesAction];
            DoorAutomationAction tareZeroResultAction = _availableAutomationActions[_tareZeroResultAction];

            // Aperture and door mode are read back from _settings, so this view model changes only
            // the seven action values. The current settings object itself is passed as the first
            // argument.
            _doorAutomationConfiguration.ChangeSettings(
                _settings,
                _settings.InnerDoorAutomationAperture,
                _settings.DoorMode,
                _settings.DoorAutomationAperture,
                doorKeyLeftAction,
                doorKeyRightAction,
                doorKeySmartViewAction,
                smartSensLeftAction,
                smartSensRightAction,
                devicesAction,
                tareZeroResultAction);
        }
        #endregion

        #region command methods
        private void HandleDoorKeyLeftActionCommand()
        {
            // The selection list is the set of translated texts from the shared table, and the
            // current text is passed along with it. The callback stores the chosen text through
            // the private setter, which raises a change only when the text differs.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorKeyLeft}"), _availableAutomationActions.Keys, DoorKeyLeftAction, (selected, isInputAccepted) => { DoorKeyLeftAction = selected; });
        }
        
        private void HandleDoorKeyRightActionCommand()
        {
            // Same flow as the left door key, with its own localized title.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorKeyRight}"), _availableAutomationActions.Keys, DoorKeyRightAction, (selected, isInputAccepted) => { DoorKeyRightAction = selected; });
        }

        private void HandleDoorKeySmartViewActionCommand()
        {
            // Same flow as the left door key, with its own localized title.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorKeySmartView}"), _availableAutomationActions.Keys, DoorKeySmartViewAction, (selected, isInputAccepted) => { DoorKeySmartViewAction = selected; });
        }

        private void HandleSmartSensLeftActionCommand()
        {
            // Same flow as the door key handlers, using the shared table.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationSmartSensLeft}"), _availableAutomationActions.Keys, SmartSensLeftAction, (selected, isInputAccepted) => { SmartSensLeftAction = selected; });
        }

        private void HandleSmartSensRightActionCommand()
        {
            // Same flow as the door key handlers, using the shared table.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationSmartSensRight}"), _availableAutomationActions.Keys, SmartSensRightAction, (selected, isInputAccepted) => { SmartSensRightAction = selected; });
        }

        private void HandleDevicesActionCommand()
        {
            // This is the only handler that offers the devices table's keys. That keeps every
            // value it stores resolvable by the devices lookup in UpdateModelFromViewModel.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationDevices}"), _availableAutomationActionsForDevices.Keys, DevicesAction, (selected, isInputAccepted) => { DevicesAction = selected; });
        }

        private void HandleTareZeroResultActionCommand()
        {
            // Uses the shared table, matching the lookup for the tare zero result in
            // UpdateModelFromViewModel.
            _selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsDoorAutomationTareZeroResult}"), _availableAutomationActions.Keys, TareZeroResultAction, (selected, isInputAccepted) => { TareZeroResultAction = selected; });
        } 
        #endregion
    }
}
