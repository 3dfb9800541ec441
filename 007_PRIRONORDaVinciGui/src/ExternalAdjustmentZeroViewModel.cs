using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.GuiServices.AdjustmentGuiService;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the zero (and unload) step of an external adjustment; the operator can cancel
    /// the adjustment here.
    /// </summary>
    public class ExternalAdjustmentZeroViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentZeroViewModel> TypeDescriptor;

        static ExternalAdjustmentZeroViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentZeroViewModel>();
        }

        public ExternalAdjustmentZeroViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            CancelCommand = new RelayCommand(() => ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().Cancel());
        }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.ExternalAdjustmentZeroStep, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// The same screen now shows another step (zero or unload); all bound values are read
        /// again.
        /// </summary>
        public void Update()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
