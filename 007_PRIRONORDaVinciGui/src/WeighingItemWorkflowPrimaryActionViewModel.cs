using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the WeighingItemWorkflowPrimaryAction view.
    /// </summary>
    public class WeighingItemWorkflowPrimaryActionViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<WeighingItemWorkflowPrimaryActionViewModel> TypeDescriptor;

        static WeighingItemWorkflowPrimaryActionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<WeighingItemWorkflowPrimaryActionViewModel>();
        }

        public WeighingItemWorkflowPrimaryActionViewModel(IContext context, INavigationRoot navigationRoot)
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
