using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the MethodWizard view.
    /// </summary>
    public class MethodWizardViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<MethodWizardViewModel> TypeDescriptor;

        static MethodWizardViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<MethodWizardViewModel>();
        }

        public MethodWizardViewModel(IContext context, INavigationRoot navigationRoot)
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
