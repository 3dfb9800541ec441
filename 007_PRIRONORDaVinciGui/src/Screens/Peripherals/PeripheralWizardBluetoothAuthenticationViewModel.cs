using System;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui.Screens.Peripherals
{
    /// <summary>
    /// Bluetooth peripheral wizard step in which the user switches authentication on or off and
    /// enters the PIN code used for pairing.
    /// </summary>
    public class PeripheralWizardBluetoothAuthenticationViewModel : PeripheralWizardViewModelBase
    {
        private static readonly ITypeDescriptor<PeripheralWizardBluetoothAuthenticationViewModel> TypeDescriptor;
        private Action<PeripheralWizardResult> _actionOnResult;
        private bool _isAuthenticationEnabled;
        private string _pinCode;

        static PeripheralWizardBluetoothAuthenticationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardBluetoothAuthenticationViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsAuthenticationEnabled", vm => vm.IsAuthenticationEnabled, (vm, value) => vm.IsAuthenticationEnabled = value);
            TypeDescriptor.MapProperty("PinCode", vm => vm.PinCode, (vm, value) => vm.PinCode = value);
        }

        public PeripheralWizardBluetoothAuthenticationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override bool IsBackWorkactionVisible
        {
            get { return true; }
            protected set { }
        }

        public override bool IsConfirmWorkactionVisible
        {
            get { return false; }
        }

        public bool IsAuthenticationEnabled
        {
            get { return _isAuthenticationEnabled; }
            set
            {
                if (_isAuthenticationEnabled != value)
                {
                    _isAuthenticationEnabled = value;
                    OnPropertyChanged("IsAuthenticationEnabled");
                    UpdateNextEnabled();
                }
            }
        }

        public string PinCode
        {
            get { return _pinCode; }
            set
            {
                if (_pinCode != value)
                {
                    _pinCode = value;
                    OnPropertyChanged("PinCode");
                    UpdateNextEnabled();
                }
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            if (_actionOnResult == null)
            {
                throw new InvalidOperationException("Action to execute on this peripheral wizard step result must be defined");
            }

            ShowView(ViewKeys.PeripheralWizardBluetoothAuthentication, navigationTicket);
        }

        public void Update(Action<PeripheralWizardResult> actionOnResult)
        {
            _actionOnResult = actionOnResult;
            UpdateNextEnabled();
        }

        protected override void HandleCancelCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Cancel);
        }

        protected override void HandleBackCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Back);
        }

        protected override void HandleNextCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Next);
        }

        protected override void HandleConfirmCommand()
        {
            throw new InvalidOperationException("Confirm command is not available");
        }

        protected override void ReleaseResources()
        {
        }

        private void UpdateNextEnabled()
        {
            // Without authentication no PIN is needed; with it, a PIN must be given.
            IsNextWorkactionEnabled = !IsAuthenticationEnabled || !string.IsNullOrEmpty(PinCode);
        }
    }
}
