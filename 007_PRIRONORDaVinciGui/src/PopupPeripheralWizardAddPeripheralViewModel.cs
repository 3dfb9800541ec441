using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupPeripheralWizardAddPeripheral view: adds a
    /// printer on the network by its host, port and model; the peripheral manager creates, stores
    /// and connects it.
    /// </summary>
    public class PopupPeripheralWizardAddPeripheralViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupPeripheralWizardAddPeripheralViewModel> TypeDescriptor;

        /// <summary>
        /// The models the network printer connector opens a port for.
        /// </summary>
        private static readonly PrinterModel[] NetworkPrinterModels = { PrinterModel.P52, PrinterModel.P56, PrinterModel.P58, PrinterModel.ClS631 };

        private PrinterModel _printerModel = PrinterModel.P52;

        static PopupPeripheralWizardAddPeripheralViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupPeripheralWizardAddPeripheralViewModel>();
            TypeDescriptor.MapProperty("HostName", vm => vm.HostName, (vm, value) => vm.HostName = value);
            TypeDescriptor.MapProperty("Port", vm => vm.Port, (vm, value) => vm.Port = value);
            TypeDescriptor.MapProperty("Model", vm => vm.Model);
            TypeDescriptor.MapProperty("ModelCommand", vm => vm.ModelCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
        }

        public PopupPeripheralWizardAddPeripheralViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ModelCommand = new RelayCommand(HandleModelCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            CancelCommand = new RelayCommand(LeaveContext);
            RegisterValidator("PortTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 1, 65535, intermediate));
        }

        public string HostName { get; set; }

        public string Port { get; set; }

        public string Model
        {
            get { return ValueTranslator.TranslateEnum(_printerModel); }
        }

        public ICommand ModelCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.PopupPeripheralWizardAddPeripheral, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        private void HandleModelCommand()
        {
            var selections = NetworkPrinterModels.ToDictionary(model => ValueTranslator.TranslateEnum(model));
            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralModel}"), selections.Keys, Model,
                (selected, isInputAccepted) =>
                {
                    _printerModel = selections[selected];
                    OnPropertyChanged("Model");
                });
        }

        private void HandleConfirmCommand()
        {
            // A port not typed is refused as the port text box refuses one.
            if (!Validate("PortTextBox", Port, false))
            {
                return;
            }

            string hostName = HostName;
            int port = int.Parse(Port, CultureInfo.InvariantCulture);
            PrinterModel model = _printerModel;
            // Connecting waits for the host, so it runs on the worker.
            ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker").DoTask(() =>
            {
                var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
                var printer = peripheralManager.CreateNetworkPrinter(hostName, port, model);
                peripheralManager.GenerateUniqueName(printer);
                peripheralManager.RegisterPeripheral(printer);
                printer.Reconnect();
            });
            LeaveContext();
        }
    }
}
