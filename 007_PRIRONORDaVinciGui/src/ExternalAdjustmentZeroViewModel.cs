using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustmentZero view.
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
    }
}
