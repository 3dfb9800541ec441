using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustmentWorkScreen view; the adjustment
    /// GUI service shows the steps in its content frame.
    /// </summary>
    public class ExternalAdjustmentWorkScreenViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentWorkScreenViewModel> TypeDescriptor;

        static ExternalAdjustmentWorkScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentWorkScreenViewModel>();
        }

        public ExternalAdjustmentWorkScreenViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.ExternalAdjustmentWorkScreen, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
