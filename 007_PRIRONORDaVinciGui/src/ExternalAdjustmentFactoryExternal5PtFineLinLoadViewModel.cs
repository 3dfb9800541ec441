using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ExternalAdjustmentFactoryExternal5PtFineLinLoad view.
    /// </summary>
    public class ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel> TypeDescriptor;

        static ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel>();
        }

        public ExternalAdjustmentFactoryExternal5PtFineLinLoadViewModel(IContext context, INavigationRoot navigationRoot)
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
