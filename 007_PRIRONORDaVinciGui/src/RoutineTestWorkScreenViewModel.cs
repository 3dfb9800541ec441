using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RoutineTestWorkScreen view.
    /// </summary>
    public class RoutineTestWorkScreenViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestWorkScreenViewModel> TypeDescriptor;

        static RoutineTestWorkScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestWorkScreenViewModel>();
        }

        public RoutineTestWorkScreenViewModel(IContext context, INavigationRoot navigationRoot)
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
