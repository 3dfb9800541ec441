/*
 * Backs the interfaces page of system settings, with commands that navigate forward to the
 * Ethernet and Bluetooth settings and a flag showing whether a Bluetooth adapter is plugged. The
 * static constructor registers the bindable properties on a type descriptor that the base class
 * receives. Entering the context subscribes to the adapter's status event, reads the current state
 * and shows the view, and ReleaseResources removes that subscription. A status event only queues a
 * refresh on the application dispatcher, which then copies IsPlugged into the flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsInterfacesViewModel : SystemSettingsContextViewModelBase
    {
        /// <summary>
        /// Created once for the type and shared by every instance; the mappings added in the static
        /// constructor are what the base class works with.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsInterfacesViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsInterfacesViewModel>();

        private bool _isBluetoothAdapterPresent;

        private readonly IDaVinciBluetoothAdapter _bluetoothAdapter;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsInterfacesViewModel()
        {
            MapSystemSettingsProperties(TypeDescriptor);


            // The string key has to match both the property name and the name passed to
            // OnPropertyChanged, or bindings will not see changes.
            TypeDescriptor.MapProperty<bool>("IsBluetoothAdapterPresent",
                                             vm => vm.IsBluetoothAdapterPresent,
                                             (vm, value) => vm.IsBluetoothAdapterPresent = value
                                             );

            // ShowEthernetCommand and ShowBluetoothCommand are exposed through the type
            // descriptor.
            TypeDescriptor.MapProperty<RelayCommand>("ShowEthernetCommand",
                                                     vm => vm.ShowEthernetCommand
                                                     );
            TypeDescriptor.MapProperty<RelayCommand>("ShowBluetoothCommand",
                                                     vm => vm.ShowBluetoothCommand
                                                     );

        }

        public SystemSettingsInterfacesViewModel(IContext context,
            INavigationRoot navigationRoot,
            PRIRONOR.DaVinci.Base.ILockTransactionScopeFactory transactionService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            ShowEthernetCommand = new RelayCommand(HandleShowEthernetCommand);
            ShowBluetoothCommand = new RelayCommand(HandleShowBluetoothCommand);

            // The adapter comes from the service locator rather than from the constructor
            // parameters, so it must be registered before this view model is built.
            _bluetoothAdapter = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default
                .GetInstance<IDaVinciBluetoothAdapter>();
        }

        private void OnBluetoothDeviceStateChanged(object sender, EventArgs e)
        {
            // BeginInvoke queues UpdateBluetoothAdapterState on the application dispatcher and
            // returns without waiting, so the flag changes there rather than inside the event
            // handler.
            Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.BeginInvoke(
                new Action(UpdateBluetoothAdapterState)
                );
        }

        private void UpdateBluetoothAdapterState()
        {
            IsBluetoothAdapterPresent = _bluetoothAdapter.IsPlugged;
        }

        public RelayCommand ShowEthernetCommand { get; private set; }
        public RelayCommand ShowBluetoothCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            // Subscribing before the first read means that a status change arriving between the
            // two is still caught by the event.
            _bluetoothAdapter.DeviceStatusChanged += OnBluetoothDeviceStateChanged;
            UpdateBluetoothAdapterState();
            ShowView(ViewKeys.SystemSettingsInterfacesContent, navigationTicket);
        }

        protected override void ApplyChanges()
        {
        }

        protected override void DiscardChanges()
        {
        }

        protected override void ReleaseResources()
        {
            // Removes the handler added in OnEnterContext, so the adapter no longer holds a
            // reference to this view model.
            _bluetoothAdapter.DeviceStatusChanged -= OnBluetoothDeviceStateChanged;
        }

        private void HandleShowEthernetCommand()
        {
            NavigateForward(ContextKeys.SystemSettingsEthernet);
        }

        private void HandleShowBluetoothCommand()
        {
            NavigateForward(ContextKeys.SystemSettingsBluetooth);
        }


        public bool IsBluetoothAdapterPresent
        {
            get { return _isBluetoothAdapterPresent; }
            private set
            {
                // An unchanged state raises no notification, so repeated status events while the
                // adapter stays plugged change nothing.
                if (_isBluetoothAdapterPresent == value)
                    return;
                _isBluetoothAdapterPresent = value;
                OnPropertyChanged("IsBluetoothAdapterPresent");
            }
        }
    }
}
