using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupTaskCompletion view.
    /// </summary>
    public class PopupTaskCompletionViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupTaskCompletionViewModel> TypeDescriptor;

        static PopupTaskCompletionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupTaskCompletionViewModel>();
        }

        public PopupTaskCompletionViewModel(IContext context, INavigationRoot navigationRoot)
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
