using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One peripheral in the peripheral settings: its name (edited until applied), what kind of
    /// peripheral it is and the test actions the details page offers for that kind.
    /// </summary>
    public class PeripheralNestedViewModel : NestedSettingsViewModelBase
    {
        private static readonly ITypeDescriptor<PeripheralNestedViewModel> TypeDescriptor;

        private readonly ISampleChangerService _sampleChangerService;
        private string _name;
        private bool _isSelected;

        static PeripheralNestedViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralNestedViewModel>();
            TypeDescriptor.MapProperty("Name", vm => vm.Name, (vm, value) => vm.Name = value);
            TypeDescriptor.MapProperty("PeripheralType", vm => vm.PeripheralType);
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty("HasChanges", vm => vm.HasChanges);
            TypeDescriptor.MapProperty("PrintTestPageCommand", vm => vm.PrintTestPageCommand);
            TypeDescriptor.MapProperty("ConfigureBarcodeScannerEncodingCommand", vm => vm.ConfigureBarcodeScannerEncodingCommand);
            TypeDescriptor.MapProperty("TestFeederCommand", vm => vm.TestFeederCommand);
            TypeDescriptor.MapProperty("TestRfidReaderCommand", vm => vm.TestRfidReaderCommand);
            TypeDescriptor.MapProperty("PrinterSettingsViewModel", vm => vm.PrinterSettingsViewModel);
            TypeDescriptor.MapProperty("PassThroughSettingsViewModel", vm => vm.PassThroughSettingsViewModel);
            TypeDescriptor.MapProperty("Rs232SettingsViewModel", vm => vm.Rs232SettingsViewModel);
        }

        public PeripheralNestedViewModel(IPeripheral peripheral, ISampleChangerService sampleChangerService, INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            Peripheral = peripheral;
            _sampleChangerService = sampleChangerService;
            _name = peripheral.Name;

            PrintTestPageCommand = new RelayCommand(HandlePrintTestPageCommand);
            ConfigureBarcodeScannerEncodingCommand = new RelayCommand(HandleConfigureBarcodeScannerEncodingCommand);
            TestFeederCommand = new RelayCommand(HandleTestFeederCommand);
            TestRfidReaderCommand = new RelayCommand(HandleTestRfidReaderCommand);

            // The printer, pass-through and RS232 pages of the details edit these children; the
            // details' confirm applies them with the name.
            if (peripheral is IPrinter)
            {
                PrinterSettingsViewModel = new PeripheralPrinterSettingsNestedViewModel((IPrinter)peripheral, navigationRoot);
                AddChildViewModel(PrinterSettingsViewModel);
            }

            if (peripheral is IPassThroughDevice)
            {
                PassThroughSettingsViewModel = new PeripheralPassThroughDeviceSettingsNestedViewModel((IPassThroughDevice)peripheral, navigationRoot);
                AddChildViewModel(PassThroughSettingsViewModel);
            }

            if (peripheral is IRs232Peripheral)
            {
                Rs232SettingsViewModel = new PeripheralRs232SettingsNestedViewModel((IRs232Peripheral)peripheral, navigationRoot);
                AddChildViewModel(Rs232SettingsViewModel);
            }
        }

        public IPeripheral Peripheral { get; private set; }

        public PeripheralPrinterSettingsNestedViewModel PrinterSettingsViewModel { get; private set; }

        public PeripheralPassThroughDeviceSettingsNestedViewModel PassThroughSettingsViewModel { get; private set; }

        public PeripheralRs232SettingsNestedViewModel Rs232SettingsViewModel { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                    HasChanges = _name != Peripheral.Name;
                }
            }
        }

        /// <summary>
        /// The translated kind of peripheral.
        /// </summary>
        public string PeripheralType
        {
            get { return ValueTranslator.TranslateEnum(Peripheral.PeripheralType); }
        }

        public string DeletePeripheralWorkactionContent
        {
            get { return LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewDeletePopupTitle}"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsPrinter
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.Printer; }
        }

        public bool IsBarcodeScannerGryphon4100
        {
            get
            {
                var barcodeScanner = Peripheral as IBarcodeScanner;
                return barcodeScanner != null
                       && (barcodeScanner.Model == BarcodeScannerModel.GD_4100
                           || barcodeScanner.Model == BarcodeScannerModel.GD_4130
                           || barcodeScanner.Model == BarcodeScannerModel.GD_4230);
            }
        }

        public bool IsFeeder
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.Feeder; }
        }

        public bool IsSicsClient
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.MtSicsClient; }
        }

        public bool IsErgoSens
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.ErgoSens; }
        }

        public bool IsFootswitch
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.FootSwitch; }
        }

        public bool IsPump
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.Pump; }
        }

        public bool IsPassThrough
        {
            get { return Peripheral.PeripheralType == Database.PeripheralType.PassThrough; }
        }

        public ICommand PrintTestPageCommand { get; private set; }

        public ICommand ConfigureBarcodeScannerEncodingCommand { get; private set; }

        public ICommand TestFeederCommand { get; private set; }

        public ICommand TestRfidReaderCommand { get; private set; }

        protected override void ApplyChanges()
        {
            Peripheral.Name = _name;
            Peripheral.Save();
        }

        protected override void Reload()
        {
            _name = Peripheral.Name;
            OnPropertyChanged("Name");
        }

        private void HandlePrintTestPageCommand()
        {
            var printer = Peripheral as IPrinter;
            if (printer != null)
            {
                printer.PrintTestPage();
            }
        }

        private void HandleConfigureBarcodeScannerEncodingCommand()
        {
            if (IsBarcodeScannerGryphon4100)
            {
                ServiceLocator.Default.GetInstance<IPeripheralGuiService>().StartGryphonGD4130Wizard();
            }
        }

        private void HandleTestFeederCommand()
        {
            var feeder = Peripheral as IFeeder;
            if (feeder != null)
            {
                feeder.Feed();
            }
        }

        private void HandleTestRfidReaderCommand()
        {
            ServiceLocator.Default.GetInstance<IAccessRfidTagGuiService>().TestRfidReader();
        }
    }
}
