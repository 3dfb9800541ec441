using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the zero (and unload) step of an external adjustment.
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
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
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
