/*
 * Shows, for a service screen, whether each signal-processing block of the weighing pipeline is
 * adjusted, as localized text. Entering the navigation context reads the block list from the
 * weighing service. Each block's state is turned into a translated "adjusted" or "not adjusted"
 * string, or "---", and sent by block ID into one bindable property. Only then is the view shown.
 * The static constructor registers these properties in a type descriptor that the base class
 * receives. Each setter raises a change notification only when the value actually changes, and the
 * close command calls LeaveContext.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class ServiceAdjustmentStatesViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Runs once per type, before any instance exists, so TypeDescriptor is filled in before
        /// the instance constructor passes it to the base class. The nameof keys must match the
        /// property names raised in OnPropertyChanged.
        /// </summary>
        static ServiceAdjustmentStatesViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<ServiceAdjustmentStatesViewModel>();
            TypeDescriptor.MapProperty<string>(nameof(Prescaler), vm => vm.Prescaler);
            TypeDescriptor.MapProperty<string>(nameof(ProductionLinearization), vm => vm.ProductionLinearization);
            TypeDescriptor.MapProperty<string>(nameof(ProductionCalibration), vm => vm.ProductionCalibration);
            TypeDescriptor.MapProperty<string>(nameof(UserCalibration), vm => vm.UserCalibration);
            TypeDescriptor.MapProperty<string>(nameof(StandardCalibration), vm => vm.StandardCalibration);
            TypeDescriptor.MapProperty<string>(nameof(UserLinearization), vm => vm.UserLinearization);
            TypeDescriptor.MapProperty<string>(nameof(TemperatureCorrection), vm => vm.TemperatureCorrection);
            TypeDescriptor.MapProperty<bool>(nameof(IsUserLinearizationAvailable), vm => vm.IsUserLinearizationAvailable);
            TypeDescriptor.MapProperty<ICommand>(nameof(CloseCommand), vm => vm.CloseCommand);
        }

        public ServiceAdjustmentStatesViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The service is resolved once from the global locator and reused each time the
            // context is entered.
            _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
            CloseCommand = new RelayCommand(HandleCloseCommand);
        }

        public ICommand CloseCommand { get; private set; }

        public string Prescaler
        {
            get { return _prescaler; }

            set
            {
                // String equality compares by value, so re-entering the screen with an unchanged
                // state raises no PropertyChanged for this property.
                if (_prescaler == value)
                {
                    return;
                }

                _prescaler = value;
                OnPropertyChanged("Prescaler");
            }
        }

        public string ProductionCalibration
        {
            get { return _productionCalibration; }

            set
            {
                if (_productionCalibration == value)
                {
                    return;
                }

                _productionCalibration = value;
                OnPropertyChanged("ProductionCalibration");
            }
        }

        public string ProductionLinearization
        {
            get { return _productionLinearization; }

            set
            {
                if (_productionLinearization == value)
                {
                    return;
                }

                _productionLinearization = value;
                OnPropertyChanged("ProductionLinearization");
            }
        }

        public string UserCalibration
        {
            get { return _userCalibration; }

            set
            {
                if (_userCalibration == value)
                {
                    return;
                }

                _userCalibration = value;
                OnPropertyChanged("UserCalibration");
            }
        }

        public string UserLinearization
        {
            get { return _userLinearization; }

            set
            {
                if (_userLinearization == value)
                {
                    return;
                }

                _userLinearization = value;
                OnPropertyChanged("UserLinearization");
            }
        }

        public string StandardCalibration
        {
            get { return _standardCalibration; }

            set
            {
                if (_standardCalibration == value)
                {
                    return;
                }

                _standardCalibration = value;
                OnPropertyChanged("StandardCalibration");
            }
        }

        public string TemperatureCorrection
        {
            get { return _temperatureCorrection; }

            set
            {
                if (_temperatureCorrection == value)
                {
                    return;
                }

                _temperatureCorrection = value;
                OnPropertyChanged("TemperatureCorrection");
            }
        }

        /// <summary>
        /// Only UpdateStates sets this, to true when the block list contains a USER_LINEAR block
        /// and to false otherwise.
        /// </summary>
        public bool IsUserLinearizationAvailable
        {
            get { return _isUserLinearizationAvailable; }
            private set
            {
                if (_isUserLinearizationAvailable == value)
                {
                    return;
                }

                _isUserLinearizationAvailable = value;
                OnPropertyChanged("IsUserLinearizationAvailable");
            }
        }

        /// <summary>
        /// States are refreshed before the view is shown, so the first display already has the
        /// current values and not those from an earlier entry.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            UpdateStates();
            ShowView(ViewKeys.ServiceAdjustmentStates, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.ServiceAdjustmentStates);
        }

        /// <summary>
        /// The flag is set on the first disposing call only, and the base class is always given the
        /// call. No other resource is released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void HandleCloseCommand()
        {
            LeaveContext();
        }

        private void UpdateStates()
        {
            // ToArray reads the sequence once, so it is enumerated a single time.
            var signalProcessingBlocks = _weighingService.GetSignalProcessingBlocks().ToArray();
            // This is reset before the loop so a block list without USER_LINEAR hides that row.
            // The string properties are not reset. A block missing from the list keeps the text
            // from the previous entry, or null on the first entry.
            IsUserLinearizationAvailable = false;

            foreach (var signalProcessingBlock in signalProcessingBlocks)
            {
                var adjustmentResult = GetAdjustmentResult(signalProcessingBlock.BlockState);
                // Block IDs not listed here are ignored. If an ID occurs twice, the later block's
                // state wins.
                switch (signalProcessingBlock.BlockId)
                {
                    case BlockID.INPUT_PIPELINE_SCALE:
                        Prescaler = adjustmentResult;
                        break;
                    case BlockID.PROD_LINEAR:
                        ProductionLinearization = adjustmentResult;
                        break;
                    case BlockID.PROD_CAL:
                        ProductionCalibration = adjustmentResult;
                        break;
                    case BlockID.USER_CAL:
                        UserCalibration = adjustmentResult;
                        break;
                    case BlockID.STANDARD_CAL:
                        StandardCalibration = adjustmentResult;
                        break;
                    case BlockID.USER_LINEAR:
                        IsUserLinearizationAvailable = true;
                        UserLinearization = adjustmentResult;
                        break;
                    // Both IDs write the same property, so the one later in the list decides. For
                    // example, TEMP_CORR Adjusted followed by BATCH_CAL NotAdjusted shows the
                    // not-adjusted text.
                    case BlockID.TEMP_CORR:
                    case BlockID.BATCH_CAL:
                        TemperatureCorrection = adjustmentResult;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a block state to display text. The two known states are translated through braced
        /// localization keys. Every other value, including values outside the enum's named members,
        /// yields "---".
        /// </summary>
        private static string GetAdjustmentResult(SignalProcessingBlockState blockState)
        {
            string value;
            switch (blockState)
            {
                case SignalProcessingBlockState.Adjusted:
                    value = LocalizationHelper.Translate("{ServiceAdjustmentStateAdjusted}");
                    break;

                case SignalProcessingBlockState.NotAdjusted:
                    value = LocalizationHelper.Translate("{ServiceAdjustmentStateNotAdjusted}");
                    break;

                default:
                    value = "---";
                    break;
            }

            return value;
        }

        /// <summary>
        /// Set only by Dispose and read by nothing shown here. Volatile makes the write visible to
        /// other threads without locking.
        /// </summary>
        private volatile bool _disposed;

        private string _prescaler;
        private string _productionLinearization;
        private string _productionCalibration;
        private string _userCalibration;
        private string _standardCalibration;
        private string _userLinearization;
        private string _temperatureCorrection;

        private bool _isUserLinearizationAvailable;

        private readonly IDaVinciWeighingService _weighingService;
        /// <summary>
        /// One descriptor is shared by all instances, because it describes the type and not a
        /// single view model.
        /// </summary>
        private static readonly ITypeDescriptor<ServiceAdjustmentStatesViewModel> TypeDescriptor;
    }
}
