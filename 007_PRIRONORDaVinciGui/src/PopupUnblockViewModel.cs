using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupUnblock view.
    /// </summary>
    public class PopupUnblockViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupUnblockViewModel> TypeDescriptor;

        static PopupUnblockViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupUnblockViewModel>();
        }

        public PopupUnblockViewModel(IContext context, INavigationRoot navigationRoot)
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
