/*
 * Loads the Bluetooth activation state and device name when the context is entered, lets the user
 * edit them, and writes them to the Bluetooth adapter on apply. The static constructor registers
 * the bindable properties once for all instances, and the constructor resolves the adapter and
 * creates the command. OnEnterContext subscribes to adapter status events, and ReleaseResources
 * removes that subscription again. Those events and the permission rules feed
 * IsBluetoothSettingsEnabled. ActivationStatus and BluetoothIdentifier report edits through
 * OnSettingChanged, and ApplyChanges later pushes them to the adapter.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsBluetoothViewModel : SystemSettingsContextViewModelBase
    {
        /// <summary>
        /// Built once in the static constructor and shared by all instances; it links each bindable
        /// property name to the getter and setter that back it.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsBluetoothViewModel> TypeDescriptor;
        /// <summary>
        /// Resolved once from the service locator in the constructor; OnEnterContext reads the
        /// current name from it and ApplyChanges writes to it.
        /// </summary>
        private readonly IDaVinciBluetoothAdapter _bluetoothAdapter;

        /// <summary>
        /// Holds the translated display text for active or inactive, not a bool; ApplyChanges
        /// converts it back through ValueTranslator.
        /// </summary>
        private string _activationStatus;
        private string _bluetoothIdentifier;
        /// <summary>
        /// Backs IsBluetoothSettingsEnabled, so it holds the combined plugged-and-not-locked result
        /// rather than presence alone.
        /// </summary>
        private bool _isBluetoothAdapterPresent;

        #region static constructor
        static SystemSettingsBluetoothViewModel()
        {
            // create type descriptor
            TypeDescriptor = GetTypeDescriptor<SystemSettingsBluetoothViewModel>();

            // map inherited properties
            MapSystemSettingsProperties(TypeDescriptor);

            // map properties
            TypeDescriptor.MapProperty(
                "BluetoothIdentifier",
                vm => vm.BluetoothIdentifier,
                (vm, value) => vm.BluetoothIdentifier = value);
            TypeDescriptor.MapProperty(
                "ActivationStatus",
                vm => vm.ActivationStatus,
                (vm, value) => vm.ActivationStatus = value);
            TypeDescriptor.MapProperty(
                "IsBluetoothSettingsEnabled",
                vm => vm.IsBluetoothSettingsEnabled,
                (vm, value) => vm.IsBluetoothSettingsEnabled = value);
            // Mapped with a null setter because the value is computed from the permission flags on
            // every read.
            TypeDescriptor.MapProperty(
                "IsBluetoothSettingsLocked",
                vm => vm.IsBluetoothSettingsLocked,
                null);
        }
        #endregion

        #region public
        #region constructor
        /// <summary>
        /// Only the command and validator are set up here; the adapter event subscription is made
        /// in OnEnterContext, which pairs it with the removal in ReleaseResources.
        /// </summary>
        public SystemSettingsBluetoothViewModel(
            IContext context,
            INavigationRoot navigationRoot, 
            ILockTransactionScopeFactory transactionService) :
            base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // create commands
            ChangeActivationStatus = new RelayCommand(HandleChangeActivationStatus);

            // get bluetooth adapter
            _bluetoothAdapter = ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>();

            // register validators
            RegisterValidator("BluetoothIdTextBox", GuiValidationHelper.ValidateHostName);
        }
        #endregion

        #region events
        /// <summary>
        /// BeginInvoke queues the recalculation on the application dispatcher and returns at once,
        /// so the property change is raised there instead of inside the adapter's event call.
        /// </summary>
        private void OnBluetoothDeviceStateChanged(object sender, EventArgs e)
        {
            // update UI
            Application.Current.Dispatcher.BeginInvoke(() => UpdateIsBluetoothSettingsEnabled());
        }
        #endregion

        #region properties
        private void UpdateIsBluetoothSettingsEnabled()
        {
            // Example: adapter plugged but CannotConfigureSystem true makes locked true, so
            // enabled is false; an unplugged adapter also gives false whatever the permissions
            // are.
            IsBluetoothSettingsEnabled = _bluetoothAdapter.IsPlugged && !IsBluetoothSettingsLocked;
        }

        public bool IsBluetoothSettingsEnabled
        {
            get { return _isBluetoothAdapterPresent; }
            // No equality check, so every call raises the change notification even when the value
            // stays the same.
            private set
            {
                _isBluetoothAdapterPresent = value;
                OnPropertyChanged("IsBluetoothSettingsEnabled");
            }
        }

        /// <summary>
        /// Computed on each read and raises no notification itself; in this class its value reaches
        /// the view through UpdateIsBluetoothSettingsEnabled.
        /// </summary>
        public bool IsBluetoothSettingsLocked
        {
            get
            {
                // system settings are locked when system configuration-setting is not allowed
                // or user settings permissions are missing
                return CannotConfigureSystem || !HasLabXUserSettingsPermissions;
            }
        }
        #endregion

        #region commands
        private void HandleChangeActivationStatus()
        {
            // create list of selectable activation status
            List<string> availableActivationStatus = new List<string>();
            // Active is offered first and inactive second, using the same translator that
            // ApplyChanges uses to map the chosen text back to a bool.
            availableActivationStatus.Add(ValueTranslator.TranslateActiveInactive(true));
            availableActivationStatus.Add(ValueTranslator.TranslateActiveInactive(false));

            // show selection dialog
            this.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsBluetoothViewContentActivation}"),
                availableActivationStatus,
                ActivationStatus,
                (newStatus, accepted) =>
                {
                    // check if a status was selected
                    if (string.IsNullOrEmpty(newStatus))
                    {
                        // A null or empty selection leaves the current status untouched.
                        return;
                    }

                    // check if new status was specified
                    if (ActivationStatus != newStatus)
                    {
                        // Going through the property raises both OnPropertyChanged and
                        // OnSettingChanged, so the change is shown and reported as a setting edit.
                        ActivationStatus = newStatus;
                    }
                });
        }
        #endregion

        #region ReleaseResources
        /// <summary>
        /// Removes the handler added in OnEnterContext so the adapter no longer calls back into
        /// this view model once its resources are released.
        /// </summary>
        protected override void ReleaseResources()
        {
            // unsubscribe from Bluetooth adapter events
            _bluetoothAdapter.DeviceStatusChanged -= OnBluetoothDeviceStateChanged;
        }
        #endregion

        #region ApplyChanges
        /// <summary>
        /// The activation text is mapped back to a bool; for example, the translated active text
        /// gives Connectable true. The name is then copied from the backing field, which the setter
        /// assigns only after a passing host name check.
        /// </summary>
        protected override void ApplyChanges()
        {
            // update Bluetooth adapter
            if (ValueTranslator.TranslateActiveInactive(ActivationStatus))
            {
                _bluetoothAdapter.Connectable = true;
            }
            else
            {
                _bluetoothAdapter.Connectable = false;
            }

            _bluetoothAdapter.Name = _bluetoothIdentifier;
        }
        #endregion

        #region DiscardChanges
        /// <summary>
        /// Edits live only in this view model's fields until ApplyChanges, and OnEnterContext
        /// reloads them from their sources, so there is nothing to roll back here.
        /// </summary>
        protected override void DiscardChanges()
        {
            // nothing to discard
        }
        #endregion

        #region OnEnterContext
        /// <summary>
        /// The base call runs first. The event subscription comes before the initial state is read,
        /// so a status change that happens during loading still triggers a recalculation.
        /// UpdateIsBluetoothSettingsEnabled then sets the starting value, which the events only
        /// update afterwards.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // call base method
            base.OnEnterContext(navigationTicket);

            // update title
            Title = StringHelper.Format(
                "{0} - {1}",
                LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                LocalizationHelper.Translate("{SystemSettingsInterfacesBluetoothSubtitle}"));

            // subscribe to Bluetooth adapter events
            _bluetoothAdapter.DeviceStatusChanged += OnBluetoothDeviceStateChanged;

            // update device settings
            ActivationStatus = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.IsBluetoothEnabled);
            // Assigned through the property setter, so an adapter name that fails the host name
            // check is not taken over and the previous value stays.
            BluetoothIdentifier = _bluetoothAdapter.Name;

            // update UI properties
            UpdateIsBluetoothSettingsEnabled();

            // navigate to system settings Bluetooth content
            ShowView(ViewKeys.SystemSettingsBluetoothContent, navigationTicket);

            // navigate to system settings Bluetooth boundary
            ShowView(ViewKeys.SystemSettingsBluetoothBoundary, new NavigationTicket());
        }
        #endregion

        #region BluetoothIdentifier
        public string BluetoothIdentifier
        {
            get { return _bluetoothIdentifier; }
            set
            {
                // Any non-empty result from ValidateHostName is treated as a rejection, and the
                // rejected value is not stored.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateHostName(value)))
                {
                    // The queued notification makes bound views read the unchanged value again;
                    // the IsDisposed check covers the view model being disposed before the
                    // dispatcher runs it.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            OnPropertyChanged("BluetoothIdentifier");
                        }
                    });
                    return;
                }

                // update value
                if (_bluetoothIdentifier != value)
                {
                    _bluetoothIdentifier = value;
                    // Only OnSettingChanged is called here, whereas the ActivationStatus setter
                    // also raises OnPropertyChanged.
                    OnSettingChanged("BluetoothIdentifier");
                }
            }
        }
        #endregion

        #region ChangeActivationStatus
        /// <summary>
        /// Assigned once in the constructor; executing it opens the selection dialog built in
        /// HandleChangeActivationStatus.
        /// </summary>
        public RelayCommand ChangeActivationStatus { get; private set; }
        #endregion

        #region ActivationStatus
        public string ActivationStatus
        {
            get { return _activationStatus; }
            set
            {
                // The early return stops a re-selection of the same status from raising
                // notifications or reporting a setting change.
                if (_activationStatus == value)
                {
                    return;
                }

                _activationStatus = value;

                OnPropertyChanged("ActivationStatus");

                OnSettingChanged("ActivationStatus");
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Runs the base cancel logic first, then hides a validation message if one is shown, so it
        /// does not stay visible after the edit is cancelled.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            // hide validation message box (if loaded)
            GuiValidationHelper.HideValidationMessageIfShown();
        }
    }
}
