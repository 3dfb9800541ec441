using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustment3PtFineLinearizationLoad view.
    /// </summary>
    public class ExternalAdjustment3PtFineLinearizationLoadViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustment3PtFineLinearizationLoadViewModel> TypeDescriptor;

        static ExternalAdjustment3PtFineLinearizationLoadViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustment3PtFineLinearizationLoadViewModel>();
        }

        public ExternalAdjustment3PtFineLinearizationLoadViewModel(IContext context, INavigationRoot navigationRoot)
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
