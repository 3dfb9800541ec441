/*
 * Drives the import-conflict screen, which shows one kind of conflict at a time and passes the
 * user's choice back through the callback that the matching Show method stored. Each Show method
 * first checks that it runs on the UI thread after the context was entered. It then clears every
 * conflict flag, sets the single flag for its kind, fills the title, message and list and opens
 * the view. The bound commands all go to HandleCommand, which uses the active flag to pick the
 * callback. The network conflict is a two-step wizard: step one picks existing or imported
 * settings, step two edits and applies them. Leaving the context or disposing clears the stored
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.GuiServices.Communication;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model behind the conflict dialog; the flags below decide both what the view shows and
    /// which stored callback HandleCommand calls.
    /// </summary>
    public class ImportConflictViewModel : NavigatableViewModel, IImportConflictViewModel
    {
        /// <summary>
        /// A single descriptor shared by all instances; the static constructor fills it with the
        /// bindable properties before any instance passes it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<ImportConflictViewModel> TypeDescriptor = GetTypeDescriptor<ImportConflictViewModel>();

        /// <summary>
        /// The command properties are created once in the constructor, and each of them only calls
        /// HandleCommand with its own Workaction value.
        /// </summary>
        public ICommand BackCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand OverwriteCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public ICommand FinishCommand { get; set; }

        /// <summary>
        /// Switched to English when the network dialog opens and back to the configured layout
        /// after the network settings are applied.
        /// </summary>
        private readonly IKeyboardService _keyboardService;
        /// <summary>
        /// Set only by Dispose; CheckIsReady and HideMessageBox throw once it is true.
        /// </summary>
        private bool _disposed;
        private string _title;
        private string _message;
        /// <summary>
        /// Captured on the first OnEnterContext and never cleared; while it is null, the Show
        /// methods throw and HideMessageBox does nothing.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// One callback per conflict kind, each stored by its Show method and paired with a flag
        /// below; HandleCommand calls the callback whose flag is set.
        /// </summary>
        private Action<Workaction, bool> _methodConflictsHideCallback;
        private Action<Workaction, NetworkConflictData> _networkConflictHideCallback;
        private Action<Workaction> _methodsWithIncompatibleToleranceProfilesHideCallback;
        private Action<Workaction> _methodsWithMissingToleranceProfilesHideCallback;
        private Action<Workaction> _methodsIncompatibleWithBalanceTypeHideCallback;
        private Action<Workaction> _methodsWithNoLicenseOnTargetDeviceHideCallback;
        private Action<Workaction> _lftStartupMethodNotOverwrittenHideCallback;
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Verified.")]
        private Action<Workaction> _noMethodsImportedHideCallback;

        /// <summary>
        /// Backing fields for the conflict flags; ResetVisibility clears all of them before a Show
        /// method sets exactly one.
        /// </summary>
        private bool _isMethodsWithIncompatibleToleranceProfilesActive;
        private bool _isMethodsWithMissingToleranceProfilesActive;
        private bool _isMethodIncompatibleWithBalanceType;
        private bool _isMethodsWithNoLicenseOnTargetDeviceActive;
        private bool _isLftStartupMethodNotOverwrittenActive;
        private bool _isMethodsConflictActive;

        /// <summary>
        /// Selects the "method already exists" layout; HandleCommand checks this flag first, so it
        /// wins if other flags are also true.
        /// </summary>
        public bool IsMethodsConflictActive
        {
            get
            {
                return _isMethodsConflictActive;
            }

            set
            {
                if (_isMethodsConflictActive == value)
                {
                    return;
                }

                _isMethodsConflictActive = value;
                OnPropertyChanged("IsMethodsConflictActive");
            }
        }

        /// <summary>
        /// This flag and the three flags that follow raise no change event of their own; the view
        /// sees them only through IsMethodImportedConflictActive, which each setter recomputes.
        /// </summary>
        public bool IsMethodsWithIncompatibleToleranceProfilesActive
        {
            get
            {
                return _isMethodsWithIncompatibleToleranceProfilesActive;
            }

            set
            {
                if (_isMethodsWithIncompatibleToleranceProfilesActive == value)
                {
                    return;
                }

                _isMethodsWithIncompatibleToleranceProfilesActive = value;
                CalculateIsMethodImportedConflictActive();
            }
        }

        public bool IsMethodsWithMissingToleranceProfilesActive
        {
            get
            {
                return _isMethodsWithMissingToleranceProfilesActive;
            }

            set
            {
                if (_isMethodsWithMissingToleranceProfilesActive == value)
                {
                    return;
                }

                _isMethodsWithMissingToleranceProfilesActive = value;
                CalculateIsMethodImportedConflictActive();
            }
        }

        public bool IsMethodsIncompatibleWithBalanceType
        {
            get
            {
                return _isMethodIncompatibleWithBalanceType;
            }

            set
            {
                if (_isMethodIncompatibleWithBalanceType == value)
                {
                    return;
                }

                _isMethodIncompatibleWithBalanceType = value;
                CalculateIsMethodImportedConflictActive();
            }
        }

        public bool IsMethodsWithNoLicenseOnTargetDeviceActive
        {
            get
            {
                return _isMethodsWithNoLicenseOnTargetDeviceActive;
            }

            set
            {
                if (_isMethodsWithNoLicenseOnTargetDeviceActive == value)
                {
                    return;
                }

                _isMethodsWithNoLicenseOnTargetDeviceActive = value;
                CalculateIsMethodImportedConflictActive();
            }
        }

        public bool IsLftStartupMethodNotOverwrittenActive
        {
            get
            {
                return _isLftStartupMethodNotOverwrittenActive;
            }

            set
            {
                if (_isLftStartupMethodNotOverwrittenActive == value)
                {
                    return;
                }

                _isLftStartupMethodNotOverwrittenActive = value;
                CalculateIsMethodImportedConflictActive();
            }
        }

        /// <summary>
        /// Unlike the four flags above it, this one raises its own change event before it updates
        /// the combined flag.
        /// </summary>
        private bool _isNoMethodImportedActive;
        /// <summary>
        /// Indicates if the no methods imported conflict is currently active or not.
        /// </summary>
        public bool IsNoMethodImportedActive
        {
            get
            {
                return _isNoMethodImportedActive;
            }
            set
            {
                if (_isNoMethodImportedActive == value)
                {
                    return;
                }

                _isNoMethodImportedActive = value;
                OnPropertyChanged("IsNoMethodImportedActive");
                // Recomputed after the field is stored, so the OR in
                // CalculateIsMethodImportedConflictActive reads the new value.
                CalculateIsMethodImportedConflictActive();
            }
        }

        /// <summary>
        /// Combined flag for the method-list conflicts; it changes only through
        /// CalculateIsMethodImportedConflictActive.
        /// </summary>
        private bool _isMethodImportedConflictActive;
        /// <summary>
        /// Indicates if the method import conflict is currently active or not.
        /// </summary>
        public bool IsMethodImportedConflictActive
        {
            get
            {
                return _isMethodImportedConflictActive;
            }

            set
            {
                if (_isMethodImportedConflictActive == value)
                {
                    return;
                }
                
                _isMethodImportedConflictActive = value;
                OnPropertyChanged("IsMethodImportedConflictActive");
            }
        }

        /// <summary>
        /// Calculates the IsMethodImportedConflictActive.
        /// </summary>
        private void CalculateIsMethodImportedConflictActive()
        {
            // Example: ResetVisibility clears every flag, so the OR gives false; when
            // ShowNoMethodsImportedConflict then sets IsNoMethodImportedActive, the OR gives true
            // and one change event fires.
            IsMethodImportedConflictActive = IsMethodsWithIncompatibleToleranceProfilesActive
                || IsMethodsWithMissingToleranceProfilesActive
                || IsMethodsIncompatibleWithBalanceType
                || IsMethodsWithNoLicenseOnTargetDeviceActive
                || IsLftStartupMethodNotOverwrittenActive
                || IsNoMethodImportedActive;
        }

        /// <summary>
        /// Computed from the two step flags and never cached, so it raises no change event;
        /// HandleCommand uses it to enter the network branch.
        /// </summary>
        public bool IsNetworkConflictActive
        {
            get
            {
                return IsNetworkConflictStep1Active || IsNetworkConflictStep2Active;
            }
        }

        /// <summary>
        /// In step two it holds the DHCP setting of the chosen side; when it is true, HandleCommand
        /// sets IpAddress to null.
        /// </summary>
        private bool _isDhcpEnabled;

        public bool IsDhcpEnabled
        {
            get
            {
                return _isDhcpEnabled;
            }

            set
            {
                if (_isDhcpEnabled == value)
                {
                    return;
                }
                
                _isDhcpEnabled = value;
                OnPropertyChanged("IsDhcpEnabled");
            }
        }

        private bool _useDecisionForNextConflicts;

        /// <summary>
        /// Two-way bound; its value is passed as the second argument of the method-conflict
        /// callback together with the chosen action.
        /// </summary>
        public bool UseDecisionForNextConflicts
        {
            get
            {
                return _useDecisionForNextConflicts;
            }

            set
            {
                if (_useDecisionForNextConflicts == value)
                {
                    return;
                }
                
                _useDecisionForNextConflicts = value;
                OnPropertyChanged("UseDescisionForNextConflicts");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                if (_message == value)
                {
                    return;
                }
                
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// The translated prefix with the method name, shown only in the method-already-exists
        /// layout.
        /// </summary>
        private string _existingMethod;

        public string ExistingMethod
        {
            get
            {
                return _existingMethod;
            }

            set
            {
                if (_existingMethod == value)
                {
                    return;
                }
                
                _existingMethod = value;
                OnPropertyChanged("ExistingMethod");
            }
        }

        /// <summary>
        /// Step one of the network wizard, where the user picks existing or imported settings; only
        /// Next is accepted here.
        /// </summary>
        private bool _isNetworkConflictStep1Active;

        public bool IsNetworkConflictStep1Active
        {
            get
            {
                return _isNetworkConflictStep1Active;
            }

            set
            {
                if (_isNetworkConflictStep1Active == value)
                {
                    return;
                }
                
                _isNetworkConflictStep1Active = value;
                OnPropertyChanged("IsNetworkConflictStep1Active");
            }
        }

        /// <summary>
        /// Step two, where the chosen values can be edited; only Back and Apply are accepted here.
        /// </summary>
        private bool _isNetworkConflictStep2Active;

        public bool IsNetworkConflictStep2Active
        {
            get
            {
                return _isNetworkConflictStep2Active;
            }

            set
            {
                if (_isNetworkConflictStep2Active == value)
                {
                    return;
                }
                
                _isNetworkConflictStep2Active = value;
                OnPropertyChanged("IsNetworkConflictStep2Active");
            }
        }

        /// <summary>
        /// Both sides of the network conflict, stored by ShowNetworkConflict and read when Next
        /// copies one side into the editable fields.
        /// </summary>
        private NetworkConflictData _importedNetworkConflictData;

        private NetworkConflictData _existingNetworkConflictData;

        /// <summary>
        /// Points to the adapter settings object of whichever side was chosen at Next, so Apply
        /// writes the edited IP address into that same object.
        /// </summary>
        private INetworkAdapterSettings _selectedNetworkAdapterSettings;

        /// <summary>
        /// One-line summary of the existing side for the step-one choice, with the IP or DHCP label
        /// and the balance id.
        /// </summary>
        private string _existingNetworkSettings;

        public string ExistingNetworkSettings
        {
            get
            {
                return _existingNetworkSettings;
            }

            set
            {
                if (_existingNetworkSettings == value)
                {
                    return;
                }

                _existingNetworkSettings = value;
                OnPropertyChanged("ExistingNetworkSettings");
            }
        }

        private string _importNetworkSettings;

        public string ImportNetworkSettings
        {
            get
            {
                return _importNetworkSettings;
            }

            set
            {
                if (_importNetworkSettings == value)
                {
                    return;
                }

                _importNetworkSettings = value;
                OnPropertyChanged("ImportNetworkSettings");
            }
        }

        /// <summary>
        /// Bound to BalanceIdTextBox; the setters of this field and the three that follow keep the
        /// last valid value.
        /// </summary>
        private string _balanceId;

        public string BalanceId
        {
            get
            {
                return _balanceId;
            }

            set
            {
                // ValidateBalanceId returns a non-empty string for invalid input; the value is
                // then not stored, and an empty or null value always passes this check.
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(ValidationHelper.ValidateBalanceId(value)))
                {
                    // Raising the event later, on the dispatcher, makes the binding read back the
                    // old valid value; the IsDisposed check skips this if the model was disposed
                    // in between.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("BalanceId");
                        }
                    });
                }

                else
                {
                    // Valid or empty input takes this path and is stored with the usual change
                    // check.
                    if (_balanceId == value)
                    {
                        return;
                    }

                    _balanceId = value;
                    OnPropertyChanged("BalanceId");
                }
            }
        }

        private string _hostName;

        public string HostName
        {
            get
            {
                return _hostName;
            }

            set
            {
                // Same gate as BalanceId, using the host-name check; invalid text is not stored
                // and the old value is pushed back to the view.
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(ValidationHelper.ValidateHostName(value)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("HostName");
                        }
                    });
                }

                else
                {
                    if (_hostName == value)
                    {
                        return;
                    }

                    _hostName = value;
                    OnPropertyChanged("HostName");
                }
            }
        }

        private string _bluetoothId;

        public string BluetoothId
        {
            get
            {
                return _bluetoothId;
            }

            set
            {
                // Same gate as HostName, using the same host-name check on the Bluetooth id.
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(ValidationHelper.ValidateHostName(value)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("BluetoothId");
                        }
                    });
                }

                else
                {
                    if (_bluetoothId == value)
                    {
                        return;
                    }

                    _bluetoothId = value;
                    OnPropertyChanged("BluetoothId");
                }
            }
        }

        private string _ipAddress;

        public string IpAddress
        {
            get
            {
                return _ipAddress;
            }

            set
            {
                // Same gate with the IP check; null, which HandleCommand sets while DHCP is on,
                // bypasses the check and is stored.
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(ValidationHelper.ValidateIpAddress(value, true, "{ValidationIpAddress}")))
                {
                    //if this is executed out of binding, the adapter is rebinded and the current input gets lost
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("IpAddress");
                        }
                    });
                }

                else
                {
                    if (_ipAddress == value)
                    {
                        return;
                    }

                    _ipAddress = value;
                    OnPropertyChanged("IpAddress");
                }
            }
        }

        /// <summary>
        /// Created in the constructor and set to null by ReleaseResources; the Show methods that
        /// list methods refill it in place.
        /// </summary>
        private ObservableCollection<MethodViewModel> _methodsToShow;

        /// <summary>
        /// Read-only, so the view keeps one collection instance while its contents are cleared and
        /// refilled.
        /// </summary>
        public ObservableCollection<MethodViewModel> MethodsToShow
        {
            get
            {
                return _methodsToShow;
            }
        }

        private bool _isUseExistingNetworkSettingsSelected;

        /// <summary>
        /// Radio choice on step one; ShowNetworkConflict selects it by default, and HandleCommand
        /// reads it at Next to choose the side.
        /// </summary>
        public bool IsUseExistingNetworkSettingsSelected
        {
            get
            {
                return _isUseExistingNetworkSettingsSelected;
            }

            set
            {
                if (_isUseExistingNetworkSettingsSelected == value)
                {
                    return;
                }

                _isUseExistingNetworkSettingsSelected = value;
                OnPropertyChanged("IsUseExistingNetworkSettingsSelected");
            }
        }

        /// <summary>
        /// The other radio option; HandleCommand never reads it, because any state where the
        /// existing option is not set counts as the imported choice.
        /// </summary>
        private bool _isImportNetworkSettingsSelected;

        /// <summary>
        /// Only needed for internal ui virtual screening, otherwise CLI users are not able
        /// to select the import settings radio button in the ui virtual screening.
        /// </summary>
        public bool IsImportNetworkSettingsSelected
        {
            get
            {
                return _isImportNetworkSettingsSelected;
            }

            set
            {
                if (_isImportNetworkSettingsSelected == value)
                {
                    return;
                }

                _isImportNetworkSettingsSelected = value;
                OnPropertyChanged("IsImportNetworkSettingsSelected");
            }
        }

        /// <summary>
        /// Registers each bindable property with the shared descriptor; properties given a setter
        /// lambda here accept values from the view, and the rest are read-only to it.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ImportConflictViewModel()
        {
            TypeDescriptor.MapProperty<ICommand>("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty<ICommand>("OverwriteCommand", model => model.OverwriteCommand);
            TypeDescriptor.MapProperty<ICommand>("CloseCommand", model => model.CloseCommand);
            TypeDescriptor.MapProperty<ICommand>("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty<ICommand>("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty<ICommand>("FinishCommand", model => model.FinishCommand);

            TypeDescriptor.MapProperty<bool>("IsMethodsConflictActive", model => model.IsMethodsConflictActive);
            TypeDescriptor.MapProperty<bool>("IsNetworkConflictStep1Active", model => model.IsNetworkConflictStep1Active);
            TypeDescriptor.MapProperty<bool>("IsNetworkConflictStep2Active", model => model.IsNetworkConflictStep2Active);
            TypeDescriptor.MapProperty<bool>("IsDhcpEnabled", model => model.IsDhcpEnabled);
            TypeDescriptor.MapProperty<bool>("IsMethodImportedConflictActive", model => model.IsMethodImportedConflictActive);
            TypeDescriptor.MapProperty<bool>("IsNoMethodImportedActive", model => model.IsNoMethodImportedActive);

            TypeDescriptor.MapProperty<string>("Title", model => model.Title);
            TypeDescriptor.MapProperty<string>("Message", model => model.Message);
            TypeDescriptor.MapProperty<ObservableCollection<MethodViewModel>>(
                "MethodsToShow", model => model.MethodsToShow);
            TypeDescriptor.MapProperty<string>("ExistingMethod", model => model.ExistingMethod);
            TypeDescriptor.MapProperty<string>("ExistingNetworkSettings", model => model.ExistingNetworkSettings);
            TypeDescriptor.MapProperty<string>("ImportNetworkSettings", model => model.ImportNetworkSettings);
            // Two-way entries; the text fields route through the validating setters above, so
            // invalid input from the view is rejected there.
            TypeDescriptor.MapProperty<bool>("IsUseExistingNetworkSettingsSelected", 
                model => model.IsUseExistingNetworkSettingsSelected, 
                (model, value) => model.IsUseExistingNetworkSettingsSelected = value);
            TypeDescriptor.MapProperty<bool>("IsImportNetworkSettingsSelected",
                model => model.IsImportNetworkSettingsSelected,
                (model, value) => model.IsImportNetworkSettingsSelected = value);

            TypeDescriptor.MapProperty<bool>("UseDecisionForNextConflicts", 
                model => model.UseDecisionForNextConflicts, 
                (model, value) => model.UseDecisionForNextConflicts = value);

            TypeDescriptor.MapProperty<string>("BalanceId",
                model => model.BalanceId,
                (model, value) => model.BalanceId = value);
            TypeDescriptor.MapProperty<string>("HostName",
                model => model.HostName,
                (model, value) => model.HostName = value);
            TypeDescriptor.MapProperty<string>("BluetoothId",
                model => model.BluetoothId,
                (model, value) => model.BluetoothId = value); 
            TypeDescriptor.MapProperty<string>("IpAddress",
                model => model.IpAddress,
                (model, value) => model.IpAddress = value);
        }

        /// <summary>
        /// Throws when keyboardService is null; the context and navigation root go to the base
        /// class.
        /// </summary>
        public ImportConflictViewModel(IContext context, INavigationRoot navigationRoot, IKeyboardService keyboardService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _keyboardService = keyboardService.ThrowIfNull("keyboardService");
            // Mapping from buttons to actions: Overwrite gives Accept and Finish gives Apply;
            // HandleCommand decides which of these is valid for the current state.
            OverwriteCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
            CloseCommand = new RelayCommand(() => HandleCommand(Workaction.Close));
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Next));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            FinishCommand = new RelayCommand(() => HandleCommand(Workaction.Apply));

            _methodsToShow = new ObservableCollection<MethodViewModel>();

            // Validators are keyed by text box name; the Bluetooth box shares the host-name
            // validator, and the IP validator forwards the intermediate flag it receives.
            RegisterValidator("BalanceIdTextBox", GuiValidationHelper.ValidateBalanceId);
            RegisterValidator("HostNameTextBox", GuiValidationHelper.ValidateHostName);
            RegisterValidator("BluetoothIdTextBox", GuiValidationHelper.ValidateHostName);
            RegisterValidator("IpAddressTextBox", (ipAddress, intermediate) => GuiValidationHelper.ValidateIpAddress(ipAddress, true, intermediate));
        }

        /// <summary>
        /// Captures the UI dispatcher only once, so later context entries keep the first one.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (_dispatcher == null)
            {
                _dispatcher = Application.Current.Dispatcher;
            }
        }

        /// <summary>
        /// Drops every stored callback, so a dialog that is left no longer holds references to its
        /// callers.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ResetCallbacks();
        }

        /// <summary>
        /// Clears seven of the callback fields; _noMethodsImportedHideCallback is not among them.
        /// </summary>
        private void ResetCallbacks()
        {
            _methodConflictsHideCallback = null;
            _networkConflictHideCallback = null;
            _methodsWithIncompatibleToleranceProfilesHideCallback = null;
            _methodsWithMissingToleranceProfilesHideCallback = null;
            _methodsIncompatibleWithBalanceTypeHideCallback = null;
            _methodsWithNoLicenseOnTargetDeviceHideCallback = null;
            _lftStartupMethodNotOverwrittenHideCallback = null;
        }

        /// <summary>
        /// Throws if the model is disposed, the context was never entered, or the call is off the
        /// UI thread; the callback then receives the action and the UseDecisionForNextConflicts
        /// value.
        /// </summary>
        public void ShowMethodConflict(string methodName, Action<Workaction, bool> hideCallback)
        {
            CheckIsReady();

            _methodConflictsHideCallback = hideCallback;

            ResetVisibility();
            IsMethodsConflictActive = true;
            Title = "{ImportConflictWarningMethodAlreadyExistsTitle}".Translate();
            Message = "{ImportConflictWarningMethodAlreadyExistsMessage}".Translate();
            // The method name is translated first and then passed as an argument to the translated
            // prefix text.
            ExistingMethod = "{ImportConflictImportMethodPrefix}".Translate(methodName.Translate());

            // Every Show method ends by opening the same view key with a new ticket; the flags set
            // above decide its layout.
            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// Starts the network wizard on step one, with the existing settings chosen by default; the
        /// callback receives the action and the final data once Apply is pressed on step two.
        /// </summary>
        public void ShowNetworkConflict(NetworkConflictData importedData, NetworkConflictData existingData, Action<Workaction, NetworkConflictData> hideCallback)
        {
            CheckIsReady();

            _networkConflictHideCallback = hideCallback;

            ResetVisibility();
            IsNetworkConflictStep1Active = true;
            IsUseExistingNetworkSettingsSelected = true;
            // Both radio flags are set explicitly, so a choice left over from an earlier conflict
            // does not carry over.
            IsImportNetworkSettingsSelected = false;

            // References are kept, not copies, so a change made at Apply to the chosen side's
            // adapter settings shows on that passed-in object.
            _importedNetworkConflictData = importedData;
            _existingNetworkConflictData = existingData;

            ExistingNetworkSettings = "{ImportConflictImportNetworkConflictOptionExisting}".Translate(
                existingData.NetworkAdapterSettings.IsDhcpEnabled ? "{GlobalDHCPEnabled}".Translate() : existingData.NetworkAdapterSettings.ConfiguredIpAddress.ToString(), 
                string.IsNullOrEmpty(existingData.BalanceId) ? "---" : existingData.BalanceId);

            ImportNetworkSettings = "{ImportConflictImportNetworkConflictOptionImport}".Translate(
                importedData.NetworkAdapterSettings.IsDhcpEnabled ? "{GlobalDHCPEnabled}".Translate() : importedData.NetworkAdapterSettings.ConfiguredIpAddress.ToString(),
                string.IsNullOrEmpty(importedData.BalanceId) ? "---" : importedData.BalanceId);

            Title = "{ImportExportGuiServiceOptionImport}".Translate();
            Message = "{ImportConflictImportNetworkConflictStep1Message}".Translate();
            
            // English input is set before the editable fields appear; only a successful Apply
            // restores the configured layout.
            _keyboardService.SetActiveKeyboardToEnglish();

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// Lists the given method names, one "- name" line each; an empty sequence shows the dialog
        /// with an empty list.
        /// </summary>
        public void ShowMethodsWhichAreIncompatibleWithToleranceProfiles(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _methodsWithIncompatibleToleranceProfilesHideCallback = hideCallback;
            ResetVisibility();

            IsMethodsWithIncompatibleToleranceProfilesActive = true;
            Title = "{ImportConflictWarningIncompatibleToleranceProfilesTitle}".Translate();
            Message = "{ImportConflictWarningIncompatibleToleranceProfilesMessage}".Translate();

            // Clears the entries left by an earlier conflict before the new ones are added.
            MethodsToShow.Clear();

            foreach (var methodName in methodsWithConflicts)
            {
                // Invariant culture keeps the dash prefix the same in every locale; names are not
                // translated here.
                MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", methodName)));
            }

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        public void ShowMethodsIncompatibleWithBalanceType(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _methodsIncompatibleWithBalanceTypeHideCallback = hideCallback;
            ResetVisibility();

            IsMethodsIncompatibleWithBalanceType = true;
            Title = "{ImportConflictWarningIncompatibleWithBalanceTypeTitle}".Translate();
            Message = "{ImportConflictWarningIncompatibleWithBalanceTypeMessage}".Translate();

            MethodsToShow.Clear();

            foreach (var methodName in methodsWithConflicts)
            {
                MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", methodName)));
            }

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        public void ShowMethodsWithNoLicenseOnTargetDevice(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _methodsWithNoLicenseOnTargetDeviceHideCallback = hideCallback;
            ResetVisibility();

            IsMethodsWithNoLicenseOnTargetDeviceActive = true;
            Title = "{ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceTitle}".Translate();
            Message = "{ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceMessage}".Translate();

            MethodsToShow.Clear();

            foreach (var methodName in methodsWithConflicts)
            {
                MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", methodName)));
            }

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// Shows a one-item list with the single method name in the same "- name" form.
        /// </summary>
        public void ShowLftStartupMethodNotOverwritten(string lftStartupMethodName, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _lftStartupMethodNotOverwrittenHideCallback = hideCallback;
            ResetVisibility();

            IsLftStartupMethodNotOverwrittenActive = true;
            Title = "{ImportConflictWarningLftStartupMethodNotOverwrittenTitle}".Translate();
            Message = "{ImportConflictWarningLftStartupMethodNotOverwrittenMessage}".Translate();

            MethodsToShow.Clear();
            MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", lftStartupMethodName)));

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// Sets no list; MethodsToShow keeps whatever an earlier Show call put there.
        /// </summary>
        public void ShowNoMethodsImportedConflict(Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _noMethodsImportedHideCallback = hideCallback;
            ResetVisibility();

            IsNoMethodImportedActive = true;
            Title = "{ImportConflictWarningNoMethodsImportedTitle}".Translate();
            Message = "{ImportConflictWarningNoMethodsImportedMessage}".Translate();

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        public void ShowMethodsWithMissingToleranceProfiles(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _methodsWithMissingToleranceProfilesHideCallback = hideCallback;
            ResetVisibility();

            IsMethodsWithMissingToleranceProfilesActive = true;
            Title = "{ImportConflictWarningMissingToleranceProfilesTitle}".Translate();
            Message = "{ImportConflictWarningMissingToleranceProfilesMessage}".Translate();

            MethodsToShow.Clear();

            foreach (var methodName in methodsWithConflicts)
            {
                MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", methodName)));
            }

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// Reuses the balance-type flag and callback field, so only the title and message differ,
        /// and HandleCommand routes the reply through the balance-type branch.
        /// </summary>
        public void ShowMethodsNotAddedBecauseOfActiveMethodLimit(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback)
        {
            CheckIsReady();

            _methodsIncompatibleWithBalanceTypeHideCallback = hideCallback;
            ResetVisibility();

            IsMethodsIncompatibleWithBalanceType = true;
            Title = "{ImportConflictWarningMethodLimitReachedTitle}".Translate();
            Message = "{ImportConflictWarningMethodLimitReachedMessage}".Translate();

            MethodsToShow.Clear();

            foreach (var methodName in methodsWithConflicts)
            {
                MethodsToShow.Add(new MethodViewModel(string.Format(CultureInfo.InvariantCulture, "- {0}", methodName)));
            }

            base.ShowView(ViewKeys.ImportConflict, new NavigationTicket());
        }

        /// <summary>
        /// C# evaluates a chained assignment right to left, so each setter runs with false; for the
        /// method-list flags each one recomputes the combined flag, which ends false.
        /// </summary>
        private void ResetVisibility()
        {
            IsMethodsConflictActive = IsNetworkConflictStep1Active = IsNetworkConflictStep2Active = IsMethodsWithIncompatibleToleranceProfilesActive = 
                IsMethodsWithNoLicenseOnTargetDeviceActive = IsMethodsWithMissingToleranceProfilesActive = IsMethodsIncompatibleWithBalanceType = 
                IsLftStartupMethodNotOverwrittenActive = IsNoMethodImportedActive = false;
        }

        /// <summary>
        /// The checks run in a fixed order: disposed first, then whether the context was entered,
        /// then the thread.
        /// </summary>
        private void CheckIsReady()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // This is null until OnEnterContext has run, so the context must be active before any
            // Show method is called.
            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before entering a step!");
            }
            // CheckAccess is false on any thread other than the dispatcher's thread.
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread!");
            }
        }

        /// <summary>
        /// Leaves the context with a new ticket; OnLeaveContext then clears the stored callbacks.
        /// </summary>
        public void Leave()
        {
            base.LeaveContext(new NavigationTicket());
        }

        /// <summary>
        /// Does nothing if the context was never entered; otherwise it checks the thread before the
        /// disposed flag, the reverse of CheckIsReady.
        /// </summary>
        public void HideMessageBox()
        {
            if (_dispatcher == null)
            {
                return;
            }
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            // Hides the wizard view key, not the ImportConflict key that the Show methods open,
            // and then leaves the context.
            base.HideView(ViewKeys.BalanceConfigurationImportWizard);
            base.LeaveContext();
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private void HandleCommand(Workaction workaction)
        {
            // Any action, including Cancel and Close, goes to the callback, and the context is
            // then left.
            if (IsMethodsConflictActive)
            {
                _methodConflictsHideCallback(workaction, UseDecisionForNextConflicts);
                base.LeaveContext();
            }

            else if (IsNetworkConflictActive)
            {
                // Step one accepts only Next; any other action reaching this point throws
                // ArgumentException.
                if (IsNetworkConflictStep1Active)
                {
                    if (workaction == Workaction.Next)
                    {
                        // Step two is turned on before step one is turned off, so
                        // IsNetworkConflictActive stays true between the two setters.
                        IsNetworkConflictStep2Active = true;
                        IsNetworkConflictStep1Active = false;

                        // A false value here means the imported side was chosen, whatever
                        // IsImportNetworkSettingsSelected holds.
                        if (IsUseExistingNetworkSettingsSelected)
                        {
                            Message = "{ImportConflictImportNetworkConflictStep2ExistingMessage}".Translate();
                            IsDhcpEnabled = _existingNetworkConflictData.NetworkAdapterSettings.IsDhcpEnabled;
                            // DHCP on gives a null IpAddress, which the IpAddress setter accepts
                            // without validation, so the field shows empty.
                            IpAddress = IsDhcpEnabled ? null : _existingNetworkConflictData.NetworkAdapterSettings.ConfiguredIpAddress.ToString();
                            HostName = _existingNetworkConflictData.HostName;
                            BalanceId = _existingNetworkConflictData.BalanceId;
                            BluetoothId = _existingNetworkConflictData.BluetoothId;
                            // The field now refers to the chosen side's settings object, and Apply
                            // changes that object.
                            _selectedNetworkAdapterSettings = _existingNetworkConflictData.NetworkAdapterSettings;
                        }
                        else
                        {
                            Message = "{ImportConflictImportNetworkConflictStep2ImportedMessage}".Translate();
                            IsDhcpEnabled = _importedNetworkConflictData.NetworkAdapterSettings.IsDhcpEnabled;
                            IpAddress = IsDhcpEnabled ? null : _importedNetworkConflictData.NetworkAdapterSettings.ConfiguredIpAddress.ToString();
                            HostName = _importedNetworkConflictData.HostName;
                            BalanceId = _importedNetworkConflictData.BalanceId;
                            BluetoothId = _importedNetworkConflictData.BluetoothId;
                            _selectedNetworkAdapterSettings = _importedNetworkConflictData.NetworkAdapterSettings;
                        }
                    }
                    else
                    {
                        // Cancel, Close and Accept are rejected on step one with this exception.
                        throw new ArgumentException("Unexpected workaction!");
                    }
                }
                else
                {
                    // Back returns to step one but keeps the values copied or edited in step two;
                    // pressing Next again overwrites them from the chosen side.
                    if (workaction == Workaction.Back)
                    {
                        IsNetworkConflictStep1Active = true;
                        IsNetworkConflictStep2Active = false;
                        Message = "{ImportConflictImportNetworkConflictStep1Message}".Translate();
                    }
                    else if (workaction == Workaction.Apply)
                    {
                        // With DHCP off and a valid IpAddress, the address is written into the
                        // settings; with DHCP on, or an address that fails the check,
                        // ConfiguredIpAddress stays as it was.
                        if (!_selectedNetworkAdapterSettings.IsDhcpEnabled && GuiValidationHelper.ValidateIpAddress(IpAddress, false, false))
                        {
                            _selectedNetworkAdapterSettings.ConfiguredIpAddress = string.IsNullOrEmpty(IpAddress) ? System.Net.IPAddress.None : System.Net.IPAddress.Parse(IpAddress);
                        }

                        // The result combines the edited text fields with the chosen settings
                        // object and carries neither original balance id.
                        var networkConflictData = new NetworkConflictData(
                            BalanceId, 
                            HostName, 
                            BluetoothId, 
                            _selectedNetworkAdapterSettings);

                        // The callback runs before the keyboard is restored and the context is
                        // left.
                        _networkConflictHideCallback(workaction, networkConflictData);
                        ResetKeyboardLanguage();
                        base.LeaveContext();
                    }
                    else
                    {
                        // Step two rejects any action other than Back or Apply.
                        throw new ArgumentException("Unexpected workaction!");
                    }
                }
            }

            else if (IsMethodsWithIncompatibleToleranceProfilesActive)
            {
                _methodsWithIncompatibleToleranceProfilesHideCallback(workaction);
                //Leaving the Context is not needed because this is done automatically in hideCallback --> Caption-Button-Navigation doesn´t work correctly when we leave the Context here.
            }
            else if (IsMethodsWithMissingToleranceProfilesActive)
            {
                _methodsWithMissingToleranceProfilesHideCallback(workaction);
                //Leaving the Context is not needed because this is done automatically in hideCallback --> Caption-Button-Navigation doesn´t work correctly when we leave the Context here.
            }
            else if (IsMethodsIncompatibleWithBalanceType)
            {
                _methodsIncompatibleWithBalanceTypeHideCallback(workaction);
                //Leaving the Context is not needed because this is done automatically in hideCallback --> Caption-Button-Navigation doesn´t work correctly when we leave the Context here.
            }
            else if (IsMethodsWithNoLicenseOnTargetDeviceActive)
            {
                // As with the branches above, this branch and the two that follow only call the
                // callback and do not leave the context here.
                _methodsWithNoLicenseOnTargetDeviceHideCallback(workaction);
            }
            else if (IsLftStartupMethodNotOverwrittenActive)
            {
                _lftStartupMethodNotOverwrittenHideCallback(workaction);
            }
            else if (IsNoMethodImportedActive)
            {
                _noMethodsImportedHideCallback(workaction);
            }
        }

        /// <summary>
        /// Restores the keyboard layout from the balance system settings after ShowNetworkConflict
        /// switched to English.
        /// </summary>
        private void ResetKeyboardLanguage()
        {
            _keyboardService.SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
        }

        /// <summary>
        /// Nothing shown here reads this flag, and the static constructor does not map it.
        /// </summary>
        private bool _importNetworkConfiguration;

        public bool ImportNetworkConfiguration
        {
            get
            {
                return _importNetworkConfiguration;
            }

            set
            {
                if (_importNetworkConfiguration == value)
                {
                    return;
                }
                
                _importNetworkConfiguration = value;
                OnPropertyChanged("ImportNetworkConfigurationProperty");
            }
        }

        /// <summary>
        /// After the base cancel handling, any validation message still shown is hidden.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// Called once from Dispose; after it runs, MethodsToShow returns null.
        /// </summary>
        private void ReleaseResources()
        {
            if (_methodsToShow != null)
            {
                _methodsToShow.Clear();
                _methodsToShow.Dispose();
                _methodsToShow = null;
            }

            ResetCallbacks();
        }

        /// <summary>
        /// The _disposed guard makes repeated calls release nothing twice, while the base Dispose
        /// is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }

            base.Dispose(disposing);
        }
    }
}
