using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustmentWeight view.
    /// </summary>
    public class ExternalAdjustmentWeightViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentWeightViewModel> TypeDescriptor;

        static ExternalAdjustmentWeightViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentWeightViewModel>();
        }

        public ExternalAdjustmentWeightViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.ExternalAdjustmentWeightStep, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
