using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustmentPushLoad view.
    /// </summary>
    public class ExternalAdjustmentPushLoadViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentPushLoadViewModel> TypeDescriptor;

        static ExternalAdjustmentPushLoadViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentPushLoadViewModel>();
        }

        public ExternalAdjustmentPushLoadViewModel(IContext context, INavigationRoot navigationRoot)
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
